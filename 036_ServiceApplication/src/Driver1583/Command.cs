/*
 * Command codes, each stored as one byte and mostly grouped into Set/Get pairs. None is 0xFF,
 * which lies above every other code listed here.
 */
namespace Driver1583 {
	public enum Command : byte {
		GetAddress    = 0x02,

		SetChannel    = 0x0B,
		GetChannel    = 0x0C,
		SetChannelsOff= 0x0D,

		SetModeI      = 0x15,
		GetModeI      = 0x16,

		SetModeU      = 0x1F,
		GetModeU      = 0x20,

		SetMode524    = 0x29,
		GetMode524    = 0x2A,

		GetMeasI      = 0x34,

		GetMeasT      = 0x3E,

		SetValves     = 0x47,
		GetValves     = 0x48,
		SetValvesOff  = 0x49,

		SetModeVacuum = 0x51,
		GetModeVacuum = 0x52,

		GetContacts   = 0x5C,

		SetModeMan    = 0x65,
		GetModeMan    = 0x66,

		None          = 0xFF
	}
}
