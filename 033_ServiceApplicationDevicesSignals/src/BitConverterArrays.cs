/*
 * Reads and writes fixed-size fields inside byte buffers. It covers bounded copies, UTF-8 text
 * fields that are trimmed on read and zero-padded on write, and timestamps stored as a 32-bit
 * count of seconds since 1970.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public static class BitConverterArrays
    {
        /// <summary>
        /// Copies as much of source as fits from destinationStart onward; bytes that would land
        /// past the end of destination are dropped without an error.
        /// </summary>
        public static void Copy(byte[] destination, int destinationStart, byte[] source)
        {
            for (int i = 0; (i < source.Length) && ((destinationStart + i) < destination.Length); i++)
                destination[destinationStart + i] = source[i];
        }

        public static string ToString(byte[] array, int start, int length)
        {
            return System.Text.Encoding.UTF8.GetString(array, start, length).Trim(new char[] { '\0', ' ' });
        }

        public static void ToArray(string value, byte[] array, int start, int length)
        {
            char[] chars = value.ToCharArray();
            int charsLength = value.Length;
            // Finds the longest run of whole characters whose UTF-8 encoding fits in length bytes,
            // so a multi-byte character is never split. For example, four two-byte Cyrillic
            // letters with length 5 stop at i = 3 (6 bytes), keeping two letters in 4 bytes, and
            // the fifth byte is zero-filled below.
            for (int i = 1; i <= value.Length; i++) {
                int bytesCount = System.Text.Encoding.UTF8.GetByteCount(chars, 0, i);
                if (bytesCount > length) {
                    charsLength = i - 1;
                    break;
                }
            }
            byte[] bytes =  System.Text.Encoding.UTF8.GetBytes(chars, 0, charsLength);
            int index = 0;
            for (; (index < bytes.Length) && (start + index < array.Length) && (index < length); index++)
                array[start + index] = bytes[index];
            // Pads the rest of the field with zeros, which ToString trims off again on read.
            for (; (start + index < array.Length) && (index < length); index++)
                array[start + index] = 0;
        }

        public static DateTime ToDateTime(byte[] array, int start)
        {
            UInt32 secondsUtc = BitConverter.ToUInt32(array, start);
            return new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local).AddSeconds(secondsUtc);
        }

        public static void ToArray(DateTime value, byte[] array, int start)
        {
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Convert.ToUInt32 rounds to the nearest second and throws OverflowException for times
            // before 1970 or past the 32-bit range.
            UInt32 secondsUtc = Convert.ToUInt32((value - startTime).TotalSeconds);
            Copy(array, start, BitConverter.GetBytes(secondsUtc));
        }
    }
}
