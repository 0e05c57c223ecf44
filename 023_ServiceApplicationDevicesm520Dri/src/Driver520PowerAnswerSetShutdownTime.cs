/*
 * Accepts the reply to SetShutdownTime only as an empty acknowledgement: a frame the base class
 * parsed that still carries payload bytes gets Parsed reset to false.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520PowerAnswerSetShutdownTime: Driver520Answer
  {
    internal Driver520PowerAnswerSetShutdownTime(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
      : base(driver, request, recvBuffer, length)
    {
      if (this.Parsed == true)
      {
        if (this.Data.Length > 0)
        {
          this.Parsed = false;
        }
      }
    }
  }
}
