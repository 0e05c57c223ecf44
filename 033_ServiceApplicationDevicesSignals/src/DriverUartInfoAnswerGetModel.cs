/*
 * Reads the board's model name from any non-empty payload and lets callers test it against the
 * exact text "Signals Board". An empty payload clears Parsed, and Model then stays empty.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetModel : DriverUartAnswer
    {
        public DriverUartInfoAnswerGetModel(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            Model = string.Empty;
            
            if (Parsed)
            {
                if (mData.Length > 0)
                {
                    Model = BitConverterArrays.ToString(mData, 0, mData.Length);
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public string Model { get; private set; }

        public bool IsSignalsBoard
        {
            // String == is ordinal and case-sensitive, so any extra character, padding or
            // difference in case makes this false.
            get { return Model == "Signals Board"; }
        }
    }
}
