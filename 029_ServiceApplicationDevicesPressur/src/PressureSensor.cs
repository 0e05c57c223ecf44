using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.PressureSensor
{
    /// <summary>
    /// Сенсор модуля давления: экземпляр плагина, создаваемый PluginInfo.GetPluginInstance.
    /// </summary>
    public class PressureSensor : DeviceBase
    {
        public PressureSensor(IHostWindow hostWindow)
            : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
        }
    }
}
