/*
 * Unpacks a 24-byte reply of six-bit packed characters into ASCII, giving 32 characters in
 * Message; any other length leaves it empty and the status unsuccessful.
 */
namespace ServiceApplication.Hart {
    public class HartAnswerGetMessage : HartAnswerBase {
        internal HartAnswerGetMessage(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            Message = string.Empty;
            if (Parsed && Data.Length == 24) {
                Message = HartDataConverter.StringFromArray(Data);
                CommandStatus = CommandStatuses.Success;
            }
        }
        public string Message { get; private set; }
    }
}
