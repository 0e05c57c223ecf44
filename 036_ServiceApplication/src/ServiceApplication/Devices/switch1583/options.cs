using System;

namespace ServiceApplication.Devices.switch1583
{
    /// <summary>
    /// Класс для хранения настроек коммутатора
    /// </summary>
    public class Options : MarshalByRefObject
    {
        private string mPortName; /* Имя COM-порта, к которому подключен <СПДМ> */
        private string mDescriptionFormat; /* Формат наименования устройства */
        private bool mUseExternal; /* Использовать внешний регулятор */
        private double mImin; /* нижнее значение тока */
        private double mImax; /* верхнее значение тока */
        private double mUmin; /* нижнее значение напряжения */
        private double mUmax; /* верхнее значение напряжения */
        private Driver1583.DeviceOutputMode mOutputMode; /* Выходной сигнал: ток, напряжение */

        /// <summary>
        /// Конструктор
        /// </summary>
        public Options()
        {
            // Serial port names are usually upper case, but this lower-case default is passed on
            // exactly as written.
            mPortName = "com1";
            // An empty string is the default, so code that uses this format must cope with an
            // empty value.
            mDescriptionFormat = string.Empty;
            mUseExternal = false;
            mImin = 3.6;
            mImax = 23;
            mUmin = 0.4;
            mUmax = 2;
            mOutputMode = Driver1583.DeviceOutputMode.Current;
        }

        /// <summary>
        /// Имя COM-порта, к которому подключен <СПДМ>
        /// </summary>
        public string PortName
        {
            // The setters store values exactly as given, with no range or null checks.
            get { return mPortName; }
            set { mPortName = value; }
        }

        /// <summary>
        /// Формат наименования
        /// </summary>
        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set { mDescriptionFormat = value; }
        }

        /// <summary>
        /// Использовать внешний регулятор
        /// </summary>
        public bool UseExternal
        {
            get { return mUseExternal; }
            set { mUseExternal = value; }
        }

        /// <summary>
        /// нижнее значение тока
        /// </summary>
        public double Imin
        {
            get { return mImin; }
            set { mImin = value; }
        }

        /// <summary>
        /// верхнее значение тока
        /// </summary>
        public double Imax
        {
            get { return mImax; }
            set { mImax = value; }
        }

        /// <summary>
        /// нижнее значение напряжения
        /// </summary>
        public double Umin
        {
            get { return mUmin; }
            set { mUmin = value; }
        }

        /// <summary>
        /// верхнее значение напряжения
        /// </summary>
        public double Umax
        {
            get { return mUmax; }
            set { mUmax = value; }
        }

        /// <summary>
        /// Выходной сигнал: ток, напряжение
        /// </summary>
        public Driver1583.DeviceOutputMode OutputMode
        {
            get { return mOutputMode; }
            set { mOutputMode = value; }
        }
    }
}
