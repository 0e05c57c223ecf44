/*
 * Defines request/answer pairs for switching current and voltage measurement on or off and for
 * reading that state. Each request fills Command and, for set commands, a one-byte Data payload;
 * its GetAnswer override turns a received buffer into the matching answer type. Every answer lets
 * the base class parse the frame first, then accepts only a payload of exactly one byte, reading
 * any nonzero value as enabled and otherwise marking the answer unparsed.
 */
using ServiceApplication.Types;

namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Команда установки режима измерения тока.
    /// </summary>
    public class DriverUartIMeasRequestSetMode : DriverUartRequest
    {
        public DriverUartIMeasRequestSetMode(bool enable)
        {
            Command = CommandsIMeas.SetMode;
            Data = new byte[1];
            // One byte only; the answer classes reject payloads of any other length.
            Data[0] = enable ? (byte)0x01 : (byte)0x00;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            // The request picks its own answer class, so the reply is parsed as a current set-mode
            // answer.
            return new DriverUartIMeasAnswerSetMode(array, length);
        }
    }

    /// <summary>
    /// Ответ на команду установки режима измерения тока.
    /// </summary>
    public class DriverUartIMeasAnswerSetMode : DriverUartAnswer
    {
        public DriverUartIMeasAnswerSetMode(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            // If the base parse failed, Enabled stays false and Parsed stays as the base set it.
            if (Parsed)
            {
                // Nonzero means on, so a payload of 0x02 gives Enabled true; a two-byte payload
                // sets Parsed to false and Enabled stays false.
                if (mData.Length == 1)
                    Enabled = mData[0] == 0 ? false : true;
                else
                {
                    Parsed = false;
                }
            }
        }

        /// <summary>
        /// Only meaningful when Parsed is true; on failure it keeps its default false.
        /// </summary>
        public bool Enabled { get; private set; }


    }

    /// <summary>
    /// Команда получения режима
    /// </summary>
    public class DriverUartIMeasRequestGetMode : DriverUartRequest
    {
        public DriverUartIMeasRequestGetMode()
        {
            // No Data is assigned here; the request carries only its command.
            Command = CommandsIMeas.GetMode;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartIMeasAnswerGetMode(array, length);
        }
    }

    /// <summary>
    /// Ответ на команду получения режима измерения тока.
    /// </summary>
    public class DriverUartIMeasAnswerGetMode : DriverUartAnswer
    {
        public DriverUartIMeasAnswerGetMode(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed)
            {
                // Same one-byte rule as the set answer: any nonzero byte reads as enabled.
                if (mData.Length ==1)
                    Enabled = mData[0] == 0 ? false : true;
                else
                    Parsed = false;
            }
        }

        public bool Enabled { get; private set; }
    }


    /// <summary>
    /// Команда установки режима измерения напряжения.
    /// </summary>
    public class DriverUartUMeasRequestSetMode : DriverUartRequest
    {
        public DriverUartUMeasRequestSetMode(bool enable)
        {
            // Same layout as the current-mode set command, but with the voltage command code.
            Command = CommandsUMeas.SetMode;
            Data = new byte[1];
            Data[0] = enable ? (byte)0x01 : (byte)0x00;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartUMeasAnswerSetMode(array, length);
        }
    }

    /// <summary>
    /// Ответ на команду установки режима измерения напряжения.
    /// </summary>
    public class DriverUartUMeasAnswerSetMode : DriverUartAnswer
    {
        public DriverUartUMeasAnswerSetMode(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed)
            {
                // A payload of {0x00} gives Enabled false with Parsed true, unlike an empty
                // payload, which clears Parsed.
                if (mData.Length == 1)
                    Enabled = mData[0] == 0 ? false : true;
                else
                {
                    Parsed = false;
                }
            }
        }

        public bool Enabled { get; private set; }


    }

    /// <summary>
    /// Команда получения режима
    /// </summary>
    public class DriverUartUMeasRequestGetMode : DriverUartRequest
    {
        public DriverUartUMeasRequestGetMode()
        {
            Command = CommandsUMeas.GetMode;
        }

        public override DriverUartAnswer GetAnswer(byte[] array, int length)
        {
            return new DriverUartUMeasAnswerGetMode(array, length);
        }
    }

    /// <summary>
    /// Ответ на команду получения режима измерения напряжения.
    /// </summary>
    public class DriverUartUMeasAnswerGetMode : DriverUartAnswer
    {
        public DriverUartUMeasAnswerGetMode(byte[] recvBuffer, int length)
            : base(recvBuffer, length)
        {
            if (Parsed)
            {
                if (mData.Length == 1)
                    Enabled = mData[0] == 0 ? false : true;
                else
                    Parsed = false;
            }
        }

        public bool Enabled { get; private set; }
    }

}
