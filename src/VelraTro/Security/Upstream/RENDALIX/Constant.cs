/*
 * Holds the provider name, which keys the named HTTP client and the provider attribute. It also
 * builds the shared JSON settings lazily: camel-case names, compact output, nulls omitted, unknown
 * members ignored, and the custom date converter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace VelraTro.Security.Upstream.RENDALIX
{
    internal static class Constant
    {
        internal const string ProviderName = "RENDALIX";

        /// <summary>序列化Json配置</summary>
        internal static JsonSerializerSettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = new JsonSerializerSettings
                    {
                        ContractResolver = SharedContractResolver,
                        Formatting = Formatting.None,
                        TypeNameHandling = TypeNameHandling.None,
                        NullValueHandling = NullValueHandling.Ignore,
                        MissingMemberHandling = MissingMemberHandling.Ignore,
                        DateTimeZoneHandling = DateTimeZoneHandling.Local,
                        Converters = { new Newtonsoft.Json.Converters.JsonDateTimeConverter() }
                    };
                }
                return _settings;
            }
        }

        private static JsonSerializerSettings _settings = null;

        /// <summary>
        /// Shared by the settings; its camel-case strategy writes a property such as FromId as
        /// fromId.
        /// </summary>
        private static readonly DefaultContractResolver SharedContractResolver = new DefaultContractResolver
        {
            NamingStrategy = new CamelCaseNamingStrategy()
        };
    }
}
