using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// 车辆通行数据
    /// </summary>
    public class PushVehicleItemRequest
    {
        public long Id { get; set; }

        /// <summary>The gate's id at the upstream.</summary>
        public string OutId { get; set; }

        public string Channel { get; set; }

        /// <summary>抬杆时间</summary>
        public DateTime LiftTime { get; set; }

        /// <summary>抬杆方式</summary>
        public int LiftType { get; set; }

        public string License { get; set; }

        /// <summary>车牌颜色: 1=蓝 2=黄 3=白 4=黑 5=绿</summary>
        public int Color { get; set; }

        /// <summary>1=进</summary>
        public int InOrOut { get; set; }

        /// <summary>车身图片</summary>
        public string VehicleBodyName { get; set; }

        /// <summary>车头图片</summary>
        public string VehicleHeadName { get; set; }
    }
}
