namespace ServiceApplication.Hart {
    public class HartAnswerSetTagDescriptorDate : HartAnswerBase {
        internal HartAnswerSetTagDescriptorDate(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            // The device echoes the 21 bytes of tag, descriptor and date.
            if (Parsed && Data.Length == 21) {
                CommandStatus = CommandStatuses.Success;
            }
        }
    }
}
