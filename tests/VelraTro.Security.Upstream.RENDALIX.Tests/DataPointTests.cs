/*
 * Checks how a lift-item request is flattened through Value into fields, each keyed by a string
 * index and holding a type tag and the raw value. Some indexes produce no field at all.
 */
using System;
using System.Linq;
using VelraTro.Security.Upstream.RENDALIX.Request;
using Xunit;

namespace VelraTro.Security.Upstream.RENDALIX.Tests
{
    public class DataPointTests
    {
        [Fact]
        public void FieldsTakeTheirIndexFromOrderAndLeaveNullStringsOut()
        {
            var message = new PublishRequest<PublishLiferItemRequest>
            {
                DataPoint = new PublishLiferItemRequest { Channel = "1", Time = new DateTime(2024, 5, 1), Status = 2, Weight = 1.5f, Floor = 3 },
            };

            var fields = message.Value.ToDictionary(f => f.Index);

            Assert.Equal(("string", "1"), (fields["0"].Type, fields["0"].Value));
            // Time keeps its DateTime value even though its type tag is "string".
            Assert.Equal(("string", new DateTime(2024, 5, 1)), (fields["6"].Type, fields["6"].Value));
            Assert.Equal(("byte", (byte)2), (fields["7"].Type, fields["7"].Value));
            Assert.Equal(("float", 1.5f), (fields["16"].Type, fields["16"].Value));
            Assert.Equal(("int32", 3), (fields["24"].Type, fields["24"].Value));
            // Indexes 1 and 26 yield no field here, so a reader of Value must not expect every
            // index.
            Assert.False(fields.ContainsKey("1"));
            Assert.False(fields.ContainsKey("26"));
        }
    }
}
