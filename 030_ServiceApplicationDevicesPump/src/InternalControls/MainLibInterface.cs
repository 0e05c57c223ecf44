using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.Pump.InternalControls
{
    /// <summary>
    /// Страница модуля: ручной задатчик не связан с компьютером, точки устанавливает оператор
    /// на панели данных поверки.
    /// </summary>
    [ToolboxItem(false)]
    public class MainLibInterface : UserControl
    {
        private IHostWindow mHostWindow;
        private Pump mLibObject;

        public MainLibInterface(IHostWindow hostWindow, Pump libObject)
        {
            mHostWindow = hostWindow;
            mLibObject = libObject;
            Text = mLibObject.PluginInfo.Name;
            Controls.Add(new Label() { Dock = DockStyle.Fill, Text = mLibObject.PluginInfo.Description });
        }
    }
}
