using ServiceApplication.Devices.m514mmp.Driver;

namespace ServiceApplication.Devices.m514mmp.InternalControls.ChannelSettings
{
    /// <summary>
    /// Напряжение: диапазон 0...1 В (VOLT? MAX) или 0...0,2 В (VOLT? MIN).
    /// </summary>
    public class ControlVoltSettings : ControlSettingsBase
    {
        public ControlVoltSettings(int channel)
            : base(channel)
        {
            // The range is a bool kept in Channels.VoltRanges; the two labels are the two values
            // of that flag.
            AddChoice("Диапазон", "0...1 В", "0...0,2 В", Channels.VoltRanges[mChannel], value => Parameter1 = value);
        }

        public override SignalType Signal { get { return SignalType.Volt; } }

        public override object Parameter1
        {
            get { return Channels.VoltRanges[mChannel]; }
            // Anything but a boxed bool throws InvalidCastException here.
            set { Channels.VoltRanges[mChannel] = (bool)value; }
        }
    }
}
