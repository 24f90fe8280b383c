using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace VelraTro.Json
{
    /// <summary>
    /// Json settings shared by the platform.
    /// </summary>
    public static class Constant
    {
        /// <summary>camelCase names, nulls left out, dates in Json.NET's own format.</summary>
        public static JsonSerializerSettings CacheSerializerSettings { get; } = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
        };
    }
}
