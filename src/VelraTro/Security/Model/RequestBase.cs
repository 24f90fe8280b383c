using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// A request posted to an upstream's HTTP API.
    /// </summary>
    public abstract class RequestBase
    {
        /// <summary>获取或设置 服务地址。</summary>
        public virtual Uri EndPointBaseUri { get; set; }
    }
}
