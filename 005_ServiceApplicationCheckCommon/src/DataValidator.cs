using System;
using ServiceApplication.Core;

namespace ServiceApplication.Check.Common
{
    /// <summary>
    /// Класс проверки корректности введенных данных в 
    /// диалоге поверки при включенной опции использования 
    /// значений по умолчанию
    /// </summary>
    public class DataValidator
    {
        /// <summary>
        /// Проверка информации о модели прибора
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="value">Название</param>
        /// <param name="message">Сообщение о причине недопустимости введенных значений</param>
        /// <returns>
        /// True Если проверка выполнена успешно, иначе False
        /// </returns>
        public virtual bool CheckModel( Guid id, string value, out string message )
        {
            message = String.Empty;
            // A model counts as missing only when both the id is Guid.Empty and the name is null
            // or empty; either one is enough.
            if (id == Guid.Empty && string.IsNullOrEmpty( value ))
            {
                message = "Необходимо указать модель прибора";
                // This branch returns false, unlike the normal path, so the caller can rely on
                // the result alone.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Проверка инвентарного номера
        /// </summary>
        /// <param name="value">Инвентарный номер для проверки</param>
        /// <param name="message">Сообщение о причине недопустимости введенных значений</param>
        /// <returns>
        /// True Если проверка выполнена успешно, иначе False
        /// </returns>
        public virtual bool CheckInventoryNumber( string value, out string message )
        {
            message = String.Empty;
            // Null and an empty string are both rejected; whitespace passes.
            if (String.IsNullOrEmpty( value ))
            {
                message = "Необходимо указать инвентарный номер";
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Проверка серийного номера
        /// </summary>
        /// <param name="value">Серийный номер для проверки</param>
        /// <param name="message">Сообщение о причине недопустимости введенных значений</param>
        /// <returns>
        /// True Если проверка выполнена успешно, иначе False
        /// </returns>
        public virtual bool CheckSerialNumber( string value, out string message )
        {
            message = String.Empty;
            if (String.IsNullOrEmpty( value ))
            {
                message = "Необходимо указать серийный номер";
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Проверка информации о месте эксплуатации прибора
        /// </summary>
        /// <param name="id">Идентификатор</param>
        /// <param name="value">Название</param>
        /// <param name="message">Сообщение причине недопустимости введенных значений</param>
        /// <returns>
        /// True Если проверка выполнена успешно, иначе False
        /// </returns>
        public virtual bool CheckUsingSite( Guid id, String value, out String message )
        {
            message = String.Empty;
            // As with the model, a known id or a non-empty name is enough on its own.
            if (id == Guid.Empty && String.IsNullOrEmpty( value ))
            {
                message = "Необходимо указать место эксплуатации";
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Проверка значений НПИ и ВПИ
        /// </summary>
        /// <param name="lrv">НПИ</param>
        /// <param name="urv">ВПИ</param>
        /// <param name="message">Сообщение причине недопустимости введенных значений</param>
        /// <returns>
        /// True Если проверка выполнена успешно, иначе False
        /// </returns>
        public virtual bool CheckLrvUrv( double lrv, double urv, out string message )
        {
            message = String.Empty;
            // The values are stored before validation, so LastLrv and LastUrv hold the latest
            // input even when it is rejected.
            mLastLrv = lrv;
            mLastUrv = urv;
            // Equal values pass; only lrv strictly greater than urv fails, e.g. 10 and 10 is
            // accepted.
            if (lrv > urv)
            {
                message = "НПИ должен быть меньше ВПИ";
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Проверка введенного значения погрешности
        /// </summary>
        /// <param name="value">Значение для проверки</param>
        /// <param name="message">Сообщение причине недопустимости введенных значений</param>
        /// <returns>
        /// True Если проверка выполнена успешно, иначе False
        /// </returns>
        public virtual bool CheckError( double value, out string message )
        {
            message = String.Empty;
            // Zero and negative values are rejected; NaN passes because every comparison with NaN
            // is false.
            if (value <= 0)
            {
                message = "Погрешность должна быть больше 0";
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Проверка введенного значения вариации
        /// </summary>
        /// <param name="value">Значение для проверки</param>
        /// <param name="message">Сообщение причине недопустимости введенных значений</param>
        /// <returns>
        /// True Если проверка выполнена успешно, иначе False
        /// </returns>
        public virtual bool CheckVariation( double value, out string message )
        {
            message = String.Empty;
            // Same rule as CheckError: the value must be strictly positive.
            if (value <= 0)
            {
                message = "Вариация должна быть больше 0";
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Проверка пользовательского значения
        /// </summary>
        /// <returns>
        /// True Если проверка выполнена успешно, иначе False
        /// </returns>
        public virtual bool CheckCustomInfo()
        {
			// Должно быть переопределено в производном классе
			return false;
        }

        private double mLastLrv;
        /// <summary>
        /// Проверенное значение НПИ
        /// </summary>
        public double LastLrv
        {
            get
            {
                return mLastLrv;
            }
        }

        private double mLastUrv;
        /// <summary>
        /// Проверенное значение ВПИ
        /// </summary>
        public double LastUrv
        {
            get
            {
                return mLastUrv;
            }
        }
    }
}
