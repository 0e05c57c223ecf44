/*
 * Library control for the about plugin: the constructor attaches a PluginInfo, and
 * MainControlCreate builds a MainLibInterface from the host window and itself.
 */
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.About
{
    public class LibAbout : LibraryControlBase
    {
        public LibAbout(IHostWindow hostWindow) : base(hostWindow)
        {
            this.mPluginInfo = new PluginInfo();
        }

        protected override Control MainControlCreate()
        {
            return new MainLibInterface(mHostWindow, this);
        }
    }
}
