/*
 * Aggregates a sensor code's ranges. The constructor scans each Range518 once, storing the lowest
 * PressureLow, the highest PressureHigh and a merged RangeType, and the properties only return
 * these stored values. Range518 does the same over its Subrange518 items with the same type rule,
 * so Code518 sits on top of a two-level hierarchy.
 */
namespace ServiceApplication.Devices.m518module.Classes
{
    /// <summary>
    ///  Код датчика
    /// </summary>
    public class Code518
    {
        string mCode;
        double mPressureLow;
        double mPressureHigh;
        Range518[] mRanges;
        double mPressureMax;
        RangeType mType;

        public Code518(string code, double pressureMax, Range518[] ranges)
        {
            this.mCode = code;
            this.mPressureMax = pressureMax;
            this.mRanges = ranges;
            // At least one range is required, because ranges[0] is read before the loop; its type
            // is the starting point of the merge.
            this.mType = ranges[0].Type;
            // These seeds are the extremes, so the first range replaces both; ranges -100..0 and
            // 0..250 give PressureLow -100 and PressureHigh 250.
            this.mPressureLow = double.MaxValue;
            this.mPressureHigh = double.MinValue;

            foreach (Range518 r in ranges)
            {
                if (this.mPressureLow > r.PressureLow)
                {
                    this.mPressureLow = r.PressureLow;
                }

                if (this.mPressureHigh < r.PressureHigh)
                {
                    this.mPressureHigh = r.PressureHigh;
                }

                // Gage and Vacuum meeting in either order become GageVacuum. Any pair involving
                // Absolute, or a current GageVacuum, leaves the type as it is, so Absolute
                // followed by Gage stays Absolute.
                if (r.Type != this.mType)
                {
                    if ((r.Type == RangeType.Gage) || (r.Type == RangeType.GageVacuum))
                    {
                        if (this.mType == RangeType.Vacuum)
                        {
                            this.mType = RangeType.GageVacuum;
                        }
                    }

                    if ((r.Type == RangeType.Vacuum) || (r.Type == RangeType.GageVacuum))
                    {
                        if (this.mType == RangeType.Gage)
                        {
                            this.mType = RangeType.GageVacuum;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Код датчика
        /// </summary>
        public string Code
        {
            get { return mCode; }
        }

        /// <summary>
        /// Давление максимальное
        /// </summary>
        public double PressureMax
        {
            get { return mPressureMax; }
        }

        /// <summary>
        /// Массив поддиапазонов
        /// </summary>
        public Range518[] Ranges
        {
            get { return mRanges; }
        }

        /// <summary>
        /// Тип диапазона
        /// </summary>
        public RangeType Type
        {
            get { return mType; }
        }

        /// <summary>
        /// Нижний предел всего диапазона
        /// </summary>
        public double PressureLow
        {
            get { return mPressureLow; }
        }

        /// <summary>
        /// Верхний предел всего диапазона
        /// </summary>
        public double PressureHigh
        {
            get { return mPressureHigh; }
        }

        public override string ToString()
        {
            // Code first, then the limits to three decimals, the range count and the type; code X
            // over -100..250 with two ranges of type GageVacuum gives "X -100.000...250.000 [2]
            // (GageVacuum)".
            return string.Format("{4} {0:F3}...{1:F3} [{2}] ({3})", mPressureLow, mPressureHigh, mRanges.Length, mType, mCode);
        }
    }
}
