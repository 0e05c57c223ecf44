using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 15; reads the output range of the primary variable and its units.
    /// </summary>
    public class HartRequestGetOutputRange : HartRequestBase {
        public HartRequestGetOutputRange(UInt64 hartAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd15_GetOutputRange;
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerGetOutputRange(array, length);
        }
    }
}
