using System.Windows.Forms;

namespace ServiceApplication.Devices.HartModem.InternalControls.Menu
{
    /// <summary>
    /// Creates the control for a menu mode from its descriptor and extra arguments.
    /// </summary>
    public delegate Control ModeDescriptorCreateObjectDelegate(ModeDescriptor descriptor, object[] args);
}
