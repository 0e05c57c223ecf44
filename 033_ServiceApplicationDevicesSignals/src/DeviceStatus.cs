/*
 * Status flags packed into one byte, one bit each from 0x01 to 0x80; None means no bit is set.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    [Flags]
    public enum DeviceStatus : byte
    {
        None = 0x00,
        NewPVReady = 0x01,
        NewTReady = 0x02,
        NewPReady = 0x04,
        PInvalide = 0x08,
        TCodeErr = 0x10,
        PCodeErr = 0x20,
        FirstCycle = 0x40,
        Malfunction = 0x80,
    }
}
