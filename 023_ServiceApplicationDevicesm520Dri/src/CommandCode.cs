using System;

namespace ServiceApplication.Devices.m520.Driver
{
    /// <summary>
    /// Тип команды
    /// </summary>
    public class CommandCode
    {
        /// <summary>
        /// Код команды
        /// </summary>
        private Enum mCode; 

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="code"></param>
        public CommandCode(Enum code)
        {
            // The enum is stored as given. Its numeric value becomes the wire code.
            mCode = code;
        }

        /// <summary>
        /// Получить значение кода в виде Int16
        /// </summary>
        /// <returns></returns>
        public UInt16 ToUInt16()
        {
            // Throws OverflowException if the enum's value is negative or above 65535, so command
            // enums must fit 16 bits.
            return Convert.ToUInt16(mCode);
        }

        /// <summary>
        /// Получить значение кода в виде строки
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Gives the enum member name, or the number if the value has no named member.
            return Convert.ToString(mCode);
        }
    }
}
