using System.IO.Ports;

namespace ServiceApplication.Devices.PACE5000.Driver
{
    /// <summary>
    /// Параметры порта драйвера. WriteTimeout - ожидание первого байта ответа, ReadTimeout - пауза,
    /// после которой ответ считается законченным (так их передаёт PaceDriver.Exchange).
    /// </summary>
    public class PortProperties
    {
        public PortProperties()
        {
            PortName = string.Empty;
            BaudRate = 9600;
            DataBits = 8;
            StopBits = StopBits.One;
            Parity = Parity.None;
            WriteTimeout = 1000;
            ReadTimeout = 100;
        }

        public string PortName { get; set; }

        public int BaudRate { get; set; }

        public int DataBits { get; set; }

        public StopBits StopBits { get; set; }

        public Parity Parity { get; set; }

        public int WriteTimeout { get; set; }

        public int ReadTimeout { get; set; }
    }
}
