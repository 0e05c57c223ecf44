/*
 * Converts between DateTime and a six-byte packed-decimal (BCD) record laid out as seconds,
 * minutes, hours, day, month and two-digit year at indices 0 to 5. Each byte holds two decimal
 * digits, tens in the high nibble and units in the low. FromBytes decodes from any offset in a
 * larger array, and ToBytes returns a fresh six-byte array.
 */
using System;

namespace ServiceApplication.Devices.m518module.Classes
{
    /// <summary>
    /// Класс работы со временем в 517 формате
    /// </summary>
    public class DateTime517
    {
        /// <summary>
        /// Из массива байт в формат даты и времени
        /// </summary>
        /// <param name="array">Массив байт</param>
        /// <param name="index">Отступ в текущем массиве байт</param>
        /// <returns>Дата/время</returns>
        public static DateTime FromBytes(byte[] array, int index)
        {
            DateTime result;
            try
            {
                // Takes six bytes starting at index; if fewer remain, Array.Copy throws and the
                // catch below returns the current time.
                byte[] array1 = new byte[6];
                Array.Copy(array, index, array1, 0, 6);
                for (int count = 0; count < array1.Length; count++)
                {
                    byte b, d;
                    b = Convert.ToByte(array1[count] & 0xF);
                    d = Convert.ToByte((array1[count] & 0xF0) >> 4);
                    // Example: 0x59 gives units 9 and tens 5, so 9 + 5 * 10 = 59. Nibbles above 9
                    // are not rejected here; an impossible field only fails in the DateTime
                    // constructor.
                    array1[count] = Convert.ToByte(b + (d * 10));
                }
                // Two-digit year pivot: values above 50 map to 19xx and the rest to 20xx, so 51
                // becomes 1951 and 50 becomes 2050.
                result = new DateTime((array1[5] > 50 ? array1[5] + 1900 : array1[5] + 2000), array1[4], array1[3], array1[2], array1[1], array1[0]);
            }
            catch
            {
                // Any failure, including an out-of-range month or day, gives DateTime.Now instead
                // of an exception, so callers cannot tell decoded data from this fallback.
                result = DateTime.Now;
            }
            return result;
        }
        /// <summary>
        /// В массив байт из даты и времени
        /// </summary>
        /// <param name="value">Дата/время</param>
        /// <returns>Массив байт</returns>
        public static byte[] ToBytes(DateTime value)
        {
            byte[] result = new byte[6];
            // Year 2000 takes the else branch as 100, which encodes to 0xA0 and decodes back
            // through the pivot as 100 + 1900 = 2000.
            if (value.Year > 2000)
                result[5] = Convert.ToByte(value.Year - 2000);
            else
                result[5] = Convert.ToByte(value.Year - 1900);
            result[4] = Convert.ToByte(value.Month);
            result[3] = Convert.ToByte(value.Day);
            result[2] = Convert.ToByte(value.Hour);
            result[1] = Convert.ToByte(value.Minute);
            result[0] = Convert.ToByte(value.Second);
            for (int count = 0; count < result.Length; count++)
            {
                byte b, d;
                b = Convert.ToByte(result[count] % 10);
                d = Convert.ToByte(result[count] / 10);
                // Example: 59 gives units 9 and tens 5, stored as 0x59.
                result[count] = Convert.ToByte(b | (d << 4));
            }
            return result;
        }
    }
}
