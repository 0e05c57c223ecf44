namespace ServiceApplication.Devices.m520.Driver
{
  internal enum CommandsModules : ushort
  {
    /// <summary>
    /// Module command block from 0x0200 to 0x020D. First and Last are limits, not commands.
    /// </summary>
    First = 512, // 0x0200
    GetCount = 513, // 0x0201
    GetModuleInfo = 514, // 0x0202
    GetPV = 515, // 0x0203
    GetAdcCodes = 516, // 0x0204
    GetAdxlCodes = 517, // 0x0205
    GetRangeIndex = 518, // 0x0206
    SetRangeIndex = 519, // 0x0207
    RestartDevice = 520, // 0x0208
    SetOffset = 521, // 0x0209
    SetScale = 522, // 0x020A
    GetMemory = 523, // 0x020B
    SetMemory = 524, // 0x020C
    Last = 525, // 0x020D
  }
}
