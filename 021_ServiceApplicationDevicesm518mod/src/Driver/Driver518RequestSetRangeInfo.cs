/*
 * Sends the client's choice of working sub-range as a single byte and accepts only an empty
 * acknowledgement in reply.
 */
using System;

namespace ServiceApplication.Devices.m518module.Driver
{
    /// <summary>
    /// 
    /// Выбор клиентом текущего поддиапазона работы прибора.
    /// 
    /// </summary>
    public class Driver518RequestSetRangeIndex : Driver518Request
    {
        public Driver518RequestSetRangeIndex(Int32 index)
        {
            Command = ModuleCommands.SetRangeIndex;
            TimeOut = 200;
            // Convert.ToByte throws OverflowException for indices outside 0–255. Unlike the
            // range-info request, no fallback to 0xFF is applied.
            Data = new Byte[1] { Convert.ToByte(index) };
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerSetRangeIndex(array, length);
        }
    }
    
    /// <summary>
    /// 
    /// Ответ на выбор клиентом текущего поддиапазона работы прибора.
    /// 
    /// </summary>
    public class Driver518AnswerSetRangeIndex : Driver518Answer
    {
        public Driver518AnswerSetRangeIndex(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            // An answer that carries any payload is marked as unparsed.
            if (Parsed)
                if (0 != mData.Length)
                {
                    Parsed = false;
                }
        }
    }
}
