/*
 * Base for requests: it holds the command code, the payload and the timing settings. GetPacket
 * builds the outgoing frame, and GetAnswer picks the answer class, which subclasses override.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartRequest
    {
        public DriverUartRequest() 
        {
            Command = null;
            StartTimeOut = 1000;
            EndTimeOut = 20;
            Data = new byte[]{};
            RepeatTimes = 3;
        }

        public Enum Command { get; protected set; }
        public byte[] Data { get; protected set; }
        public int StartTimeOut { get; set; }
        public int EndTimeOut { get; set; }
        public int RepeatTimes { get; protected set; }

        public virtual DriverUartAnswer GetAnswer(byte[] array, int length) 
        {
            return new DriverUartAnswer(array, length);
        }

        public virtual DriverUartAnswer GetAnswer(DriverUartUart driver, DriverUartRequest request, byte[] array, int length)
        {
            // A zero-length receive becomes a parameterless answer, which reports Timeout.
            return length > 0 ? GetAnswer(array, length) : new DriverUartAnswer();
        }

        public virtual byte[] GetPacket(int address)
        {
            // The frame is 0x0C, the address, a 16-bit command, a 16-bit payload length, the
            // payload, then the XOR of all preceding bytes; for address 5, command 0x0201 and no
            // data on a little-endian host this gives 0C 05 01 02 00 00 0A.
            var data = new List<byte>();
            data.Add(Convert.ToByte(0x0C));
            data.Add(Convert.ToByte(address));
            data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(Command)));
            data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(Data.Length)));
            data.AddRange(Data);
            byte crc = 0;
            foreach (byte b in data)
                crc ^= b;
            data.Add(crc);
            return data.ToArray();
        }
    }
}
