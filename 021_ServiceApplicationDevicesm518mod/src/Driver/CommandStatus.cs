/*
 * Byte status codes returned by the module for a command.
 */
namespace ServiceApplication.Devices.m518module.Driver {
    public enum CommandStatus : byte {
        Success = 0,
        InvalidArgument = 3,
        InvalidArgumentCount = 5,
        ParseFailed = 6,
        Timeout = 7
    }
}
