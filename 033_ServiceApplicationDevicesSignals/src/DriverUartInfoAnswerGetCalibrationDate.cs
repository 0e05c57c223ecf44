/*
 * Decodes the whole 26-byte payload as ASCII text and parses it as the calibration date, exposed
 * as UpdateDate. Any other length clears Parsed, and the date then stays DateTime.MinValue.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetCalibrationDate : DriverUartAnswer
    {
        /// <summary>
        /// Like the programming date answer, a bad date string clears Parsed.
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
                    DateTime dateVal;
                    Parsed = DateTime.TryParse(strVal, out dateVal);
                    // When TryParse fails, it outputs default(DateTime), which equals
                    // DateTime.MinValue, so a bad string leaves the same fallback value.
                    UpdateDate = dateVal;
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
