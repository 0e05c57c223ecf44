/*
 * Decodes a reply with exactly one data byte into NewAddress; any other length leaves 0 and an
 * unsuccessful status.
 */
namespace ServiceApplication.Hart {
    public class HartAnswerSetAddress : HartAnswerBase {
        internal HartAnswerSetAddress(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            NewAddress = 0;
            if (Parsed && Data.Length == 1) {
                NewAddress = Data[0];
                CommandStatus = CommandStatuses.Success;
            }
        }
        public byte NewAddress { get; private set; }
    }
}
