using System.Collections;

namespace VelraTro
{
    /// <summary>
    /// Checks on any value.
    /// </summary>
    public static class ObjectExtensions
    {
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
    }
}
