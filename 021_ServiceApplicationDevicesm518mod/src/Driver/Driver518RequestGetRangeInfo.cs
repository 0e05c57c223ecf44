/*
 * Builds the request that asks the device for sub-range information and turns the reply into an
 * index, units and limit values. GetAnswer passes the received buffer to
 * Driver518AnswerGetRangeInfo. Its base constructor sets Parsed and mData, and the derived
 * constructor then checks the payload length and decodes the fields.
 */
using System;

namespace ServiceApplication.Devices.m518module.Driver
{
    /// <summary>
    /// 
    /// Запрос информации о поддиапазоне 518 прибора.
    /// 
    /// </summary>
    public class Driver518RequestGetRangeInfo : Driver518Request
    {
        public Driver518RequestGetRangeInfo()
        {
            Command = ModuleCommands.GetRangeInfo;
            TimeOut = 200;
            Data = new Byte[1] { 0xFF }; // Read currently selected
        }

        /// <summary>
        /// Indices 0 through 4 are sent as they are. Any other value, for example 7 or -1, falls
        /// back to 0xFF, which is the same selector the parameterless constructor sends.
        /// </summary>
        public Driver518RequestGetRangeInfo(Int32 index)
        {
            Command = ModuleCommands.GetRangeInfo;
            TimeOut = 200;
            if ((index >= 0) & (index <= 4))
            {
                Data = new Byte[1] { Convert.ToByte(index) }; // Read selected by index
            }
            else
            {
                Data = new Byte[1] { 0xFF }; // Read currently selected
            }
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerGetRangeInfo(array, length);
        }
    }


    /// <summary>
    /// 
    /// Ответ на запрос информации о поддиапазоне 518 прибора.
    /// 
    /// </summary>
    public class Driver518AnswerGetRangeInfo : Driver518Answer
    {
        public Driver518AnswerGetRangeInfo(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            // These defaults stay in place when Parsed is false or the payload length is
            // unexpected, so a RangeIndex of -1 tells that case apart from any real index.
            RangeIndex = -1;
            Units = 0;
            Urv = 0;
            Lrv = 0;

            if (Parsed)
            {
                // A 6-byte payload holds the index, the units and the upper value only, so Lrv
                // keeps its default of 0.
                if (6 == mData.Length)
                {
                    DataSwapper.Swap4Bytes(ref mData, 2);

                    RangeIndex = mData[0];
                    Units = mData[1];
                    Urv = BitConverter.ToSingle(mData, 2);
                }
                else if (10 == mData.Length)
                {
                    // A 10-byte payload adds the lower value at offset 6. Each float is reordered
                    // in place by Swap4Bytes before BitConverter reads it.
                    DataSwapper.Swap4Bytes(ref mData, 2);
                    DataSwapper.Swap4Bytes(ref mData, 6);

                    RangeIndex = mData[0];
                    Units = mData[1];
                    Urv = BitConverter.ToSingle(mData, 2);
                    Lrv = BitConverter.ToSingle(mData, 6);
                }
                else
                {
                    // Any other length, including an empty payload, marks the answer as unparsed.
                    Parsed = false;
                }
            }
        }

        public Int32 RangeIndex { get; private set; }

        public Int32 Units { get; private set; }

        public Single Urv { get; private set; }

        public Single Lrv { get; private set; }
    }
}
