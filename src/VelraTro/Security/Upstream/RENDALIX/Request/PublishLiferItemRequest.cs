/*
 * Holds one real-time reading from a lift for publishing, marked with the IRequest and IEntity
 * interfaces. Each property has a display name and a JsonProperty Order but no key name, so fields
 * are told apart by their Order numbers rather than by names. The numbers run 0, 1, 6, 7 and then
 * 15 to 28, with gaps between. When an instance is the DataPoint of PublishRequest, these Order
 * values become the field indexes.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace VelraTro.Security.Upstream.RENDALIX.Request
{
    /// <summary>
    /// Time, Status, SwitchStatus, Weight, WeightPercent, FrontStatus, BackStatus, Height, Speed,
    /// Obliguity, WorkStatus, Floor and PeopleCount are value types and can never be null.
    /// PublishRequest.Value therefore always lists them, with 0 or DateTime.MinValue when unset.
    /// Channel, Name, Alarms, Notes and AlarmText are left out while null. For example, with only
    /// Channel set, the list holds 14 entries: Channel at index 0 plus the 13 value-type fields.
    /// Every property is virtual, so a derived type can override it.
    /// </summary>
    public class PublishLiferItemRequest : VelraTro.Model.IRequest, VelraTro.Model.IEntity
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
        public virtual byte Status { get; set; }

        /// <summary>
        /// 开关状态
        /// </summary>
        [DisplayName("开关状态")]
        [JsonProperty(Order = 15)]
        public virtual byte SwitchStatus { get; set; }

        /// <summary>
        /// 载重
        /// </summary>
        [DisplayName("载重")]
        [JsonProperty(Order = 16)]
        public virtual float Weight { get; set; }

        /// <summary>
        /// 载重百分比
        /// </summary>
        [DisplayName("载重百分比")]
        [JsonProperty(Order = 17)]
        public virtual float WeightPercent { get; set; }

        /// <summary>
        /// 台面前门锁状态
        /// </summary>
        [DisplayName("前门锁状态")]
        [JsonProperty(Order = 18)]
        public virtual byte FrontStatus { get; set; }

        /// <summary>
        /// 台面后门锁状态
        /// </summary>
        [DisplayName("后门锁状态")]
        [JsonProperty(Order = 19)]
        public virtual byte BackStatus { get; set; }

        /// <summary>
        /// 运行高度
        /// </summary>
        [DisplayName("运行高度")]
        [JsonProperty(Order = 20)]
        public virtual float Height { get; set; }

        /// <summary>
        /// 运行速度
        /// </summary>
        [DisplayName("运行速度")]
        [JsonProperty(Order = 21)]
        public virtual float Speed { get; set; }

        /// <summary>
        /// 平台稳定角度
        /// </summary>
        [DisplayName("桥箱倾斜度")]
        [JsonProperty(Order = 22)]
        public virtual float Obliguity { get; set; }

        /// <summary>
        /// 设备运行状态
        /// </summary>
        [DisplayName("升降机运行状态")]
        [JsonProperty(Order = 23)]
        public virtual int WorkStatus { get; set; }

        /// <summary>
        /// 当前楼层
        /// </summary>
        [DisplayName("当前楼层")]
        [JsonProperty(Order = 24)]
        public virtual int Floor { get; set; }

        /// <summary>
        /// 人数
        /// </summary>
        [DisplayName("桥箱人数")]
        [JsonProperty(Order = 25)]
        public virtual int PeopleCount { get; set; }

        /// <summary>
        /// 设备预警
        /// </summary>
        [DisplayName("预警")]
        [JsonProperty(Order = 26)]
        public virtual string Alarms { get; set; }

        /// <summary>
        /// 预留字段
        /// </summary>
        [DisplayName("备注")]
        [JsonProperty(Order = 27)]
        public virtual string Notes { get; set; }

        /// <summary>
        /// 预警信息
        /// </summary>
        [DisplayName("预警信息")]
        [JsonProperty(Order = 28)]
        public virtual string AlarmText { get; set; }
    }
}
