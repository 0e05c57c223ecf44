using System;

namespace MChart2
{
	/// <summary>
	/// Ось для вывода дат и втемени
	/// </summary>
	public class AxisDateTime : AxisBase
	{
		public AxisDateTime()
		{
			mFormat = "{0:H:mm:ss}";
		}
		public AxisDateTime(AxisBase template) : base(template)
		{
			mFormat = "{0:H:mm:ss}";
			if(template is AxisDateTime)
			{
				mFormat = (template as AxisDateTime).Format;
			}
		}
		
		/// <summary>
		/// Получить сформатированную строку для отсечек
		/// </summary>
		protected override string GetString(double min, double max, double value)
		{
			// The value is DateTime ticks as produced by ChartSerie.GetMinMax; rounding to Int64
			// must stay within the DateTime tick range or the constructor throws.
			DateTime dt = new DateTime(Convert.ToInt64(value));
			return string.Format(mFormat, dt);
		}

		/// <summary>
		/// Тип данных для оси
		/// </summary>
		public override AxisValueType ValueType
		{
			get{return AxisValueType.DateTime;}
		}
	}
}
