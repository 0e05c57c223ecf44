using System.IO.Ports;

namespace ServiceApplication.Devices.NorviNo.Classes.Options
{
    /// <summary>
    /// Параметры порта; по умолчанию - как у драйвера (19200 8E1).
    /// </summary>
    public class ConnectionOptions
    {
        public string PortName { get; set; }
        public int PortSpeed { get; set; }
        public int DataBits { get; set; }
        public Parity PortParity { get; set; }
        public StopBits PortStopBits { get; set; }

        public ConnectionOptions()
        {
            PortName = string.Empty;
            PortSpeed = 19200;
            DataBits = 8;
            PortParity = Parity.Even;
            PortStopBits = StopBits.One;
        }
    }
}
