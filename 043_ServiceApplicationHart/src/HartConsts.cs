/*
 * HART frame start-byte codes for short and long addressing in each direction, plus combinable
 * output-signal flags.
 */
using System;

namespace ServiceApplication.Hart {
    public enum HartStartByte : byte {
        ShortMasterToSlave = 0x02,
        ShortSlaveToMaster = 0x06,
        ShortBurstFromSlave = 0x01,
        LongMasterToSlave = 0x82,
        LongSlaveToMaster = 0x86,
        LongBurstFromSlave = 0x81
    }
    /// <summary>Биты распространенных типов выходного сигнала</summary>
    [Flags]
    public enum TransducerSignalType {
        /// <summary>
        /// Each value is a separate bit, so Current | HART gives 5.
        /// </summary>
        Current = 1,
        Voltage = 2,
        HART = 4
    }
}
