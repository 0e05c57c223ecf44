/*
 * Sends a 64-bit key as eight bytes in host byte order and decodes the reply into the access level
 * that the board grants.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestUnlock : DriverUartRequest
    {
        public DriverUartInfoRequestUnlock(ulong key)
        {
            Command = CommandsInfo.Unlock;
            Data = BitConverter.GetBytes(key);
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerUnlock(array, length);
        }
    }
}
