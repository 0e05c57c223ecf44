namespace ServiceApplication.Devices.SignalsBoard.Classes.Options
{
    /// <summary>
    /// Настройки непрерывного считывания данных ADC
    /// </summary>
    public class MonitoringOptions
    {
        public MonitoringOptions()
        {
            // Default of three digits applies when no saved options exist; the control's own
            // maximum is 7.
            DecimalDigits = 3;
        }
        /// <summary>
        /// Разрядность числа
        /// </summary>
        public int DecimalDigits { get; set; }
    }
}
