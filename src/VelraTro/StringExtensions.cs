using System;
using System.Text;

namespace VelraTro
{
    /// <summary>
    /// Checks and conversions on strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>The image server's base address, which relative image names resolve against; the host sets it.</summary>
        public static Uri ImageServerBaseUri { get; set; }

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
            // On Linux "/a.jpg" parses as an absolute file URI; it is a path on the image server.
            return Uri.TryCreate(value, UriKind.Absolute, out var uri) && !uri.IsFile ? value : new Uri(ImageServerBaseUri, value).AbsoluteUri;
        }
    }
}
