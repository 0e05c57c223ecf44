using System;

namespace ServiceApplication.Devices.IBTM_7M
{
    /// <summary>
    /// Сохраняемые настройки модуля: порт, выбранный на экране подключения.
    /// </summary>
    public class Options : MarshalByRefObject
    {
        public string PortName { get; set; }

        public Options()
        {
            PortName = string.Empty;
        }
    }
}
