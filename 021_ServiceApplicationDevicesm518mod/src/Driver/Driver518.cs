/*
 * Sends requests to a device over a serial port and reads back its answers. A Driver518Request
 * builds a framed packet: start byte, address, command, data length, data and an XOR checksum.
 * Driver518.Exchange puts the driver's address on the request, sends the packet through the
 * SerialPorts registry with up to three attempts, and passes the received bytes to the request's
 * GetAnswer. That builds a Driver518Answer, which finds, checks and unpacks the reply frame. Open,
 * Close and Exchange each take one shared semaphore before touching the port, and Open must
 * succeed first because Exchange and Close use the port id it stores.
 */
namespace ServiceApplication.Devices.m518module.Driver
{
    public static class DataSwapper
    {
        /// <summary>
        /// Reverses the four bytes at index..index+3 in place, so 01 02 03 04 becomes 04 03 02 01,
        /// which flips a 32-bit value between big-endian and little-endian order. index+3 must lie
        /// inside the array, or an IndexOutOfRangeException is thrown.
        /// </summary>
        public static void Swap4Bytes(ref byte[] bytes, int index)
        {
            byte temp = bytes[index];
            bytes[index] = bytes[index + 3];
            bytes[index + 3] = temp;
            temp = bytes[index + 1];
            bytes[index + 1] = bytes[index + 2];
            bytes[index + 2] = temp;
        }

    }
    //----------------------------------------------------------------------------
    public class Driver518Request
    {
        /// <summary>
        /// Command, TimeOut and Data have protected setters, so only derived request types fill
        /// them; the base leaves Command null and Data empty.
        /// </summary>
        public System.Enum Command { get; protected set; }
        public int TimeOut { get; protected set; }
        public byte[] Data { get; protected set; }
        /// <summary>
        /// Exchange overwrites Address with the driver's own address before building the packet, so
        /// this default of 2 matters only when GetPacket is called outside Exchange.
        /// </summary>
        public int Address { get; set; }
        public Driver518Request()
        {
            Command = null;
            TimeOut = 20;
            Data = new byte[0];
            Address = 2;
        }
        public virtual Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518Answer(array, length);

        }
        /// <summary>
        /// Exchange calls this overload. A length of zero or less means nothing was received and
        /// yields a default answer with Timeout status; otherwise parsing goes to the two-argument
        /// overload, which a derived request can override.
        /// </summary>
        public virtual Driver518Answer GetAnswer(Driver518 driver, Driver518Request request, byte[] array, int length)
        {
            if (length > 0)
            {
                return GetAnswer(array, length);
            }
            return new Driver518Answer();
        }
        /// <summary>
        /// Frame: 2, address, command, data length, the data bytes, then a checksum that is the XOR
        /// of every byte before it. For address 2, command 5 and no data this gives 02 02 05 00
        /// with checksum 2^2^5^0 = 05. Convert.ToByte throws OverflowException if the address,
        /// command value or data length exceeds 255.
        /// </summary>
        public virtual byte[] GetPacket()
        {
            System.Collections.Generic.List<byte> packet = new System.Collections.Generic.List<byte>();
            packet.Add(2);
            packet.Add(System.Convert.ToByte(Address));
            packet.Add(System.Convert.ToByte(Command));
            packet.Add(System.Convert.ToByte(Data.Length));
            packet.AddRange(Data);
            byte crc = 0;
            foreach (byte v in packet)
            {
                crc = (byte)(crc ^ v);
            }
            packet.Add(crc);
            return packet.ToArray();
        }
    }
    //----------------------------------------------------------------------------

    public class Driver518Answer
    {
        /// <summary>
        /// mData holds only the payload that follows the two status bytes, and mParsed becomes true
        /// only after the checksum matched.
        /// </summary>
        protected byte[] mData;
        protected bool mParsed;
        protected Driver518 mDriver;
        public DeviceStatus DeviceStatus { get; protected set; }
        public CommandStatus CommandStatus { get; protected set; }
        /// <summary>
        /// The default answer stands for no reply: not parsed, empty payload and CommandStatus
        /// Timeout. Exchange returns it when the port never delivers anything.
        /// </summary>
        public Driver518Answer()
        {
            Parsed = false;
            mData = new byte[0];
            DeviceStatus = DeviceStatus.None;
            CommandStatus = CommandStatus.Timeout;
        }
        public Driver518Answer(byte[] recvBuffer, int length)
            : this()
        {
            // Clamped so that a length larger than the buffer cannot read past its end.
            length = System.Math.Min(length, recvBuffer.Length);
            int packStart = 0;
            // Skips leading bytes up to the first 6, which marks the start of the reply frame; if
            // there is no 6, packStart ends equal to length.
            for (; packStart < length; packStart++)
            {
                if (recvBuffer[packStart] == 6)
                {
                    break;
                }
            }
            // Reply layout from packStart: 6, two bytes not inspected here, dataLength, device
            // status, command status, dataLength-2 payload bytes, checksum. At least seven bytes
            // must be present from the start byte before the header is read.
            if (((packStart + 6) < length) && (recvBuffer[packStart] == 6))
            {
                int dataLength = recvBuffer[packStart + 3];
                DeviceStatus = (DeviceStatus)recvBuffer[packStart + 4];
                CommandStatus = (CommandStatus)recvBuffer[packStart + 5];
                // dataLength counts the two status bytes plus the payload, so it must be at least
                // 2, and the checksum at packStart+4+dataLength must lie inside length. For
                // example, dataLength 3 means one payload byte at packStart+6 and the checksum at
                // packStart+7, so length must be at least packStart+8.
                if ((dataLength < 2) || ((packStart + 4 + dataLength) >= length))
                {
                    CommandStatus = CommandStatus.ParseFailed;
                    return;
                }
                // The checksum is the XOR of all bytes from the start byte through the last
                // payload byte. On a mismatch the status values read above stay set but mParsed
                // stays false, so CommandStatus is replaced with ParseFailed below.
                byte crc = 0;
                for (int i = 0; i < (dataLength + 4); i++)
                {
                    crc = (byte)(crc ^ recvBuffer[packStart + i]);
                }
                if (crc == recvBuffer[packStart + 4 + dataLength])
                {
                    byte[] data = new byte[dataLength - 2];
                    for (int i = 0; i < (dataLength - 2); i++)
                    {
                        data[i] = recvBuffer[packStart + 6 + i];
                    }
                    mData = data;
                    mParsed = true;
                }
            }
            if (!mParsed)
            {
                CommandStatus = CommandStatus.ParseFailed;
            }
        }
        public Driver518Answer(Driver518 driver, byte[] recvBuffer, int length)
            : this(recvBuffer, length)
        {
            mDriver = driver;
        }
        /// <summary>
        /// Clearing Parsed turns a Success status into ParseFailed, so an answer marked as unparsed
        /// never converts to true.
        /// </summary>
        public bool Parsed
        {
            get
            {
                return mParsed;
            }
            set
            {
                if (!value)
                {
                    if (CommandStatus == CommandStatus.Success)
                    {
                        CommandStatus = CommandStatus.ParseFailed;
                    }
                }
                mParsed = value;
            }
        }
        /// <summary>
        /// Lets callers test an answer directly as a condition: null, or any status other than
        /// Success, gives false whatever Parsed says.
        /// </summary>
        public static implicit operator bool(Driver518Answer m)
        {
            if (m == null)
            {
                return false;
            }
            return m.CommandStatus == CommandStatus.Success;
        }
    }
    //----------------------------------------------------------------------------
    public class Driver518
    {
        private const int mWaitTimeout = 500;
        private bool mShowBlocks;
        private int mChannel;
        private int mPortId;
        private System.DateTime mLastExchange;
        private DeviceStatus mDeviceStatus;
        private int mAddress;
        public event System.EventHandler OnConnectionLost;
        private System.Guid mObjId;
        /// <summary>
        /// A semaphore with count 1, so Open, Close and Exchange on this driver take turns on the
        /// port.
        /// </summary>
        private System.Threading.Semaphore mLockSem = new System.Threading.Semaphore(1, 1);
        public Driver518()
        {
            mObjId = System.Guid.NewGuid();
            try
            {
                mLastExchange = System.DateTime.MinValue;
                mDeviceStatus = DeviceStatus.None;
                mAddress = 2;
            }
            catch (System.Exception e)
            {
                Core.Logger.EventLogger.Instance.Log(e);
            }
        }
        public bool IsOpen
        {
            get
            {
                return Types.SerialPorts.Instance.IsOpen(mPortId);
            }
        }
        /// <summary>
        /// Opens the named port at 19200 baud, 8 data bits, odd parity and one stop bit, with the
        /// mWaitTimeout read timeout. mPortId changes only when the open succeeds; on failure or an
        /// exception the result is Failed and the old id stays.
        /// </summary>
        public Core.ExchangeResult Open(string portName)
        {
            Core.ExchangeResult result = Core.ExchangeResult.With(Core.ExchangeResult.Codes.Failed);
            try
            {
                try
                {
                    mLockSem.WaitOne();
                    int portId;
                    if (Types.SerialPorts.Instance.Open(out portId, portName, 19200, 8,
                        System.IO.Ports.Parity.Odd, System.IO.Ports.StopBits.One))
                    {
                        Types.SerialPorts.Instance.SetReadTimeOut(portId, mWaitTimeout);
                        mPortId = portId;
                        result = Core.ExchangeResult.With(Core.ExchangeResult.Codes.Success);
                    }
                }
                catch (System.Exception e)
                {
                    Core.Logger.EventLogger.Instance.Log(e);
                    result = Core.ExchangeResult.With(Core.ExchangeResult.Codes.Failed);
                }
            }
            finally
            {
                mLockSem.Release();
            }
            return result;
        }
        /// <summary>
        /// A port that is already closed counts as success. An IOException is not logged, but it
        /// resets mPortId to 0 and reports Failed.
        /// </summary>
        public Core.ExchangeResult Close()
        {
            Core.ExchangeResult result = Core.ExchangeResult.With(Core.ExchangeResult.Codes.Failed);
            try
            {
                try
                {
                    mLockSem.WaitOne();
                    if (Types.SerialPorts.Instance.IsOpen(mPortId))
                    {
                        if (Types.SerialPorts.Instance.Close(mPortId))
                        {
                            result = Core.ExchangeResult.With(Core.ExchangeResult.Codes.Success);
                        }
                    }
                    else
                    {
                        result = Core.ExchangeResult.With(Core.ExchangeResult.Codes.Success);
                    }
                }
                catch (System.IO.IOException)
                {
                    mPortId = 0;
                    result = Core.ExchangeResult.With(Core.ExchangeResult.Codes.Failed);
                }
                catch (System.Exception e)
                {
                    Core.Logger.EventLogger.Instance.Log(e);
                    result = Core.ExchangeResult.With(Core.ExchangeResult.Codes.Failed);
                }
            }
            finally
            {
                mLockSem.Release();
            }
            return result;
        }
        /// <summary>
        /// Waits up to 2000 ms for the semaphore. If it is not obtained, nothing is sent and the
        /// returned answer is the default one with Timeout status.
        /// </summary>
        public Driver518Answer Exchange(Driver518Request command)
        {
            Driver518Answer answer = new Driver518Answer();
            try
            {
                if (mLockSem.WaitOne(2000))
                {
                    command.Address = mAddress;
                    byte[] packet = command.GetPacket();
                    // Makes up to three attempts and stops at the first answer that parsed. If
                    // every attempt fails, the result is the answer from the last attempt whose
                    // port exchange succeeded, or the default Timeout answer if none did.
                    int retry = 3;
                    while (retry-- > 0)
                    {
                        // Keeps exchanges spaced: if the previous one ended less than 20 ms ago,
                        // it sleeps a full 20 ms before sending.
                        if (mLastExchange.AddMilliseconds(20) > System.DateTime.Now)
                        {
                            System.Threading.Thread.Sleep(20);
                        }
                        // A fresh 256-byte buffer for each attempt, so bytes left from a failed
                        // attempt cannot reach the next parse.
                        byte[] recvBuffer = new byte[256];
                        int length;
                        if (Types.SerialPorts.Instance.Exchange(mPortId, packet,
                            command.TimeOut, ref recvBuffer, out length))
                        {
                            answer = command.GetAnswer(this, command,
                                recvBuffer, length);
                            // Only a parsed answer updates the stored device status; answers that
                            // fail to parse leave mDeviceStatus unchanged.
                            if (answer.Parsed)
                            {
                                mDeviceStatus = answer.DeviceStatus;
                                mLastExchange = System.DateTime.Now;
                                break;
                            }
                        }
                        // Set after every attempt, failed ones included, so the 20 ms spacing also
                        // holds between retries.
                        mLastExchange = System.DateTime.Now;
                    }
                    mLockSem.Release();
                }
            }
            catch
            {
                mLockSem.Release();
            }
            return answer;
        }
        public System.DateTime LastExchange
        {
            get
            {
                return mLastExchange;
            }
        }
        public bool ShowBlocks
        {
            get
            {
                return mShowBlocks;
            }
            set
            {
                mShowBlocks = value;
            }
        }
        public int PortId
        {
            get
            {
                return mPortId;
            }
            set
            {
                mPortId = value;
            }
        }
        public int Channel
        {
            get
            {
                return mChannel;
            }
            set
            {
                mChannel = value;
            }
        }
        public DeviceStatus DeviceStatus { get { return mDeviceStatus; } }
        public static int MinimumCode { get { return 500000; } }
        public static int MaximumCode { get { return 16267216; } }
        public int Address
        {
            get { return mAddress; }
            // Values outside 0..15 are silently ignored and the previous address stays.
            set { if ((value >= 0) && (value <= 15)) { mAddress = value; } }
        }
    }
    //----------------------------------------------------------------------------


}
