namespace ServiceApplication.Devices.m520.Driver
{
  internal enum CommandsRemote : ushort
  {
    /// <summary>
    /// Remote command block from 0x0D00 to 0x0D03.
    /// </summary>
    First = 3328, // 0x0D00
    GetScreenshot = 3329, // 0x0D01
    SetXY = 3330, // 0x0D02
    Last = 3331, // 0x0D03
  }
}
