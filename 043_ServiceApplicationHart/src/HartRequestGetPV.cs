/*
 * Builds a read-PV request for the given long address, and GetAnswer decodes the received buffer
 * as a HartAnswerGetPV.
 */
using System;

namespace ServiceApplication.Hart {
    public class HartRequestGetPV : HartRequestBase {
        public HartRequestGetPV(UInt64 hartAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd1_GetPV;
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerGetPV(array,length);
        }
    }
}
