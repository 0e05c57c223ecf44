namespace ServiceApplication.Hart {
    public class HartAnswerSetMessage : HartAnswerBase {
        internal HartAnswerSetMessage(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            // The device echoes the 24 packed bytes of the message.
            if (Parsed && Data.Length == 24) {
                CommandStatus = CommandStatuses.Success;
            }
        }
    }
}
