using VelraTro.Security.Model;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    /// <summary>
    /// Worker registration posted as JSON with camelCase names; CorpName and CorpType go out as
    /// companyName and companyType. The record holds the identity card number, phone, address and
    /// optional card and certificate images. Each image can be sent as a URL or as Base64 text,
    /// Base64 images make the body large, and none of the image fields is Required. Required only
    /// has effect where DataAnnotations validation runs. There, Required strings reject null, empty
    /// and whitespace. Required on IsTeamLeader and Age always passes because value types are never
    /// null, so false and 0 go through. Newtonsoft writes the bool flags as true and false.
    /// Birthday, ValidityStart, InTime and the other dates are plain strings, so their format is
    /// whatever the caller supplies. If InState is left unset it is sent as 0, which is none of the
    /// three documented values.
    /// </summary>
    [PostRequest("/api/lms-open/upload/labor", "application/json")]
    public class PublishPersonRequest : RequestBase
    {
        /// <summary>
        /// Overridden only to carry the NotParameter marker, as in the other posted requests.
        /// </summary>
        [NotParameter]
        public override Uri EndPointBaseUri { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [Required]
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 用户类型
        /// </summary>
        [Required]
        [JsonProperty("memberType")]
        public string MemberType { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        [Required]
        [JsonProperty("phone")]
        public string Phone { get; set; }

        /// <summary>
        /// 照片URL
        /// </summary>
        [JsonProperty("avatar")]
        public string Avatar { get; set; }

        /// <summary>
        /// 照片Base64编码，参见图片base64编码说明
        /// </summary>
        [JsonProperty("avatarBase64")]
        public string AvatarBase64 { get; set; }

        /// <summary>
        /// 工程id
        /// </summary>
        [Required]
        [JsonProperty("projectId")]
        public string ProjectId { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        [Required]
        [JsonProperty("companyName")]
        public string CorpName { get; set; }

        /// <summary>
        /// 单位类型
        /// </summary>
        [Required]
        [JsonProperty("companyType")]
        public string CorpType { get; set; }

        /// <summary>
        /// 班组名称
        /// </summary>
        [Required]
        [JsonProperty("teamName")]
        public string TeamName { get; set; }

        /// <summary>
        /// 工种编码
        /// </summary>
        [JsonProperty("workKindCode")]
        public string WorkKindCode { get; set; }

        /// <summary>
        /// 工种类别名称
        /// </summary>
        [JsonProperty("workKindName")]
        public string WorkKindName { get; set; }

        /// <summary>
        /// 具体岗位工种编码
        /// </summary>
        [JsonProperty("jobCode")]
        public string JobCode { get; set; }

        /// <summary>
        /// 具体岗位工种名称
        /// </summary>
        [JsonProperty("jobName")]
        public string JobName { get; set; }

        /// <summary>
        /// 是否班组长1是 0不是
        /// </summary>
        [Required]
        [JsonProperty("isTeamLeader")]
        public bool IsTeamLeader { get; set; }

        /// <summary>
        /// 身份证编号
        /// </summary>
        [Required]
        [JsonProperty("cardNo")]
        public string CardNo { get; set; }

        /// <summary>
        /// 性别类型
        /// </summary>
        [Required]
        [JsonProperty("sex")]
        public string Sex { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        [Required]
        [JsonProperty("clan")]
        public string Clan { get; set; }

        /// <summary>
        /// 出生日期
        /// </summary>
        [Required]
        [JsonProperty("birthday")]
        public string Birthday { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        [Required]
        [JsonProperty("age")]
        public int Age { get; set; }

        /// <summary>
        /// 发证机关（ocr识别）
        /// </summary>
        [Required]
        [JsonProperty("issuingAuthority")]
        public string IssuingAuthority { get; set; }

        /// <summary>
        /// 有效期起始时间
        /// </summary>
        [Required]
        [JsonProperty("validityStart")]
        public string ValidityStart { get; set; }

        /// <summary>
        /// 有效期结束时间
        /// </summary>
        [Required]
        [JsonProperty("validityEnd")]
        public string ValidityEnd { get; set; }

        /// <summary>
        /// 住址地址
        /// </summary>
        [Required]
        [JsonProperty("address")]
        public string Address { get; set; }

        /// <summary>
        /// 身份证头像URL
        /// </summary>
        [JsonProperty("cardAvatar")]
        public string CardAvatar { get; set; }

        /// <summary>
        /// 身份证头像Base64编码，参见图片base64编码说明
        /// </summary>
        [JsonProperty("cardAvatarBase64")]
        public string CardAvatarBase64 { get; set; }

        /// <summary>
        /// 身份证正面URL
        /// </summary>
        [JsonProperty("cardFront")]
        public string CardFront { get; set; }

        /// <summary>
        /// 身份证正面Base64编码，参见图片base64编码说明
        /// </summary>
        [JsonProperty("cardFrontBase64")]
        public string CardFrontBase64 { get; set; }

        /// <summary>
        /// 身份证反面URL
        /// </summary>
        [JsonProperty("cardEnd")]
        public string CardEnd { get; set; }

        /// <summary>
        /// 身份证反面Base64编码，参见图片base64编码说明
        /// </summary>
        [JsonProperty("cardEndBase64")]
        public string CardEndBase64 { get; set; }

        /// <summary>
        /// 劳动合同造价1是 0不是
        /// </summary>
        [JsonProperty("contractState")]
        public bool ContractState { get; set; }

        /// <summary>
        /// 安全教育卡是否1是 0不是
        /// </summary>
        [JsonProperty("safetyState")]
        public bool SafetyState { get; set; }

        /// <summary>
        /// 预留，默认0
        /// </summary>
        [JsonProperty("healthState")]
        public bool HealthState { get; set; }

        /// <summary>
        /// 是否有工伤保险的1是 0不是
        /// </summary>
        [JsonProperty("insureState")]
        public bool InsureState { get; set; }

        /// <summary>
        /// 是否上传附件的1是 0不是
        /// </summary>
        [JsonProperty("uploadState")]
        public bool UploadState { get; set; }

        /// <summary>
        /// 是否有证书的1是 0不是初级证书的1是 2不是
        /// </summary>
        [JsonProperty("certState")]
        public bool CertState { get; set; }

        /// <summary>
        /// 证书名称
        /// </summary>
        [JsonProperty("certName")]
        public string CertName { get; set; }

        /// <summary>
        /// 证书类别代码
        /// </summary>
        [JsonProperty("certTypeCode")]
        public string CertTypeCode { get; set; }

        /// <summary>
        /// 证书类别名称
        /// </summary>
        [JsonProperty("certTypeName")]
        public string CertTypeName { get; set; }

        /// <summary>
        /// 有效期起始时间
        /// </summary>
        [JsonProperty("certValidityStart")]
        public string CertValidityStart { get; set; }

        /// <summary>
        /// 有效期到期时间
        /// </summary>
        [JsonProperty("certValidityEnd")]
        public string CertValidityEnd { get; set; }

        /// <summary>
        /// 证书照片URL
        /// </summary>
        [JsonProperty("certPhoto")]
        public string CertPhoto { get; set; }

        /// <summary>
        /// 证书照片Base64编码，参见图片base64编码说明
        /// </summary>
        [JsonProperty("certPhotoBase64")]
        public string CertPhotoBase64 { get; set; }

        /// <summary>
        /// 是否银行卡1是 0不是
        /// </summary>
        [JsonProperty("bankState")]
        public bool BankState { get; set; }

        /// <summary>
        /// 人机状态1：实时 2：离场 3未知
        /// </summary>
        [JsonProperty("inState")]
        public int InState { get; set; }

        /// <summary>
        /// 进场时间
        /// </summary>
        [JsonProperty("inTime")]
        public string InTime { get; set; }

        /// <summary>
        /// 离场时间
        /// </summary>
        [JsonProperty("outTime")]
        public string OutTime { get; set; }

        /// <summary>
        /// 供应商编码
        /// </summary>
        [JsonProperty("supplierCode")]
        public string SupplierCode { get; set; }
    }
}
