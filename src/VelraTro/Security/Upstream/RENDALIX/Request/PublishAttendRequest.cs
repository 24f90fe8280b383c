using VelraTro.Security.Model;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    /// <summary>
    /// 同步考勤记录
    /// </summary>
    [PostRequest("/api/lms-open/upload/attendance", "application/json")]
    public class PublishAttendRequest : RequestBase
    {
        /// <summary>
        /// 设备编号(前端已约定后台统一推送到一个channel, 默认值: XM_PC372aa897)
        /// </summary>
        [JsonProperty("machin_code"), Required]
        public string Channel { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        [JsonProperty("project_no"), Required]
        public string ProjectId { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        [JsonProperty("idcard"), Required]
        public string CardNo { get; set; }

        /// <summary>
        /// 刷卡时间
        /// </summary>
        [JsonProperty("record_time"), Required]
        public string Time { get; set; }

        /// <summary>
        /// 现场人脸图片， base64编码（如果比对未成功会抛弃图片数据）
        /// </summary>
        [JsonProperty("image")]
        public string Image { get; set; }

        /// <summary>
        /// 供应商编号(供应商编号不传则表示是博智林设备打卡)
        /// </summary>
        [JsonProperty("supplier_code")]
        public string SupplierCode { get; set; }

        /// <summary>
        /// 获取或设置 服务地址。
        /// </summary>
        [NotParameter]
        public override Uri EndPointBaseUri { get; set; }
    }
}
