using System;

namespace ServiceApplication.Hart {
    public class HartAnswerGetTagDescriptorDate : HartAnswerBase {
        internal HartAnswerGetTagDescriptorDate(byte[] recvBuffer, int length)
            : base(recvBuffer, length) {
            Tag = string.Empty;
            Descriptor = string.Empty;
            Date = DateTime.MaxValue;
            // Needs exactly 21 bytes: 6 packed bytes of tag, 12 of descriptor, then day, month
            // and year - 1900.
            if (Parsed && Data.Length == 21) {
                Tag = HartDataConverter.StringFromArray(Data, 0, 6);
                Descriptor = HartDataConverter.StringFromArray(Data, 6, 12);
                // A date the device never set (for example 0.0.1900) keeps the MaxValue
                // placeholder.
                try {
                    Date = new DateTime(Data[20] + 1900, Data[19], Data[18]);
                } catch (ArgumentOutOfRangeException) {
                }
                CommandStatus = CommandStatuses.Success;
            }
        }
        public string Tag { get; private set; }
        public string Descriptor { get; private set; }
        public DateTime Date { get; private set; }
    }
}
