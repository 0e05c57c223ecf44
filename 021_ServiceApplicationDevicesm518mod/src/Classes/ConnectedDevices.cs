using ServiceApplication.Core.Plugins;
using System.Windows.Forms;

namespace ServiceApplication.Devices.m518module.Classes
{
    /// <summary>
    /// Names of external instruments tied to this module; an empty name means none, and a non-empty
    /// name is kept only if such an object exists.
    /// </summary>
    public class ConnectedDevices
    {
        #region Закрытые поля класса
        /// <summary>
        /// Имя измерителя температуры
        /// </summary>
        private string mTemperatureMeasurerName;
        /// <summary>
        /// Имя измерителя давления
        /// </summary>
        private string mPressureMeasurerName;
        /// <summary>
        /// Имя измерителя угла
        /// </summary>
        private string mAngleMeasurerName;
        /// <summary>
        /// Имя задатчика температуры
        /// </summary>
        private string mTemperatureControllerName;
        /// <summary>
        /// Имя задатчика давления
        /// </summary>
        private string mPressureControllerName;
        /// <summary>
        /// Имя задатчика угла
        /// </summary>
        private string mAngleControllerName;
        #endregion
        #region Производные и проверка
        /// <summary>
        /// Проверка, есть ли такой объект вообще
        /// </summary>
        /// <param name="instanceName">Имя объекта</param>
        /// <returns>Истину, если все ок или нал, логжно</returns>
        private bool Validate(string instanceName)
        {
            // Если пусто, то всегда истина
            if (string.IsNullOrEmpty(instanceName)) return true;
            // Проверяем наличие объекта
            return ObjectsContainer.Instance.GetByName(instanceName) != null;
        }
        /// <summary>
        /// Возвращает пустую строку, если она не определена
        /// </summary>
        /// <param name="value">Имя объекта</param>
        /// <returns>Пустая строка, если в объекта не определено значение</returns>
        private string ReturnEmptyIfNull(string value)
        {
            // Если пусто, то возвращаем пустую строку
            if (string.IsNullOrEmpty(value)) return string.Empty;
            // Иначе само значение
            return value;
        }
        #endregion
        #region Конструктор
        /// <summary>
        /// Предустановки
        /// </summary>
        public ConnectedDevices()
        {
            // Все устанавливаем в пустое имя
            mTemperatureMeasurerName = string.Empty;
            mPressureMeasurerName = string.Empty;
            mAngleMeasurerName = string.Empty;
            mTemperatureControllerName = string.Empty;
            mPressureControllerName = string.Empty;
            mAngleControllerName = string.Empty;
        }
        #endregion
        #region Свойства
        /// <summary>
        /// A name that does not resolve is ignored without error, so the previous value stays; the
        /// getter never returns null.
        /// </summary>
        public string PressureController
        {
            get { return ReturnEmptyIfNull(mPressureControllerName); }
            set
            {
                // Читаем только исключительно, если все ок
                if (Validate(value)) mPressureControllerName = value;
            }
        }
        public string TemperatureController
        {
            get { return ReturnEmptyIfNull(mTemperatureControllerName); }
            set
            {
                // Читаем только исключительно, если все ок
                if (Validate(value)) mTemperatureControllerName = value;
            }
        }
        public string AngleController
        {
            get { return ReturnEmptyIfNull(mAngleControllerName); }
            set
            {
                // Читаем только исключительно, если все ок
                if (Validate(value)) mAngleControllerName = value;
            }
        }
        public string PressureMeasurer
        {
            get { return ReturnEmptyIfNull(mPressureMeasurerName); }
            set
            {
                // Читаем только исключительно, если все ок
                if (Validate(value)) mPressureMeasurerName = value;
            }
        }
        public string TemperatureMeasurer
        {
            get { return ReturnEmptyIfNull(mTemperatureMeasurerName); }
            set
            {
                // Читаем только исключительно, если все ок
                if (Validate(value)) mTemperatureMeasurerName = value;
            }
        }
        public string AngleMeasurer
        {
            get { return ReturnEmptyIfNull(mAngleMeasurerName); }
            set
            {
                // Читаем только исключительно, если все ок
                if (Validate(value)) mAngleMeasurerName = value;
            }
        }
        #endregion
    }
}
