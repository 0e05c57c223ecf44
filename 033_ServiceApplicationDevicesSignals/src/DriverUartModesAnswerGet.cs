/*
 * Adds payload checks to the generic frame parse: a Get reply must carry at least one byte, read
 * as the mode, and a SetOff reply must carry none; a mismatch clears Parsed, which turns Success
 * into ParseFailed.
 */
namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartModesAnswerGet : DriverUartAnswer
    {
        public DriverUartModesAnswerGet(byte[] recvBuffer, int length) : base(recvBuffer, length)
        {
            if (Parsed)
            {
                // A valid Get reply starts with the mode byte.
                if (mData.Length >= 1)
                {
                    Mode = (FunctionMode)mData[0];
                }
                else Parsed = false;
            }
        }

        /// <summary>
        /// Keeps its default value unless the frame parsed with a mode byte.
        /// </summary>
        public FunctionMode Mode { get; private set; }
    }

    public class DriverUartModesAnswerSetOff : DriverUartAnswer
    {
        public DriverUartModesAnswerSetOff(byte[] recvBuffer, int length)
            : base(recvBuffer, length) 
        {
            if (Parsed)
            {
                if (mData.Length != 0)
                {
                    Parsed = false;
                }
            }
        }
    }
}
