/*
 * Describes pressure ranges at three levels: a subrange with its own low and high pressure and
 * type, a range built from subranges, and a code built from ranges. Range518 and Code518 take the
 * smallest low and the largest high of their parts as their own bounds. They start with the first
 * part's type and widen it to GageVacuum when mixed parts disagree. Both outer constructors read
 * element 0, so an empty array throws IndexOutOfRangeException.
 */
namespace ServiceApplication.Devices.m520.Driver
{
    public class Subrange518
    {
        public Subrange518(double pressureLow, double pressureHigh, RangeType type)
        {
            PressureLow = pressureLow;
            PressureHigh = pressureHigh;
            Type = type;
        }

        /// <summary>
        /// Derives the type from the bounds unless absolute is set; a bound counts as zero when
        /// NumbersComparer.Equals matches it to 0 with 1e-4.
        /// </summary>
        public Subrange518(double pressureLow, double pressureHigh, bool absolute)
        {
            PressureLow = pressureLow;
            PressureHigh = pressureHigh;
            if (absolute)
            {
                Type = RangeType.Absolute;
            }
            else if (PressureLow < 0 && PressureHigh > 0)
            {
                // A range spanning zero, e.g. -50 to 50, is gage-vacuum.
                Type = RangeType.GageVacuum;
            }
            else if (PressureLow < 0 && NumbersComparer.Equals(PressureHigh, 0, 1e-4))
            {
                // Negative low with a high of zero, e.g. -100 to 0, is vacuum.
                Type = RangeType.Vacuum;
            }
            else if (PressureHigh > 0 && NumbersComparer.Equals(PressureLow, 0, 1e-4))
            {
                // A low of zero with a positive high, e.g. 0 to 250, is gage.
                Type = RangeType.Gage;
            }
            else
            {
                // Everything else also falls to gage-vacuum, e.g. 10 to 100 or -100 to -10.
                Type = RangeType.GageVacuum;
            }
        }

        public double PressureLow { get; private set; }
        public double PressureHigh { get; private set; }
        public RangeType Type { get; private set; }

        public override string ToString()
        {
            return string.Format("{0:F3}...{1:F3} ({2})", PressureLow, PressureHigh, Type.ToString());
        }
    }

    public class Range518
    {
        public Range518(Subrange518[] subranges)
        {
            Type = subranges[0].Type;
            // Bounds start at the extreme double values so the first subrange always replaces
            // them.
            PressureLow = double.MaxValue;
            PressureHigh = double.MinValue;
            Subranges = subranges;
            foreach (Subrange518 subrange in subranges)
            {
                if (PressureLow > subrange.PressureLow)
                {
                    PressureLow = subrange.PressureLow;
                }
                if (PressureHigh < subrange.PressureHigh)
                {
                    PressureHigh = subrange.PressureHigh;
                }
                // Only Vacuum and Absolute are widened: Vacuum meeting Absolute or GageVacuum, or
                // Absolute meeting Vacuum or GageVacuum, becomes GageVacuum. Gage and GageVacuum
                // never change. So Vacuum, Gage, GageVacuum ends as GageVacuum, while Vacuum then
                // Gage stays Vacuum.
                if (subrange.Type != Type)
                {
                    if (subrange.Type == RangeType.Absolute || subrange.Type == RangeType.GageVacuum)
                    {
                        if (Type == RangeType.Vacuum)
                        {
                            Type = RangeType.GageVacuum;
                        }
                    }
                    if (subrange.Type == RangeType.Vacuum || subrange.Type == RangeType.GageVacuum)
                    {
                        if (Type == RangeType.Absolute)
                        {
                            Type = RangeType.GageVacuum;
                        }
                    }
                }
            }
        }

        public double PressureLow { get; private set; }
        public double PressureHigh { get; private set; }
        public Subrange518[] Subranges { get; private set; }
        public RangeType Type { get; private set; }

        public override string ToString()
        {
            return string.Format("{0:F3}...{1:F3} [{2}] ({3})", PressureLow, PressureHigh, Subranges.Length, Type);
        }
    }

    public class Code518
    {
        public Code518(string code, double pressureMax, Range518[] ranges)
        {
            Code = code;
            // PressureMax is stored as given and is not checked against the ranges.
            PressureMax = pressureMax;
            Ranges = ranges;
            Type = ranges[0].Type;
            PressureLow = double.MaxValue;
            PressureHigh = double.MinValue;
            foreach (Range518 range in ranges)
            {
                if (PressureLow > range.PressureLow)
                {
                    PressureLow = range.PressureLow;
                }
                if (PressureHigh < range.PressureHigh)
                {
                    PressureHigh = range.PressureHigh;
                }
                // Same widening rule as Range518, applied to the ranges' combined types.
                if (range.Type != Type)
                {
                    if (range.Type == RangeType.Absolute || range.Type == RangeType.GageVacuum)
                    {
                        if (Type == RangeType.Vacuum)
                        {
                            Type = RangeType.GageVacuum;
                        }
                    }
                    if (range.Type == RangeType.Vacuum || range.Type == RangeType.GageVacuum)
                    {
                        if (Type == RangeType.Absolute)
                        {
                            Type = RangeType.GageVacuum;
                        }
                    }
                }
            }
        }

        public string Code { get; private set; }
        public double PressureMax { get; private set; }
        public Range518[] Ranges { get; private set; }
        public RangeType Type { get; private set; }
        public double PressureLow { get; private set; }
        public double PressureHigh { get; private set; }

        public override string ToString()
        {
            // Arguments are reordered so the code string prints first, e.g. "X 0.000...250.000 [3]
            // (Gage)".
            return string.Format("{4} {0:F3}...{1:F3} [{2}] ({3})", PressureLow, PressureHigh, Ranges.Length, Type, Code);
        }
    }
}
