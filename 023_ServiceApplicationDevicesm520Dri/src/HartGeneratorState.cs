/*
 * Three generator states: Disabled is 0, LogicOne is 1 and LogicZero is 2.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum HartGeneratorState
  {
    Disabled = 0,
    LogicOne = 1,
    LogicZero = 2
  }
}
