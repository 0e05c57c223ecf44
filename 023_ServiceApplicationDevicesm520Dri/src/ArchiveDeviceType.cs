/*
 * Device kinds coded 0 to 2, and None uses 255 rather than 0.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum ArchiveDeviceType
  {
    Transducer = 0,
    Manometer = 1,
    Relay = 2,
    None = 255
  }
}
