using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 40; the loop current in mA as a big-endian float, 0 leaves the fixed current mode.
    /// </summary>
    public class HartRequestSetFixedCurrent : HartRequestBase {
        public HartRequestSetFixedCurrent(UInt64 hartAddress, bool state, float current)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd40_SetFixedCurrent;
            float value = state ? current : 0f;
            Data.AddRange(HartDataConverter.SwapFloat(BitConverter.GetBytes(value), 0));
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerSetFixedCurrent(array, length);
        }
    }
}
