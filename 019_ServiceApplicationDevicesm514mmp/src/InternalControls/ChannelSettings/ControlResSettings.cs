using ServiceApplication.Devices.m514mmp.Driver;

namespace ServiceApplication.Devices.m514mmp.InternalControls.ChannelSettings
{
    /// <summary>
    /// Сопротивление: диапазон 0...2000 Ом (MAX) или 0...400 Ом (MIN) и схема подключения.
    /// </summary>
    public class ControlResSettings : ControlSettingsBase
    {
        public ControlResSettings(int channel)
            : base(channel)
        {
            // true means 0...2000 Ω and false means 0...400 Ω.
            AddChoice("Диапазон", "0...2000 Ом", "0...400 Ом", Channels.ResRanges[mChannel], value => Parameter1 = value);
            // true means the 3-wire circuit and false the 4-wire one.
            AddChoice("Схема", "3-х пров.", "4-х пров.", Channels.ResTypeIs3[mChannel], value => Parameter2 = value);
        }

        public override SignalType Signal { get { return SignalType.Res; } }

        public override object Parameter1
        {
            get { return Channels.ResRanges[mChannel]; }
            set { Channels.ResRanges[mChannel] = (bool)value; }
        }

        public override object Parameter2
        {
            get { return Channels.ResTypeIs3[mChannel]; }
            set { Channels.ResTypeIs3[mChannel] = (bool)value; }
        }
    }
}
