/*
 * Decodes a 26-byte ASCII payload as the board's programming date. ProgrammingDate is assigned
 * only when the text parses and otherwise stays DateTime.MinValue. A wrong length or an unreadable
 * date clears Parsed.
 */
using System;

namespace ServiceApplication.Devices.SignalsBoard
{
    public class DriverUartInfoAnswerGetProgrammingDate : DriverUartAnswer
    {
        public DriverUartInfoAnswerGetProgrammingDate(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            ProgrammingDate = DateTime.MinValue;
            
            if (Parsed)
            {
                if (mData.Length == 26)
                {
                    // All 26 bytes are decoded as they stand, with no trimming of zero bytes, and
                    // TryParse must accept that exact text.
                    string dateStr = System.Text.Encoding.ASCII.GetString(mData, 0, 26);
                    DateTime dateVal;
                    
                    if (DateTime.TryParse(dateStr, out dateVal))
                    {
                        ProgrammingDate = dateVal;
                    }
                    else
                    {
                        // This is the only path besides a wrong length that reports the answer as
                        // unparsed.
                        Parsed = false;
                    }
                }
                else
                {
                    Parsed = false;
                }
            }
        }

        public DateTime ProgrammingDate { get; private set; }
    }
}
