/*
 * Carries one device record for a JSON POST to the device upload path given in its PostRequest
 * attribute, building on RequestBase. Every data field is marked Required. Each JsonProperty fixes
 * the wire key apart from the C# name, so Code is sent as deviceCode and Category as
 * deviceCategory.
 */
using VelraTro.Security.Model;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    /// <summary>
    /// The first argument is the relative upload path, and the second is the body's content type.
    /// </summary>
    [PostRequest("/api/lms-open/upload/device", "application/json")]
    public class PublishDeviceRequest : RequestBase
    {
        [NotParameter]
        public override Uri EndPointBaseUri { get; set; }

        /// <summary>
        /// 设备编码
        /// </summary>
        [Required]
        [JsonProperty("deviceCode")]
        public string Code { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [Required]
        [JsonProperty("deviceName")]
        public string Name { get; set; }

        /// <summary>
        /// 工程id
        /// </summary>
        [Required]
        [JsonProperty("projectId")]
        public string ProjectId { get; set; }

        /// <summary>
        /// 升降机类型
        /// </summary>
        [Required]
        [JsonProperty("deviceCategory")]
        public string Category { get; set; }

        /// <summary>
        /// 供应商编码
        /// </summary>
        [Required]
        [JsonProperty("deviceSupplyCode")]
        public string SupplyCode { get; set; }

        /// <summary>
        /// 通道类型
        /// </summary>
        [Required]
        [JsonProperty("channelType")]
        public string ChannelType { get; set; }
    }
}
