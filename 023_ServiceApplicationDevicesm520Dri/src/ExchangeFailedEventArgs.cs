using System;

namespace ServiceApplication.Devices.m520.Driver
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
        public ExchangeFailedEventArgs(Driver520Request request, Driver520Answer answer)
        {
            // Request and answer are stored by reference, so handlers see the same objects that
            // Exchange returns.
            Request = request;
            Answer = answer;
            // Local time taken when the event args are built, which is after all attempts have
            // run.
            Time = DateTime.Now;
        }

        /// <summary>
        /// Запрос, отправленный в устройство. Используется по  желанию, например, если нужно узнать тип устройства, для которого произошла ошибка
        /// </summary>
        public Driver520Request Request { get; private set; }
        /// <summary>
        /// Ответ, полученный от устройства. Используется по желанию
        /// </summary>
        public Driver520Answer Answer { get; private set; }
        /// <summary>
        /// Время возникновения ошибки обмена данными с устройством
        /// </summary>
        public DateTime Time { get; private set; }
    }
}
