/*
 * Pairs each mode command with the answer class that decodes its reply; Get parses into
 * DriverUartModesAnswerGet and SetOff into DriverUartModesAnswerSetOff, and neither sends a
 * payload.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartModesRequestGet : DriverUartRequest
    {
        public DriverUartModesRequestGet()
        {
            Command = CommandsModes.Get;
        }
        
        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartModesAnswerGet(array, length);
        }
    }

    public class DriverUartModesRequestSetOff : DriverUartRequest
    {
        public DriverUartModesRequestSetOff()
        {
            Command = CommandsModes.SetOff;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartModesAnswerSetOff(array, length);
        }
    }
}
