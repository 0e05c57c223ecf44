/*
 * Connects the settings page to the host: the constructor attaches a new PluginInfo, and
 * MainControlCreate builds a MainLibInterface bound to the same host window.
 */
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core;
using System.Windows.Forms;

namespace ServiceApplication.Settings
{
    public class LibSettings : LibraryControlBase
    {
        public LibSettings(IHostWindow hostWindow) : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
        }

        protected override Control MainControlCreate()
        {
            return new MainLibInterface(mHostWindow);
        }
    }
}
