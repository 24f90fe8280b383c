/*
 * Holds the registration and status of a vehicle device for publishing: name, type, protocol,
 * model, mode, time and status. JsonProperty Orders 0 to 7 serve as the field identifiers.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    /// <summary>
    /// Protocol starts as "mqtt", so as a PublishRequest DataPoint it is listed unless set to null.
    /// Name, Category and Model are skipped while null. Mode, Time and Status are always listed,
    /// with 0 or DateTime.MinValue when unset. Time and Status use Orders 6 and 7, the same as in
    /// the vehicle item record.
    /// </summary>
    public class PublishVehicleStatusRequest : VelraTro.Model.IRequest, VelraTro.Model.IEntity
    {
        /// <summary>
        /// 设备序号
        /// </summary>
        [DisplayName("设备序号")]
        [JsonProperty(Order = 0)]
        public virtual string Channel { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        [DisplayName("设备名称")]
        [JsonProperty(Order = 1)]
        public virtual string Name { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        [DisplayName("设备类型")]
        [JsonProperty(Order = 2)]
        public virtual string Category { get; set; }

        /// <summary>
        /// 协议类型：http/tcp/websocket/mqtt
        /// </summary>
        [DisplayName("协议类型")]
        [JsonProperty(Order = 3)]
        public virtual string Protocol { get; set; } = "mqtt";

        /// <summary>
        /// 规格型号
        /// </summary>
        [DisplayName("规格型号")]
        [JsonProperty(Order = 4)]
        public virtual string Model { get; set; }

        /// <summary>
        /// 对接模式
        /// </summary>
        [DisplayName("对接模式")]
        [JsonProperty(Order = 5)]
        public virtual int Mode { get; set; }

        /// <summary>
        /// 数据时间
        /// </summary>
        [DisplayName("数据更新时间")]
        [JsonProperty(Order = 6)]
        public virtual DateTime Time { get; set; }

        /// <summary>
        /// 设备状态
        /// </summary>
        [DisplayName("设备状态")]
        [JsonProperty(Order = 7)]
        public virtual int Status { get; set; }
    }
}
