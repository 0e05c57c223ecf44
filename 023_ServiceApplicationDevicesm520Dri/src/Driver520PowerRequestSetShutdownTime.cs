/*
 * Builds the SetShutdownTime command carrying four unsigned values and pairs it with an answer
 * type that accepts only an empty reply.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520PowerRequestSetShutdownTime : Driver520Request
  {
    public Driver520PowerRequestSetShutdownTime(uint backlightSupply, uint backlightBattery, uint deviceSupply, uint deviceBattery)
      : base()
    {
      this.Code = new CommandCode(CommandsPower.SetShutdownTime);
      // This gives a 16-byte payload of four bytes each in host byte order, fixed as
      // backlightSupply, backlightBattery, deviceSupply, deviceBattery.
      this.Data.AddRange(System.BitConverter.GetBytes(backlightSupply));
      this.Data.AddRange(System.BitConverter.GetBytes(backlightBattery));
      this.Data.AddRange(System.BitConverter.GetBytes(deviceSupply));
      this.Data.AddRange(System.BitConverter.GetBytes(deviceBattery));
    }

    internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
    {
      return new Driver520PowerAnswerSetShutdownTime(driver, request, array, length);
    }
  }
}
