/*
 * Combines subranges into one range. The constructor takes the subranges as params and keeps the
 * array, and in one pass stores the smallest lower limit, the largest upper limit and a merged
 * type, which the read-only properties return.
 */
namespace ServiceApplication.Devices.m518module.Classes
{
    /// <summary>
    ///  Поддиапазон датчика
    /// </summary>
    public class Range518
    {
        double mPressureLow;
        double mPressureHigh;
        Subrange518[] mSubranges;
        RangeType mType;

        public Range518(params Subrange518[] subranges)
        {
            // Calling with no subranges fails here, since subranges[0] supplies the starting type.
            this.mType = subranges[0].Type;
            // With these seeds the first subrange sets both limits; subranges 0..1.6 and 0..6 give
            // 0..6.
            this.mPressureLow = double.MaxValue;
            this.mPressureHigh = double.MinValue;
            this.mSubranges = subranges;

            foreach (Subrange518 s in subranges)
            {
                if (this.mPressureLow > s.PressureLow)
                {
                    this.mPressureLow = s.PressureLow;
                }

                if (this.mPressureHigh < s.PressureHigh)
                {
                    this.mPressureHigh = s.PressureHigh;
                }

                // A current Vacuum meeting Gage or GageVacuum, or a current Gage meeting Vacuum or
                // GageVacuum, turns into GageVacuum. Absolute never merges, so Vacuum followed by
                // Absolute stays Vacuum.
                if (s.Type != this.mType)
                {
                    if ((s.Type == RangeType.Gage) || (s.Type == RangeType.GageVacuum))
                    {
                        if (this.mType == RangeType.Vacuum)
                        {
                            this.mType = RangeType.GageVacuum;
                        }
                    }

                    if ((s.Type == RangeType.Vacuum) || (s.Type == RangeType.GageVacuum))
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
        /// Нижний предел поддиапазона
        /// </summary>
        public double PressureLow
        {
            get { return mPressureLow; }
        }

        /// <summary>
        /// Верхний предел поддиапазона
        /// </summary>
        public double PressureHigh
        {
            get { return mPressureHigh; }
        }

        /// <summary>
        /// Массив поддиапазонов
        /// </summary>
        public Subrange518[] Subranges
        {
            get { return mSubranges; }
        }

        /// <summary>
        /// Тип диапазона
        /// </summary>
        public RangeType Type
        {
            get { return mType; }
        }

        public override string ToString()
        {
            // Prints the limits with three decimals, the subrange count in brackets and the type,
            // e.g. "0.000...6.000 [2] (Gage)".
            return string.Format("{0:F3}...{1:F3} [{2}] ({3})", mPressureLow, mPressureHigh, mSubranges.Length, mType);
        }
    }
}
