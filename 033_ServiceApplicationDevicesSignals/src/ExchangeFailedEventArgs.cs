using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Класс передаваемый вместе с событием о неудачном обмене данными
    /// </summary>
    public class ExchangeFailedEventArgs : EventArgs
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="request">Запрос, отправленный в устройство</param>
        /// <param name="answer">Ответ, полученный от устройства</param>
        public ExchangeFailedEventArgs(DriverUartRequest request, DriverUartAnswer answer)
        {
            Request = request;
            Answer = answer;
            Time = DateTime.Now;
        }

        /// <summary>
        /// Запрос, отправленный в устройство
        /// </summary>
        public DriverUartRequest Request { get; private set; }
        /// <summary>
        /// Ответ, полученный от устройства
        /// </summary>
        public DriverUartAnswer Answer { get; private set; }
        /// <summary>
        /// Время возникновения ошибки обмена данными с устройством
        /// </summary>
        public DateTime Time { get; private set; }
    }
}
