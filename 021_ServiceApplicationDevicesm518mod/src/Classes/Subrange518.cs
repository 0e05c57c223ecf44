/*
 * Holds one subrange's lower and upper pressure and its RangeType. The type is either given
 * directly or derived from the signs of the limits, and all values are fixed at construction.
 */
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.Classes
{
    /// <summary>
    ///  Поддиапазон датчика
    /// </summary>
    public class Subrange518
    {
        double mPressureLow;
        double mPressureHigh;
        RangeType mType;

        public Subrange518(double pressureLow, double pressureHigh, RangeType type)
        {
            this.mPressureLow = pressureLow;
            this.mPressureHigh = pressureHigh;
            this.mType = type;
        }

        public Subrange518(double pressureLow, double pressureHigh, bool absolute)
        {
            this.mPressureLow = pressureLow;
            this.mPressureHigh = pressureHigh;

            if (absolute)
            {
                // The absolute flag wins regardless of the limits.
                mType = RangeType.Absolute;
            }
            else
            {
                // This strict-sign test runs before the near-zero tests, so -1..0.00005 gives
                // GageVacuum rather than Vacuum.
                if ((mPressureLow < 0) && (mPressureHigh > 0))
                {
                    mType = RangeType.GageVacuum;
                }
                else if ((mPressureLow < 0) && NumbersComparer.Equals(mPressureHigh, 0.0, 0.0001))
                {
                    // -1..0 gives Vacuum; the upper limit only has to pass NumbersComparer.Equals
                    // against zero with tolerance 0.0001.
                    mType = RangeType.Vacuum;
                }
                else if ((mPressureHigh > 0) && NumbersComparer.Equals(mPressureLow, 0.0, 0.0001))
                {
                    // 0..6 gives Gage by the same near-zero test on the lower limit.
                    mType = RangeType.Gage;
                }
                else
                {
                    // All remaining cases fall back to GageVacuum: both limits positive, such as
                    // 10..20; both negative, such as -20..-10; or both near zero, such as 0..0.
                    mType = RangeType.GageVacuum; 
                }
            }
        }

        /// <summary>
        /// Поддиапазон из таблицы поддиапазонов задатчика 530: верхний предел, затем нижний.
        /// </summary>
        public Subrange518(double pressureHigh, double pressureLow)
            : this(pressureLow, pressureHigh, false)
        {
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
        /// Тип поддиапазона
        /// </summary>
        public RangeType Type
        {
            get { return mType; }
        }

        public override string ToString()
        {
            return string.Format("{0:F3}...{1:F3} ({2})", mPressureLow, mPressureHigh, mType);
        }
    }
}
