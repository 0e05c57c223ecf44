namespace ServiceApplication.Hart {
    public class HartAnswerResetMainDevice : HartAnswerBase {
        internal HartAnswerResetMainDevice(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            // The reply carries the status bytes only; the device restarts after sending it.
            if (Parsed && Data.Length == 0) {
                CommandStatus = CommandStatuses.Success;
            }
        }
    }
}
