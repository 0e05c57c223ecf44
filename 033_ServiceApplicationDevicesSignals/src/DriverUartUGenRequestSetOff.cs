/*
 * Request and answer pair for the SetOff command, which sets no request data; the reply counts as
 * parsed only if it carries an empty data field.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartUGenRequestSetOff : DriverUartRequest
    {
        public DriverUartUGenRequestSetOff()
        {
            Command = CommandsUGen.SetOff;
        }
        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartUGenAnswerSetOff(array, length);
        }
    }

    public class DriverUartUGenAnswerSetOff : DriverUartAnswer
    {
        public DriverUartUGenAnswerSetOff(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed && mData.Length != 0) // В ответе должно быть пустое поле данных
                Parsed = false;
        }
    }
}
