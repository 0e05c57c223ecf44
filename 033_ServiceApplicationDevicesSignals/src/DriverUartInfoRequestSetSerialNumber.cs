/*
 * Sends the serial number as four bytes in host byte order. Convert.ToUInt32 throws
 * OverflowException for negative values, so only values from 0 up to int.MaxValue can be sent. The
 * reply must be empty to count as parsed.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestSetSerialNumber : DriverUartRequest
    {
        public DriverUartInfoRequestSetSerialNumber(int serialNumber)
        {
            Command = CommandsInfo.SetSerialNumber;
            Data = BitConverter.GetBytes(Convert.ToUInt32(serialNumber));
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerSetSerialNumber(array, length);
        }
    }
}
