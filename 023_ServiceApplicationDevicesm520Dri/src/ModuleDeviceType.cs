/*
 * Byte module kinds; 0 means none, and 1 to 5 name tensometric and capacitive variants.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum ModuleDeviceType : byte
  {
    None = 0,
    Tensometric = 1,
    TensometricWithAccelerometer = 2,
    Capacitive = 3,
    CapacitiveWithBasicCoefficients = 4,
    TensometricWithAccelerometerLinear = 5,
  }
}
