/*
 * Turns a list of selected Variable and SubValue objects into one display string of their names
 * joined by ", ", using "none" when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms.Design;

namespace ServiceApplication.Types
{
    public class VariableSelectorTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // Only conversion to string is supported.
            return destType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            string res = string.Empty;

            // Null or any value other than a List<object> skips straight to the "none" fallback.
            if (value != null && value is List<object>)
            {
                List<object> vars = (List<object>)value;

                foreach (object obj in vars)
                {
                    if (obj is Variable)
                    {
                        // The separator is added only after res already holds text. Items A and B
                        // give "A, B". An empty first name means no comma comes before the next
                        // name.
                        if (!string.IsNullOrEmpty(res))
                        {
                            res += ", ";
                        }

                        res += (obj as Variable).Name;
                    }

                    // Elements that are neither Variable nor SubValue add nothing.
                    if (obj is SubValue)
                    { 
                        if (!string.IsNullOrEmpty(res))
                        {
                            res += ", ";
                        }

                        res += (obj as SubValue).Name;
                    }
                }
            }

            // Also covers lists where every matched item has an empty name.
            if (string.IsNullOrEmpty(res)) res = "none";

            return res;
        }
    }
}
