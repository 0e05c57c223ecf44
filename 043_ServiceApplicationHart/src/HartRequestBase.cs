using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ServiceApplication.Hart
{
    /// <summary>
    /// Базовый класс для формирования HART запроса
    /// </summary>
    public class HartRequestBase
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="hartAddress">HART адрес получателя, младших 8 бит указывают на короткий адрес</param>
        public HartRequestBase(UInt64 hartAddress)
        {
            // Six 0xFF preamble bytes by default; subclasses may change the count.
            PreambulesCount = 6;
            byte[] address;            
            
            // выбор стартового байта по значению адреса
            if (hartAddress < 256)
            {
                StartSymbol = HartStartByte.ShortMasterToSlave;
                // отсечение старших бит адреса
                Address = new byte[] { Convert.ToByte(hartAddress & 0xFF) };
            }
            else
            {
                StartSymbol = HartStartByte.LongMasterToSlave;

                // BitConverter gives little-endian bytes on the target platform; the lower five
                // are sent most significant first, and bytes 5 to 7 are dropped.
                address = BitConverter.GetBytes(hartAddress);

                // перестановка байт адреса
                Address = new byte[] { address[4], address[3], address[2], address[1], address[0] };
            }

            // Command 0 with no data is the default until a subclass sets its own.
            Command = HartCommandCodes.Cmd0_GetUniqueId;
            Data = new List<byte>();

            // значение таймаута по-умолчанию
            TimeOut = 100;
        }

        /// <summary>
        /// Данные запроса в виде, готовом к передачи в порт
        /// </summary>
        public byte[] Frame
        {
            get
            {
                List<byte> ret = new List<byte>();

                // Преамбулы
                for (int i = 0; i < PreambulesCount; i++)
                    ret.Add(0xFF);

                // Стартовый байт
                ret.Add(Convert.ToByte(StartSymbol));

                // Адрес получателя
                ret.AddRange(Address);

                // Код команды
                ret.Add(Convert.ToByte(Command));

                // Количество байт данных в команде
                ret.Add(Convert.ToByte(Data.Count));

                // Данные
                ret.AddRange(Data);

                // Контрольная сумма - XOR всех предыдущих байт.
                int checkSum = 0;
                // The checksum includes preambles, which are 0xFF; an even count cancels out.
                // Example: 6 preambles, start 0x02, address 0x00, command 0x00, count 0x00 give
                // 0x02.
                for (int i = 0; i < ret.Count; i++)
                    checkSum ^= ret[i];
                ret.Add(Convert.ToByte(checkSum));

                return ret.ToArray();
            }
        }

        /// <summary>
        /// Таймаут ожидания следующего байта HART запроса
        /// </summary>
        public int TimeOut { get; protected set; }
        
        #region Поля, доступные только приведенным классам-потомкам

        /// <summary>
        /// Количество преамбул
        /// </summary>
        protected int PreambulesCount { get; set; }
        /// <summary>
        /// Адрес получателя
        /// </summary>
        protected byte[] Address { get; set; }        
        /// <summary>
        /// Стартовый байт
        /// </summary>
        protected HartStartByte StartSymbol { get; set; }        
        /// <summary>
        /// Код HART команды
        /// </summary>
        protected HartCommandCodes Command { get; set; }
        /// <summary>
        /// Данные команды
        /// </summary>
        protected List<byte> Data { get; set; }

        #endregion

        #region Методы
        /// <summary>
        /// Возвращает объект, описывающий ответ HART, с заполнением его полей на основе отданного ответа
        /// </summary>
        /// <param name="array">Сырой ответ</param>
        /// <param name="length">Длина ответа</param>
        /// <returns></returns>
        public virtual HartAnswerBase GetAnswer(byte[] array, int length)
        {
            return new HartAnswerBase(array, length);
        }
        #endregion
    }
}
