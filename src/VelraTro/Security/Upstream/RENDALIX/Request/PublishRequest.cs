/*
 * Wraps a data-point object in a publish envelope with the keys datapoint, from_id, msg_id,
 * product_id, time and type. The datapoint list is built by reflection from DataPoint's public
 * properties, and the message id is built from the clock. Each is computed on first read and then
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

using VelraTro.Model;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    public class PublishRequest<TDataPoint> : IRequest, IEntity
    {
        [JsonIgnore]
        public TDataPoint DataPoint { get; set; }

        private IEnumerable<Field> _datapoint;
        [JsonProperty("datapoint")]
        public IEnumerable<Field> Value
        {
            get
            {
                // Once a list is cached, later changes to DataPoint are not reflected.
                if (_datapoint.HasVal()) return _datapoint;

                var properties = typeof(TDataPoint).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                IList<Field> list = new List<Field>();
                int index = 0;
                foreach (var property in properties)
                {
                    var value = property.GetValue(DataPoint);
                    // Boxed numbers and dates are never null, so only null references are skipped.
                    if (value != null)
                    {
                        var attribute = property.GetCustomAttribute<JsonPropertyAttribute>();
                        // An unset Order reads as 0, so a property without one (or with Order 0)
                        // reuses the previous index.
                        if (attribute.HasVal() && attribute.Order > 0)
                        {
                            index = attribute.Order;
                        }

                        list.Add(new Field(index, value, property.PropertyType));
                    }
                }

                if (list.HasVal())
                {
                    _datapoint = list;
                }

                return _datapoint;
            }
        }

        [JsonProperty("from_id")]
        public string FromId { get; set; }

        private readonly DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));

        private string _msg_id = string.Empty;
        [JsonProperty("msg_id")]
        public string MessageId
        {
            get
            {
                if (_msg_id.HasVal()) return _msg_id;

                long spanTicks = (DateTime.Now - startTime).Ticks;

                // This counts ticks since the local-time Unix epoch, padded on the right to 19
                // characters; for example, 17000000000000000 becomes 1700000000000000000.
                _msg_id = spanTicks.ToString().PadRight(19, '0');

                return _msg_id;
            }
        }

        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonProperty("time")]
        public DateTime Time { get; set; }

        [JsonProperty("type")]
        public string Type
        {
            // Always serialized as the constant SYNC.
            get { return "SYNC"; }
        }
    }
}
