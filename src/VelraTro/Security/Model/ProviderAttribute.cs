using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// The upstream provider that a service talks to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ProviderAttribute : Attribute
    {
        public ProviderAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
