using System;
using System.Windows.Forms;
using System.Drawing.Design;
using ServiceApplication.Core;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Each ability is its own bit, so a device can report several at once by combining them with
    /// |.
    /// </summary>
    [Flags]
    public enum DeviceAbilities
    {
        None = 0x00000000,
        Zero = 0x00000001,
        /// <summary>
        /// A new ability must take the next free bit, 0x00000004, or it will overlap an existing
        /// one.
        /// </summary>
        ComputerControlled = 0x00000002,
        Controller = 0x00000004,
        Modbus = 0x00000008,
        /// <summary>
        /// Values can be read in the background while the device is in use (Agilent 34401A).
        /// </summary>
        SupportBackgroundRead = 0x00000010,
        /// <summary>
        /// Measures its common variable itself (PPC pressure controller).
        /// </summary>
        MeasureCommon = 0x00000020,
        /// <summary>
        /// The current loop is loaded by the device's own input (m514 multimeter).
        /// </summary>
        IsOwnCurrentLoaded = 0x00000040
    }
}
