/*
 * Holds the settings for the hermetic test, with defaults of 30 for the display time, 1 for the
 * interval, 3 decimal digits, a limit of 0.001 and damping of 1.
 */
namespace ServiceApplication.Devices.m515sa.Classes.Options
{
    public class HermTestOptions
    {
        public int TimeDisplay { get; set; }
        public int TimeInterval { get; set; }
        public int DecimalDigits { get; set; }
        public double Limit { get; set; }
        public int Damping { get; set; }

        public HermTestOptions()
        {
            TimeDisplay = 30;
            TimeInterval = 1;
            DecimalDigits = 3;
            Limit = 0.001;
            Damping = 1;
        }
    }
}
