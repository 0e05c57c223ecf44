// Stand-in for the driver of the stand board "СПДМ-КОН" 1583 (Driver1583.DriverBoard1583). The code holds
// the board's one-byte command codes, board addresses and reply statuses (036 Driver1583/*.cs), but not its
// wire framing, checksum or baud rate, so this stand-in is the pair of boards itself (internal and the
// optional external one): each keeps its state (selected channel, modes I/U/524/manometer/vacuum, valves,
// contacts, the current drawn by what is plugged into each slot) and answers each command by its code.
using System;
using System.IO;

namespace Driver1583
{
    public class DriverBoard1583
    {
        public const int SlotCount = 5;

        private class Board
        {
            public bool Attached;
            public int Channel;
            public bool ModeI, ModeU, Mode524, ModeMan, ModeVacuum;
            public byte Valves;
            public byte Contacts;
            public float[] Loads = new float[SlotCount];
        }

        private readonly object mSync = new object();
        private readonly Board[] mBoards = { new Board(), new Board() { Attached = true } };
        private string mPortName;

        /// <summary>
        /// Возникает, когда команда уходит в закрытый порт (связь потеряна).
        /// </summary>
        public event EventHandler OnConnectionLost;

        #region Состояние стенда (что подключено к платам)
        /// <summary>
        /// Подключена ли внешняя плата.
        /// </summary>
        public bool ExtAttached
        {
            get { return mBoards[(int)BoardAddress.External].Attached; }
            set { mBoards[(int)BoardAddress.External].Attached = value; }
        }

        /// <summary>
        /// Ток, мА, потребляемый приборами в гнёздах 1..5 платы address.
        /// </summary>
        public float[] Loads(BoardAddress address)
        {
            return mBoards[(int)address].Loads;
        }

        /// <summary>
        /// Контакты (биты 0..7), замкнутые на внутренней плате.
        /// </summary>
        public byte IntContacts
        {
            get { return mBoards[(int)BoardAddress.Internal].Contacts; }
            set { mBoards[(int)BoardAddress.Internal].Contacts = value; }
        }
        #endregion

        public bool IsOpen
        {
            get { return mPortName != null; }
        }

        public bool Open(string portName)
        {
            if (string.IsNullOrEmpty(portName))
                return false;
            mPortName = portName;
            return true;
        }

        public void Close()
        {
            mPortName = null;
        }

        /// <summary>
        /// Команда плате по адресу; ответ - статус и данные.
        /// </summary>
        public CommandStatus Execute(BoardAddress address, Command command, byte argument, out byte[] data)
        {
            if (!IsOpen)
            {
                if (OnConnectionLost != null)
                    OnConnectionLost(this, EventArgs.Empty);
                throw new IOException("Порт стенда 1583 закрыт");
            }
            if (address == BoardAddress.Broadcast || !mBoards[(int)address].Attached)
                throw new TimeoutException(string.Format("Плата {0} не отвечает", address));

            lock (mSync)
            {
                Board b = mBoards[(int)address];
                data = new byte[0];
                switch (command)
                {
                    case Command.GetAddress: data = new byte[] { (byte)address }; break;
                    case Command.SetChannel:
                        if (argument > SlotCount)
                            return CommandStatus.InvalidArgument;
                        b.Channel = argument;
                        break;
                    case Command.GetChannel: data = new byte[] { (byte)b.Channel }; break;
                    case Command.SetChannelsOff: b.Channel = 0; break;
                    case Command.SetModeI: b.ModeI = argument != 0; break;
                    case Command.GetModeI: data = new byte[] { (byte)(b.ModeI ? 1 : 0) }; break;
                    case Command.SetModeU: b.ModeU = argument != 0; break;
                    case Command.GetModeU: data = new byte[] { (byte)(b.ModeU ? 1 : 0) }; break;
                    case Command.SetMode524: b.Mode524 = argument != 0; break;
                    case Command.GetMode524: data = new byte[] { (byte)(b.Mode524 ? 1 : 0) }; break;
                    case Command.SetModeMan: b.ModeMan = argument != 0; break;
                    case Command.GetModeMan: data = new byte[] { (byte)(b.ModeMan ? 1 : 0) }; break;
                    case Command.SetModeVacuum: b.ModeVacuum = argument != 0; break;
                    case Command.GetModeVacuum: data = new byte[] { (byte)(b.ModeVacuum ? 1 : 0) }; break;
                    case Command.SetValves: b.Valves = (byte)(argument & 0x7F); break;
                    case Command.GetValves: data = new byte[] { b.Valves }; break;
                    case Command.SetValvesOff: b.Valves = 0; break;
                    case Command.GetContacts: data = new byte[] { b.Contacts }; break;
                    case Command.GetMeasI:
                        // ток выбранного гнезда; без выбранного канала цепь разомкнута
                        float i = b.Channel == 0 ? 0f : b.Loads[b.Channel - 1];
                        data = new byte[5];
                        BitConverter.GetBytes(i).CopyTo(data, 0);
                        data[4] = (byte)(b.Mode524 ? 1 : 0);
                        break;
                    case Command.GetMeasT:
                        data = BitConverter.GetBytes(20f);
                        break;
                    default:
                        return CommandStatus.InvalidArgument;
                }
                return CommandStatus.Success;
            }
        }

        private void Write(BoardAddress address, Command command, bool value)
        {
            byte[] data;
            Execute(address, command, (byte)(value ? 1 : 0), out data);
        }

        private void ReadMeasI(BoardAddress address, out float current, out int range)
        {
            byte[] data;
            Execute(address, Command.GetMeasI, 0, out data);
            current = BitConverter.ToSingle(data, 0);
            range = data[4];
        }

        /// <summary>
        /// Отвечает ли плата на запрос адреса.
        /// </summary>
        public bool ReadAddress(BoardAddress address)
        {
            try
            {
                byte[] data;
                return Execute(address, Command.GetAddress, 0, out data) == CommandStatus.Success && data[0] == (byte)address;
            }
            catch (TimeoutException)
            {
                return false;
            }
        }

        public void IntWriteModeI(bool value) { Write(BoardAddress.Internal, Command.SetModeI, value); }
        public void IntWriteModeU(bool value) { Write(BoardAddress.Internal, Command.SetModeU, value); }
        public void IntWriteModeM(bool value) { Write(BoardAddress.Internal, Command.SetModeMan, value); }
        public void IntWriteMode524(bool value) { Write(BoardAddress.Internal, Command.SetMode524, value); }

        public void IntWriteChannelNumber(int channel)
        {
            byte[] data;
            if (Execute(BoardAddress.Internal, Command.SetChannel, (byte)channel, out data) != CommandStatus.Success)
                throw new ArgumentOutOfRangeException("channel");
        }

        public void IntReadMeasI(out float current, out int range)
        {
            ReadMeasI(BoardAddress.Internal, out current, out range);
        }

        public byte IntReadContacts()
        {
            byte[] data;
            Execute(BoardAddress.Internal, Command.GetContacts, 0, out data);
            return data[0];
        }

        public void ExtWriteChannelNumber(int channel)
        {
            byte[] data;
            if (Execute(BoardAddress.External, Command.SetChannel, (byte)channel, out data) != CommandStatus.Success)
                throw new ArgumentOutOfRangeException("channel");
        }

        public void ExtReadMeasI(out float current, out int range)
        {
            ReadMeasI(BoardAddress.External, out current, out range);
        }
    }
}
