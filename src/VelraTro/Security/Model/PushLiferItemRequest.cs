/*
 * One real-time lifter reading: door state, load, height, speed, tilt, floor and head count with
 * their alarm flags, addressed by the device's upstream OutId and channel.
 */
using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// 人货梯实时数据
    /// </summary>
    public class PushLiferItemRequest
    {
        /// <summary>The device's id at the upstream.</summary>
        public string OutId { get; set; }

        public string Channel { get; set; }

        public DateTime Time { get; set; }

        /// <summary>
        /// Close is the enum's zero value, so a reading without a door state reads as closed.
        /// </summary>
        public LifterDoorState DoorState { get; set; }

        public double Weight { get; set; }

        public double Height { get; set; }

        public double Speed { get; set; }

        /// <summary>
        /// Only the X tilt is carried here; the work record holds maxima on both X and Y.
        /// </summary>
        public double ObliguityX { get; set; }

        public int Floor { get; set; }

        public int PeopleCount { get; set; }

        public bool SpeedPreAlarm { get; set; }

        public bool SpeedAlarm { get; set; }

        public bool PeopleCountAlarm { get; set; }

        public bool WeightPreAlarm { get; set; }

        public bool WeightAlarm { get; set; }
    }
}
