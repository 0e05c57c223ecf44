/*
 * Two pressure modes with int values 0 and 1. Each has a Resources description key, and conversion
 * goes through EnumTypeConverter.
 */
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Devices.switch1583.Properties;
using ServiceApplication.Types;

namespace Driver1583 {
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum PressureMode : int {
		[LocalDescription(typeof(Resources), "PressureModeGageVacuum")]  GageVacuum = 0,
		[LocalDescription(typeof(Resources), "PressureModeAbsolute")]    Absolute   = 1
	}
}
