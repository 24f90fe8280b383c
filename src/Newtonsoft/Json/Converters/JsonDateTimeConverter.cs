/*
 * Converts JSON date values for Newtonsoft.Json. Reading accepts native date tokens, Unix
 * millisecond integers, numeric strings and free-form date strings, and returns local times. When
 * a value is blank, unreadable or throws while converting, reading falls back to the SqlDateTime
 * minimum. Writing clamps values to that minimum and emits a UTC string with millisecond precision
 * and a trailing Z.
 */
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Newtonsoft.Json.Converters
{
    internal class JsonDateTimeConverter : DateTimeConverterBase
    {
        private const string format = "yyyy-MM-ddTHH:mm:ss.fffZ";

        private const string REGEX_NUMBERIC = "^[+-]?[0-9]+$";

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // 如果是空的，直接返回
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // 如果是日期类型
            if (reader.TokenType == JsonToken.Date)
            {
                // Native date tokens are shifted to local time; a value already of Local kind
                // comes back unchanged.
                return ((DateTime)reader.Value).ToLocalTime();
            }

            try
            {
                // 如果是 Int
                if (reader.TokenType == JsonToken.Integer)
                {
                    // Integers are read as Unix milliseconds, so 1000 becomes one second past the
                    // 1970 epoch, shown in local time.
                    long date = reader.Value != null ? (long)reader.Value : 0;
                    return ToDateTime(date);
                }

                // 如果是字符串
                if (reader.TokenType == JsonToken.String)
                {
                    string date = reader.Value.ToString();
                    if (string.IsNullOrWhiteSpace(date))
                    {
                        // A blank string gives the SqlDateTime floor rather than null, so only a
                        // JSON null token reads as null.
                        return SqlDateTime.MinValue.Value;
                    }

                    // 如果是数字字符串
                    if (IsNumeric(date))
                    {
                        // The regex allows only an optional sign followed by digits, so
                        // "1700000000000" or "-5" take this path. A digit run too long for Int64,
                        // or a value outside the Unix range, throws and is caught below.
                        long d = Convert.ToInt64(date);
                        return ToDateTime(d);
                    }

                    // When the parse fails, the SqlDateTime floor is returned.
                    return DateTime.TryParse(date, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.AssumeLocal, out DateTime result) ? result.ToLocalTime() : SqlDateTime.MinValue.Value;
                }
            }
            catch (Exception) { }

            // Reached for token kinds not handled above, and whenever parsing or conversion threw.
            return SqlDateTime.MinValue.Value;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Written with a literal 'Z', so each value is converted to UTC first.
            string date = SqlDateTime.MinValue.Value.ToString(format);
            if (value is DateTime)
            {
                DateTime d = (DateTime)value;
                // Clamping keeps every written value at or above the SqlDateTime minimum before
                // the UTC shift.
                if (d < SqlDateTime.MinValue.Value)
                {
                    d = SqlDateTime.MinValue.Value;
                }
                date = d.ToUniversalTime().ToString(format);
            }
            else if (value is DateTimeOffset)
            {
                DateTimeOffset d = (DateTimeOffset)value;
                if (d.DateTime < SqlDateTime.MinValue.Value)
                {
                    d = SqlDateTime.MinValue.Value;
                }
                date = d.ToUniversalTime().ToString(format);
            }
            else
            {
                // Only DateTime and DateTimeOffset are written; any other value type throws.
                throw new Exception("时间格式错误.2");
            }

            writer.WriteValue(date);
        }

        /// <summary>判断是否是数字</summary>
        /// <param name="value">字符串</param>
        /// <returns></returns>
        private bool IsNumeric(string value)
        {
            // A new Regex is built on every call.
            Regex numeric = new Regex(REGEX_NUMBERIC);
            return numeric.IsMatch(value);
        }

        private DateTime ToDateTime(long milliseconds)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).ToLocalTime().DateTime;
        }
    }
}
