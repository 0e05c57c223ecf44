/*
 * A Flags enum whose Port and Switch values are separate bits, so Port | Switch gives 3.
 */
using System;

namespace ServiceApplication.Types
{
    [Flags]
    public enum PortListOptions
    {
        Port = 1,
        Switch = 2,
    }
}
