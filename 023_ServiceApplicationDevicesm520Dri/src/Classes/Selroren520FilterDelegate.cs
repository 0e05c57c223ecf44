/*
 * Predicate type that takes one Selroren520Info and returns a bool.
 */
namespace ServiceApplication.Devices.m520.Driver.Classes
{
  public delegate bool Selroren520FilterDelegate(Selroren520Info info);
}
