/*
 * Converts a Guid to a short display string for property views: the empty Guid shows as one fixed
 * text and any other Guid as "Ok", so the value itself is never shown.
 */
using System;
using System.ComponentModel;
using System.Globalization;
namespace ServiceApplication.Types
{
	public class GuidViewTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(String);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is Guid)
			{
				Guid lGuidValue = (Guid)value;
				if (lGuidValue == Guid.Empty)
				{
					return "пусто";
				} else
				{
					return "Ok";
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
