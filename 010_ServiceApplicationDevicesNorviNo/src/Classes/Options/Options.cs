using System;

namespace ServiceApplication.Devices.NorviNo.Classes.Options
{
    /// <summary>
    /// Сохраняемые настройки модуля; все части создаются сразу и не бывают null.
    /// </summary>
    public class Options : MarshalByRefObject
    {
        public ConnectionOptions Connection { get; set; }
        public DeviceOptions Device { get; set; }
        public OutputDrvierOptions Driver { get; set; }

        public Options()
        {
            Connection = new ConnectionOptions();
            Device = new DeviceOptions();
            Driver = new OutputDrvierOptions();
        }
    }
}
