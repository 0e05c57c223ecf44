/*
 * Byte status codes for a command; Success is 0, and 4 is unassigned.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum CommandStatus : byte
  {
    Success = 0,
    Unsupported = 1,
    Blocked = 2,
    InvalidArgument = 3,
    InvalidArgumentCount = 5,
    ParseFailed = 6,
    Timeout = 7,
  }
}
