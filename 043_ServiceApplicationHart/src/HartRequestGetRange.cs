using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 14; reads the sensor serial number, the sensor limits and the minimum span.
    /// </summary>
    public class HartRequestGetRange : HartRequestBase {
        public HartRequestGetRange(UInt64 hartAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd14_GetRange;
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerGetRange(array, length);
        }
    }
}
