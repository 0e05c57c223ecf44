/*
 * Lists command outcomes; CommonError is zero, so an unset status reads as CommonError.
 */
namespace ServiceApplication.Devices.Agilent34401A
{
	public enum CommandStatus
	{
		CommonError,
		Ok,
		StringTooLong,
		NotConnected,
		ResponseReceived,
		TimeOut,
		ResponseParsingError,
		CommandFailed,
		InvalidArgument
	}
}
