/*
 * Builds the SetCoeffsUbat command, packing two codes and two voltages, and pairs it with an
 * answer type that expects an empty acknowledgement.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520PowerRequestSetCoeffsUbat : Driver520Request
  {
    public Driver520PowerRequestSetCoeffsUbat(float voltageMin, uint codeMin, float voltageMax, uint codeMax)
      : base()
    {
      this.Code = new CommandCode(CommandsPower.SetCoeffsUbat);
      // The payload is 24 bytes in host byte order: codeMin, codeMax, then the voltage pair
      // written twice, the same size the GetCoeffsUbat answer requires.
      this.Data.AddRange(System.BitConverter.GetBytes(codeMin));
      this.Data.AddRange(System.BitConverter.GetBytes(codeMax));
      this.Data.AddRange(System.BitConverter.GetBytes(voltageMin));
      this.Data.AddRange(System.BitConverter.GetBytes(voltageMax));
      this.Data.AddRange(System.BitConverter.GetBytes(voltageMin));
      this.Data.AddRange(System.BitConverter.GetBytes(voltageMax));
    }

    internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
    {
      return new Driver520PowerAnswerSetCoeffsUbat(driver, request, array, length);
    }
  }
}
