namespace ServiceApplication.Devices.m518module.Classes.Options
{
    /// <summary>
    /// Holds only the display time for the ADC codes view.
    /// </summary>
    public class AdcOptions
    {
        public AdcOptions()
        {
            TimeDisplay = 30;
        }

        public int TimeDisplay { get; set; }
    }
}
