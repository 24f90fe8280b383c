/*
 * One attendance punch: the device serial, the worker's ID number, the time and the site photo
 * with its file name.
 */
using System;

namespace VelraTro.Security.Model.Labor
{
    /// <summary>
    /// 考勤记录
    /// </summary>
    public class AttendanceItem
    {
        /// <summary>设备序列号</summary>
        public string Sn { get; set; }

        public string IDNum { get; set; }

        public DateTime Time { get; set; }

        /// <summary>现场照片</summary>
        public byte[] FileData { get; set; }

        public string FileName { get; set; }
    }
}
