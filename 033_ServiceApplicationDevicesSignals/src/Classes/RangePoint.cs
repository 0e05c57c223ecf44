/*
 * Holds one range entry as a float value, a display precision byte and a units code byte; Size is
 * 6 because RangesList packs each entry as four float bytes followed by those two bytes.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    [Serializable]
    public class RangePoint
    {
        float mValue;
        byte mPrecision;
        byte mUnits;

        public RangePoint()
        {
            mValue = 12.0f;
            mPrecision = 1;
            mUnits = 0;
        }

        /// <summary>
        /// Convert.ToByte throws OverflowException when units or precision lies outside 0–255.
        /// </summary>
        public RangePoint(double value, int units, int precision)
        {
            mValue = Convert.ToSingle(value);
            mPrecision = Convert.ToByte(precision);
            mUnits = Convert.ToByte(units);
        }

        public float Value
        {
            get { return mValue; }
            set { mValue = value; }
        }
       
        /// <summary>
        /// Точность отображения 
        /// </summary>
        public byte Precision
        {
            get { return mPrecision; }
            set { mPrecision = value; }
        }
        
        /// <summary>
        /// Внутренний код единиц измерения диапазона (8 бит)
        /// </summary>
        public byte Units
        {
            get { return mUnits; }
            set { mUnits = value; }
        }

		public static int Size
		{
			get { return 6; }
		}

        public override string ToString()
        {
            // Value 12, precision 1 and units 0 print as "12, .1d, 0".
            return string.Format("{0}, .{1}d, {2}", Value, Precision, Units);
        }

    }
}
