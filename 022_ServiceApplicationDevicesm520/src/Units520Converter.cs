using ServiceApplication.Devices.m520.Driver.Classes;
using m520 = ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520
{
    /// <summary>
    /// Maps between the protocol unit list and the device's numeric unit codes 0 to 17. To520 and
    /// From520 must stay exact inverses, so add any new unit to both switches with the same code.
    /// </summary>
    public static class Units520Converter
    {
        public static uint To520(Types.HartUnits value)
        {
            // A unit with no case falls through as 0, which the device reads as degC, so
            // unsupported units are sent as degC rather than rejected.
            uint u = 0;

            switch (value)
            {
                case Types.HartUnits.degC: u = 0; break;
                case Types.HartUnits.V: u = 1; break;
                case Types.HartUnits.gram: u = 2; break;
                case Types.HartUnits.hPa: u = 3; break;
                case Types.HartUnits.kg: u = 4; break;
                case Types.HartUnits.kgf_sq_cm: u = 5; break;
                case Types.HartUnits.kpa: u = 6; break;
                case Types.HartUnits.mA: u = 7; break;
                case Types.HartUnits.mm: u = 8; break;
                case Types.HartUnits.mV: u = 9; break;
                case Types.HartUnits.pa: u = 10; break;
                case Types.HartUnits.percent: u = 11; break;
                case Types.HartUnits.psi: u = 12; break;
                case Types.HartUnits.sec: u = 13; break;
                case Types.HartUnits.torr: u = 14; break;
                case Types.HartUnits.bar: u = 15; break;
                case Types.HartUnits.mbar: u = 16; break;
                case Types.HartUnits.MPa: u = 17; break;
            }

            return u;
        }

        public static Types.HartUnits From520(uint value)
        {
            // Codes outside 0 to 17 come back as degC. An unknown device code is therefore
            // indistinguishable from a real degC reading.
            Types.HartUnits u = Types.HartUnits.degC;

            switch (value)
            {
                case 0: u = Types.HartUnits.degC; break;
                case 1: u = Types.HartUnits.V; break;
                case 2: u = Types.HartUnits.gram; break;
                case 3: u = Types.HartUnits.hPa; break;
                case 4: u = Types.HartUnits.kg; break;
                case 5: u = Types.HartUnits.kgf_sq_cm; break;
                case 6: u = Types.HartUnits.kpa; break;
                case 7: u = Types.HartUnits.mA; break;
                case 8: u = Types.HartUnits.mm; break;
                case 9: u = Types.HartUnits.mV; break;
                case 10: u = Types.HartUnits.pa; break;
                case 11: u = Types.HartUnits.percent; break;
                case 12: u = Types.HartUnits.psi; break;
                case 13: u = Types.HartUnits.sec; break;
                case 14: u = Types.HartUnits.torr; break;
                case 15: u = Types.HartUnits.bar; break;
                case 16: u = Types.HartUnits.mbar; break;
                case 17: u = Types.HartUnits.MPa; break;
            }

            return u;
        }

    }
}
