/*
 * Byte-sized device type codes, each tagged with a resource key for LocalDescription in
 * Properties.Resources.
 */
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    /// <summary>
    /// The attribute makes TypeDescriptor-based components, such as property grids, use
    /// EnumTypeConverter for this enum.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum DeviceType : byte
    {
        /// <summary>
        /// The explicit values 0 to 5 are fixed, and the byte base keeps each code within one byte.
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "DeviceTypeNone")]
        None = 0,
        [LocalDescription(typeof(Properties.Resources), "DeviceTypeTensometric")]
        Tensometric = 1,
        [LocalDescription(typeof(Properties.Resources), "DeviceTypeTensometricWithAccelerometer")]
        TensometricWithAccelerometer = 2,
        [LocalDescription(typeof(Properties.Resources), "DeviceTypeCapacitive")]
        Capacitive = 3,
        [LocalDescription(typeof(Properties.Resources), "DeviceTypeCapacitiveWithBasicCoefficients")]
        CapacitiveWithBasicCoefficients = 4,
        [LocalDescription(typeof(Properties.Resources), "DeviceTypeTensometricWithAccelerometerLinear")]
        TensometricWithAccelerometerLinear = 5
    }
}
