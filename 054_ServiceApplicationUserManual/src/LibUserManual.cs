/*
 * Wires the help plugin into the host by storing a new PluginInfo and supplying a MainLibInterface
 * as its main control.
 */
using ServiceApplication.Core.Plugins;
using System.Windows.Forms;

namespace ServiceApplication.UserManual
{
    public class LibUserManual : LibraryControlBase
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="hostWindow">Хост окно</param>
        public LibUserManual(IHostWindow hostWindow)
            : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
        }

        protected override Control MainControlCreate()
        {
            // The control gets this library's host window, which it uses to own its error dialogs.
            return new MainLibInterface(mHostWindow);
        }
    }
}
