using System;

namespace ServiceApplication.Hart {
    public class HartAnswerGetOutputRange : HartAnswerBase {
        internal HartAnswerGetOutputRange(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            Units = 0;
            Urv = 0;
            Lrv = 0;
            // Needs exactly 17 bytes: alarm selection, transfer function, range units, upper and
            // lower range values, damping, write protection and distributor code. Only the range
            // is kept.
            if (Parsed && Data.Length == 17) {
                Units = Data[2];
                Urv = BitConverter.ToSingle(HartDataConverter.SwapFloat(Data, 3), 0);
                Lrv = BitConverter.ToSingle(HartDataConverter.SwapFloat(Data, 7), 0);
                CommandStatus = CommandStatuses.Success;
            }
        }
        public int Units { get; private set; }
        public float Urv { get; private set; }
        public float Lrv { get; private set; }
    }
}
