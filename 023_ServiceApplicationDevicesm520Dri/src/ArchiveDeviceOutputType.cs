/*
 * Output kinds coded 0 to 3, with None set apart at 255.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum ArchiveDeviceOutputType
  {
    Current = 0,
    Voltage = 1,
    Pressure = 2,
    Hart = 3,
    None = 255,
  }
}
