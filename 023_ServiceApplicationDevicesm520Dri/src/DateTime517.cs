/*
 * Converts between DateTime and a six-byte packed-BCD layout ordered second, minute, hour, day,
 * month, two-digit year, the format ModuleRange.TimeDate stores.
 */
using System;

namespace ServiceApplication.Devices.m520.Driver
{
  class DateTime517
  {
    public static DateTime FromBytes(byte[] array, int index)
    {
      DateTime result;
      try
      {
        byte[] data = new byte[6];
        Array.Copy(array, index, data, 0, 6);

        // Each byte holds two decimal digits with the tens in the high nibble, so 0x59 becomes 5 *
        // 10 + 9 = 59.
        for (int i = 0; i < data.Length; i++)
        {
          byte units = System.Convert.ToByte(data[i] & 0xF);
          byte ten = System.Convert.ToByte((data[i] & 0xF0) >> 4);

          data[i] = System.Convert.ToByte(units + (ten * 10));
        }

        // Two-digit years above 50 map to 19xx and the rest to 20xx; an invalid field or a short
        // array throws, and the catch returns the current time instead.
        result = new DateTime(data[5] > 50 ? data[5] + 1900 : data[5] + 2000, data[4], data[3], data[2], data[1], data[0]);
      }
      catch
      {
        result = DateTime.Now;
      }

      return result;
    }

    public static byte[] ToBytes(DateTime value)
    {
      byte[] result = new byte[6];

      // Year 2000 takes the 1900 branch and stores 100, packed as 0xA0, which FromBytes reads back
      // as 100 + 1900 = 2000.
      if (value.Year > 2000)
      {
        result[5] = System.Convert.ToByte(value.Year - 2000);
      }
      else
      {
        result[5] = System.Convert.ToByte(value.Year - 1900);
      }
      result[4] = System.Convert.ToByte(value.Month);
      result[3] = System.Convert.ToByte(value.Day);
      result[2] = System.Convert.ToByte(value.Hour);
      result[1] = System.Convert.ToByte(value.Minute);
      result[0] = System.Convert.ToByte(value.Second);

      for (int i = 0; i < result.Length; i++)
      {
        byte units = System.Convert.ToByte(result[i] % 10);
        byte ten = System.Convert.ToByte(result[i] / 10);

        result[i] = System.Convert.ToByte(units | (ten << 4));
      }

      return result;
    }
  }
}
