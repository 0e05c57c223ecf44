using System;

namespace MChart2
{
	/// <summary>
	/// Description of EnumAxisValueType.
	/// </summary>
	public enum AxisValueType
	{
		/// <summary>
		/// None means the series has no X type yet; the first Add decides it.
		/// </summary>
		None = 0,
		Double,
		DateTime
	}
}
