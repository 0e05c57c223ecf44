/*
 * Builds request and reply messages for the voltage-measurement commands coded by CommandsUMeas,
 * each addressed to one UmeasRange. Every request starts its payload with the range as one byte,
 * then appends any arguments: a float reference value for scale or shift calibration, or a whole
 * calibration block. CreateAnswer pairs each request with its answer, whose constructor checks the
 * reply length after the base class has processed the buffer and clears Parsed on any mismatch.
 * Coefficients read with GetCoeffs can be written back with SetCoeffs, since both use the same
 * IUmeasCalibrationData byte image.
 */
using System;
using System.Collections.Generic;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
    #region  Request SetScaleSet 

    public class Driver520UMeasRequestSetCoeffScale : Driver520Request
    {
        public Driver520UMeasRequestSetCoeffScale(UmeasRange range, float standard)
        {
            Code = new CommandCode(CommandsUMeas.SetCoeffScale);

            // The range byte comes first, then the float reference as four host-order bytes, five
            // bytes in all; Convert.ToByte throws OverflowException if the range's underlying
            // value is outside 0-255.
            Data.Add(Convert.ToByte(range));
            Data.AddRange(BitConverter.GetBytes(standard));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520UMeasAnswerSetCoeffScale(driver, request, array, length);
        }
    }

    public class Driver520UMeasAnswerSetCoeffScale : Driver520Answer
    {
        internal Driver520UMeasAnswerSetCoeffScale(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request GetCoeffs 

    public class Driver520UMeasRequestGetCoeffs : Driver520Request
    {
        public Driver520UMeasRequestGetCoeffs(UmeasRange range)
        {
            Code = new CommandCode(CommandsUMeas.GetCoeffs);

            // Only the range byte is sent, and the reply carries the coefficient block for that
            // range.
            Data.Add(Convert.ToByte(range));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520UMeasAnswerGetCoeffs(driver, request, array, length);
        }
    }

    public class Driver520UMeasAnswerGetCoeffs : Driver520Answer
    {
        internal Driver520UMeasAnswerGetCoeffs(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // A fresh calibration object is created so CalibrationData is never null, even when
            // the reply is rejected.
            CalibrationData = new IUmeasCalibrationData();

            if (Parsed)
            {
                // The reply must be exactly IUmeasCalibrationData.Size bytes, read from offset 0,
                // so no range byte comes back with it.
                if (Data.Length == IUmeasCalibrationData.Size)
                {
                    // The bytes are copied one by one into the object's own Bytes array, so the
                    // answer does not share storage with Data.
                    for (var i = 0; i < IUmeasCalibrationData.Size; i++)
                        CalibrationData.Bytes[i] = Data[i];

                    return;
                }
                else
                    Parsed = false;
            }
        }

        public IUmeasCalibrationData CalibrationData { get; private set; }
    }
    #endregion

    #region  Request SetCoeffs 

    public class Driver520UMeasRequestSetCoeffs : Driver520Request
    {
        public Driver520UMeasRequestSetCoeffs(UmeasRange range, IUmeasCalibrationData calibrationData)
        {
            Code = new CommandCode(CommandsUMeas.SetCoeffs);

            Data.Add(Convert.ToByte(range));

            // The payload is the range byte plus exactly Size calibration bytes, Size + 1 in all,
            // and is the same image the GetCoeffs answer fills.
            for (var i = 0; i < IUmeasCalibrationData.Size; i++)
                Data.Add(calibrationData.Bytes[i]);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520UMeasAnswerSetCoeffs(driver, request, array, length);
        }
    }

    public class Driver520UMeasAnswerSetCoeffs : Driver520Answer
    {
        internal Driver520UMeasAnswerSetCoeffs(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request Meas / GetAdc / SetCoeffShift (по образцу IMeas, с байтом диапазона)

    public class Driver520UMeasRequestMeas : Driver520Request
    {
        public Driver520UMeasRequestMeas(UmeasRange range)
        {
            Code = new CommandCode(CommandsUMeas.Meas);
            Data.Add(Convert.ToByte(range));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520UMeasAnswerMeas(driver, request, array, length);
        }
    }

    public class Driver520UMeasAnswerMeas : Driver520Answer
    {
        internal Driver520UMeasAnswerMeas(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Value and Overload keep their type defaults, 0 and false, when the reply is
            // rejected.
            if (Parsed)
            {
                // Five bytes: a float reading at 0-3 and an overload flag at 4. For example, 00 00
                // 20 41 01 gives Value 10.0 with Overload true on a little-endian host.
                if (Data.Length == 5)
                {
                    Value = BitConverter.ToSingle(Data, 0);
                    // Any nonzero flag byte counts as overload.
                    Overload = Data[4] != 0;
                }
                else
                    Parsed = false;
            }
        }

        public float Value { get; private set; }
        public bool Overload { get; private set; }
    }

    public class Driver520UMeasRequestGetAdc : Driver520Request
    {
        public Driver520UMeasRequestGetAdc(UmeasRange range)
        {
            Code = new CommandCode(CommandsUMeas.GetAdc);
            Data.Add(Convert.ToByte(range));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520UMeasAnswerGetAdc(driver, request, array, length);
        }
    }

    public class Driver520UMeasAnswerGetAdc : Driver520Answer
    {
        internal Driver520UMeasAnswerGetAdc(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                // Two raw unsigned ADC words: AdcU comes from bytes 0-3 and AdcT from bytes 4-7.
                if (Data.Length == 8)
                {
                    AdcU = BitConverter.ToUInt32(Data, 0);
                    AdcT = BitConverter.ToUInt32(Data, 4);
                }
                else
                    Parsed = false;
            }
        }

        public uint AdcU { get; private set; }
        public uint AdcT { get; private set; }
    }

    public class Driver520UMeasRequestSetCoeffShift : Driver520Request
    {
        /// <summary>
        /// Uses the same five-byte payload shape as SetCoeffScale, a range byte then a float
        /// reference, but under the SetCoeffShift code.
        /// </summary>
        public Driver520UMeasRequestSetCoeffShift(UmeasRange range, float standard)
        {
            Code = new CommandCode(CommandsUMeas.SetCoeffShift);
            Data.Add(Convert.ToByte(range));
            Data.AddRange(BitConverter.GetBytes(standard));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520UMeasAnswerSetCoeffShift(driver, request, array, length);
        }
    }

    public class Driver520UMeasAnswerSetCoeffShift : Driver520Answer
    {
        internal Driver520UMeasAnswerSetCoeffShift(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // The acknowledgement must be empty; this single condition works the same as the
            // nested check in the other setter answers.
            if (Parsed && Data.Length != 0)
                Parsed = false;
        }
    }
    #endregion
}
