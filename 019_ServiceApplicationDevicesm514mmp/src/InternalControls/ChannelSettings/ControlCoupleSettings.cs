using System;
using ServiceApplication.Devices.m514mmp.Driver;

namespace ServiceApplication.Devices.m514mmp.InternalControls.ChannelSettings
{
    /// <summary>
    /// Термопара: тип (НСХ) и температура холодного спая, °C.
    /// </summary>
    public class ControlCoupleSettings : ControlSettingsBase
    {
        public ControlCoupleSettings(int channel)
            : base(channel)
        {
            // The choice is written straight into the saved options for this channel through
            // Parameter1.
            AddList("Тип термопары:", Enum.GetValues(typeof(CoupleType)), Channels.CoupleTypes[mChannel], value => Parameter1 = value);
            // The temperature is limited to -50...100 °C with one decimal. AddNumber passes a
            // double, which the Parameter2 setter expects.
            AddNumber("Температура холодного спая, °C:", Channels.CoupleTemperatures[mChannel], -50, 100, value => Parameter2 = value);
        }

        public override SignalType Signal { get { return SignalType.TCouple; } }

        public override object Parameter1
        {
            get { return Channels.CoupleTypes[mChannel]; }
            set { Channels.CoupleTypes[mChannel] = (CoupleType)value; }
        }

        public override object Parameter2
        {
            get { return Channels.CoupleTemperatures[mChannel]; }
            set { Channels.CoupleTemperatures[mChannel] = (double)value; }
        }
    }
}
