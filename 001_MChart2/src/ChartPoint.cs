/*
 * Holds one chart point with both a numeric X and a date X plus a Y; the default constructor fills
 * numeric X with 0 and date X with the current time, and the typed constructors chain to it, so
 * the unused X keeps that default.
 */
using System;

namespace MChart2
{
	/// <summary>
	/// Одна точка графика
	/// </summary>
	public class ChartPoint
	{
		private double mXdouble;
		private DateTime mXdatetime;
		private double mY;

		public ChartPoint()
		{
			mXdouble = 0.0;
			mXdatetime = DateTime.Now;
			mY = 0.0;
		}
		
		public ChartPoint(double x, double y) : this()
		{
			mXdouble = x;
			mY = y;
		}
		
		public ChartPoint(DateTime x, double y) : this()
		{
			mXdatetime = x;
			mY = y;
		}
		
		public DateTime Xdate
		{
			get { return mXdatetime; }
			set { mXdatetime = value; }
		}

		public double Xdouble
		{
			get { return mXdouble; }
			set { mXdouble = value; }
		}
		
		public double Y
		{
			get
			{
				return mY;
			}
			set
			{
				mY = value;
			}
		}
	}
}
