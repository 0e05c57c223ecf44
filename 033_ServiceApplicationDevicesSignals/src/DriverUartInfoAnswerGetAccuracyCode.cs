/*
 * Reads a one-byte accuracy code from the board's answer. Any other payload length clears Parsed,
 * and AccuracyCode then stays at zero.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetAccuracyCode : DriverUartAnswer
    {
        public DriverUartInfoAnswerGetAccuracyCode(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            AccuracyCode = 0;
            
            if (Parsed)
            {
                if (mData.Length == 1)
                {
                    // Example: a payload of {7} gives an AccuracyCode of 7.
                    AccuracyCode = mData[0];
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public uint AccuracyCode { get; private set; }
    }
}
