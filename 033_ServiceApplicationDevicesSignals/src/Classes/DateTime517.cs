/*
 * Converts between DateTime and a 6-byte packed-decimal (BCD) record in which each byte holds two
 * decimal digits, tens in the high nibble and units in the low. The byte order is seconds,
 * minutes, hour, day, month, two-digit year.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    /// <summary>
    /// Реализует функции сериализации-десериализации даты и времени для API-517-2007
    /// </summary>
    public class DateTime517
    {
        /// <summary>
        /// Интерпретировать значение структуры даты-времени из массива
        /// </summary>
        /// <param name="array">Массив</param>
        /// <param name="index">Индекс в массиве</param>
        /// <returns>Дата и время</returns>
        public static DateTime FromBytes(byte[] array, int index)
        {
            try
            {
                byte[] data = new byte[6];
                // Decoding works on a local copy so the caller's array is not modified. Fewer than
                // six bytes after index throws and ends in the catch.
                Array.Copy(array, index, data, 0, 6);

                for (int i = 0; i < data.Length; i++)
                {
                    byte nib0 = Convert.ToByte(data[i] & 0x0F);
                    byte nib1 = Convert.ToByte((data[i] & 0xF0) >> 4);
                    // Example: 0x59 has low nibble 9 and high nibble 5, so it decodes to 9 + 5*10
                    // = 59.
                    data[i] = Convert.ToByte(nib0 + nib1 * 10);
                }

                // Decoded years above 50 become 19xx and the rest 20xx: 51 gives 1951, 50 gives
                // 2050. An impossible field such as month 13 throws here.
                return new DateTime(data[5] > 50 ? data[5] + 1900 : data[5] + 2000,
                    data[4], data[3], data[2], data[1], data[0]);
            }
            catch
            {
                // Any failure, whether bad bytes or short input, returns the current time instead
                // of an exception.
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Перевести значение даты-времени в массив
        /// </summary>
        /// <param name="value">Значение</param>
        /// <returns>Массив</returns>
        public static byte[] ToBytes(DateTime value)
        {
            byte[] data = new byte[6];

            if (value.Year > 2000)
            {
                data[5] = Convert.ToByte(value.Year - 2000);
            }
            else
            {
                data[5] = Convert.ToByte(value.Year - 1900);
            }

            data[4] = Convert.ToByte(value.Month);
            data[3] = Convert.ToByte(value.Day);
            data[2] = Convert.ToByte(value.Hour);
            data[1] = Convert.ToByte(value.Minute);
            data[0] = Convert.ToByte(value.Second);

            for (int i = 0; i < data.Length; i++)
            {
                byte nib0 = Convert.ToByte(data[i] % 10);
                byte nib1 = Convert.ToByte(data[i] / 10);
                // Example: 45 minutes gives 45 % 10 = 5 and 45 / 10 = 4, so 5 | (4 << 4) = 0x45.
                data[i] = Convert.ToByte(nib0 | (nib1 << 4));
            }

            return data;
        }
    }
}
