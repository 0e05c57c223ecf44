/*
 * Maps enum members to and from the text of their DescriptionAttribute through reflection, so one
 * label serves both display and parsing. Both directions throw NotImplementedException with
 * EXCEPTION_MESSAGE when no description applies.
 */
using System;

namespace ServiceApplication.Devices.m510.MetrologyPart
{
    public static class MetrologyPartEnumConverter
    {
        public const string EXCEPTION_MESSAGE = "Конвертация для данного типа не предусмотрена";

        public static string ConvertToString(Object convertingValue)
        {
            // Finds the field named by the value's ToString, so the value must be a named enum
            // member; a combined or unnamed numeric value has no field of that name.
            Object[] attrArray = convertingValue.GetType().
                GetField(convertingValue.ToString()).
                GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

            if (attrArray != null && attrArray.Length > 0)
            {
                return (attrArray[attrArray.Length - 1] as System.ComponentModel.DescriptionAttribute).Description;
            }

            throw new NotImplementedException(EXCEPTION_MESSAGE);
        }

        public static Object ConvertFromString(String convertingValue, Type enumType)
        {
            // Members are scanned in Enum.GetValues order, and the first whose description equals
            // the text exactly and case-sensitively is returned boxed. For example, "1" with
            // VoltageSubrangeTypes yields V1.
            foreach (Object value in Enum.GetValues(enumType))
            {
                Object[] attrArray = value.GetType().
                  GetField(value.ToString()).
                  GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                if (attrArray != null && attrArray.Length > 0 && (attrArray[attrArray.Length - 1] as System.ComponentModel.DescriptionAttribute).Description == convertingValue)
                {
                    return value;
                }
            }
   
            throw new NotImplementedException(EXCEPTION_MESSAGE);
        }
    }
}
