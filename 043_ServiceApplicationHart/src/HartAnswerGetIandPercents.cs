/*
 * Decodes a reply of exactly 8 data bytes into two big-endian floats, Current and RangePercents;
 * any other length keeps both at zero and leaves the status unsuccessful.
 */
using System;

namespace ServiceApplication.Hart {
    public class HartAnswerGetIandPercents : HartAnswerBase {
        internal HartAnswerGetIandPercents(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            Current = 0;
            RangePercents = 0;
            if (Parsed && Data.Length == 8) {
                // SwapFloat reverses the four bytes so BitConverter can read the high-byte-first
                // HART float on a little-endian machine.
                Byte[] temp = HartDataConverter.SwapFloat(Data, 0);
                Current = BitConverter.ToSingle(temp, 0);
                temp = HartDataConverter.SwapFloat(Data, 4);
                RangePercents = BitConverter.ToSingle(temp, 0);
                CommandStatus = CommandStatuses.Success;
            }
        }
        public float Current { get; private set; }
        public float RangePercents { get; private set; }
    }
}
