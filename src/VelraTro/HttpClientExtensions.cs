using System;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using VelraTro.Security.Model;

namespace VelraTro
{
    /// <summary>
    /// Posts requests to an upstream's HTTP API.
    /// </summary>
    public static class HttpClientExtensions
    {
        private static readonly JsonSerializerSettings RequestSettings = new JsonSerializerSettings
        {
            ContractResolver = new NotParameterContractResolver(),
        };

        /// <summary>
        /// Posts the request as JSON to EndPointBaseUri plus its [PostRequest] path and reads the
        /// answer into TResponse. A non-success status or an empty answer throws.
        /// </summary>
        public static async Task<TResponse> ExecuteAsyc<TResponse>(this HttpClient client, RequestBase request)
        {
            var post = request.GetType().GetCustomAttribute<PostRequestAttribute>();
            var content = new StringContent(JsonConvert.SerializeObject(request, RequestSettings), Encoding.UTF8, post.ContentType);
            using var response = await client.PostAsync(new Uri(request.EndPointBaseUri, post.Path), content);
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<TResponse>(await response.Content.ReadAsStringAsync()) ?? throw new FailException("上游响应为空");
        }

        /// <summary>Leaves [NotParameter] properties out of the body.</summary>
        private class NotParameterContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Ignored |= member.IsDefined(typeof(NotParameterAttribute), true);
                return property;
            }
        }
    }
}
