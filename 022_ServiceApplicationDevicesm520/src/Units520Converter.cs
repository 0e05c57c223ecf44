using ServiceApplication.Devices.m520.Driver.Classes;
using m520 = ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520
{
    /// <summary>
    /// Maps between the protocol unit list and the device's numeric unit codes 0 to 17 (Units520). To520 and
    /// From520 must stay exact inverses, so add any new unit to both switches with the same code.
    /// </summary>
    public static class Units520Converter
    {
        public static uint To520(Types.HartUnits value)
        {
            // A unit with no case falls through as 0, which the device reads as kPa, so
            // unsupported units are sent as kPa rather than rejected (codes follow Units520).
            uint u = 0;

            switch (value)
            {
                case Types.HartUnits.kilopascals: u = 0; break;
                case Types.HartUnits.megapascals: u = 1; break;
                case Types.HartUnits.pascals: u = 2; break;
                case Types.HartUnits.bars: u = 3; break;
                case Types.HartUnits.millibars: u = 4; break;
                case Types.HartUnits.kilograms_per_square_centimeter: u = 6; break;
                case Types.HartUnits.millimeters_of_water_per_4_degress_C: u = 7; break;
                case Types.HartUnits.millimeters_of_mercury_per_0_degress_C: u = 8; break;
                case Types.HartUnits.pounds_per_square_inch: u = 9; break;
                case Types.HartUnits.milliamperes: u = 10; break;
                case Types.HartUnits.volts: u = 11; break;
                case Types.HartUnits.ohms: u = 12; break;
                case Types.HartUnits.hertz: u = 13; break;
                case Types.HartUnits.Celsius: u = 14; break;
                case Types.HartUnits.Fahrenheit: u = 15; break;
                case Types.HartUnits.Kelvin: u = 16; break;
                case Types.HartUnits.degrees: u = 17; break;
            }

            return u;
        }

        public static Types.HartUnits From520(uint value)
        {
            // Codes outside 0 to 17 (and 5, kgf/m2, which HartUnits lacks) come back as kPa. An
            // unknown device code is therefore indistinguishable from a real kPa reading.
            Types.HartUnits u = Types.HartUnits.kilopascals;

            switch (value)
            {
                case 0: u = Types.HartUnits.kilopascals; break;
                case 1: u = Types.HartUnits.megapascals; break;
                case 2: u = Types.HartUnits.pascals; break;
                case 3: u = Types.HartUnits.bars; break;
                case 4: u = Types.HartUnits.millibars; break;
                case 6: u = Types.HartUnits.kilograms_per_square_centimeter; break;
                case 7: u = Types.HartUnits.millimeters_of_water_per_4_degress_C; break;
                case 8: u = Types.HartUnits.millimeters_of_mercury_per_0_degress_C; break;
                case 9: u = Types.HartUnits.pounds_per_square_inch; break;
                case 10: u = Types.HartUnits.milliamperes; break;
                case 11: u = Types.HartUnits.volts; break;
                case 12: u = Types.HartUnits.ohms; break;
                case 13: u = Types.HartUnits.hertz; break;
                case 14: u = Types.HartUnits.Celsius; break;
                case 15: u = Types.HartUnits.Fahrenheit; break;
                case 16: u = Types.HartUnits.Kelvin; break;
                case 17: u = Types.HartUnits.degrees; break;
            }

            return u;
        }

    }
}
