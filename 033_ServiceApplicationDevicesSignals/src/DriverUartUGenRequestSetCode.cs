/*
 * Request and answer pair for the SetCode command. The request carries the 16-bit code as two
 * bytes in the machine's byte order, and the answer is accepted only if its data field is empty.
 */
using System;
using System.Text;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartUGenRequestSetCode : DriverUartRequest
    {
        public DriverUartUGenRequestSetCode(UInt16 code)
        {
            Command = CommandsUGen.SetCode;
            Data = BitConverter.GetBytes(code);
        }
        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartUGenAnswerSetCode(array, length);
        }
    }

    public class DriverUartUGenAnswerSetCode : DriverUartAnswer
    {
        public DriverUartUGenAnswerSetCode(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed && mData.Length != 0) // В ответе должно быть пустое поле данных
                Parsed = false;
        }
    }
}
