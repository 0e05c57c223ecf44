/*
 * Defines a plugin library's disposable control as the host sees it: an instance name with change
 * notification, the hosting window and the plugin info.
 */
using System;
using System.Windows.Forms;

namespace ServiceApplication.Core.Plugins
{
    public interface ILibraryControl : IDisposable
    {
        string InstanceName { get; set; }
        event EventHandler<StringChangedEventArgs> InstanceNameChanged;

        Control LibControl { get; }
        IHostWindow HostWindow { get; }
        void MainControlReturn();
        IPluginInfo PluginInfo { get; }
    }

    /// <summary>
    /// Optional hooks for bringing a control back from a stack, withdrawing it from the interface
    /// and loading its data.
    /// </summary>
    public interface ILibraryInterfacePart
    {
        void PrepareControlBackFromStack();
        void RevokeControlFromInterface();
        void InitializeData();
    }
}
