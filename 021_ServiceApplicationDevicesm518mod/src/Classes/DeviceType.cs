/*
 * Lists the sensor kinds a module can report, stored in one byte and shown through
 * EnumTypeConverter with a localized description per member. Only Tensometric is numbered
 * explicitly; the members after it count upward, so TensometricWithAccelerometer is 2, Capacitive
 * 3, CapacitiveWithBasicCoefficients 4, TensometricWithAccelerometerLinear 5 and NotDeformational
 * 6. Inserting or reordering members therefore shifts every later byte value.
 */
using System.ComponentModel;
using ServiceApplication.Core;
using ServiceApplication.Devices.m518module.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.Classes
{
    [TypeConverter(typeof (EnumTypeConverter))]
    public enum DeviceType : byte {
        [LocalDescription(typeof (Resources), "DeviceTypeNone")]
        None = 0,
        [LocalDescription(typeof (Resources), "DeviceTypeTensometric")]
        Tensometric = 1,
        [LocalDescription(typeof (Resources), "DeviceTypeTensometricWithAccelerometer")]
        TensometricWithAccelerometer,
        [LocalDescription(typeof (Resources), "DeviceTypeCapacitive")]
        Capacitive,
        [LocalDescription(typeof (Resources), "DeviceTypeCapacitiveWithBasicCoefficients")]
        CapacitiveWithBasicCoefficients,
        [LocalDescription(typeof (Resources), "DeviceTypeTensometricWithAccelerometerLinear")]
        TensometricWithAccelerometerLinear,
        /// <summary>
        /// Недеформационный (гидростатический) датчик: без выбора поддиапазона и обнуления всех.
        /// </summary>
        [LocalDescription(typeof (Resources), "DeviceTypeNotDeformational")]
        NotDeformational
    }
}
