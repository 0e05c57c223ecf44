/*
 * Request and answer pair for the SetInfoUpdateDate command. The request sends the date as ASCII
 * text, and the answer counts as parsed only when the device replies with an empty data field.
 */
using System;
using System.Text;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoRequestSetCalibrationDate : DriverUartRequest
    {
        public DriverUartInfoRequestSetCalibrationDate(DateTime updateDate)
        {
            Command = CommandsInfo.SetInfoUpdateDate;
            // Writes date, time and UTC offset, so the text ends with a suffix such as "+03:00".
            string dateString = updateDate.ToString("yyyy'-'MM'-'dd HH':'mm':'ss zzz");
            Data = Encoding.ASCII.GetBytes(dateString);
        }
        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartInfoAnswerSetCalibrationDate(array, length);
        }
    }

    public class DriverUartInfoAnswerSetCalibrationDate : DriverUartAnswer
    {
        public DriverUartInfoAnswerSetCalibrationDate(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed && mData.Length != 0) // В ответе должно быть пустое поле данных
                Parsed = false;
        }
    }
}
