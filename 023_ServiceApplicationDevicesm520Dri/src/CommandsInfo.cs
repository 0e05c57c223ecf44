namespace ServiceApplication.Devices.m520.Driver
{
  internal enum CommandsInfo : ushort
  {
    /// <summary>
    /// Info command block starting at 0x0100. The codes jump from 0x0109 to 0x0120, so range checks
    /// must not assume continuous values.
    /// </summary>
    First = 256, // 0x0100
    GetChipId = 257, // 0x0101
    Unlock = 258, // 0x0102
    Lock = 259, // 0x0103
    GetModel = 260, // 0x0104
    GetProgrDate = 261, // 0x0105
    GetChecksum = 262, // 0x0106
    GetSoftVersion = 263, // 0x0107
    GetSerialNumber = 264, // 0x0108
    SetSerialNumber = 265, // 0x0109
    GetAccuracyCode = 288, // 0x0120
    SetAccuracyCode = 289, // 0x0121
    GetModifications = 290, // 0x0122
    SetModifications = 291, // 0x0123
    GetCalibrationDate = 292, // 0x0124
    SetCalibrationDate = 293, // 0x0125
    Last = 294, // 0x0126
  }
}
