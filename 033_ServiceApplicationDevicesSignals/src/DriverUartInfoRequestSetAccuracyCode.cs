/*
 * Sends the accuracy code as one byte. Convert.ToByte throws OverflowException for values outside
 * 0 to 255, so such a request is never built. The reply must be empty to count as parsed.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestSetAccuracyCode : DriverUartRequest
    {
        public DriverUartInfoRequestSetAccuracyCode(int accuracyCode)
        {
            Command = CommandsInfo.SetAccuracyCode;
            Data = new byte[1]{Convert.ToByte(accuracyCode)};
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerSetAccuracyCode(array, length);
        }
    }
}
