/*
 * Three check methods coded 0 to 2, with ByStandard at 0.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum ArchiveCheckMethod
  {
    ByStandard = 0,
    ByCheckingDevice = 1,
    ByError = 2
  }
}
