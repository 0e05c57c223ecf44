/*
 * Status flags in one byte; None is zero, and both bits can be set together.
 */
using System;

namespace Driver1583 {
	[Flags]
	public enum DeviceStatus : byte {
		None              = 0x00,
		ErrorCommandHead  = 0x01,
		AlarmOn           = 0x02
	}
}
