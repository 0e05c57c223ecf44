using System;

namespace ServiceApplication.Devices.m520.Driver
{
  internal enum CommandsPower : ushort
  {
    First = 2816, // 0x0B00
    GetSources = 2817, // 0x0B01
    /// <summary>
    /// Marked as an error in the Obsolete attribute, so any use of this code fails to compile.
    /// </summary>
    [Obsolete("Command is obsolete", true)]
    SetAccType = 2818, // 0x0B02
    GetCharge = 2819, // 0x0B03
    GetTransSource = 2820, // 0x0B04
    SetTransSource = 2821, // 0x0B05
    GetShutdownTime = 2822, // 0x0B06
    SetShutdownTime = 2823, // 0x0B07
    GetCoeffsUbat = 2824, // 0x0B08
    SetCoeffsUbat = 2825, // 0x0B09
    Last = 2826, // 0x0B0A
  }
}
