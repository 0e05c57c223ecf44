// Stand-in for the driver of the switch board "Коммутатор 1590.211" (Driver1590). The code holds the
// board's command codes, reply statuses and status word (037 Driver1590/*.cs), but not its wire framing,
// checksum or baud rate, so this stand-in is the board itself: it keeps the board's state (selected
// channel, current/voltage/sound modes, the contacts of the gauges on its 8 channels) and answers each
// command with a CommandStatus and the 32-bit status word that DeviceStatus.SetData decodes.
using System;

namespace Driver1590
{
    public class DriverBoard1590
    {
        public const int ChannelCount = 8;
        private const byte FirmwareVersion = 0x01;

        private readonly object mSync = new object();
        private string mPortName;
        private int mChannel;                 // -1 - все каналы отключены, 0..7 - выбранный канал
        private CurrentMode mCurrentMode;
        private VoltageMode mVoltageMode;
        private bool mSound;

        public DriverBoard1590()
        {
            Contacts = new bool[ChannelCount];
            mChannel = -1;
        }

        /// <summary>
        /// Контакты манометров, подключённых к каналам 1..8 (индексы 0..7; true - замкнут): входы платы.
        /// </summary>
        public bool[] Contacts { get; private set; }

        public bool IsOpen
        {
            get { return mPortName != null; }
        }

        public CommandStatus Open(string portName)
        {
            if (string.IsNullOrEmpty(portName))
                return CommandStatus.InvalidArgument;
            mPortName = portName;
            return CommandStatus.Success;
        }

        public void Close()
        {
            mPortName = null;
        }

        /// <summary>
        /// Выполняет команду с одним байтом аргумента и заполняет status словом состояния платы.
        /// </summary>
        public CommandStatus Execute(Command command, byte argument, DeviceStatus status)
        {
            if (!IsOpen)
                throw new InvalidOperationException("Порт платы 1590 не открыт");
            lock (mSync)
            {
                CommandStatus result = CommandStatus.Success;
                switch (command)
                {
                    case Command.SetChannel:
                        if (argument >= ChannelCount)
                            result = CommandStatus.InvalidArgument;
                        else
                            mChannel = argument;
                        break;
                    case Command.SetChannelsOff:
                        mChannel = -1;
                        break;
                    case Command.SetModeI:
                        if (argument > (byte)CurrentMode.Mode0_5ma)
                            result = CommandStatus.InvalidArgument;
                        else
                            mCurrentMode = (CurrentMode)argument;
                        break;
                    case Command.SetModeU:
                        if (argument > (byte)VoltageMode.Mode36V)
                            result = CommandStatus.InvalidArgument;
                        else
                            mVoltageMode = (VoltageMode)argument;
                        break;
                    case Command.SetModeSound:
                        mSound = argument != 0;
                        break;
                    case Command.GetAddress:
                    case Command.GetChannel:
                    case Command.GetModeI:
                    case Command.GetModeU:
                    case Command.GetModeSound:
                        break;
                    default:
                        result = CommandStatus.InvalidArgument;
                        break;
                }
                status.SetData(BitConverter.GetBytes(StatusWord()), 0);
                return result;
            }
        }

        /// <summary>
        /// Байт 0 - версия; байт 1 - замкнутые цепи каналов, инверсно (0 - замкнута: выбранный канал
        /// или замкнутый контакт); биты 16-18 - выбранный канал 0..7; бит 19 - 36 В; бит 20 - 0-5 мА.
        /// </summary>
        private int StatusWord()
        {
            int closed = 0;
            for (int i = 0; i < ChannelCount; i++)
            {
                if (Contacts[i] || mChannel == i)
                    closed |= 1 << i;
            }
            int word = FirmwareVersion | ((~closed & 0xFF) << 8);
            if (mChannel >= 0)
                word |= mChannel << 16;
            if (mVoltageMode == VoltageMode.Mode36V)
                word |= 0x80000;
            if (mCurrentMode == CurrentMode.Mode0_5ma)
                word |= 0x100000;
            return word;
        }
    }
}
