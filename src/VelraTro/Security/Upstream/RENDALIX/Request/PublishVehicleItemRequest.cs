/*
 * Holds one vehicle entry or exit record for publishing, marked with the IRequest and IEntity
 * interfaces: plate, plate type and colour, direction, barrier-lift way and three images. Fields
 * are told apart by JsonProperty Order, with 0 for Channel and 6 to 15 for the rest. Orders 0, 6
 * and 7 are shared with the vehicle status record.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    /// <summary>
    /// As a PublishRequest DataPoint, Time, Status, LicenseType, Direction and Way are value types
    /// and are always listed, with 0 or DateTime.MinValue when unset. License, Color and the three
    /// image strings are dropped while null. Status here is an int, whereas the lift reading uses a
    /// byte, so the property type passed along differs even at the same Order 7.
    /// </summary>
    public class PublishVehicleItemRequest : VelraTro.Model.IRequest, VelraTro.Model.IEntity
    {
        /// <summary>
        /// 设备序号
        /// </summary>
        [DisplayName("设备序号")]
        [JsonProperty(Order = 0)]
        public virtual string Channel { get; set; }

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

        /// <summary>
        /// 车牌号
        /// </summary>
        [DisplayName("车牌号")]
        [JsonProperty(Order = 8)]
        public virtual string License { get; set; }

        /// <summary>
        /// 车牌类型
        /// 0=民用小车;1=民用大车;2=其它;3=教练车;4=使馆车辆;5=武警车辆、警车;6=军用车辆;7=012挂车;8=摩托车
        /// </summary>
        [DisplayName("车牌类型")]
        [JsonProperty(Order = 9)]
        public virtual int LicenseType { get; set; }

        /// <summary>
        /// 车牌颜色
        /// </summary>
        [DisplayName("车牌颜色")]
        [JsonProperty(Order = 10)]
        public virtual string Color { get; set; }

        /// <summary>
        /// 进出方向
        /// </summary>
        [DisplayName("方向")]
        [JsonProperty(Order = 11)]
        public virtual int Direction { get; set; }

        /// <summary>
        /// 抬杠方式
        /// </summary>
        [DisplayName("抬杠方式")]
        [JsonProperty(Order = 12)]
        public virtual int Way { get; set; }

        /// <summary>
        /// 车辆大图
        /// </summary>
        [DisplayName("车辆大图")]
        [JsonProperty(Order = 13)]
        public virtual string BigImage { get; set; }

        /// <summary>
        /// 车辆小图
        /// </summary>
        [DisplayName("车辆小图")]
        [JsonProperty(Order = 14)]
        public virtual string SmallImage { get; set; }

        /// <summary>
        /// 车辆全景图（存储之前带参数调用http://图片服务器ip:port/ws/cloud/image/rotateimage进行裁剪返回url之后的图片路径）
        /// </summary>
        [DisplayName("全景图")]
        [JsonProperty(Order = 15)]
        public virtual string FullImage { get; set; }
    }
}
