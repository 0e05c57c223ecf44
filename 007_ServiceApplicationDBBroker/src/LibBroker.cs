using ServiceApplication.Core.Plugins;
using System.Windows.Forms;

namespace ServiceApplication.DB.Broker
{
    /// <summary>
    /// Плагин настройки базы данных: отдает хосту панель выбора драйвера ConnectionSetup.
    /// </summary>
    public class LibBroker : LibraryControlBase
    {
        public LibBroker(IHostWindow hostWindow) : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
        }

        protected override Control MainControlCreate()
        {
            return new ConnectionSetup(this);
        }
    }
}
