using System;

namespace ServiceApplication.Hart {
    public class HartAnswerGetRange : HartAnswerBase {
        internal HartAnswerGetRange(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            SerialNumber = 0;
            Units = 0;
            Urv = 0;
            Lrv = 0;
            Span = 0;
            // Needs exactly 16 bytes: a 3-byte big-endian sensor serial number, the units code,
            // then upper limit, lower limit and minimum span as big-endian floats.
            if (Parsed && Data.Length == 16) {
                SerialNumber = (Data[0] << 16) | (Data[1] << 8) | Data[2];
                Units = Data[3];
                Urv = BitConverter.ToSingle(HartDataConverter.SwapFloat(Data, 4), 0);
                Lrv = BitConverter.ToSingle(HartDataConverter.SwapFloat(Data, 8), 0);
                Span = BitConverter.ToSingle(HartDataConverter.SwapFloat(Data, 12), 0);
                CommandStatus = CommandStatuses.Success;
            }
        }
        public int SerialNumber { get; private set; }
        public int Units { get; private set; }
        public float Urv { get; private set; }
        public float Lrv { get; private set; }
        public float Span { get; private set; }
    }
}
