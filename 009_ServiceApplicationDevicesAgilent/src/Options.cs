using System;
using System.IO.Ports;

namespace ServiceApplication.Devices.Agilent34401A
{
    /// <summary>
    /// Сохраняемые настройки мультиметра. Параметры порта по умолчанию - как у драйвера
    /// (9600 8N2).
    /// </summary>
    public class Options : MarshalByRefObject
    {
        public string PortName { get; set; }
        public int PortSpeed { get; set; }
        public int DataBits { get; set; }
        public Parity PortParity { get; set; }
        public StopBits PortStopBits { get; set; }

        public double AccuracyCurrent { get; set; }
        public double AccuracyVoltage { get; set; }
        public string DescriptionFormat { get; set; }

        public Range Range { get; set; }
        public Resolution Resolution { get; set; }

        public Options()
        {
            PortName = string.Empty;
            PortSpeed = 9600;
            DataBits = 8;
            PortParity = Parity.None;
            PortStopBits = StopBits.Two;
            AccuracyCurrent = 0.05;
            AccuracyVoltage = 0.0035;
            DescriptionFormat = string.Empty;
            Range = Range.DEF;
            Resolution = Resolution.DEF;
        }
    }
}
