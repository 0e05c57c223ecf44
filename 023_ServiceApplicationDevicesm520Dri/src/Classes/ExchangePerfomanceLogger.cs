using System;

namespace ServiceApplication.Devices.m520.Driver.Classes
{
    /// <summary>
    /// Журнал производительности
    /// </summary>
    internal class ExchangePerfomanceLogger : IDisposable
    {
        /// <summary>
        /// Время запуска
        /// </summary>
        private long mStart;
        
        /// <summary>
        /// Код команды
        /// </summary>
        private CommandCode mCode;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="request">Запрос</param>
        public ExchangePerfomanceLogger(Driver520Request request)
        {
            
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {

        }
    }
}
