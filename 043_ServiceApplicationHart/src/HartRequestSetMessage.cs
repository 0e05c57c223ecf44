using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 17; the message is sent as 32 packed characters in 24 bytes.
    /// </summary>
    public class HartRequestSetMessage : HartRequestBase {
        public HartRequestSetMessage(UInt64 hartAddress, string message)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd17_SetMessage;
            // The text is padded with spaces to 32 characters, because packing drops an incomplete
            // group of four.
            Data.AddRange(HartDataConverter.StringToArray(HartDataConverter.CorrectLength(message, 32), 24));
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerSetMessage(array, length);
        }
    }
}
