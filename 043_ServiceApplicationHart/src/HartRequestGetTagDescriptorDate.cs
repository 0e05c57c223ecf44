using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 13; reads the tag, the descriptor and the date.
    /// </summary>
    public class HartRequestGetTagDescriptorDate : HartRequestBase {
        public HartRequestGetTagDescriptorDate(UInt64 hartAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd13_GetTagDescriptorDate;
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerGetTagDescriptorDate(array, length);
        }
    }
}
