/*
 * Sends the GetSoftVersion command without data and decodes the reply as an unsigned 32-bit
 * version number.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestGetSoftwareVersion : DriverUartRequest
    {
        public DriverUartInfoRequestGetSoftwareVersion()
        {
            Command = CommandsInfo.GetSoftVersion;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerGetSoftwareVersion(array, length);
        }
    }
}
