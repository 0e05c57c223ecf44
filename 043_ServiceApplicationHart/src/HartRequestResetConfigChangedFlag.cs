using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 38; clears the configuration changed bit of the device status.
    /// </summary>
    public class HartRequestResetConfigChangedFlag : HartRequestBase {
        public HartRequestResetConfigChangedFlag(UInt64 hartAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd38_ResetFlagConfigChanged;
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerResetConfigChangedFlag(array, length);
        }
    }
}
