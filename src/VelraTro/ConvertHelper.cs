using AutoMapper;

namespace VelraTro
{
    /// <summary>
    /// Maps objects through the maps that the registration makes known.
    /// </summary>
    public static class ConvertHelper
    {
        /// <summary>Set by the registration.</summary>
        public static IMapper Mapper { get; set; }

        public static T Convert<T>(object source)
        {
            return Mapper.Map<T>(source);
        }
    }
}
