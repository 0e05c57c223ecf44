/*
 * Builds a request for the given long address with the unique-id command code, and GetAnswer
 * decodes the reply as a HartAnswerGetUniqueId.
 */
using System;

namespace ServiceApplication.Hart {
    public class HartRequestGetUniqueId : HartRequestBase {
        public HartRequestGetUniqueId(UInt64 hartAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd0_GetUniqueId;
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerGetUniqueId(array, length);
        }
    }
}
