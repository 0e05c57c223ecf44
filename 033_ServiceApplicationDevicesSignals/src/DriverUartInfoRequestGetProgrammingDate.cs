/*
 * Sends the GetProgrDate command without data and decodes the reply as a 26-byte programming date
 * string.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestGetProgrammingDate : DriverUartRequest
    {
        public DriverUartInfoRequestGetProgrammingDate()
        {
            Command = CommandsInfo.GetProgrDate;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerGetProgrammingDate(array, length);
        }
    }
}
