/*
 * Pressure reference type of a single range. It uses the same byte values as ModuleType, with Gage
 * as the zero default.
 */
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Devices.m518module.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.Classes {
    [TypeConverter(typeof (EnumTypeConverter))]
    public enum RangeType : byte {
        [LocalDescription(typeof(Resources), "RangeTypeAbsolute")]
        Absolute = 1,
        [LocalDescription(typeof(Resources), "RangeTypeVacuum")]
        Vacuum = 2,
        [LocalDescription(typeof(Resources), "RangeTypeGauge")]
        Gage = 0,
        [LocalDescription(typeof(Resources), "RangeTypeGaugeVacuum")]
        GageVacuum = 3
    }
}
