namespace ServiceApplication.Devices.PACE5000.Classes
{
    /// <summary>
    /// Ответ на *IDN?: изготовитель, модель, серийный номер, тип и версия, в порядке полей ответа.
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// A default instance has empty strings, not nulls, in every property.
        /// </summary>
        public DeviceInfo()
            : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Values are stored exactly as given, with no trimming or checks. The properties can only
        /// be set here.
        /// </summary>
        public DeviceInfo(string manufacturer, string model, string serial, string deviceType, string version)
        {
            Manufacturer = manufacturer;
            Model = model;
            Serial = serial;
            DeviceType = deviceType;
            Version = version;
        }

        public string Manufacturer { get; private set; }

        public string Model { get; private set; }

        public string Serial { get; private set; }

        public string DeviceType { get; private set; }

        public string Version { get; private set; }
    }
}
