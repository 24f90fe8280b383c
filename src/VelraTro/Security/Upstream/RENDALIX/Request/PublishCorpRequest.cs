using VelraTro.Security.Model;
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    /// <summary>
    /// POST api/lms-open/upload/org
    /// </summary>
    [PostRequest("/api/lms-open/upload/org", "application/json")]
    public class PublishCorpRequest : RequestBase
    {
        /// <summary>
        /// 获取或设置 企业名称。
        /// </summary>
        [JsonProperty("org_name")]
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置 企业类型。
        /// </summary>
        [JsonProperty("company_type")]
        public string Type { get; set; }

        /// <summary>
        /// 获取或设置 社会信息代码。
        /// </summary>
        [JsonProperty("business_license")]
        public virtual string Code { get; set; }

        /// <summary>
        /// 常用1：总包单位 2：分包单位
        /// </summary>
        [JsonProperty("org_type")]
        public string OrgType => "1";

        /// <summary>
        /// 获取或设置 项目Id。
        /// </summary>
        [JsonProperty("project_no")]
        public string ProjectId { get; set; }

        /// <summary>
        /// 获取或设置 服务地址。
        /// </summary>
        [NotParameter]
        public override Uri EndPointBaseUri { get; set; }
    }
}
