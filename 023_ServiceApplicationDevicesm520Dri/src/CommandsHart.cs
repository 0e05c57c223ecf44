namespace ServiceApplication.Devices.m520.Driver
{
  internal enum CommandsHart : ushort
  {
    /// <summary>
    /// HART command block starting at 0x0600. First and Last mark the limits of the block and are
    /// not commands themselves.
    /// </summary>
    First = 1536, // 0x0600
    GetHartState = 1537, // 0x0601
    SetHartState = 1538, // 0x0602
    SendCommand = 1539, // 0x0603
    GetDeviceId = 1540, // 0x0604
    GetPVValue = 1541, // 0x0605
    GetCurrent = 1542, // 0x0606
    GetRange = 1543, // 0x0607
    SetPVZero = 1544, // 0x0608
    SetRange = 1545, // 0x0609
    SetLoopTest = 1546, // 0x060A
    SetLoopZero = 1547, // 0x060B
    SetLoopCalibrate = 1548, // 0x060C
    Last = 1549, // 0x060D
  }
}
