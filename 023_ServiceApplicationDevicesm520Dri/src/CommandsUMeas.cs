/*
 * Command codes 2048 to 2056 (0x0800 to 0x0808), in the same member order as CommandsIMeas and
 * offset from it by 256.
 */
namespace ServiceApplication.Devices.m520.Driver
{
    internal enum CommandsUMeas : ushort
    {
        First = 2048,
        Meas = 2049,
        SetZero = 2050,
        GetAdc = 2051,
        SetCoeffShift = 2052,
        SetCoeffScale = 2053,
        GetCoeffs = 2054,
        SetCoeffs = 2055,
        Last = 2056
    }
}
