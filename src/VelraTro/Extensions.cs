using System;
using System.Collections;
using System.Text;

namespace VelraTro
{
    /// <summary>
    /// Checks and conversions on plain values.
    /// </summary>
    public static class Extensions
    {
        /// <summary>The image server's base address, which relative image names resolve against; the host sets it.</summary>
        public static Uri ImageServerBaseUri { get; set; }

        /// <summary>False for null, a blank string and an empty collection; else true.</summary>
        public static bool HasVal(this object value)
        {
            return value switch
            {
                null => false,
                string text => !text.IsEmpty(),
                IEnumerable items => items.GetEnumerator().MoveNext(),
                _ => true,
            };
        }

        /// <summary>True for null and a blank string.</summary>
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>The hex MD5 of the string's UTF-8 bytes.</summary>
        public static string MD5(this string value)
        {
            return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(value)));
        }

        /// <summary>An absolute URI stays as it is; a relative image name resolves against ImageServerBaseUri.</summary>
        public static string ImageAbsoluteUri(this string value)
        {
            return Uri.TryCreate(value, UriKind.Absolute, out var uri) ? uri.ToString() : new Uri(ImageServerBaseUri, value).ToString();
        }
    }
}
