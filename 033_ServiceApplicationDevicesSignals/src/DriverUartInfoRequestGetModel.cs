/*
 * Sends the GetModel command without data and decodes the reply as a model name that can be
 * checked against "Signals Board".
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestGetModel : DriverUartRequest
    {
        public DriverUartInfoRequestGetModel()
        {
            Command = CommandsInfo.GetModel;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerGetModel(array, length);
        }
    }
}
