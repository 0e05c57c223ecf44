using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 42; restarts the device.
    /// </summary>
    public class HartRequestResetMainDevice : HartRequestBase {
        public HartRequestResetMainDevice(UInt64 hartAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd42_ResetMainDevice;
        }
        /// <summary>
        /// The reply is parsed as HartAnswerResetMainDevice; this request adds no data bytes.
        /// </summary>
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerResetMainDevice(array, length);
        }
    }
}
