using System.IO.Ports;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Последовательный порт реестра SerialPorts (в том числе USB-UART преобразователь).
    /// Поведение - обычного SerialPort; параметры линии задаются при создании.
    /// </summary>
    public class PortUsbUart : SerialPort
    {
        public PortUsbUart(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }
    }
}
