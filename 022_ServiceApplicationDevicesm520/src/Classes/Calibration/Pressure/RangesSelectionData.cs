using System.Collections.Generic;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.Classes.Calibration.Pressure
{
	public class RangesSelectionData
	{
		public RangesSelectionData()
		{
			// Every list starts empty and is replaced never, only filled; the two limits start at
			// 0.0.
			RangesPaths = new List<string>();
			SubrangesLrv = new List<double>();
			SubrangesUrv = new List<double>();
			RangeLrv = 0.0;
			RangeUrv = 0.0;
			CoeffsP = new List<int>();
		}

		/// <summary>
		/// Пути в CTM до диапазонов
		/// </summary>
		public List<string> RangesPaths { get; private set; }

		/// <summary>
		/// Верхний предел диапазона
		/// </summary>
		public double RangeUrv { get; set; }

		/// <summary>
		/// Нижний предел диапазона
		/// </summary>
		public double RangeLrv { get; set; }

		/// <summary>
		///  Верхние пределы поддиапазонов
		/// </summary>
		public List<double> SubrangesUrv { get; private set; }

		/// <summary>
		/// Нижние пределы поддиапазонов
		/// </summary>
		public List<double> SubrangesLrv { get; private set; }

		/// <summary>
		/// Единицы измерения
		/// </summary>
		public HartUnits Units { get; set; }

		/// <summary>
		/// Coefficients as integers, filled by the caller; no pairing with other lists is enforced
		/// here.
		/// </summary>
		public List<int> CoeffsP { get; private set; }
	}
}
