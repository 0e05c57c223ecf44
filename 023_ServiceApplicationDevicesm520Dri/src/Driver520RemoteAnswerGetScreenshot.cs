/*
 * Holds the 9600-byte one-bit-per-pixel image from the GetScreenshot reply and reads single pixels
 * from it; a reply of any other length leaves Bytes all zero and clears Parsed.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520RemoteAnswerGetScreenshot: Driver520Answer
  {
    internal Driver520RemoteAnswerGetScreenshot(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
      : base(driver, request, recvBuffer, length)
    {
      this.Bytes = new byte[9600];
      if (this.Parsed == true)
      {
        if (this.Data.Length == this.Bytes.Length)
        {
          this.Bytes = (byte[])this.Data.Clone();
        }
        else
        {
          this.Parsed = false;
        }
      }
    }

    public bool GetPixel(int x, int y)
    {
      // Each x owns 40 bytes (320 bits of y), most significant bit first: x=2, y=13 gives byte 81
      // and mask 0x04; x from 0 to 239 with y from 0 to 319 spans exactly the 9600 bytes.
      int index = (x * 40) + (y >> 3);
      byte b = this.Bytes[index];
      byte mask = System.Convert.ToByte(0x80 >> (y & 7));
      bool res = !((b & mask) == 0);
      return res;
    }

    public byte[] Bytes { get; private set; }
  }
}
