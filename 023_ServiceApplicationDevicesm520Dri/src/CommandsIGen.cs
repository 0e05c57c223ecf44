/*
 * Command codes 2304 to 2313 (0x0900 to 0x0909), with the First and Last markers at the two ends
 * of the range.
 */
namespace ServiceApplication.Devices.m520.Driver
{
    internal enum CommandsIGen : ushort
    {
        First = 2304,
        SetGen = 2305,
        Meas = 2306,
        Iter = 2307,
        StopGen = 2308,
        GetDac = 2309,
        SetDac = 2310,
        GetCoeffs = 2311,
        SetCoeffs = 2312,
        Last = 2313
    }
}
