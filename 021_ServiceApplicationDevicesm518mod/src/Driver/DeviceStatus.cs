/*
 * Status bits of the module; members combine, e.g. 0x03 means NewPVReady and NewTReady.
 */
using System;

namespace ServiceApplication.Devices.m518module.Driver
{
    [Flags]
    public enum DeviceStatus : byte {
        None = 0x00,
        NewPVReady = 0x01,
        NewTReady = 0x02,
        NewPReady = 0x04,
        PInvalide = 0x08,
        TCodeErr = 0x10,
        PCodeErr = 0x20,
        FirstCycle = 0x40,
        Malfunction = 0x80
    }
}
