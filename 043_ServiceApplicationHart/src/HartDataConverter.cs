using System;
using System.Collections.Generic;
using System.Text;

namespace ServiceApplication.Hart {
    /// <summary>
    /// HART packed ASCII: four 6-bit characters in every three bytes.
    /// </summary>
    static class HartDataConverter {
        /// <summary>
        /// Получает строку символов из упакованного массива байт
        /// </summary>
        public static string StringFromArray(Byte[] value) {
            return Encoding.ASCII.GetString(UnpackData(value));
        }
        /// <summary>
        /// Получает строку символов из упакованного массива байт
        /// </summary>
        /// <param name="value">Массив упакованных байт</param>
        /// <param name="startIndex">Начальный индекс для чтения</param>
        /// <param name="count">Количество байт для чтения</param>
        /// <returns>Строка символов в кодировке ASCII</returns>
        public static string StringFromArray(Byte[] value, int startIndex, int count) {
            // Shorter input is padded with zero bytes, so a read past the end gives '@' characters
            // rather than an exception.
            Byte[] temp = new Byte[count];
            for (int i = 0; i < count; i++) {
                if (startIndex + i < value.Length) {
                    temp[i] = value[startIndex + i];
                } else {
                    temp[i] = 0;
                }
            }
            return Encoding.ASCII.GetString(UnpackData(temp));
        }
        /// <summary>
        /// Корректирует длину строки. Заполняет пробелами или обрезает
        /// </summary>
        public static string CorrectLength(string inputString, int targetLength) {
            StringBuilder sb = new StringBuilder(inputString);
            if (inputString.Length < targetLength) {
                for (int i = inputString.Length; i < targetLength; i++) {
                    sb.Append(' ');
                }
            } else if (inputString.Length > targetLength) {
                sb.Remove(targetLength, inputString.Length - targetLength);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Получает упакованный массив байт из строки символов переводя сначала в верхний регистр
        /// </summary>
        public static Byte[] StringToArray(string value) {
            return PackData(Encoding.ASCII.GetBytes(value.ToUpper()));
        }
        /// <summary>
        /// Получает упакованный массив байт требуемой длины из строки символов, переводя сначала в верхний регистр
        /// </summary>
        public static Byte[] StringToArray(string value, int requiredLength) {
            // The packed result is zero-filled or cut to requiredLength bytes.
            Byte[] answer = new Byte[requiredLength];
            Byte[] temp = PackData(Encoding.ASCII.GetBytes(value.ToUpper()));
            for (int i = 0; i < requiredLength; i++) {
                if (i < temp.Length) {
                    answer[i] = temp[i];
                } else {
                    answer[i] = 0;
                }
            }
            return answer;
        }

        /// <summary>
        /// Получает массив байт, содержащих ASCII-кодировку символов
        /// из сегментированного (6-битами) массива байт 
        /// </summary>
        private static Byte[] UnpackData(byte[] value) {
            List<Byte> res = new List<byte>();
            int i = 0;
            uint tempValue = 0;
            foreach (byte current in value) {
                tempValue <<= 8;
                tempValue |= Convert.ToUInt32(current);
                i++;
                // Only complete 3-byte groups are decoded; 1 or 2 trailing bytes are dropped.
                // Example: 24 bytes give 32 characters.
                if (i % 3 == 0) {
                    byte tempByte = Convert.ToByte((tempValue >> 18) & 0x3f);
                    // A 6-bit code with bit 5 clear gets bit 6 set, so 0x01 becomes 'A' (0x41) and
                    // 0x21 stays '!'.
                    if ((tempByte & 0x20) == 0) {
                        tempByte |= 0x40;
                    }
                    res.Add(tempByte);

                    tempByte = Convert.ToByte((tempValue >> 12) & 0x3f);
                    if ((tempByte & 0x20) == 0) {
                        tempByte |= 0x40;
                    }
                    res.Add(tempByte);

                    tempByte = Convert.ToByte((tempValue >> 6) & 0x3f);
                    if ((tempByte & 0x20) == 0) {
                        tempByte |= 0x40;
                    }
                    res.Add(tempByte);

                    tempByte = Convert.ToByte(tempValue & 0x3F);
                    if ((tempByte & 0x20) == 0) {
                        tempByte |= 0x40;
                    }
                    res.Add(tempByte);
                    tempValue = 0;
                }
            }

            return res.ToArray();
        }

        /// <summary>
        /// Сегментирует массив 8-битных байт в 6-битные байты, представляющие
        /// собой запакованный AScii массив. В том числе переставляет биты, начиная со старших.
        /// </summary>
        private static Byte[] PackData(byte[] value) {
            List<Byte> res = new List<byte>();
            int i = 0;
            uint tempValue = 0;
            byte current;
            foreach (byte b in value) {
                // Only 0x20..0x5F can be packed; anything else becomes '-'. ToUpper before this
                // keeps lower-case letters in range.
                if (b < 0x20 || b > 0x5f) {
                    current = 0x2d; //ASCII '-'
                } else {
                    current = b;
                }
                tempValue <<= 6;
                tempValue |= Convert.ToUInt32(current & 0x3F);
                i++;
                // Characters are emitted only in full groups of four; a trailing group of 1 to 3
                // characters is dropped.
                if (i % 4 == 0) {
                    res.Add(Convert.ToByte((tempValue >> 16) & 0xff)); // 1111 1111 0000 0000 0000 0000
                    res.Add(Convert.ToByte((tempValue >> 8) & 0xff));  // 0000 0000 1111 1111 0000 0000
                    res.Add(Convert.ToByte(tempValue & 0xff));         // 0000 0000 0000 0000 1111 1111
                    tempValue = 0;
                }
            }
            return res.ToArray();
        }
        /// <summary>
        /// Преобразует порядок следования байт во float HART (старшие слева)
        /// в обычный порядок bin=32
        /// </summary>
        /// <param name="array">Исходный массив</param>
        /// <param name="startIndex">Смещение</param>
        public static Byte[] SwapFloat(byte[] array, int startIndex) {
            // Reverses four big-endian bytes for BitConverter on a little-endian machine. Out of
            // range input gives four zero bytes, which is 0.0f.
            Byte[] temp = new Byte[4];
            if (startIndex + 4 <= array.Length) {
                temp[0] = array[startIndex + 3];
                temp[1] = array[startIndex + 2];
                temp[2] = array[startIndex + 1];
                temp[3] = array[startIndex];
            }
            return temp;
        }
    }
}
