/*
 * Reads a 4-byte serial number as an unsigned 32-bit value. Any other length clears Parsed, and
 * SerialNumber then stays zero.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetSerialNumber : DriverUartAnswer
    {
        public DriverUartInfoAnswerGetSerialNumber(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            SerialNumber = 0;
            
            if (Parsed)
            {
                if (mData.Length == 4)
                {
                    // Example: the bytes 39 30 00 00 give 12345 on a little-endian host.
                    SerialNumber = BitConverter.ToUInt32(mData, 0);
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public uint SerialNumber { get; private set; }
    }
}
