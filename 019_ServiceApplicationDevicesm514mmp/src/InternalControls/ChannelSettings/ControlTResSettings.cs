using System;
using ServiceApplication.Devices.m514mmp.Driver;

namespace ServiceApplication.Devices.m514mmp.InternalControls.ChannelSettings
{
    /// <summary>
    /// Термосопротивление: НСХ, номинальное сопротивление R0, Ом, и схема подключения.
    /// </summary>
    public class ControlTResSettings : ControlSettingsBase
    {
        public ControlTResSettings(int channel)
            : base(channel)
        {
            // Parameter1's setter unboxes the chosen value to PairType and stores it in
            // Channels.TResRanges for this channel.
            AddList("Тип термосопротивления:", Enum.GetValues(typeof(PairType)), Channels.TResRanges[mChannel], value => Parameter1 = value);
            // R0 is limited to 1...10000 Ohm and stored through Parameter2.
            AddNumber("Номинал R0, Ом:", Channels.TResNominals[mChannel], 1, 10000, value => Parameter2 = value);
            // The wiring flag goes straight into Channels.TResTypeIs3 rather than through a
            // Parameter property.
            AddChoice("Схема", "3-х пров.", "4-х пров.", Channels.TResTypeIs3[mChannel], value => Channels.TResTypeIs3[mChannel] = value);
        }

        public override SignalType Signal { get { return SignalType.TRes; } }

        public override object Parameter1
        {
            get { return Channels.TResRanges[mChannel]; }
            set { Channels.TResRanges[mChannel] = (PairType)value; }
        }

        public override object Parameter2
        {
            get { return Channels.TResNominals[mChannel]; }
            // Unboxing needs a boxed double; a boxed int or decimal throws InvalidCastException.
            set { Channels.TResNominals[mChannel] = (double)value; }
        }
    }
}
