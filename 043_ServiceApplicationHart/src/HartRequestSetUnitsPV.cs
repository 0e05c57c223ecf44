using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 44; the units code of the primary variable is the only payload byte.
    /// </summary>
    public class HartRequestSetUnitsPV : HartRequestBase {
        public HartRequestSetUnitsPV(UInt64 hartAddress, int units)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd44_SetUnitsPV;
            Data.Add(Convert.ToByte(units));
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerSetUnitsPV(array, length);
        }
    }
}
