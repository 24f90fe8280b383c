using VelraTro.Security.Model;
using Newtonsoft.Json;

namespace VelraTro.Security.Upstream.RENDALIX.Response
{
    /// <summary>
    /// 响应结构。
    /// </summary>
    public class BaseResponse : ResponseBase
    {
        /// <summary>
        /// 获取或设置响应代码。
        /// </summary>
        [JsonProperty("code")]
        public virtual string Code { get; set; }

        /// <summary>
        /// 获取或设置响应是否成功。
        /// </summary>
        [JsonProperty("success")]
        public virtual bool Success { get; set; }

        /// <summary>
        /// 获取或设置响应消息。
        /// </summary>
        [JsonProperty("msg")]
        public virtual string Message { get; set; }

        /// <summary>
        /// 获取响应判断是否成功。
        /// </summary>
        public override bool IsSuccessful => Success;
    }

    /// <summary>
    /// 响应结构。
    /// </summary>
    public class BaseResponse<TData> : BaseResponse
    {
        /// <summary>
        /// 获取或设置响应数据。
        /// </summary>
        [JsonProperty("data")]
        public TData Data { get; set; }
    }
}
