using System.Collections.Generic;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
    /// <summary>
    /// Класс описывает команду, которую можно выполнить в контроллере Умка-10. Представитель Command Pattern.
    /// Для каждого типа команды требуется описать отдельный класс, наследующий его и переопределить ответ.
    /// </summary>
    public class Driver520Request
    {
        /// <summary>
        /// Описать все необходимые параметры команды и свойства
        /// </summary>
        public Driver520Request()
        {
            // Code stays null in the base request, and GetPacket dereferences it. Every concrete
            // request must set Code in its constructor.
            Code = null;
            // The default wait is 2000 ms per attempt. With 3 attempts a silent device holds the
            // lock for about 6 s.
            TimeOut = 2000;
            Data = new List<byte>();
            RepeatTimes = 3;
        }

        /// <summary>
        /// Код команды для записи пакета
        /// </summary>
        public CommandCode Code { get; protected set; }

        /// <summary>
        /// Данные для записи пакета (если таковые имеются)
        /// </summary>
        protected List<byte> Data { get; private set; }

        /// <summary>
        /// Таймаут для ожидания ответа на команду в мс.
        /// </summary>
        public int TimeOut { get; protected set; }

        /// <summary>
        /// Количество попыток посылки данных в прибор в случае ошибки
        /// </summary>
        public int RepeatTimes { get; protected set; }

        /// <summary>
        /// Функция используется для вызова ее из команды для установки необходимых параметров в пришедшие данные
        /// </summary>
        /// <param name="request">Команда, которая запросила данный ответ</param>
        /// <param name="array">Буфер данных, пришедших в ответ на команду</param>
        /// <param name="length">Длина пришедшего буфера данных</param>
        /// <returns>Созданный класс ответа, наследованный от Driver520Answer</returns>
        internal virtual Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520Answer();
        }

        /// <summary>
        /// Функция должна быть получена конструктором
        /// </summary>
        /// <returns>Буфер данных, для отправки в прибор</returns>
        internal virtual byte[] GetPacket()
        {
            List<byte> packet = new List<byte>();

            // Packet layout: a 2-byte command code, a 2-byte payload length, then the payload,
            // with BitConverter byte order (little-endian on x86). A SetZero request with 4 float
            // bytes is 8 bytes long.
            packet.AddRange(System.BitConverter.GetBytes(Code.ToUInt16()));
            // Convert.ToUInt16 throws OverflowException if the payload has more than 65535 bytes.
            packet.AddRange(System.BitConverter.GetBytes(System.Convert.ToUInt16(Data.Count)));
            packet.AddRange(Data);

            return packet.ToArray();
        }

        /// <summary>
        /// Отправка запроса драйверу. Класс для каждой операции выбирает, какой драйвер ему использовать. Если драйвер не сможет выполнить команду, то возвращается результат с ошибкой в ответе
        /// </summary>
        /// <param name="driver">Драйвер, с которым работает клиент</param>
        /// <returns>Созданный ответ на команду</returns>
        public virtual Driver520Answer GetAnswer(IDriver520 driver) 
        {
            Driver520Answer result = driver.Exchange(this);

            return result;
        }
    }
}
