using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// A property that is not sent in the request body.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NotParameterAttribute : Attribute
    {
    }
}
