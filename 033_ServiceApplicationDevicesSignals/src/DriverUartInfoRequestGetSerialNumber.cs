/*
 * Sends the GetSerialNumber command without data and decodes the reply as an unsigned 32-bit
 * serial number.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestGetSerialNumber : DriverUartRequest
    {
        public DriverUartInfoRequestGetSerialNumber()
        {
            Command = CommandsInfo.GetSerialNumber;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerGetSerialNumber(array, length);
        }
    }
}
