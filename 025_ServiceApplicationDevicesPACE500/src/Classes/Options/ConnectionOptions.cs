using System.IO.Ports;

namespace ServiceApplication.Devices.PACE5000.Classes.Options
{
    /// <summary>
    /// Параметры последовательного порта контроллера; Pace5k читает их в конструкторе и
    /// записывает обратно при изменении свойств порта.
    /// </summary>
    public class ConnectionOptions
    {
        public ConnectionOptions()
        {
            PortName = "COM1";
            PortSpeed = 9600;
            DataBits = 8;
            PortParity = Parity.None;
            PortStopBits = StopBits.One;
        }

        public string PortName { get; set; }

        public int PortSpeed { get; set; }

        public int DataBits { get; set; }

        public Parity PortParity { get; set; }

        public StopBits PortStopBits { get; set; }
    }
}
