/*
 * Holds the fields read from one identity card and travels inside a PushPersonnelRequest.
 */
using System;

namespace VelraTro.Security.Model.Labor
{
    /// <summary>
    /// 身份证
    /// </summary>
    public class IDCard
    {
        public string IDNum { get; set; }

        /// <summary>
        /// Male is the enum's zero value, so a card given without a gender reads as Male.
        /// </summary>
        public Gender Gender { get; set; }

        /// <summary>民族</summary>
        public string Issue { get; set; }

        /// <summary>
        /// An unset birth date stays DateTime.MinValue.
        /// </summary>
        public DateTime Birth { get; set; }

        /// <summary>签发机关</summary>
        public string Authority { get; set; }

        /// <summary>有效期限, 如 2015.03.01-2035.03.01</summary>
        public string DurationOfValidity { get; set; }

        public string Address { get; set; }

        /// <summary>证件照</summary>
        public string Photograph { get; set; }

        /// <summary>正反面</summary>
        public string[] IDCopies { get; set; }
    }
}
