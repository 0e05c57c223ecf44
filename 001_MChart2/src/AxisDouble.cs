using System;

namespace MChart2
{
	/// <summary>
	/// Ось с численными координатами
	/// </summary>
	public class AxisDouble : AxisBase
	{
		public AxisDouble()
		{
			mFormat = "{0:F3}";
		}
		
		public AxisDouble(AxisBase template) : base(template)
		{
			mFormat = "{0:F3}";
			// Only another AxisDouble supplies its format; other templates keep the default.
			if(template is AxisDouble)
			{
				mFormat = (template as AxisDouble).Format;
			}
		}
		
		/// <summary>
		/// Создает строку отсечки с учетом формата
		/// </summary>
		protected override string GetString(double min, double max, double value)
		{
			// min and max are unused here; mFormat must be a composite format with index 0, for
			// example "{0:F3}" gives "1.500".
			return String.Format(mFormat, value);
		}

		public override AxisValueType ValueType
		{
			get{return AxisValueType.Double;}
		}
	}
}
