namespace ServiceApplication.Devices.m530.Classes.Options
{
    /// <summary>
    /// Сохраняемые настройки задатчика 530.
    /// </summary>
    public class Options
    {
        /// <summary>
        /// The sections are created here so a new instance never has null sections, and
        /// DescriptionFormat starts empty rather than null.
        /// </summary>
        public Options()
        {
            Connection = new ConnectionOptions();
            Device = new DeviceOptions();
            DescriptionFormat = string.Empty;
        }

        public ConnectionOptions Connection { get; set; }
        public DeviceOptions Device { get; set; }
        public string DescriptionFormat { get; set; }
    }

    public class ConnectionOptions
    {
        public ConnectionOptions()
        {
            PortName = "COM1";
            // 9600 is also the default value of the speed field on the connection screen.
            Speed = 9600;
        }

        public string PortName { get; set; }
        public int Speed { get; set; }
    }

    public class DeviceOptions
    {
        /// <summary>
        /// Готовность: 5 с в пределах 0.05 кПа от заданного; погрешность 0.05.
        /// </summary>
        public DeviceOptions()
        {
            ReadyWaitSeconds = 5;
            AccuracyPressure = 0.05;
            StabilityLimit = 0.05;
        }

        public int ReadyWaitSeconds { get; set; }
        public double AccuracyPressure { get; set; }
        public double StabilityLimit { get; set; }
    }
}
