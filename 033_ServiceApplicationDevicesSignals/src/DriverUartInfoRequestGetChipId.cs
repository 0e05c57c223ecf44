/*
 * Sends the GetChipId command without data and decodes the reply as a 16-byte chip identifier.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestGetChipId : DriverUartRequest
    {
        public DriverUartInfoRequestGetChipId()
        {
            Command = CommandsInfo.GetChipId;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerGetChipId(array, length);
        }
    }
}
