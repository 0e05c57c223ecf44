using System;
using System.Text;
using ServiceApplication.Types;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartIGenRequestSetValue : DriverUartRequest
    {
        public DriverUartIGenRequestSetValue(float value)
        {
            Command = CommandsIGen.SetValue;
            // The value is sent as a 4-byte float (mA) in the host's byte order, which is little-endian
            // on Windows.
            Data = BitConverter.GetBytes(value);
        }
        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartIGenAnswerSetValue(array, length);
        }
    }

    public class DriverUartIGenAnswerSetValue : DriverUartAnswer
    {
        public DriverUartIGenAnswerSetValue(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            // A successful set returns an empty data field. Anything else counts as a parse
            // failure.
            if (Parsed && mData.Length != 0) // В ответе должно быть пустое поле данных
                Parsed = false;
        }
    }
}
