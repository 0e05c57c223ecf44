/*
 * Builds the accuracy code request, with no data bytes set here, and turns the board's reply into
 * a DriverUartInfoAnswerGetAccuracyCode.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestGetAccuracyCode : DriverUartRequest
    {
        public DriverUartInfoRequestGetAccuracyCode()
        {
            Command = CommandsInfo.GetAccuracyCode;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerGetAccuracyCode(array, length);
        }
    }
}
