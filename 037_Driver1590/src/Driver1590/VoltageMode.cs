using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Devices.Switch1590.Properties;
using System.ComponentModel;

namespace Driver1590
{
    /// <summary>
    /// Режим выходного напряжения.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum VoltageMode
    {
        /// <summary>
        /// 24 вольта.
        /// </summary>
        [LocalDescription(typeof(Resources), nameof(Resources.VoltageMode24))]
        Mode24V = 0,
        /// <summary>
        /// 36 вольт.
        /// </summary>
        [LocalDescription(typeof(Resources), nameof(Resources.VoltageMode36))]
        Mode36V = 1
    }
}
