/*
 * Describes an indexed, typed value, keeping the index as a string and the type as a lowercase
 * name. The non-generic form renames Single and DateTime.
 */
using System;

namespace VelraTro.Security.Upstream.RENDALIX
{
    public class Field<TValue>
    {
        public Field(int index, TValue value)
        {
            Index = index.ToString();
            Value = value;
        }

        public Field() : this(0, default) { }

        public string Index { get; set; }

        /// <summary>
        /// Computed from the runtime value each time, so a null Value throws here; an int value
        /// gives "int32".
        /// </summary>
        public string Type => Value.GetType().Name.ToLower();

        public TValue Value { get; set; }
    }

    public class Field
    {
        private string _type;

        public Field(int index, object value, Type type)
        {
            Index = index.ToString();
            Value = value;

            // With no type given, the value's runtime type is used; when both are null the type
            // name stays null.
            if (type == null && value != null)
            {
                type = value.GetType();
            }
            _type = GetTypeName(type);
        }

        public Field() : this(0, null, null) { }

        public string Index { get; set; }

        public string Type => _type;

        public object Value { get; set; }

        private string GetTypeName(Type type)
        {
            string output = type?.Name.ToLower();
            switch (output)
            {
                case "single":
                    {
                        output = "float";
                        break;
                    }
                case "datetime":
                    {
                        output = "string";
                        break;
                    }
            }
            return output;
        }
    }
}
