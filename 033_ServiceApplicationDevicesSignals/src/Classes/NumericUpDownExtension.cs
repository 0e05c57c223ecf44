using System;
using System.Windows.Forms;

namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    /// <summary>
    /// Методы расширения для присвоения значения с управлением контролом в верных пределах
    /// </summary>
    public static class NumericUpDownExtension
    {
        /// <summary>
        /// Присвоение значения числовому полю
        /// </summary>
        /// <param name="control">Поле для обновления значения</param>
        /// <param name="value">Новое присваиваемое значение</param>
        /// <returns>true если значение успешно присвоено, false если значение заходит за пределы допустимых</returns>
        public static bool AssignValue(this NumericUpDown control, int value)
        {
            // Every int fits in decimal exactly, so only the control's range can reject the value.
            return AssignValueInternal(control, Convert.ToDecimal(value));
        }
        /// <summary>
        /// Присвоение значения числовому полю
        /// </summary>
        /// <param name="control">Поле для обновления значения</param>
        /// <param name="value">Новое присваиваемое значение</param>
        /// <returns>true если значение успешно присвоено, false если значение заходит за пределы допустимых</returns>
        private static bool AssignValueInternal(NumericUpDown control, decimal value)
        {
            // Assigning an out-of-range Value to NumericUpDown throws, so the range is checked
            // first and the control is left unchanged when the value does not fit.
            if (control.Minimum > value || control.Maximum < value)
                return false;

            control.Value = value;
            return true;
        }
    }
}
