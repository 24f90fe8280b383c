/*
 * Describes a new team for a JSON POST to the org upload path given in its PostRequest attribute.
 * Unlike the device and person requests, it uses snake_case keys and marks no field Required.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;
using System;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    /// <summary>
    /// 新增班组接口
    /// </summary>
    [PostRequest("/api/lms-open/upload/org", "application/json")]
    public class PublishTeamRequest : RequestBase
    {
        [NotParameter]
        public override Uri EndPointBaseUri { get; set; }

        /// <summary>
        /// 班组名称
        /// </summary>
        [JsonProperty("org_name")]
        public string Name { get; set; }

        /// <summary>
        /// 班组类型 2=班组
        /// </summary>
        [JsonProperty("org_type")]
        public string OrgType
        {
            // Fixed at "2", the value the summary gives for a team, and sent as org_type.
            get { return "2"; }
        }

        /// <summary>
        /// 工程号
        /// </summary>
        [JsonProperty("project_no")]
        public string ProjectId { get; set; }

        /// <summary>
        /// 总包id
        /// </summary>
        [JsonProperty("parent_id")]
        public string CorpId { get; set; }
    }
}
