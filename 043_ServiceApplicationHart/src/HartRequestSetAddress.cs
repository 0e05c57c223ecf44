/*
 * Builds a set-address request that appends the new address byte to the request data, and
 * GetAnswer decodes the reply as a HartAnswerSetAddress.
 */
using System;

namespace ServiceApplication.Hart {
    public class HartRequestSetAddress : HartRequestBase {
        public HartRequestSetAddress(UInt64 hartAddress, byte newAddress)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd6_SetAddress;
            Data.Add(newAddress);
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerSetAddress(array, length);
        }
    }
}
