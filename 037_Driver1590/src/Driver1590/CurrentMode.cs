using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Devices.Switch1590.Properties;
using System.ComponentModel;

namespace Driver1590
{
    /// <summary>
    /// Режим токового выхода.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum CurrentMode
    {
        /// <summary>
        /// 4 - 20 мА.
        /// </summary>
        [LocalDescription(typeof(Resources), nameof(Resources.CurrentMode420))]
        Mode4_20ma = 0,
        /// <summary>
        /// 0 - 5 мА.
        /// </summary>
        [LocalDescription(typeof(Resources), nameof(Resources.CurrentMode05))]
        Mode0_5ma = 1
    }
}
