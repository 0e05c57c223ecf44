/*
 * Splits an 8-byte answer into two unsigned 32-bit values: bytes 0 to 3 become ChecksumWritten and
 * bytes 4 to 7 become ChecksumCalculated. Any other length clears Parsed, and both values stay
 * zero.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetChecksum : DriverUartAnswer
    {
        public DriverUartInfoAnswerGetChecksum(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            ChecksumCalculated = ChecksumWritten = 0;
            
            if (Parsed)
            {
                if (mData.Length == 8)
                {
                    // BitConverter follows the host byte order, so on a little-endian PC the bytes
                    // 01 00 00 00 give 1.
                    ChecksumWritten = BitConverter.ToUInt32(mData, 0);
                    ChecksumCalculated = BitConverter.ToUInt32(mData, 4);
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public uint ChecksumWritten {get; private set;}

        public uint ChecksumCalculated { get; private set; }
    }
}
