using System;
using System.ComponentModel;
using System.Windows.Forms;
using Driver1583;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.switch1583
{
    /// <summary>
    /// Стенд СПДМ-КОН: внутренний (и внешний) коммутатор гнёзд с измерением тока в каждом гнезде;
    /// для поверки - выбор гнезда (ISwitch) и чтение контактов (IContactTester).
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList("InstanceName", "PortName", "UseOutputMode")]
    public class Switch1583 : DeviceBase, ISwitch, IContactTester
    {
        /// <summary>
        /// Ток ниже этого (мА) - гнездо пусто.
        /// </summary>
        private const float EmptySlotCurrent = 1f;

        private DriverBoard1583 mDriver;
        private LockableObject mLocker;
        /// <summary>
        /// Токи гнёзд по платам (индекс - BoardAddress: внешняя 0, внутренняя 1); -1 - не измерен.
        /// </summary>
        private float[,] mCurrents;
        private int mChannel;
        private byte mContacts;

        public Switch1583(IHostWindow hostWindow) : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
            mDriver = new DriverBoard1583();
            mLocker = new LockableObject();
            // The row index is the BoardAddress value. Every slot starts at -1, which means not
            // measured.
            mCurrents = new float[2, DriverBoard1583.SlotCount];
            for (int idx = 0; idx < DriverBoard1583.SlotCount; idx++)
            {
                mCurrents[0, idx] = -1;
                mCurrents[1, idx] = -1;
            }
            PortName = SavedContainer<Options>.Instance.PortName;
            StatusId = Guid.NewGuid();
            UseBoard = BoardInUse.Internal;
            TestInt = ShortCircuitTestState.NotStarted;
            // -1 means no slot is selected until Select succeeds.
            mChannel = -1;
        }

        #region Свойства
        [Browsable(false)]
        public DriverBoard1583 Driver
        {
            get { return mDriver; }
        }

        [TypeConverter(typeof(PortListTypeConverter))]
        [PortListOptions(PortListOptions.Port)]
        public string PortName { get; set; }

        /// <summary>
        /// Панель сообщений стенда
        /// </summary>
        [Browsable(false)]
        public Guid StatusId { get; private set; }

        /// <summary>
        /// Плата, с которой работают экраны настройки
        /// </summary>
        [Browsable(false)]
        public BoardInUse UseBoard { get; set; }

        /// <summary>
        /// Внешняя плата ответила при подключении
        /// </summary>
        [Browsable(false)]
        public bool ExtConnected { get; private set; }

        /// <summary>
        /// Выходной сигнал поверяемых приборов (сохраняется в настройках)
        /// </summary>
        public DeviceOutputMode UseOutputMode
        {
            get { return SavedContainer<Options>.Instance.OutputMode; }
            set { SavedContainer<Options>.Instance.OutputMode = value; }
        }

        /// <summary>
        /// Проверка внутреннего коммутатора на короткое замыкание
        /// </summary>
        [Browsable(false)]
        public ShortCircuitTestState TestInt { get; set; }
        #endregion

        #region Подключение
        public override ExchangeResult Connect()
        {
            // An open failure gives Failed. If the internal board does not answer, the port is
            // closed again, so IsConnected stays false after Timeout.
            if (!mDriver.Open(SerialPorts.ExtractComPortName(PortName)))
                return ExchangeResult.With(ExchangeResult.Codes.Failed);
            if (!mDriver.ReadAddress(BoardAddress.Internal))
            {
                mDriver.Close();
                return ExchangeResult.With(ExchangeResult.Codes.Timeout);
            }
            // The external board is optional. If it is absent, the connection still succeeds and
            // only ExtConnected is set to false.
            ExtConnected = mDriver.ReadAddress(BoardAddress.External);
            return ExchangeResult.With(ExchangeResult.Codes.Success);
        }

        public override ExchangeResult Disconnect()
        {
            mDriver.Close();
            // After closing, no slot is considered selected.
            mChannel = -1;
            return ExchangeResult.With(ExchangeResult.Codes.Success);
        }

        public override bool IsConnected
        {
            get { return mDriver.IsOpen; }
        }
        #endregion

        #region Гнёзда
        public void SetCurrent(bool ext, int slot, float current)
        {
            // ext selects the row. slot must be within 0 to SlotCount - 1, otherwise the array
            // access throws.
            mCurrents[ext ? (int)BoardAddress.External : (int)BoardAddress.Internal, slot] = current;
        }

        public float GetCurrent(bool ext, int slot)
        {
            return mCurrents[ext ? (int)BoardAddress.External : (int)BoardAddress.Internal, slot];
        }

        /// <summary>
        /// Состояние гнезда slot (0..4) платы UseBoard по измеренному току; tip - подсказка.
        /// </summary>
        public SlotState GetSlotState(int slot, out string tip)
        {
            float current = GetCurrent(UseBoard == BoardInUse.External, slot);
            SlotState state;
            // The thresholds are: below 0 is unknown, below 1 mA is empty, above Imax is short
            // circuit, and anything else is normal. With Imax 20, a current of 0.4 is empty, 1.0
            // is normal, 20.0 is normal, and 25.0 is a short circuit.
            if (current < 0)
            {
                state = SlotState.Unknown;
                // The text numbers slots from 1, so slot 0 is shown as "Гнездо 1".
                tip = string.Format("Гнездо {0}: не опрошено", slot + 1);
            }
            else if (current < EmptySlotCurrent)
            {
                state = SlotState.Empty;
                tip = string.Format("Гнездо {0}: пусто", slot + 1);
            }
            else if (current > SavedContainer<Options>.Instance.Imax)
            {
                state = SlotState.ShortCircuit;
                tip = string.Format("Гнездо {0}: короткое замыкание, {1:F3} мА", slot + 1, current);
            }
            else
            {
                state = SlotState.Normal;
                tip = string.Format("Гнездо {0}: {1:F3} мА", slot + 1, current);
            }
            return state;
        }
        #endregion

        #region ISwitch
        public int Count
        {
            get { return DriverBoard1583.SlotCount; }
        }

        public int Current
        {
            get { return mChannel; }
        }

        /// <summary>
        /// Подключает гнездо channel (1..5, как канал измерителя поверяемого прибора; 0 у прибора -
        /// коммутатор не используется) платы UseBoard к измерителю.
        /// </summary>
        public ExchangeResult Select(int channel)
        {
            try
            {
                // The channel is sent unchanged. Current changes only when the write does not
                // throw; on an exception it keeps the previous channel and Failed is returned.
                if (UseBoard == BoardInUse.External)
                    mDriver.ExtWriteChannelNumber(channel);
                else
                    mDriver.IntWriteChannelNumber(channel);
                mChannel = channel;
                return ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            catch (Exception ex)
            {
                Core.Logger.EventLogger.Instance.Log(ex);
                return ExchangeResult.With(ExchangeResult.Codes.Failed);
            }
        }

        public bool Wait(int millisecondsTimeout, string whoLock)
        {
            // The lock is shared by all users of this switch. whoLock names the holder, and a true
            // result must be paired with Release.
            return mLocker.Wait(millisecondsTimeout, whoLock);
        }

        public int Release()
        {
            return mLocker.Release();
        }
        #endregion

        #region IContactTester
        /// <summary>
        /// Контакт index (1..8; канал 0 у приборов не опрашивается) внутренней платы замкнут по
        /// последнему чтению.
        /// </summary>
        public bool GetState(int index)
        {
            // Contact index maps to bit index - 1 of the last read byte. For example, 0x05 means
            // contacts 1 and 3 are closed. Indices outside 1 to 8 always give false.
            return index >= 1 && index <= 8 && (mContacts & (1 << (index - 1))) != 0;
        }

        public bool Read()
        {
            try
            {
                // If the read throws, mContacts keeps the previous reading and false is returned.
                mContacts = mDriver.IntReadContacts();
                return true;
            }
            catch (Exception ex)
            {
                Core.Logger.EventLogger.Instance.Log(ex);
                return false;
            }
        }
        #endregion

        protected override Control MainControlCreate()
        {
            return new MainLibInterface(this);
        }

        public override void Dispose()
        {
            // The port is closed after the base disposal, and options are saved last so that
            // OutputMode changes made during the session are kept.
            base.Dispose();
            Disconnect();
            SavedContainer<Options>.Save();
        }
    }
}
