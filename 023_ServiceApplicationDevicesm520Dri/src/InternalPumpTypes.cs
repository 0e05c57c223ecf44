/*
 * Pump kinds, with None at 0, then Mechanical and Electromechanical.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum InternalPumpTypes
  {
    None = 0,
    Mechanical = 1,
    Electromechanical = 2,
  }
}
