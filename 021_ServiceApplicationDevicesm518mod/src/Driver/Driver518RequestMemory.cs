using System;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m518module.Driver
{
    /// <summary>
    /// 0x10 - Get device memory
    /// Request data: 3 byte (page[1], address, size[1])
    /// Request length: 3 bytes
    /// Result:
    /// <size> bytes (Values of memory at request page and address)
    /// Return length: <size> bytes
    /// </summary>
    public class Driver518RequestGetMemory : Driver518Request 
    {
        public Driver518RequestGetMemory(Int32 page, Int32 address, Int32 size)
        {
            Command = ModuleCommands.GetMemory;
            TimeOut = 50;
            // Page, address and size each go in one byte; Convert.ToByte throws for values outside
            // 0..255, so a read covers at most 255 bytes at an address up to 255.
            Data = new Byte[3] 
            {
                Convert.ToByte(page),
                Convert.ToByte(address),
                Convert.ToByte(size)
            };
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerGetMemory(array, length);
        }
    }

    /// <summary>
    /// Answer for request GetMemory.
    /// </summary>
    public class Driver518AnswerGetMemory : Driver518Answer
    {
        public Driver518AnswerGetMemory(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed)
            {
                // Only an empty payload is rejected; the returned length is not checked against
                // the requested size.
                if (0 == mData.Length)
                {
                    Parsed = false;
                }
            }
        }

        /// <summary>
        /// Exposes the answer's internal buffer directly, without copying it.
        /// </summary>
        public Byte[] Data { get { return mData; } }
    };

    /// <summary>
    /// 0x11 - Set module memory
    /// Request data: 3 byte (page[1], address, size[1]) + <size> byte (Memory data)
    /// Request length: <size> bytes
    /// Result:none
    /// Return length: none
    /// </summary>
    public class Driver518RequestSetMemory : Driver518Request
    {
        public Driver518RequestSetMemory (Int32 page, Int32 address, Byte[] data)
        {
            Command = ModuleCommands.SetMemory;
            TimeOut = 200;
            // The three header bytes are followed by the data, so the payload is data.Length + 3
            // bytes; data longer than 255 bytes makes Convert.ToByte throw.
            Data = new Byte[data.Length + 3]; 
            Data[0] = Convert.ToByte(page);
            Data[1] = Convert.ToByte(address);
            Data[2] = Convert.ToByte(data.Length);
            for (Int32 i = 0; i < data.Length; i++)
            {
                Data[3 + i] = data[i];
            }
        }

        /// <summary>
        /// Writes size bytes from data starting at offset; offset + size must not exceed
        /// data.Length or indexing throws.
        /// </summary>
        public Driver518RequestSetMemory(Int32 page, Int32 address, Byte[] data, Int32 offset, int size)
        {
            Command = ModuleCommands.SetMemory;
            TimeOut = 200;
            Data = new Byte[size + 3];
            Data[0] = Convert.ToByte(page);
            Data[1] = Convert.ToByte(address);
            Data[2] = Convert.ToByte(size);
            for (Int32 i = 0; i < size; i++)
            {
                Data[3 + i] = data[offset + i];
            }
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerSetMemory(array, length);
        }
    }

    /// <summary>
    /// Answer on SetMemory request.
    /// </summary>
    public class Driver518AnswerSetMemory : Driver518Answer
    {
        /// <summary>
        /// No payload length check is made here, so any answer that the base class parses is
        /// accepted.
        /// </summary>
        public Driver518AnswerSetMemory(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
        }
    };

    /// <summary>
    /// 0x12 - Get device checksum.
    /// Request data: none
    /// Request length: none
    /// Result:
    /// 4 byte (CRC32 checksum).
    /// Return length:4 byte
    /// </summary>
    public class Driver518RequestGetChecksum : Driver518Request
    {
        public Driver518RequestGetChecksum()
        {
            Command = ModuleCommands.GetChecksum;
            TimeOut = 10;
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerGetChecksum(array, length);
        }
    }

    /// <summary>
    /// Answer GetChecksum request.
    /// </summary>
    public class Driver518AnswerGetChecksum : Driver518Answer
    {
        public Driver518AnswerGetChecksum(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            Checksum = 0;
            if (Parsed)
            {
                if (4 == mData.Length)
                {
                    // The checksum is read in host byte order without swapping, unlike the other
                    // multi-byte values.
                    Checksum = BitConverter.ToUInt32(mData, 0);
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public UInt32 Checksum { get; private set; }
    }
}
