using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Properties;

namespace ServiceApplication.Devices.m530.Driver
{
    /// <summary>
    /// Вид задаваемого давления (значения хранятся по имени в настройках).
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum PressureType : int
    {
        [LocalDescription(typeof(Resources), "PressureTypeAbsolute")]
        Absolute = 0,
        [LocalDescription(typeof(Resources), "PressureTypeGaugeAuto")]
        GageAuto = 1
    }
}
