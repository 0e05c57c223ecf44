using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartIGenRequestGetCurrent : DriverUartRequest
    {
        public DriverUartIGenRequestGetCurrent()
        {
            Command = CommandsIGen.GetCurrent;
        }
        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartIGenAnswerGetCurrent(array, length);
        }
    }

    public class DriverUartIGenAnswerGetCurrent : DriverUartAnswer
    {
        public DriverUartIGenAnswerGetCurrent(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            // The defaults apply whenever parsing fails, so the fields are never left unset.
            Value = 0;
            Code = 0;
            Enabled = false;
            if (Parsed) {
                // The payload is a 4-byte float value, a 2-byte code and a 1-byte flag, 7 bytes in
                // all. Any other length is rejected.
                if (mData.Length == 4 + 2 + 1) {
                    Value = BitConverter.ToSingle(mData, 0);
                    Code = BitConverter.ToUInt16(mData, 4);
                    // Any non-zero byte means the output is on.
                    Enabled = mData[6] != 0;
                }
                else
                    Parsed = false;
            }
        }

        public Single Value { get; private set; }
        public UInt16 Code { get; private set; }
        public Boolean Enabled { get; private set; }
    }
}
