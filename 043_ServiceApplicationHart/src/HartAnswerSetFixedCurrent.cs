using System;

namespace ServiceApplication.Hart {
    public class HartAnswerSetFixedCurrent : HartAnswerBase {
        internal HartAnswerSetFixedCurrent(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            Current = 0;
            // Needs exactly 4 bytes: the fixed current the device has set, a big-endian float.
            if (Parsed && Data.Length == 4) {
                Current = BitConverter.ToSingle(HartDataConverter.SwapFloat(Data, 0), 0);
                CommandStatus = CommandStatuses.Success;
            }
        }
        public float Current { get; private set; }
    }
}
