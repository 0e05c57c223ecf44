/*
 * Three access levels numbered upward from Guest at 0 to Admin at 2.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum AccessLevel
  {
    Guest = 0,
    User = 1,
    Admin = 2
  }
}
