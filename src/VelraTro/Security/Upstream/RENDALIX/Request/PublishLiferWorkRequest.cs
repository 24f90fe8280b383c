/*
 * Describes one completed lift trip for publishing, marked with the IRequest and IEntity
 * interfaces: start and end time, load, people, heights, speeds, tilt, status and floors. Fields
 * are told apart by JsonProperty Order rather than by key name. Channel is 0 and the rest run from
 * 29 to 51, so apart from Channel they do not overlap the 0, 1, 6, 7 and 15 to 28 used by the
 * real-time lift reading. Orders 44 and 47 to 50 are not used here.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    /// <summary>
    /// When this type is PublishRequest's DataPoint, each Order becomes that field's index, so
    /// StartTime gives 29 and EndFloor gives 51. Every property except Channel is a value type and
    /// is always listed, with 0 or DateTime.MinValue if never set; Channel is left out while null.
    /// StartFloor and EndFloor are bytes, so they hold only 0 to 255. Unlike the other properties
    /// they are not virtual, so a derived type cannot override them.
    /// </summary>
    public class PublishLiferWorkRequest : VelraTro.Model.IRequest, VelraTro.Model.IEntity
    {
        /// <summary>
        /// 设备序号
        /// </summary>
        [DisplayName("设备序号")]
        [JsonProperty(Order = 0)]
        public virtual string Channel { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [DisplayName("开始时间")]
        [JsonProperty(Order = 29)]
        public virtual DateTime StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [DisplayName("结束时间")]
        [JsonProperty(Order = 30)]
        public virtual DateTime EndTime { get; set; }

        /// <summary>
        /// 载重
        /// </summary>
        [DisplayName("本次载重")]
        [JsonProperty(Order = 31)]
        public virtual float Weight { get; set; }

        /// <summary>
        /// 载重百分比
        /// </summary>
        [DisplayName("载重百分比")]
        [JsonProperty(Order = 32)]
        public virtual float WeightPercent { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        [DisplayName("本次人数")]
        [JsonProperty(Order = 33)]
        public virtual int PeopleCount { get; set; }

        /// <summary>
        /// 起点高度
        /// </summary>
        [DisplayName("起始高度")]
        [JsonProperty(Order = 34)]
        public virtual float StartHeight { get; set; }

        /// <summary>
        /// 结束高度
        /// </summary>
        [DisplayName("终点高度")]
        [JsonProperty(Order = 35)]
        public virtual float EndHeight { get; set; }

        /// <summary>
        /// 总高度
        /// </summary>
        [DisplayName("行程高度")]
        [JsonProperty(Order = 36)]
        public virtual float Height { get; set; }

        /// <summary>
        /// 平台方向
        /// </summary>
        [DisplayName("启升方向")]
        [JsonProperty(Order = 37)]
        public virtual int Direction { get; set; }

        /// <summary>
        /// 平均速度
        /// </summary>
        [DisplayName("平均速度")]
        [JsonProperty(Order = 38)]
        public virtual float Speed { get; set; }

        /// <summary>
        /// 最大速度
        /// </summary>
        [DisplayName("最大速度")]
        [JsonProperty(Order = 39)]
        public virtual float MaxSpeed { get; set; }

        /// <summary>
        /// 最小速度
        /// </summary>
        [DisplayName("最小速度")]
        [JsonProperty(Order = 40)]
        public virtual float MinSpeed { get; set; }

        /// <summary>
        /// 最大X倾斜度
        /// </summary>
        [DisplayName("最大x倾斜度")]
        [JsonProperty(Order = 41)]
        public virtual float MaxObliguityX { get; set; }

        /// <summary>
        /// 最大Y倾斜度
        /// </summary>
        [DisplayName("最大Y倾斜度")]
        [JsonProperty(Order = 42)]
        public virtual float MaxObliguityY { get; set; }

        /// <summary>
        /// 设备状态
        /// </summary>
        [DisplayName("系统状态")]
        [JsonProperty(Order = 43)]
        public virtual byte Status { get; set; }

        /// <summary>
        /// 开关状态
        /// </summary>
        [DisplayName("门锁开关状态")]
        [JsonProperty(Order = 45)]
        public virtual byte SwitchStatus { get; set; }

        /// <summary>
        /// 起点楼层
        /// </summary>
        [DisplayName("开始楼层")]
        [JsonProperty(Order = 46)]
        public byte StartFloor { get; set; }

        /// <summary>
        /// 终点楼层
        /// </summary>
        [DisplayName("结束楼层")]
        [JsonProperty(Order = 51)]
        public byte EndFloor { get; set; }
    }
}
