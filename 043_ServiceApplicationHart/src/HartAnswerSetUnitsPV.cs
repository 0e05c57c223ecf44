namespace ServiceApplication.Hart {
    public class HartAnswerSetUnitsPV : HartAnswerBase {
        internal HartAnswerSetUnitsPV(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            Units = 0;
            // Success requires exactly one byte echoing the new units code.
            if (Parsed && Data.Length == 1) {
                Units = Data[0];
                CommandStatus = CommandStatuses.Success;
            }
        }
        public int Units { get; private set; }
    }
}
