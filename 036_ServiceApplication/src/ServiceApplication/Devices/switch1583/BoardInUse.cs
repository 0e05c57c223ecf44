/*
 * Board choice with int values 0 and 1. Unlike BoardAddress it has no Broadcast value, and it
 * carries Resources description keys.
 */
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Devices.switch1583.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.switch1583 {
	[TypeConverter(typeof(EnumTypeConverter))]
	public enum BoardInUse : int {
		[LocalDescription(typeof(Resources), "BoardExternal")]  External = 0,
		[LocalDescription(typeof(Resources), "BoardInternal")]  Internal = 1
	}
}
