using System;

namespace ServiceApplication.Hart {
    public class HartAnswerSetRange : HartAnswerBase {
        internal HartAnswerSetRange(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            Units = 0;
            Urv = 0;
            Lrv = 0;
            // The device answers with the range it has taken: units, upper and lower values, 9
            // bytes in the request's layout.
            if (Parsed && Data.Length == 9) {
                Units = Data[0];
                Urv = BitConverter.ToSingle(HartDataConverter.SwapFloat(Data, 1), 0);
                Lrv = BitConverter.ToSingle(HartDataConverter.SwapFloat(Data, 5), 0);
                CommandStatus = CommandStatuses.Success;
            }
        }
        public int Units { get; private set; }
        public float Urv { get; private set; }
        public float Lrv { get; private set; }
    }
}
