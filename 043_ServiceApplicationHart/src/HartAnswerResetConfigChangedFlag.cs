namespace ServiceApplication.Hart {
    /// <summary>
    /// Reply to the configuration-changed flag reset; success is set only when the reply parses and
    /// carries no data bytes.
    /// </summary>
    public class HartAnswerResetConfigChangedFlag : HartAnswerBase {
        internal HartAnswerResetConfigChangedFlag(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            // The reply carries the status bytes only.
            if (Parsed && Data.Length == 0) {
                CommandStatus = CommandStatuses.Success;
            }
        }
    }
}
