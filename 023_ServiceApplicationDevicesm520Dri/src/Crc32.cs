/*
 * Computes the standard reflected CRC-32 over a byte range, a whole array or a file. The
 * constructor fills a 256-entry lookup table once, and each GetHash overload resets m_crc to
 * 0xFFFFFFFF, folds in one byte per table lookup and inverts the result at the end.
 */
using System.IO;
using System.Security.Cryptography;

namespace ServiceApplication.Devices.m520.Driver
{
  public class Crc32
  {
    private static uint AllOnes = 0xFFFFFFFF;

    private uint m_crc;
    private uint[] crc32Table;

    public Crc32()
    {
      this.m_crc = AllOnes;

      this.crc32Table = new uint[256];

      // Entry n is n shifted right eight times, XORing in the polynomial after each step whose low
      // bit was 1; entry 1 comes out as 0x77073096.
      for (uint index = 0; index < 256; index++)
      {
        uint i = index;

        for (int j = 0; j < 8; j++)
        {
          if ((i & 1) != 0)
          {
            i = (i >> 1) ^ DefaultPolynomial;
          }
          else
          {
            i = (i >> 1);
          }
        }

        this.crc32Table[index] = i;
      }
    }

    public static uint DefaultPolynomial
    {
      get { return 0xEDB88320; }
    }

    public uint GetHash(byte[] buffer, int offset, int count)
    {
      // Resetting here makes each call independent of earlier ones; with count 0 the result is
      // 0xFFFFFFFF ^ 0xFFFFFFFF = 0.
      this.m_crc = AllOnes;

      for (int index = 0; index < count; index++)
      {
        this.m_crc = this.crc32Table[(this.m_crc ^ buffer[offset + index]) & 0xFF] ^ (this.m_crc >> 8);
      }

      uint res = this.m_crc ^ AllOnes;
      return res;
    }

    public uint GetHash(string filename)
    {
      try
      {
        using (FileStream fs = File.OpenRead(filename))
        {
          this.m_crc = AllOnes;

          for (int index = 0; index < fs.Length; index++)
          {
            this.m_crc = this.crc32Table[(this.m_crc ^ fs.ReadByte()) & 0xFF] ^ (this.m_crc >> 8);
          }

          fs.Close();
        }
      }
      catch
      {
        // Any failure to open or read the file lands here, and the final XOR turns uint.MaxValue
        // into a returned 0.
        this.m_crc = uint.MaxValue;
      }

      uint res = this.m_crc ^ AllOnes;
      return res;
    }

    public uint GetHash(byte[] buffer)
    {
      return this.GetHash(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// One table step with no initial or final inversion: a caller chaining it must seed with
    /// 0xFFFFFFFF and XOR the last value with 0xFFFFFFFF to match the other overloads.
    /// </summary>
    public uint GetHash(uint previousValue, byte nextByte)
    {
      uint res = this.crc32Table[(previousValue ^ nextByte) & 0xFF] ^ (previousValue >> 8);
      return res;
    }
  }
}
