/*
 * Reads a 4-byte software version as one unsigned 32-bit number. Any other length clears Parsed,
 * and Version then stays zero.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetSoftwareVersion : DriverUartAnswer
    {
        public DriverUartInfoAnswerGetSoftwareVersion(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            Version = 0;
            
            if (Parsed)
            {
                if (mData.Length == 4)
                {
                    // Example: the bytes 02 01 00 00 give 258 on a little-endian host.
                    Version = BitConverter.ToUInt32(mData, 0);
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public uint Version { get; private set; }
    }
}
