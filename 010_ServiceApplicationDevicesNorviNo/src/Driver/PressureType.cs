/*
 * Two pressure types with explicit values, each tagged with a resource key for display through
 * EnumTypeConverter.
 */
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Types;
using RDP = ServiceApplication.Devices.NorviNo.Properties.Resources;

namespace ServiceApplication.Devices.NorviNo.Driver {
    /// <summary>
    /// The int base is the default anyway and only states the width.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum PressureType : int {
        [LocalDescription(typeof(RDP), "PressureTypeAbsolute")]
        Absolute = 0,
        [LocalDescription(typeof(RDP), "PressureTypeGaugeAuto")]
        GageAuto = 1
    }
}
