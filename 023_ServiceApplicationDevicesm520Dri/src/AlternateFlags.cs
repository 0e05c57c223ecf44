/*
 * Bit flags, one bit per option, so values combine with OR; None is 0.
 */
using System;

namespace ServiceApplication.Devices.m520.Driver
{
  [Flags]
  public enum AlternateFlags : uint
  {
    None = 0,
    EX = 1,
    Case = 2,
    Pump = 4,
  }
}
