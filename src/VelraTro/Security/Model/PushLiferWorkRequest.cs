/*
 * One finished lifter run from start to end time, with its peak load, speed and tilt and its start
 * and end height and floor.
 */
using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// 人货梯工作记录
    /// </summary>
    public class PushLiferWorkRequest
    {
        /// <summary>The device's id at the upstream.</summary>
        public string OutId { get; set; }

        public string Channel { get; set; }

        public DateTime WorkStartTime { get; set; }

        public DateTime WorkEndTime { get; set; }

        public double MaxWeight { get; set; }

        public int PeopleCount { get; set; }

        public double StartHeight { get; set; }

        public double EndHeight { get; set; }

        public double MaxSpeed { get; set; }

        public double MaxObliguityX { get; set; }

        /// <summary>
        /// Tilt is kept on both axes here, while the real-time reading carries only X.
        /// </summary>
        public double MaxObliguityY { get; set; }

        public int StartFloor { get; set; }

        public int EndFloor { get; set; }
    }
}
