using ServiceApplication.Devices.m514mmp.Driver;

namespace ServiceApplication.Devices.m514mmp.InternalControls.ChannelSettings
{
    /// <summary>
    /// Ток: 0...20 мА (CURR?) или 4...20 мА (TCURR?).
    /// </summary>
    public class ControlCurrSettings : ControlSettingsBase
    {
        public ControlCurrSettings(int channel)
            : base(channel)
        {
            // true means 0...20 mA and false means 4...20 mA.
            AddChoice("Диапазон", "0...20 мА", "4...20 мА", Channels.CurrRanges[mChannel], value => Parameter1 = value);
        }

        public override SignalType Signal { get { return SignalType.Curr; } }

        public override object Parameter1
        {
            get { return Channels.CurrRanges[mChannel]; }
            set { Channels.CurrRanges[mChannel] = (bool)value; }
        }
    }
}
