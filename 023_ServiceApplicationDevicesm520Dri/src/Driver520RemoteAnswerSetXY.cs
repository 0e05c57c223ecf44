/*
 * Treats the reply to SetXY as a bare acknowledgement; a frame the base class parsed that carries
 * payload bytes is marked unparsed.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520RemoteAnswerSetXY: Driver520Answer
  {
    internal Driver520RemoteAnswerSetXY(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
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
