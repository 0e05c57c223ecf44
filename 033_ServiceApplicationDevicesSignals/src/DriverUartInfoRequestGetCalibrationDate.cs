/*
 * Sends the GetInfoUpdateDate command and decodes the reply as a calibration-date answer, which
 * exposes the date as UpdateDate.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestGetCalibrationDate : DriverUartRequest
    {
        public DriverUartInfoRequestGetCalibrationDate()
        {
            Command = CommandsInfo.GetInfoUpdateDate;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerGetCalibrationDate(array, length);
        }
    }
}
