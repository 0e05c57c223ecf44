/*
 * Decodes a 5-byte reply whose first byte is the units code and whose next four bytes are a
 * big-endian float; any other length keeps zeros and an unsuccessful status.
 */
using System;

namespace ServiceApplication.Hart {
    public class HartAnswerGetPV : HartAnswerBase {
        internal HartAnswerGetPV(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            UnitsCode = 0;
            Value = 0;
            if (Parsed && Data.Length == 5) {
                UnitsCode = Data[0];

                Byte[] temp = HartDataConverter.SwapFloat(Data, 1);
                Value = BitConverter.ToSingle(temp, 0);
                CommandStatus = CommandStatuses.Success;
            }
        }
        public int UnitsCode { get; private set; }
        public float Value { get; private set; }
    }
}
