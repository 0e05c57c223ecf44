/*
 * Builds the SetXY command carrying a point and a pressed flag, paired with an answer type that
 * must come back empty.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520RemoteRequestSetXY : Driver520Request
  {
    public Driver520RemoteRequestSetXY(int x, int y, bool pressed)
      : base()
    {
      this.Code = new CommandCode(CommandsRemote.SetXY);

      // Clamping keeps x in 0..240 and y in 0..320, so the ToUInt16 conversions below cannot
      // overflow.
      if (x < 0)
      {
        x = 0;
      }
      if (y < 0)
      {
        y = 0;
      }
      if (x > 240)
      {
        x = 240;
      }
      if (y > 320)
      {
        y = 320;
      }

      // The payload is five bytes: x and y as UInt16 in host byte order, then 1 or 0; on a
      // little-endian host (300, -5, true) sends F0 00 00 00 01.
      this.Data.AddRange(System.BitConverter.GetBytes(System.Convert.ToUInt16(x)));
      this.Data.AddRange(System.BitConverter.GetBytes(System.Convert.ToUInt16(y)));
      this.Data.Add(System.Convert.ToByte(pressed ? 1 : 0));
    }

    internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
    {
      return new Driver520RemoteAnswerSetXY(driver, request, array, length);
    }
  }
}
