/*
 * Requests the 152-byte firmware record and decodes it with DriverUartInfoAnswerGetFirmwareInfo.
 * Unlike the other requests here, it sets EndTimeOut to 200.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestGetFirmwareInfo : DriverUartRequest
    {
        public DriverUartInfoRequestGetFirmwareInfo()
        {
            Command = CommandsInfo.GetFirmwareInfo;
            EndTimeOut = 200;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerGetFirmwareInfo(array, length);
        }
    }
}
