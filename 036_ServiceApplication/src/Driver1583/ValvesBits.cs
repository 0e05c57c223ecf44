/*
 * Seven valve flags, one bit each; bit 0x80 has no name.
 */
using System;

namespace Driver1583 {
	[Flags]
	public enum ValvesBits : byte {
		None   = 0x00,
		Valve1 = 0x01,
		Valve2 = 0x02,
		Valve3 = 0x04,
		Valve4 = 0x08,
		Valve5 = 0x10,
		Valve6 = 0x20,
		Valve7 = 0x40
	}
}
