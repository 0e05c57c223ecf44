using System;

namespace ServiceApplication.Devices.Pump.Classes
{
    /// <summary>
    /// Общие настройки модуля (сохраняются при выгрузке модуля)
    /// </summary>
    public class Options : MarshalByRefObject
    {
    }
}
