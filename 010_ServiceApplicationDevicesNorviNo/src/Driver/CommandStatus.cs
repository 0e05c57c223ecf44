/*
 * Result codes with implicit values, so CommonError is 0, Ok is 1, and so on in declaration order.
 */
namespace ServiceApplication.Devices.NorviNo.Driver {
    public enum CommandStatus {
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
