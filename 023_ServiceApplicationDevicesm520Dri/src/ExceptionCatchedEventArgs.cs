using System;

namespace ServiceApplication.Devices.m520.Driver
{
    /// <summary>
    /// Данный класс генерируется в случае неучтенных ошибок внутри драйвера или базовой библиотеки драйверов
    /// </summary>
    public class ExceptionCatchedEventArgs : EventArgs
    {
        /// <summary>
        /// Исключение, возникшее внутри драйвера или базовой библиотеки драйверов
        /// </summary>
        public Exception Exc { get; private set; } 

        /// <summary>
        /// Конструктор
        /// </summary>
        public ExceptionCatchedEventArgs(Exception exc)
        {
            // The exception is stored as caught, with no wrapping.
            Exc = exc;
        }
    }
}
