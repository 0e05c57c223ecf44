using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Devices.Switch1590.Properties;
using System.ComponentModel;

namespace Driver1590
{
    /// <summary>
    /// Режим опроса и работы устройства 
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum DeviceOutputMode : byte
    {
        /// <summary>
        /// Работа с токовым выходом
        /// </summary>
        [LocalDescription(typeof(Resources), nameof(Resources.DeviceModeTransducer))]
        Current = 0,
        /// <summary>
        /// Режим опроса для работы с манометрами
        /// </summary>
        [LocalDescription(typeof(Resources), nameof(Resources.DeviceModeECM))]
        Manometer = 1
    }
}
