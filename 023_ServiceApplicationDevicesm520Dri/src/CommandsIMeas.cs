namespace ServiceApplication.Devices.m520.Driver
{
  internal enum CommandsIMeas : ushort
  {
    /// <summary>
    /// Measurement command block from 0x0700 to 0x0708. It has the same layout as the UMeas block.
    /// </summary>
    First = 1792, // 0x0700
    Meas = 1793, // 0x0701
    SetZero = 1794, // 0x0702
    GetAdc = 1795, // 0x0703
    SetCoeffShift = 1796, // 0x0704
    SetCoeffScale = 1797, // 0x0705
    GetCoeffs = 1798, // 0x0706
    SetCoeffs = 1799, // 0x0707
    Last = 1800, // 0x0708
  }
}
