/*
 * Pressure reference type of a module, stored as a byte. Gage is 0, so it is the default value
 * even though it is not declared first.
 */
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Devices.m518module.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.Classes {
    [TypeConverter(typeof (EnumTypeConverter))]
    public enum ModuleType : byte {
        [LocalDescription(typeof (Resources), "ModuleTypeAbsolute")]
        Absolute = 1,
        [LocalDescription(typeof (Resources), "ModuleTypeVacuum")]
        Vacuum = 2,
        [LocalDescription(typeof (Resources), "ModuleTypeGauge")]
        Gage = 0,
        [LocalDescription(typeof (Resources), "ModuleTypeGaugeVacuum")]
        GageVacuum = 3
    }
}
