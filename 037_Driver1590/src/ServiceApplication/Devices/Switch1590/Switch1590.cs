using System.ComponentModel;
using Driver1590;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.Switch1590
{
    /// <summary>
    /// Коммутатор 1590.211: подключение датчика к измерителю по номеру канала (ISwitch)
    /// и чтение контактов электроконтактных манометров (IContactTester).
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList("InstanceName", "PortName", "OutputMode", "CurrentMode", "VoltageMode")]
    public class Switch1590 : DeviceBase, ISwitch, IContactTester
    {
        private DriverBoard1590 mDriver;
        private DeviceStatus mStatus;
        private LockableObject mLocker;
        private string mPortName;
        private int mChannel;

        public Switch1590(IHostWindow hostWindow) : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
            mDriver = new DriverBoard1590();
            mStatus = new DeviceStatus();
            mLocker = new LockableObject();
            mPortName = "COM1";
            // -1 means no channel is connected. Select sets 1..Count only after the board
            // confirms, and Disconnect returns it to -1.
            mChannel = -1;
            OutputMode = DeviceOutputMode.Current;
            CurrentMode = Driver1590.CurrentMode.Mode4_20ma;
            VoltageMode = Driver1590.VoltageMode.Mode24V;
        }

        #region Свойства
        /// <summary>
        /// Драйвер платы
        /// </summary>
        [Browsable(false)]
        public DriverBoard1590 Driver
        {
            get { return mDriver; }
        }

        /// <summary>
        /// Состояние платы по последнему ответу
        /// </summary>
        [Browsable(false)]
        public DeviceStatus Status
        {
            get { return mStatus; }
        }

        [TypeConverter(typeof(PortListTypeConverter))]
        [PortListOptions(PortListOptions.Port)]
        public string PortName
        {
            get { return mPortName; }
            set { mPortName = value; }
        }

        public DeviceOutputMode OutputMode { get; set; }

        public CurrentMode CurrentMode { get; set; }

        public VoltageMode VoltageMode { get; set; }
        #endregion

        #region Подключение
        public override ExchangeResult Connect()
        {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            // Each setup command runs only if the previous one succeeded. Any failure falls
            // through to Close, so IsConnected, which reads IsOpen, stays false on a partly
            // configured board.
            if (mDriver.Open(SerialPorts.ExtractComPortName(mPortName)) == CommandStatus.Success)
            {
                // режимы питания датчиков и опрос манометров (звук на контакт)
                if (mDriver.Execute(Command.GetAddress, 0, mStatus) == CommandStatus.Success &&
                    mDriver.Execute(Command.SetModeI, (byte)CurrentMode, mStatus) == CommandStatus.Success &&
                    mDriver.Execute(Command.SetModeU, (byte)VoltageMode, mStatus) == CommandStatus.Success &&
                    mDriver.Execute(Command.SetModeSound, (byte)(OutputMode == DeviceOutputMode.Manometer ? 1 : 0), mStatus) == CommandStatus.Success)
                {
                    // The version comes from mStatus as filled in by the replies to the commands
                    // above.
                    Statuses.Instance.SetMessage(string.Format("{0}: подключен, версия {1}", mInstanceName, mStatus.Version));
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
                else
                {
                    // Close the port so a failed setup does not leave the device reporting itself
                    // connected.
                    mDriver.Close();
                }
            }
            return result;
        }

        public override ExchangeResult Disconnect()
        {
            if (mDriver.IsOpen)
            {
                // Turn every channel off before closing the port, so no sensor is left connected
                // to the meter after disconnect.
                mDriver.Execute(Command.SetChannelsOff, 0, mStatus);
                mDriver.Close();
            }
            // Reset even when the port was already closed, so Current never reports a stale
            // channel.
            mChannel = -1;
            return ExchangeResult.With(ExchangeResult.Codes.Success);
        }

        public override bool IsConnected
        {
            get { return mDriver.IsOpen; }
        }
        #endregion

        #region ISwitch
        public int Count
        {
            get { return DriverBoard1590.ChannelCount; }
        }

        public int Current
        {
            get { return mChannel; }
        }

        /// <summary>
        /// Канал 1..8 (как канал измерителя поверяемого прибора; 0 у прибора - коммутатор не
        /// используется) подключается к измерителю; плата нумерует каналы с 0.
        /// </summary>
        public ExchangeResult Select(int channel)
        {
            // Channel 0 and anything above Count are refused, and so is any call before Connect.
            if (!IsConnected || channel < 1 || channel > Count)
                return ExchangeResult.With(ExchangeResult.Codes.InvalidArgument);
            // The board numbers channels from 0, so channel 3 is sent as byte 2.
            if (mDriver.Execute(Command.SetChannel, (byte)(channel - 1), mStatus) != CommandStatus.Success)
                return ExchangeResult.With(ExchangeResult.Codes.Failed);
            // On a failed command the previous channel is kept as current.
            mChannel = channel;
            return ExchangeResult.With(ExchangeResult.Codes.Success);
        }

        public bool Wait(int millisecondsTimeout, string whoLock)
        {
            return mLocker.Wait(millisecondsTimeout, whoLock);
        }

        public int Release()
        {
            return mLocker.Release();
        }
        #endregion

        #region IContactTester
        /// <summary>
        /// Контакт манометра на канале index (1..8; канал 0 у приборов не опрашивается) замкнут по
        /// последнему чтению.
        /// </summary>
        public bool GetState(int index)
        {
            if (index < 1 || index > Count)
                return false;
            // Tests bit index-1 of the cached state: index 3 checks mask 0x04. Call Read first,
            // because this only looks at the last reply.
            return (mStatus.ChannelsState & (DeviceStatus.Channels)(1 << (index - 1))) != 0;
        }

        public bool Read()
        {
            // Nothing is sent when the port is closed, so the result is false and mStatus is
            // unchanged.
            return IsConnected && mDriver.Execute(Command.GetChannel, 0, mStatus) == CommandStatus.Success;
        }
        #endregion

        public override void Dispose()
        {
            // Disconnect runs after base.Dispose and still switches the channels off through
            // mDriver.
            base.Dispose();
            Disconnect();
        }
    }
}
