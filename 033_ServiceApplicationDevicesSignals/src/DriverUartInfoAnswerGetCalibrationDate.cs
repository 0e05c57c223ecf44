using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetCalibrationDate : DriverUartAnswer
    {
        /// <summary>
        /// Unlike the programming date answer, a bad date string here makes Convert.ToDateTime
        /// throw FormatException instead of clearing Parsed.
        /// </summary>
        public DriverUartInfoAnswerGetCalibrationDate(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            UpdateDate = DateTime.MinValue;
            
            if (Parsed)
            {
                if (mData.Length == 26)
                {
                    string strVal = System.Text.Encoding.ASCII.GetString(mData, 0, 26);
                    UpdateDate = Convert.ToDateTime(strVal);
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public DateTime UpdateDate { get; private set; }
    }
}
