using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// An upstream refused the call.
    /// </summary>
    public class FailException : Exception
    {
        public FailException(string message) : base(message)
        {
        }
    }
}
