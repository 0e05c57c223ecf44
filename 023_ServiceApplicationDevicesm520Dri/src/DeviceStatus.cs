/*
 * One byte of status flags, one bit each, so several conditions can be set together; Malfunction
 * is the top bit.
 */
using System;

namespace ServiceApplication.Devices.m520.Driver
{
  [Flags]
  public enum DeviceStatus : byte
  {
    None = 0,
    NewPVReady = 1,
    NewTReady = 2,
    NewPReady = 4,
    PInvalide = 8,
    TCodeErr = 16,
    PCodeErr = 32,
    FirstCycle = 64,
    Malfunction = 128,
  }
}
