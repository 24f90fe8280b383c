using AutoMapper;

namespace VelraTro.AutoMapper
{
    /// <summary>
    /// A profile whose maps are declared by the Configure of the class that derives from it.
    /// </summary>
    public abstract class AutoMapperConfiguration : Profile
    {
        protected AutoMapperConfiguration()
        {
            Configure();
        }

        /// <summary>Declares the maps.</summary>
        public abstract void Configure();
    }
}
