using System;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m518module.Driver
{
    /// <summary>
    /// 0x01 Get device process pressure
    /// Request data: none
    /// Request length: 0 byte
    /// Result: 
    /// 4 byte (Value of process pressure in Units)
    /// 1 byte (Units)
    /// Return length: 5 byte
    /// </summary>
    public class Driver518RequestGetPressure : Driver518Request
    {
        public Driver518RequestGetPressure()
        {
            Command = ModuleCommands.GetPV;
            TimeOut = 10;
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerGetPressure(array, length);
        }
    }

    /// <summary>
    /// Answer for request GetPressure.
    /// </summary>
    public class Driver518AnswerGetPressure : Driver518Answer
    {
        public Driver518AnswerGetPressure(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            Value = 0;
            Units = 0;

            // Value and Units stay zero whenever the frame did not parse or its payload length is
            // wrong.
            if (Parsed)
            {
                // The payload is one units byte followed by a four-byte float, five bytes in
                // total; any other length marks the answer as unparsed.
                if (5 == mData.Length)
                {
                    // The float arrives in the opposite byte order, so bytes 1..4 are swapped in
                    // place before conversion; skipping this yields a wrong value.
                    DataSwapper.Swap4Bytes(ref mData, 1);

                    Units = mData[0];
                    Value = BitConverter.ToSingle(mData, 1);
                    // An infinite or NaN reading is still returned but raises the MANUFACTURE
                    // status flag so callers can reject it.
                    if (Single.IsInfinity(Value) || Single.IsNaN(Value)) // Проверим на корректность данных
                    {
                        DeviceStatus |= DeviceStatus.Malfunction;
                    }
                }
                else
                {
                    Parsed = false;
                }
            }
        }
        public float Value { get; private set; }
        
        public int Units { get; private set; }
    };
}
