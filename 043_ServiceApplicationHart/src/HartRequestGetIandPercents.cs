/*
 * Builds a request for the given long address with the current-and-percent command code, and
 * GetAnswer decodes the received buffer as a HartAnswerGetIandPercents.
 */
using System;

namespace ServiceApplication.Hart {
    public class HartRequestGetIandPercents : HartRequestBase {
        public HartRequestGetIandPercents(UInt64 hartAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd2_GetIandRangePercent;
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerGetIandPercents(array, length);
        }
    }
}
