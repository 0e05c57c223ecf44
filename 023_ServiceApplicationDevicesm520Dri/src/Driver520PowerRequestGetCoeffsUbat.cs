/*
 * Builds the GetCoeffsUbat command with an empty payload and, through CreateAnswer, has the driver
 * decode its reply as Driver520PowerAnswerGetCoeffsUbat.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520PowerRequestGetCoeffsUbat : Driver520Request
  {
    public Driver520PowerRequestGetCoeffsUbat()
      : base()
    {
      this.Code = new CommandCode(CommandsPower.GetCoeffsUbat);
    }

    internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
    {
      return new Driver520PowerAnswerGetCoeffsUbat(driver, request, array, length);
    }
  }
}
