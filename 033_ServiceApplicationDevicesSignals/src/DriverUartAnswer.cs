/*
 * Parses a device reply frame from a receive buffer. It skips to the first 0x8C byte, reads a
 * 16-bit length at offset 4 and a status byte at offset 6, checks an XOR checksum, and keeps the
 * payload in mData for subclasses to decode. The implicit bool conversion reports success only for
 * a non-null answer whose Status is Success.
 */
using System;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartAnswer
    {
        protected byte[] mData;

        /// <summary>
        /// This form stands for no reply at all: empty data and a Timeout status.
        /// </summary>
        public DriverUartAnswer()
        {
            Parsed = false;
            mData = new byte[] { };
            Status = CommandStatus.Timeout;
            mDriver = null;
        }

        public DriverUartAnswer(byte[] recvBuffer, int length) : this()
        {
            Parsed = false;
            mData = new byte[] { };
            int index = 0;
            int limit = Math.Min(length, recvBuffer.Length);

            while (index < limit && recvBuffer[index] != 0x8C) ++index;

            if (index + 7 < limit && recvBuffer[index] == 0x8C)
            {
                int dataLength = BitConverter.ToInt16(recvBuffer, index + 4);
                Status = (CommandStatus)recvBuffer[index + 6];
                // With the marker at 0 and length 2, the status is at 6, one data byte at 7 and
                // the checksum at 9, covering bytes 0–8, so at least 10 bytes are needed; a
                // shorter buffer or a zero or negative length gives ParseFailed.
                if (dataLength < 1 || dataLength + 7 >= limit || index + dataLength + 7 >= limit)
                {
                    Parsed = false;
                    Status = CommandStatus.ParseFailed;
                    return;
                }
                // The CRC position and XOR range are taken relative to index.
                byte storedCrc = recvBuffer[index + dataLength + 7];
                byte calculatedCrc = 0x00;
                for (int i = index; i < (index + dataLength + 7); ++i)
                    calculatedCrc ^= recvBuffer[i];
                if (calculatedCrc == storedCrc)
                {
                    byte[] data = new byte[dataLength - 1];
                    for (int i = 0; i < dataLength - 1; ++i)
                        data[i] = recvBuffer[index + 7 + i];
                    mData = data;
                    Parsed = true;
                }
            }
			// Covers a missing marker, a short header and a checksum mismatch; a well-formed frame
			// keeps the status byte the device sent.
			if (!Parsed) Status = CommandStatus.ParseFailed;
		}

        public DriverUartAnswer(DriverUartUart driver, byte[] recvBuffer, int length): this(recvBuffer, length)
        {
            mDriver = driver;
        }

        public CommandStatus Status { get; protected set; }

        private bool mParsed;

        public bool Parsed
        {
            get { return mParsed; }
            set 
            {
                // Subclasses clear Parsed when the payload has the wrong shape; this turns a
                // Success status into ParseFailed and leaves other statuses as they are.
                if (!value && Status == CommandStatus.Success) Status = CommandStatus.ParseFailed;
                mParsed = value; 
            }
        }

        protected DriverUartUart mDriver;

        public static implicit operator bool(DriverUartAnswer m)
        {
            return m == null ? false : m.Status == CommandStatus.Success;
        }
    }
}
