/*
 * Builds the request and reply messages for commands coded by CommandsIGen: setting a float value,
 * reading a float measurement or iteration value, stopping, reading and writing a pair of 32-bit
 * DAC words, and requesting coefficients. Each request class stores a CommandCode and appends its
 * arguments to the inherited Data payload. Its CreateAnswer override is the factory that pairs it
 * with the matching answer class when a reply buffer arrives. Each answer constructor lets the
 * Driver520Answer base handle the buffer first. It then accepts only the payload length the
 * command returns, clears Parsed on any mismatch and otherwise leaves its value properties at
 * their defaults.
 */
using System;
using System.Collections.Generic;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
    #region  Request SetGen 

    /// <summary>
    /// Request carrying one float argument; the payload is exactly the four bytes BitConverter
    /// produces, in host byte order.
    /// </summary>
    public class Driver520IGenRequestSetGen : Driver520Request
    {
        public Driver520IGenRequestSetGen(float value)
        {
            Code = new CommandCode(CommandsIGen.SetGen);

            // For example, 1.0f (0x3F800000) is appended as 00 00 80 3F on a little-endian
            // machine.
            Data.AddRange(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Receives the raw receive buffer and its valid length; returning this command's own
        /// answer type makes the reply be checked against the payload this command expects.
        /// </summary>
        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520IGenAnswerSetGen(driver, request, array, length);
        }
    }

    public class Driver520IGenAnswerSetGen : Driver520Answer
    {
        internal Driver520IGenAnswerSetGen(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                // The reply to a set command carries no payload, so any data byte means the frame
                // is not the expected acknowledgement and Parsed is cleared.
                if (Data.Length != 0)
                    Parsed = false;
            }
        }

    }
    #endregion

    #region  Request Meas 

    public class Driver520IGenRequestMeas : Driver520Request
    {
        public Driver520IGenRequestMeas()
        {
            Code = new CommandCode(CommandsIGen.Meas);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520IGenAnswerMeas(driver, request, array, length);
        }
    }

    public class Driver520IGenAnswerMeas : Driver520Answer
    {
        internal Driver520IGenAnswerMeas(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Value stays 0 whenever the reply is rejected, so callers must check Parsed to tell a
            // real zero reading from a failure.
            Value = 0.0f;

            if (Parsed)
            {
                // Exactly four bytes are required; a 3- or 5-byte payload clears Parsed instead of
                // reading a partial or padded float.
                if (Data.Length == 4)
                {
                    Value = BitConverter.ToSingle(Data, 0);
                    return;
                }
                else
                    Parsed = false;
            }
        }

        public float Value { get; private set; }
    }
    #endregion


    #region  Request Iter 

    public class Driver520IGenRequestIter : Driver520Request
    {
        public Driver520IGenRequestIter()
        {
            Code = new CommandCode(CommandsIGen.Iter);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520IGenAnswerIter(driver, request, array, length);
        }
    }

    /// <summary>
    /// Uses the same four-byte float layout, 0 fallback and length check as the Meas answer, but
    /// for the Iter command.
    /// </summary>
    public class Driver520IGenAnswerIter : Driver520Answer
    {
        internal Driver520IGenAnswerIter(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            Value = 0.0f;

            if (Parsed)
            {
                if (Data.Length == 4)
                {
                    Value = BitConverter.ToSingle(Data, 0);
                    return;
                }
                else
                    Parsed = false;
            }
        }

        public float Value { get; private set; }
    }
    #endregion

    #region  Request StopGen 

    public class Driver520IGenRequestStopGen : Driver520Request
    {
        public Driver520IGenRequestStopGen()
        {
            Code = new CommandCode(CommandsIGen.StopGen);
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520IGenAnswerStopGen(driver, request, array, length);
        }
    }

    public class Driver520IGenAnswerStopGen : Driver520Answer
    {
        internal Driver520IGenAnswerStopGen(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            if (Parsed)
            {
                // StopGen is acknowledged with an empty payload, as SetGen is.
                if (Data.Length != 0)
                    Parsed = false;
            }
        }
    }
    #endregion


    #region  Request GetDac 

    public class Driver520IGenRequestGetDac : Driver520Request
    {
        public Driver520IGenRequestGetDac()
        {
            Code = new CommandCode(CommandsIGen.GetDac);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520IGenAnswerGetDac(driver, request, array, length);
        }
    }

    public class Driver520IGenAnswerGetDac : Driver520Answer
    {
        internal Driver520IGenAnswerGetDac(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
            : base(driver, request, recvBuffer, length)
        {
            // Both words stay 0 if the reply is rejected.
            Primary = 0;
            Secondary = 0;

            if (Parsed)
            {
                // Eight bytes: Primary from offsets 0-3 and Secondary from 4-7, each in host byte
                // order; e.g. 10 00 00 00 20 00 00 00 on a little-endian host gives Primary 16 and
                // Secondary 32.
                if (Data.Length == 8)
                {
                    Primary = BitConverter.ToUInt32(Data, 0);
                    Secondary = BitConverter.ToUInt32(Data, 4);
                    return;
                }
                else
                    Parsed = false;
            }
        }

        public UInt32 Primary { get; private set; }
        public UInt32 Secondary { get; private set; }
    }
    #endregion

    #region  Request SetDac 

    public class Driver520IGenRequestSetDac : Driver520Request
    {
        public Driver520IGenRequestSetDac(UInt32 primary, UInt32 secondary)
        {
            Code = new CommandCode(CommandsIGen.SetDac);

            // Primary then secondary, four bytes each, the same order the GetDac answer reads
            // them, so words read back can be written unchanged.
            Data.AddRange(BitConverter.GetBytes(primary));
            Data.AddRange(BitConverter.GetBytes(secondary));
        }

        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520IGenAnswerSetDac(driver, request, array, length);
        }
    }

    public class Driver520IGenAnswerSetDac : Driver520Answer
    {
        internal Driver520IGenAnswerSetDac(IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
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

    /// <summary>
    /// Sends the command with an empty payload; CreateAnswer hands the reply to
    /// Driver520IGenAnswerGetCoeffs for decoding.
    /// </summary>
    public class Driver520IGenRequestGetCoeffs : Driver520Request
    {
        public Driver520IGenRequestGetCoeffs()
        {
            Code = new CommandCode(CommandsIGen.GetCoeffs);
        }


        internal override Driver520Answer CreateAnswer(IDriver520 driver, Driver520Request request, byte[] array, int length)
        {
            return new Driver520IGenAnswerGetCoeffs(driver, request, array, length);
        }
    }
    #endregion
}
