using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 35; units code, then the upper and the lower range values as big-endian floats.
    /// </summary>
    public class HartRequestSetRange : HartRequestBase {
        public HartRequestSetRange(UInt64 hartAddress, float urv, float lrv, int units)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd35_SetRange;
            Data.Add(Convert.ToByte(units));
            // SwapFloat reverses the four bytes, so it also turns a little-endian float into the
            // big-endian order of the frame.
            Data.AddRange(HartDataConverter.SwapFloat(BitConverter.GetBytes(urv), 0));
            Data.AddRange(HartDataConverter.SwapFloat(BitConverter.GetBytes(lrv), 0));
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerSetRange(array, length);
        }
    }
}
