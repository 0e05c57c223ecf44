/*
 * Range choice: 0 selects automatic, and 1 and 2 select the 5 V and 50 V ranges.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum UmeasRange : ushort
  {
    UmeasAuto = 0,
    Umeas5V = 1,
    Umeas50V = 2,
  }
}
