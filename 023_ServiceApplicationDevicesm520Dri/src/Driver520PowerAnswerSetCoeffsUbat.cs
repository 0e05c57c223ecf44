/*
 * Treats the reply to SetCoeffsUbat as an acknowledgement that must carry no data; any payload
 * byte clears Parsed.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520PowerAnswerSetCoeffsUbat: Driver520Answer
  {
    internal Driver520PowerAnswerSetCoeffsUbat(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
      : base(driver, request, recvBuffer, length)
    {
      if ((this.Parsed == true) && (this.Data.Length > 0))
      {
        this.Parsed = false;
      }
    }
  }
}
