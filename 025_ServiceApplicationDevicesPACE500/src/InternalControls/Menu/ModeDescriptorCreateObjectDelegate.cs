/*
 * Signature of factories that build a Windows Forms control from a ModeDescriptor and arguments.
 */
using System.Windows.Forms;

namespace ServiceApplication.Devices.PACE5000.InternalControls.Menu
{
    public delegate Control ModeDescriptorCreateObjectDelegate(ModeDescriptor descriptor, object[] args);
}
