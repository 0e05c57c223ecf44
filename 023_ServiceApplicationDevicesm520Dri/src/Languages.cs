/*
 * Language choices: Russian is 0 and English is 1.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum Languages
  {
    Russian = 0,
    English = 1,
  }
}
