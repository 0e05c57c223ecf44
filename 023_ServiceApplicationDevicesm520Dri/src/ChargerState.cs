/*
 * Byte-sized charger states: Disabled is 0, Enabled is 1 and Failed is 2.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum ChargerState : byte
  {
    Disabled = 0,
    Enabled = 1,
    Failed = 2
  }
}
