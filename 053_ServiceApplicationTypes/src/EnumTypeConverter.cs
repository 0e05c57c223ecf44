using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Конвертер перечислений с локализованными описаниями.
    /// В текущей культуре член показывается текстом своего DescriptionAttribute (LocalDescription),
    /// в инвариантной - именем члена (так единицы и коды хранятся в XML).
    /// Из строки принимается как имя, так и описание.
    /// </summary>
    public class EnumTypeConverter : EnumConverter
    {
        public EnumTypeConverter(Type type)
            : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Invariant culture falls through to EnumConverter, so stored text is the member name.
            // A null culture is treated like the current one and gets the description.
            if (destinationType == typeof(string) && value != null && culture != CultureInfo.InvariantCulture)
            {
                string text = GetDescription(value);
                if (text != null)
                {
                    return text;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                // Only exact, case-sensitive description matches are handled here. Member names
                // and everything else go to EnumConverter.
                text = text.Trim();
                foreach (FieldInfo field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    // If descriptions repeat, the first matching field wins.
                    if (text == Description(field))
                    {
                        return field.GetValue(null);
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Описание значения; для сочетания флагов - описания членов через запятую.
        /// null, если описания нет.
        /// </summary>
        private string GetDescription(object value)
        {
            // GetName gives null for undefined values, including flag combinations.
            string name = Enum.GetName(EnumType, value);
            if (name != null)
            {
                // A member without a description gives null, and ConvertTo then shows the name.
                return Description(EnumType.GetField(name));
            }
            if (EnumType.IsDefined(typeof(FlagsAttribute), false))
            {
                // Example: A=1 "a" and B=2 "b" with value 3 give "a, b". Value 5 with no member 4
                // leaves bits 4, so the result is null and the name form is used.
                ulong bits = Convert.ToUInt64(value);
                string result = null;
                foreach (FieldInfo field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    ulong flag = Convert.ToUInt64(field.GetValue(null));
                    string text = Description(field);
                    // Zero members and members without a description are skipped, so their bits
                    // remain and the result is null.
                    if (flag != 0 && (bits & flag) == flag && text != null)
                    {
                        result = result == null ? text : result + ", " + text;
                        // Cleared bits are not described again by a later overlapping member.
                        bits &= ~flag;
                    }
                }
                return bits == 0 ? result : null;
            }
            return null;
        }

        private static string Description(FieldInfo field)
        {
            DescriptionAttribute attr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attr == null ? null : attr.Description;
        }
    }
}
