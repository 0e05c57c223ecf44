/*
 * Sends the lock command with no data and expects an empty acknowledgement, which
 * DriverUartInfoAnswerLock checks.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestLock : DriverUartRequest
    {
        public DriverUartInfoRequestLock()
        {
            Command = CommandsInfo.Lock;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerLock(array, length);
        }
    }
}
