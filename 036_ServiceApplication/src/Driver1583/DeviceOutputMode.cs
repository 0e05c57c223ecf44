/*
 * Output modes, each stored in one byte. Each value carries a LocalDescription key that points
 * into Resources, and the type is bound to EnumTypeConverter for conversion.
 */
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Devices.switch1583.Properties;
using ServiceApplication.Types;

namespace Driver1583 {
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum DeviceOutputMode : byte {
		[LocalDescription(typeof(Resources), "DeviceOutputModeCurrent")]    Current    = 0x00,
		[LocalDescription(typeof(Resources), "DeviceOutputModeVoltage")]    Voltage    = 0x01,
		[LocalDescription(typeof(Resources), "DeviceOutputModeManometer")]  Manometer  = 0x02
	}
}
