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
        Screenshot = 0x00000004,
        Variables = 0x00000008
    }
}
