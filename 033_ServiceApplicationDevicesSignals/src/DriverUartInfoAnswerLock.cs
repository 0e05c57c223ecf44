/*
 * Checks that the lock acknowledgement carries no payload; any data bytes mark the answer as not
 * parsed.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerLock : DriverUartAnswer
    {
        public DriverUartInfoAnswerLock(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed)
            {
                if (mData.Length != 0)
                {
                    Parsed = false;
                }
            }
        }
    }
}
