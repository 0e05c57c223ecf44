/*
 * Reply to a coefficient write, which carries no payload, so a parsed reply that has any Data
 * bytes is marked not parsed.
 */
using ServiceApplication.Devices.m520.Driver.Classes;


namespace ServiceApplication.Devices.m520.Driver
{
    public class Driver520IGenAnswerSetCoeffs : Driver520Answer
    {
      internal Driver520IGenAnswerSetCoeffs(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
        : base(driver, request, recvBuffer, length)
      {
        if (this.Parsed && this.Data.Length != 0)
          this.Parsed = false;
      }
    }
}
