/*
 * Byte range types; Gage is 0 even though it is listed third, and Absolute is 1.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum RangeType : byte
  {
    Absolute = 1,
    Vacuum = 2,
    Gage = 0,
    GageVacuum = 3,
  }
}
