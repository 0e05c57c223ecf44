/*
 * Builds a request for the given long address with the message command code, and GetAnswer decodes
 * the received buffer as a HartAnswerGetMessage.
 */
using System;

namespace ServiceApplication.Hart {
    public class HartRequestGetMessage : HartRequestBase {
        public HartRequestGetMessage(UInt64 hartAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd12_GetMessage;
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerGetMessage(array, length);
        }
    }
}
