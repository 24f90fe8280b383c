using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// 道闸状态
    /// </summary>
    public class PushParkStatusRequest
    {
        /// <summary>The gate's id at the upstream.</summary>
        public string OutId { get; set; }

        public string Channel { get; set; }

        public DateTime UpdateTime { get; set; }

        /// <summary>1=在线</summary>
        public int Status { get; set; }
    }
}
