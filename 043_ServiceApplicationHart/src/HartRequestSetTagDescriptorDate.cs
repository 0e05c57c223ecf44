using System;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Command 18; 8 packed tag characters, 16 packed descriptor characters, then day, month and year - 1900.
    /// </summary>
    public class HartRequestSetTagDescriptorDate : HartRequestBase {
        public HartRequestSetTagDescriptorDate(UInt64 hartAddress, string tag, string descriptor, DateTime date)
            : base(hartAddress) {
            Command = HartCommandCodes.Cmd18_SetTagDescriptorDate;
            // The tag is fitted to 8 characters and packed into 6 bytes; the descriptor to 16
            // characters in 12 bytes.
            Data.AddRange(HartDataConverter.StringToArray(HartDataConverter.CorrectLength(tag, 8), 6));
            Data.AddRange(HartDataConverter.StringToArray(HartDataConverter.CorrectLength(descriptor, 16), 12));
            Data.Add(Convert.ToByte(date.Day));
            Data.Add(Convert.ToByte(date.Month));
            // Convert.ToByte throws OverflowException for a year below 1900 or above 2155.
            Data.Add(Convert.ToByte(date.Year - 1900));
        }
        public override HartAnswerBase GetAnswer(byte[] array, int length) {
            return new HartAnswerSetTagDescriptorDate(array, length);
        }
    }
}
