/*
 * Holds ADC options, defaulting to a one-second window and both channels set to zero.
 */
namespace ServiceApplication.Devices.m520.Classes.Options
{
    public class AdcOptions
    {
        public AdcOptions()
        {
            WindowSeconds = 1;
            Channel1 = 0;
            Channel2 = 0;
        }

        public int WindowSeconds { get; set; }
        public int Channel1 { get; set; }
        public int Channel2 { get; set; }
    }
}
