/*
 * Lists the device's five modes and attaches EnumTypeConverter to the enum type.
 */
using ServiceApplication.Types;
using System.ComponentModel;
using System.Resources;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m515sa
{
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum DeviceMode
    {
        /// <summary>
        /// Each LocalDescription names an entry in the module's Resources type. If that entry is
        /// renamed without changing the key here, the description can no longer be found.
        /// </summary>
        [LocalDescription(typeof(ServiceApplication.Devices.m515sa.Properties.Resources), "ModePmeas")]
        Pmeas,
        [LocalDescription(typeof(ServiceApplication.Devices.m515sa.Properties.Resources), "ModeImeas")]
        Imeas,
        [LocalDescription(typeof(ServiceApplication.Devices.m515sa.Properties.Resources), "ModeUmeas")]
        Umeas,
        [LocalDescription(typeof(ServiceApplication.Devices.m515sa.Properties.Resources), "ModeIgen")]
        Igen,
        [LocalDescription(typeof(ServiceApplication.Devices.m515sa.Properties.Resources), "ModeUgen")]
        Ugen
    }
}
