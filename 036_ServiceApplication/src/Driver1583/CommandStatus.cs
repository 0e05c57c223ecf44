/*
 * Command status codes in one byte; only four values are named.
 */
namespace Driver1583 {
	public enum CommandStatus : byte {
		Success              = 0x00,
		Blocked              = 0x02,
		InvalidArgument      = 0x03,
		InvalidArgumentCount = 0x05
	}
}
