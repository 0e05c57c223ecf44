/*
 * Decodes the reply to the GetCoeffsUbat command into two codes and two voltages, and marks the
 * answer unparsed unless its payload is exactly 24 bytes.
 */
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Driver520PowerAnswerGetCoeffsUbat: Driver520Answer
  {
    internal Driver520PowerAnswerGetCoeffsUbat(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
      : base(driver, request, recvBuffer, length)
    {
      // These zero defaults are what callers see whenever parsing fails.
      this.VoltageMin = 0.0f;
      this.CodeMin = 0;
      this.VoltageMax = 0.0f;
      this.CodeMax = 0;

      if (this.Parsed == true)
      {
        if (this.Data.Length == 24)
        {
          // Only the first 16 bytes are read, in host byte order: codeMin, codeMax, voltageMin,
          // voltageMax; bytes 16 to 23 are not read.
          this.CodeMin = System.BitConverter.ToUInt32(this.Data, 0);
          this.CodeMax = System.BitConverter.ToUInt32(this.Data, 4);
          this.VoltageMin = System.BitConverter.ToSingle(this.Data, 8);
          this.VoltageMax = System.BitConverter.ToSingle(this.Data, 12);
        }
        else
        {
          this.Parsed = false;
        }
      }
    }

    public float VoltageMin { get; private set; }

    public uint CodeMin { get; private set; }

    public float VoltageMax { get; private set; }

    public uint CodeMax { get; private set; }
  }
}
