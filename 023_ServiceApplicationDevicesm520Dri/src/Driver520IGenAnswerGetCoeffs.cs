/*
 * Decodes a reply that carries two uint codes and four floats from the Data that the base class
 * has parsed. The constructor zeroes every property first, so a rejected reply still leaves
 * defined values. It reads values only when Parsed is true and Data is exactly 24 bytes long, and
 * otherwise it clears Parsed.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

using System;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520IGenAnswerGetCoeffs : Driver520Answer
  {
    internal Driver520IGenAnswerGetCoeffs(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
      : base(driver, request, recvBuffer, length)
    {
      this.Code1 = 0;
      this.Code2 = 0;
      this.Value1 = 0;
      this.Value2 = 0;
      this.Standard1 = 0;
      this.Standard2 = 0;

      if (this.Parsed)
      {
        // 24 bytes means two 4-byte uints at offsets 0 and 4, then four 4-byte floats at 8, 12, 16
        // and 20. BitConverter reads them in the machine's byte order.
        if (this.Data.Length == 24)
        {
          this.Code1 = BitConverter.ToUInt32(this.Data, 0);
          this.Code2 = BitConverter.ToUInt32(this.Data, 4);
          this.Value1 = BitConverter.ToSingle(this.Data, 8);
          this.Value2 = BitConverter.ToSingle(this.Data, 12);
          this.Standard1 = BitConverter.ToSingle(this.Data, 16);
          this.Standard2 = BitConverter.ToSingle(this.Data, 20);
        }
        else this.Parsed = false;
      }
    }

    public uint Code1 { get; private set; }
    public uint Code2 { get; private set; }

    public float Value1 { get; private set; }
    public float Value2 { get; private set; }

    public float Standard1 { get; private set; }
    public float Standard2 { get; private set; }
  }
}
