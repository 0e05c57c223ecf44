using System;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m518module.Driver
{
    /// <summary>
    /// 0x18 Выполняется чтение кодов АЦП давления и температуры.
    /// Запрос данных: 0x01,0x02
    /// длина запроса: 2 байта
    /// Результат выполнения:
    /// 4 байта - [A] код АЦП давления.
    /// 4 байта - [B] код АЦП температуры в С (Префикс SPV 143).
    /// длина ответа: 8 байта.
    /// </summary>
    public class Driver518RequestGetAdcCodes : Driver518Request
    {
        public Driver518RequestGetAdcCodes()
        {
            Command = ModuleCommands.GetAdcCodes;
            TimeOut = 10;
            Data = new Byte[2] { 0x01, 0x02 }; // Фиксированные данные 
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerGetAdcCodes(array, length);
        }
    }

    /// <summary>
    /// Ответ на запрос выполняется чтение кодов АЦП давления и температуры.
    /// </summary>
    public class Driver518AnswerGetAdcCodes : Driver518Answer
    {
        public Driver518AnswerGetAdcCodes(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            // Int32.MaxValue is left in both codes when parsing fails, which also lies outside the
            // accepted range below.
            PressureCode = Int32.MaxValue;
            TemperatureCode = Int32.MaxValue;

            if (Parsed)
                if (8 == mData.Length)
                {
                    DataSwapper.Swap4Bytes(ref mData, 0);
                    DataSwapper.Swap4Bytes(ref mData, 4);

                    // Both codes are signed 32-bit integers after swapping each four-byte group to
                    // host order.
                    PressureCode = BitConverter.ToInt32(mData, 0);
                    TemperatureCode = BitConverter.ToInt32(mData, 4);

                    // Codes must lie within 10 of either end of the 24-bit span 0..16777215, i.e.
                    // 10..16777206; anything outside sets the pressure measurement fault flag
                    // without clearing the value.
                    if ((PressureCode < 10) || (PressureCode > 16777206)) // SPV 133
                    {
                        DeviceStatus |= DeviceStatus.PCodeErr;
                    }

                    // The temperature code uses the same 10..16777206 window and sets its own
                    // fault flag.
                    if ((TemperatureCode < 10) || (TemperatureCode > 16777206)) // SPV 143
                    {
                        DeviceStatus |= DeviceStatus.TCodeErr;
                    }
                }
                else
                {
                    Parsed = false;
                }
        }
        public Int32 PressureCode { get; private set; }

        public Int32 TemperatureCode { get; private set; }
    }

    /// <summary>
    /// 0x19 Выполняется чтение кодов АЦП акселерометра. Данная команда реализована только в 518-прибора с ИНН.
    /// Запрос данных: 0x01,0x02
    /// длина запроса: 2 байта
    /// Результат выполнения:
    /// 4 байта - [A] код АЦП для оси Х.
    /// 4 байта - [B] код АЦП для оси Y.
    /// 4 байта - [C] код АЦП для оси Z.
    /// 4 байта - [D] код АЦП температуры компенсации
    /// длина ответа: 16 байта.
    /// </summary>
    public class Driver518RequestGetAdxlCodes : Driver518Request
    {
        public Driver518RequestGetAdxlCodes()
        {
            Command = ModuleCommands.GetAdxlCodes;
            TimeOut = 10;
            Data = new Byte[2] { 0x01, 0x02 }; // Фиксированные данные 
        }

        public override Driver518Answer GetAnswer(byte[] array, int length)
        {
            return new Driver518AnswerGetAdxlCodes(array, length);
        }
    }

    /// <summary>
    /// Ответ на запрос выполняется чтение кодов АЦП акселерометра. Данная команда реализована только в 518-прибора с ИНН.
    /// </summary>
    public class Driver518AnswerGetAdxlCodes : Driver518Answer
    {
        public Driver518AnswerGetAdxlCodes(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            // Single.Epsilon, not zero, is left in every axis value when the answer fails to
            // parse.
            Xcode = Single.Epsilon;
            Ycode = Single.Epsilon;
            Zcode = Single.Epsilon;
            Correction = Single.Epsilon;

            if (Parsed)
                if (16 == mData.Length)
                {
                    Xcode = BitConverter.ToSingle(mData, 0);
                    Ycode = BitConverter.ToSingle(mData, 4);
                    Zcode = BitConverter.ToSingle(mData, 8);
                    Correction = BitConverter.ToSingle(mData, 12);
                }
                else
                {
                    Parsed = false;
                }
        }

        /// <summary>
        /// Значение АЦП акселерометра по оси Х
        /// </summary>
        public Single Xcode { get; private set; }

        /// <summary>
        /// Значение АЦП акселерометра по оси Y
        /// </summary>
        public Single Ycode { get; private set; }

        /// <summary>
        /// Значение АЦП акселерометра по оси Z
        /// </summary>
        public Single Zcode { get; private set; }

        /// <summary>
        /// Значение Поправки, зависящей в первую очередь от температуры, в долях g
        /// </summary>
        public Single Correction { get; private set; }
    }
}
