/*
 * Defines three device commands as request/answer pairs: restart, set offset and set scale. Each
 * request sets a command code, a timeout and an optional payload. GetAnswer builds the matching
 * answer from the received buffer. Each answer here accepts only an empty payload and clears
 * Parsed for anything else.
 */
using System;
using System.Text;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m518module.Driver
{
    /// <summary>
    /// 
    /// Restart device.
    /// 
    /// </summary>
    public class Driver518RequestRestart : Driver518Request
    {
        public Driver518RequestRestart()
        {
            Command = ModuleCommands.RestartDevice;
            // The timeout of 200 matches the other write-type commands in this driver and is
            // longer than the 10 used by the read commands.
            TimeOut = 200;
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerRestart(array, length);
        }
    }

    /// <summary>
    /// Answer on device restart.
    /// </summary>
    public class Driver518AnswerRestart : Driver518Answer
    {
        public Driver518AnswerRestart(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed)
            {
                // The restart acknowledgement carries no data. Any payload byte, for example a
                // 1-byte reply, sets Parsed to false even though the base parse succeeded.
                if (0 != mData.Length)
                {
                    Parsed = false;
                }
            }
        }
    }

    /// <summary>
    /// 0x80 - Set device offset
    /// Request data: offset
    /// Request length: 32Bit
    /// Result:none
    /// Return length: none
    /// </summary>
    public class Driver518RequestSetOffset : Driver518Request
    {
        public Driver518RequestSetOffset(Single value)
        {
            Command = ModuleCommands.SetOffset;
            TimeOut = 200;
            // BitConverter writes the float in host byte order, and Swap4Bytes then reorders it.
            // This mirrors the swap that the answer classes apply before reading floats.
            Byte[] bytesString = BitConverter.GetBytes(value);
            DataSwapper.Swap4Bytes(ref bytesString, 0);
            Data = bytesString;
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerSetOffset(array, length);
        }
    }

    /// <summary>
    /// Answer SetOffset request.
    /// </summary>
    public class Driver518AnswerSetOffset : Driver518Answer
    {
        public Driver518AnswerSetOffset(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed)
            {
                // A successful offset write returns no data, so a non-empty payload is treated as
                // a failed parse.
                if (0 != mData.Length)
                {
                    Parsed = false;
                }
            }
        }
    }

    /// <summary>
    /// 0x81 - Set device scale
    /// Request data: scale
    /// Request length: 32Bit
    /// Result:none
    /// Return length: none
    /// </summary>
    public class Driver518RequestSetScale : Driver518Request
    {
        /// <summary>
        /// Uses the same four-byte float encoding as SetOffset; only the command code differs.
        /// </summary>
        public Driver518RequestSetScale(Single value)
        {
            Command = ModuleCommands.SetScale;
            TimeOut = 200;
            Byte[] bytesString = BitConverter.GetBytes(value);
            DataSwapper.Swap4Bytes(ref bytesString, 0);
            Data = bytesString;
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerSetScale(array, length);
        }
    }

    /// <summary>
    /// Answer SetScale request.
    /// </summary>
    public class Driver518AnswerSetScale : Driver518Answer
    {
        public Driver518AnswerSetScale(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed)
            {
                // As with SetOffset, only an empty acknowledgement counts as parsed.
                if (0 != mData.Length)
                {
                    Parsed = false;
                }
            }
        }
    }
}
