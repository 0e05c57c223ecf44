/*
 * Gives plugins access to their host window. They can get or show library controls by plugin info
 * or instance, block navigation, use the host's dialog helpers and subscribe to device changes.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Core.Classes;

namespace ServiceApplication.Core.Plugins
{
    public interface IHostWindow
    {
        ILibraryControl GetLibrary(IPluginInfo info);
        void ShowLibrary(IPluginInfo info);
        void ShowLibrary(ILibraryControl lib);
        void BlockNavigation(bool value);
        Win32Window Win { get; }
        DialogInvoker DialogInvoker { get; }
        event EventHandler<DeviceChangeEventArgs> DeviceChange;
    }
}
