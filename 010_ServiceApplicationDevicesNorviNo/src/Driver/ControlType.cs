/*
 * Two-value enum whose members are tagged with resource keys for display through
 * EnumTypeConverter.
 */
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Types;
using RDP = ServiceApplication.Devices.NorviNo.Properties.Resources;

namespace ServiceApplication.Devices.NorviNo.Driver {
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum ControlType {
        /// <summary>
        /// Values are implicit: Dynamic is 0 and Static is 1.
        /// </summary>
        [LocalDescription(typeof(RDP), "ControlTypeDynamic")]
        Dynamic,
        [LocalDescription(typeof(RDP), "ControlTypeStatic")]
        Static
    }
}
