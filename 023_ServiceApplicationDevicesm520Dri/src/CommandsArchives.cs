namespace ServiceApplication.Devices.m520.Driver
{
  internal enum CommandsArchives : ushort
  {
    /// <summary>
    /// First and Last bound the archive commands. The monitoring commands jump to 0x0421, so the
    /// codes are not continuous.
    /// </summary>
    First = 1024, // 0x0400
    GetMap = 1025, // 0x0401
    GetShortInfo = 1026, // 0x0402
    GetPage = 1027, // 0x0403
    SetPage = 1028, // 0x0404
    ClearPage = 1029, // 0x0405
    ClearAll = 1030, // 0x0406
    GetMonitoringSequence = 1057, // 0x0421
    GetMonitoringPage = 1058, // 0x0422
    GetMonitoringSize = 1059, // 0x0423
    Last = 1060, // 0x0424
  }
}
