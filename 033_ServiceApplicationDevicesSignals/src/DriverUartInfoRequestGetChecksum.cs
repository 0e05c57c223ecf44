/*
 * Sends the GetChecksum command without data and decodes the reply into the written and calculated
 * checksums.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestGetChecksum : DriverUartRequest
    {
        public DriverUartInfoRequestGetChecksum()
        {
            Command = CommandsInfo.GetChecksum;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerGetChecksum(array, length);
        }
    }
}
