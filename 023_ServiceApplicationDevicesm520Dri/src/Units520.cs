/*
 * Unit codes 0 to 17: pressure units come first at 0 to 9, then current, voltage, resistance,
 * frequency, three temperature scales and degrees.
 */
namespace ServiceApplication.Devices.m520.Driver
{
  public enum Units520
  {
    kilopascals = 0,
    megapascals = 1,
    pascals = 2,
    bars = 3,
    millibars = 4,
    kgf_per_sq_m = 5,
    kgf_per_sq_cm = 6,
    mmH2O_on_4C = 7,
    mmHg_on_0C = 8,
    pounds_per_square_inch = 9,
    milliamperes = 10,
    volts = 11,
    ohms = 12,
    hertz = 13,
    Celsius = 14,
    Fahrenheit = 15,
    Kelvin = 16,
    degrees = 17,
  }
}
