using System;

namespace ServiceApplication.Devices.HartModem
{
    /// <summary>
    /// Сохраняемые настройки HART-модема.
    /// </summary>
    public class Options : MarshalByRefObject
    {
        private string mPortName;

        public Options()
        {
            mPortName = String.Empty;
        }

        /// <summary>
        /// Последовательный порт, к которому подключен модем.
        /// </summary>
        public string PortName
        {
            get { return mPortName; }
            set { mPortName = value; }
        }
    }
}
