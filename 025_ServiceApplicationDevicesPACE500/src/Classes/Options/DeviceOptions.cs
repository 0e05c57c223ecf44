using ServiceApplication.Devices.PACE5000.Driver;

namespace ServiceApplication.Devices.PACE5000.Classes.Options
{
    /// <summary>
    /// Настройки контроллера; значения по умолчанию те же, что Pace5k задаёт до чтения настроек.
    /// </summary>
    public class DeviceOptions
    {
        /// <summary>
        /// If any default here changes, the matching initial value in Pace5k must change too, or
        /// the two will disagree.
        /// </summary>
        public DeviceOptions()
        {
            AccuracyPressure = 0.01;
            // An empty string rather than null, so the format can be used without a null check.
            DescriptionFormat = string.Empty;
            ReadyWaitSeconds = 30;
            OvershootType = OvershootMode.NotAllowed;
            SlewType = SlewMode.Maximum;
            SlewRate = 100;
        }

        public double AccuracyPressure { get; set; }

        public string DescriptionFormat { get; set; }

        public int ReadyWaitSeconds { get; set; }

        public OvershootMode OvershootType { get; set; }

        public SlewMode SlewType { get; set; }

        public double SlewRate { get; set; }
    }
}
