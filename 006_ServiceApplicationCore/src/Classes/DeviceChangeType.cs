/*
 * Distinguishes a device being connected from one being removed.
 */
using System.Windows.Forms;

namespace ServiceApplication.Core.Classes
{
    public enum DeviceChangeType
    {
        Arrival = 0,
        Removed = 1
    }
}
