/*
 * Drives a signals board over a UART link as a host-application device that can output a current
 * in mA or a voltage in V. Connect opens the port, then unlocks the board with stored activation
 * codes or with a code typed into a dialog. InitializeInformation reads chip, model, firmware and
 * serial data into BlockInfo, and SetValue sends a set-point to the current or voltage generator
 * that the units select. Each board exchange in the class sits between Driver.Wait and
 * Driver.Release. Port, address and description format persist through SavedContainer<Options>;
 * the Current and Voltage setups live in an XML data block that reloads when a block id changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Globalization;
using System.Threading;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;
using ServiceApplication.Types;
using ServiceApplication.Devices.SignalsBoard.Classes;
using ServiceApplication.Devices.SignalsBoard.Classes.Options;
using ServiceApplication.Devices.SignalsBoard.ExternalControls;
using ServiceApplication.Devices.SignalsBoard.InternalControls;
using Options = ServiceApplication.Devices.SignalsBoard.Classes.Options.Options;


namespace ServiceApplication.Devices.SignalsBoard
{

    /// <summary>
    /// The strings are property names of this class given to PropertyVisibleListAttribute and read
    /// through PropertyFilterConverter, so renaming one of these properties means checking this
    /// list as well.
    /// </summary>
    [PropertyVisibleListAttribute(new string[]
	{ 
		"InstanceName",  // Название экземпляра
        "*DeviceSetupInfo", // ID
        "*SerialNumber", // Серийный номер
		"PortName",  // Последовательный Порт
        "*Address", // Адрес прибора в сети
		"DescriptionFormat",     // Формат описания
        "Current", // Ток
        "Voltage",
        "Mode", // Режим работы
	})]

    [TypeConverter(typeof(PropertyFilterConverter))]
    public class TestSignalsBoard : DeviceBase, IDeviceController, IDeviceVariabled, IDeviceSaved, IDeviceMeasuring
    {
        // Mirrors the saved connection option; the PortName setter writes every change back, and
        // OpenPort is the only place that hands it to the driver.
        string mPortName;
        // Kept within 0..15 by the Address setter and copied into the driver by OpenPort before
        // the port opens.
        int mAddress;

        // Device record whose Id change drives the loading chain in mDataBlock_BlockIdChanged; its
        // Id becomes the setup block's ParentId.
        DeviceDataBlock mDeviceInfoBlock;
        // XML setup block holding the saved Current and Voltage variables, read by LoadDataBlock
        // and written by SaveDataBlock.
        XmlDataBlock mDeviceSetupBlock;

        // Format string checked by the DescriptionFormat setter and saved into the options once it
        // is accepted.
        string mDescriptionFormat;

        /// <summary>
        /// Идентификатор статуса
        /// </summary>
        Guid mStatusId;

        #region Конструктор

        /// <summary>
        /// Конструктор.
        /// </summary>
        public TestSignalsBoard(IHostWindow hostWindow)
            : base(hostWindow)
        {
            // Every step runs inside one try, so an exception is logged and construction still
            // completes, leaving the fields after the failing step at their defaults.
            try
            {
                mPluginInfo = new PluginInfo();

                // New per instance, so several boards keep separate progress entries in Statuses;
                // Dispose removes this entry.
                mStatusId = Guid.NewGuid();

                Loggger = new FailuresLogger(this);

                BlockInfo = new CollectedBlockInfo();

                // Current carries a value format and a virtual "Point" sub-value; SetupNextPoint
                // reads SubValues["Point"] as the set-point it sends to the board.
                Current = new Variable(Variable.CurrentId, "Current", "Ток", new HartUnits[] { HartUnits.milliamperes });
                Current.SubValues["Value"].Parameters.Add("format", "#,0.#####");
                SubValue subValue = Current.AddSubValue("Point");
                subValue.Parameters.Add("virtual", true);

                Voltage = new Variable(Variable.VoltageId, "Voltage", "Напряжение", new HartUnits[] { HartUnits.volts });
                Voltage.SubValues["Value"].Parameters.Add("format", "#,0.#####");
                subValue = Voltage.AddSubValue("Point");
                subValue.Parameters.Add("virtual", true);

                // Both blocks report id changes to the same handler, which tells them apart by
                // sender.
                mDeviceInfoBlock = new DeviceDataBlock();
                mDeviceInfoBlock.LibraryId = mPluginInfo.Guid;
                mDeviceInfoBlock.IdChanged += new EventHandler(mDataBlock_BlockIdChanged);

                mDeviceSetupBlock = new XmlDataBlock("calibr_datablocks", "blockId", "deviceId");
                mDeviceSetupBlock.IdChanged += new EventHandler(mDataBlock_BlockIdChanged);

                // The port name is read before the driver exists; only OpenPort passes it on, at
                // connect time.
                mPortName = SavedContainer<Options>.Instance.Connection.PortName;

                // Driver failures reach the FailuresLogger through ExchangeFailed, which is why
                // Loggger has to be created before this line.
                Driver = new DriverUartUart();
                Driver.OnConnectionLost += new EventHandler(mDriverUart_OnConnectionLost);
                Driver.ExchangeFailed += new EventHandler<ExchangeFailedEventArgs>(Loggger.FailureLog);

                mExtendedProperties = false;

                mAddress = SavedContainer<Options>.Instance.Connection.Address;
                mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;

                // string.Format fills {0} with the plugin name and turns each doubled brace into a
                // single one, so a name "X" gives "X № {0} …{1}, {2}...{3}", which still holds
                // four placeholders for later formatting.
                if (string.IsNullOrEmpty(mDescriptionFormat))
                    mDescriptionFormat = string.Format("{0} № {{0}} Погр. по давл. {{1}}, {{2}}...{{3}}", mPluginInfo.Name);

                mDeviceAbilities = DeviceAbilities.ComputerControlled;

                // Default mode, so InitializeEnumerator walks the Voltage points unless Mode is
                // changed first.
                Mode = FunctionMode.Ugen;
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        #endregion

        // Handles IdChanged from both blocks. A new device id loads the device record, points the
        // setup block's ParentId at it and resets that block's default row; a new setup id loads
        // the block and applies it to Current and Voltage through LoadDataBlock.
        private void mDataBlock_BlockIdChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender == mDeviceInfoBlock)
                {
                    mDeviceInfoBlock.LoadData();

                    // ParentId must be set before InitDefaultDataRow so the default row belongs to
                    // the device that was just loaded.
                    mDeviceSetupBlock.ParentId = mDeviceInfoBlock.Id;
                    mDeviceSetupBlock.InitDefaultDataRow();
                }

                if (sender == mDeviceSetupBlock)
                {
                    mDeviceSetupBlock.LoadData();
                    // LoadDataBlock calls LoadData again itself before it reads the XML.
                    LoadDataBlock();
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        void mDriverUart_OnConnectionLost(object sender, EventArgs e)
        {
        }

        #region Сворйства

        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortName")]
        [PortListOptionsAttribute(PortListOptions.Port)]
        [TypeConverter(typeof(PortListTypeConverter))]
        public string PortName
        {
            get
            {
                return mPortName;
            }
            set
            {
                // Only stores the name; an already open port keeps its old name until the next
                // OpenPort.
                mPortName = value;
                SavedContainer<Options>.Instance.Connection.PortName = mPortName;
            }
        }

        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable Current { get; private set; }

        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable Voltage { get; private set; }

        [LocalDisplayName(typeof(Properties.Resources), "Address")]
        [DefaultValue(2)]
        public int Address
        {
            get
            {
                return mAddress;
            }
            set
            {
                // Values outside 0..15 are dropped without notice, so setting 16 leaves both the
                // field and the saved option unchanged.
                if (value >= 0 && value <= 15)
                {
                    mAddress = value;
                    SavedContainer<Options>.Instance.Connection.Address = value;

                    // The constructor can leave Driver null after a failure, so the driver is
                    // updated only when it exists.
                    if (Driver != null)
                        Driver.Address = value;
                }
            }
        }

        [LocalDescription(typeof(Properties.Resources), "DescDescriptionFormat")]
        [LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
        public string DescriptionFormat
        {
            get
            {
                return mDescriptionFormat;
            }
            set
            {
                // The new format is kept only if GetDescription and the preview message box run
                // without throwing; any exception restores the old format and leaves the saved
                // option untouched.
                string oldFormat = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;

                    string test = GetDescription();
                    MessageBox.Show(mHostWindow.Win, test, "Принят новый формат описания", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception ex)
                {
                    mDescriptionFormat = oldFormat;
                    MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion
        #region Доп свойства

        // Shared UART driver; its Wait and Release calls bracket every exchange in this class.
        public DriverUartUart Driver { get; private set; }

        // Filled by InitializeInformation (chip, firmware, serial) and by CheckCodes or CheckCode
        // (access level and password).
        public CollectedBlockInfo BlockInfo { get; private set; }

        public Guid StatusId
        {
            get
            {
                return mStatusId;
            }
        }


        public string GetShortDescription()
        {
            string str = string.Empty;

            return str;
        }


        public void SetDamping(int value)
        {

        }

        // Receives the driver's ExchangeFailed events, wired in the constructor.
        public FailuresLogger Loggger { get; private set; }

        #endregion

        #region Методы

        #region Работа с портом

        // Chooses whether the point enumerator walks Voltage (Ugen) or Current (Igen); a change
        // takes effect only when InitializeEnumerator runs again, because GotoNextPoint creates
        // the enumerator only while it is null.
        [LocalDescription(typeof(Properties.Resources), "DescOperationMode")]
        [LocalDisplayName(typeof(Properties.Resources), "OperationMode")]
        public FunctionMode Mode { get; set; }

        // Disconnect needs Driver and Statuses; the options are saved here, so the latest port,
        // address and format persist after the device closes.
        public override void Dispose()
        {
            base.Dispose();

            Disconnect();
            SavedContainer<Options>.Save();

            Statuses.Instance.Remove(mStatusId);
        }

        #region Подключение

        /// <summary>
        /// Подключение. Если порт закрыт, напр. при первичном подключении устройства, то вначале открывается порт
        /// </summary>
        /// <returns></returns>
        public override ExchangeResult Connect()
        {
            // Stays Timeout when the driver lock is not obtained within 5000, and CheckCodes is
            // then skipped.
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Timeout); // статус подключения по умолчанию

            // A closed port is opened under the lock; an already open port goes straight to the
            // access check.
            if (!Driver.IsOpen)  // если подключение еще не установлено, то подключаемся с проверкой прав доступа
            {
                if (Driver.Wait(5000, mInstanceName))
                {
                    result = OpenPort();
                    // The lock is released before CheckCodes because CheckCodes takes it again
                    // itself.
                    Driver.Release();
                }

                // ExchangeResult is tested as a bool here; only a successful open goes on to the
                // code check.
                if (result)
                    result = CheckCodes();
            }
            else
                result = CheckCodes(); // если вдруг подключение было установлено - проверяем права доступа
            
            return result;
        }




        /// <summary>
        /// Открытие порта. Если порт будет открыт и не произойдет никаких ошибок, то вернется нулевой статус Result.Codes.Success
        /// </summary>
        /// <returns>Результат подключения к порту, в случае успеха - нулевой статус</returns>
        ExchangeResult OpenPort()
        {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Timeout);
            //результат подключения к порту - по умолчанию не был зачитан ответ, а таймаут был!

            if (SerialPorts.IsSerialPortPresent(mPortName))
            {
                // Channel and address have to be set on the driver before Open so that the first
                // exchanges go to the configured board.
                Driver.Channel = 0;
                Driver.Address = mAddress;
                result = Driver.Open(mPortName);
            }
            else
            {
                // A port that is not present yields Timeout after the error box, so Connect skips
                // the code check.
                result = ExchangeResult.With(ExchangeResult.Codes.Timeout);
                MessageBox.Show(mHostWindow.Win, string.Format("Указанный порт \"{0}\" не обнаружен в системе.", mPortName),
                                   "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return result;
        }


        // Tries each stored code for this plugin, then asks for a code in a dialog, and repeats
        // both until the board grants a level above Guest or the user cancels. The whole loop,
        // dialog included, runs while the driver lock is held. BlockInfo gets the final access
        // level and code even when the lock is not obtained (Guest, empty).
        ExchangeResult CheckCodes()
        {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Timeout);

            SerialNumbersList snList = new SerialNumbersList(mHostWindow);
            snList.Load();

            // Only codes stored under this plugin's Guid are tried.
            string[] codes = snList.GetKeys(mPluginInfo.Guid);
            AccessLevel access = AccessLevel.Guest;
            string code = string.Empty;

            if (Driver.Wait(5000, mInstanceName))
            {
                bool connected = false;

                while (!connected)
                {
                    // Пройти по всем кодам, находящимся в БД

                    ulong intSerial;
                    foreach (string s in codes)
                    {
                        // Dashes are stripped and the rest is read as hex, so "01-2A-FF" becomes
                        // 0x012AFF = 76543; codes that do not parse, or that run past 16 hex
                        // digits, are skipped.
                        if (UInt64.TryParse(s.Replace("-", ""), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out intSerial))
                        {
                            var info = Driver.Exchange(new DriverUartInfoRequestUnlock(intSerial)) as DriverUartInfoAnswerUnlock;

                            // A null info means the reply was not an unlock answer; a non-zero
                            // Status also skips the code.
                            if (info != null && info.Status == 0)
                            {
                                if (info.Level != AccessLevel.Guest) // Цикл не прервать null, т.к. может быть введено неверное значение кода и не будет найден ни один верный... 
                                {
                                    connected = true;
                                    access = info.Level;
                                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                                    code = s;
                                    break;
                                }
                            }
                        }
                    }

                    // The dialog appears only when no stored code raised the access level.
                    if (access == AccessLevel.Guest)
                    {
                        DialogResult dr = mHostWindow.DialogInvoker.ShowDialog(typeof(FormSerialCode), new QuerySerialCodeData(((PluginInfo)mPluginInfo).Mask), out object ret);

                        // Cancel counts as a successful connection at Guest level with the code
                        // "---", and the loop ends.
                        if (dr == DialogResult.Cancel)
                        {
                            connected = true;
                            result = ExchangeResult.With(ExchangeResult.Codes.Success);
                            code = "---";
                            break;
                        }

                        // Any result other than OK or Cancel falls through, and the while loop
                        // repeats the stored codes and then the dialog.
                        if (dr == DialogResult.OK)
                        {
                            string retStr = Convert.ToString(ret);

                            if (UInt64.TryParse(retStr.Replace("-", ""), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out intSerial))
                            {
                                var info = Driver.Exchange(new DriverUartInfoRequestUnlock(intSerial)) as DriverUartInfoAnswerUnlock;

                                if (info != null && info.Status == 0)
                                {
                                    if (info.Level != AccessLevel.Guest)
                                    {
                                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                                        // Only a code the board accepted is stored, together with
                                        // BlockInfo.SerialNumber as it stands now; that number is
                                        // filled by InitializeInformation.
                                        snList.AddSerial(mPluginInfo.Guid, mPluginInfo.Name, retStr, BlockInfo.SerialNumber.ToString());
                                        snList.Save();

                                        access = info.Level;
                                        code = retStr;

                                        connected = true;
                                        break;
                                    }
                                }
                            }

                        }
                    }

                }

                // Released only after the loop ends, so other callers wait for the whole exchange,
                // including the user's input.
                Driver.Release();
            }


            // Written on every path, so a failed check resets the access to Guest with an empty
            // password.
            BlockInfo.Access = access;
            BlockInfo.Password = code;

            return result;
        }

        /// <summary>
        /// Проверка введенного кода. До вызова метода и проверки кода связь должна быть установлена с помощью метода Connect.
        /// При успехе проверки кода и его удачной активации уровень доступа в свойстве BlockInfo меняется с AccessLevel.Guest на полученный от устройства.
        /// </summary>
        /// <param name="value">Строка, содержащая данные для проверки кода активации.</param>
        internal ExchangeResult CheckCode(string value)
        {
            // Checks a single code without any dialog. On any failure, including a lock timeout,
            // BlockInfo drops to Guest with an empty password even if an earlier check had
            // unlocked it.
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Timeout);

            SerialNumbersList snList = new SerialNumbersList(mHostWindow);
            snList.Load();

            string[] codes = snList.GetKeys(mPluginInfo.Guid);
            AccessLevel access = AccessLevel.Guest;
            string code = string.Empty;

            if (Driver.Wait(5000, mInstanceName))
            {
                ulong intSerial;
                // Same hex parsing as in CheckCodes: dashes removed, hex digits only, up to 16 of
                // them.
                if (UInt64.TryParse(value.Replace("-", ""), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out intSerial))
                {
                    var info = Driver.Exchange(new DriverUartInfoRequestUnlock(intSerial)) as DriverUartInfoAnswerUnlock;

                    if (info != null && info.Status == 0 && info.Level != AccessLevel.Guest)
                    {
                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                        access = info.Level;
                        code = value;

                        // An accepted code is stored with the board's serial number, so CheckCodes
                        // finds it on the next connect.
                        snList.AddSerial(this.PluginInfo.Guid, this.PluginInfo.Name, value, string.Format("{0}", BlockInfo.SerialNumber));
                        snList.Save();
                    }
                }

                Driver.Release();
            }


            BlockInfo.Access = access;
            BlockInfo.Password = code;

            return result;
        }



        #endregion

        #region Отключение

        /// <summary>
        /// Выключение устройства, отключение от порта.
        /// </summary>
        /// <returns></returns>
        public override ExchangeResult Disconnect()
        {
            // Waits up to 50000 for the lock, ten times the wait used when connecting; if the lock
            // is not obtained the result stays Timeout and the port is not touched.
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Timeout);

            if (Driver.Wait(50000, mInstanceName))
            {
                if (Driver.IsOpen)
                {
                    // The board is told to switch off before the port closes; its answer is not
                    // checked, and the result comes from Close alone.
                    var ans = Driver.Exchange(new DriverUartModesRequestSetOff()) as DriverUartModesAnswerSetOff;

                    result = Driver.Close();
                }
                else
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);

                Driver.Release();
            }

            return result;
        }

        /// <summary>
        /// Проверка состояния.
        /// </summary>
        public override bool IsConnected
        {
            get
            {
                // Reports only whether the port is open, not whether the code check succeeded.
                return Driver.IsOpen;
            }
        }

        #endregion

        #region Свойства устройства

        [TypeConverter(typeof(ReadDataTypeConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [LocalDisplayName(typeof(Properties.Resources), "SerialNumber")]
        public override string SerialNumber
        {
            get
            {
                // Comes from the device data block, not from the serial number that
                // InitializeInformation writes into BlockInfo.
                return mDeviceInfoBlock.SerialNumber;
            }
            set
            {
                mDeviceInfoBlock.SerialNumber = value;

                CallSerialNumberChanged();
            }
        }

        #endregion

        

        protected override Control DataOperationControlCreate()
        {
            return new DataDisplayControl(this);
        }

        #region Информация о приборе

        /// <summary>
        /// Чтение информации о приборе.
        /// </summary>
        public override bool InitializeInformation()
        {
            // Reads the board step by step while holding the lock, and a failed required step
            // skips every later step. Failures of chip id, model, checksum, software version or
            // serial number fail the whole read; failed firmware info, programming date or
            // calibration date reads are ignored. current advances once per step, from 0 up to 7
            // against total 10.
            bool status = true;

            int total = 10;
            int current = 0;

            Statuses.Instance.Show(current++, total, string.Format("{0}: Чтение информации о приборе", mInstanceName), mStatusId);

            if (Driver.Wait(5000, mInstanceName))
            {
                var ansGetChipId = Driver.Exchange(new DriverUartInfoRequestGetChipId()) as DriverUartInfoAnswerGetChipId;
                // Each answer is tested through its conversion to bool; false counts as a failed
                // step.
                if (ansGetChipId)
                    BlockInfo.ChipId = ansGetChipId.Id;
                else
                    status = false;

                if (status)
                {
                    var ansGetModel = Driver.Exchange(new DriverUartInfoRequestGetModel()) as DriverUartInfoAnswerGetModel;
                    if (ansGetModel)
                    {
                        // A reply from a board whose model is not a signals board fails the read
                        // just as a missing reply does.
                        if (!ansGetModel.IsSignalsBoard)
                            status = false;
                    }
                    else
                        status = false; 
                }

                Statuses.Instance.SetProgress(current++, total, mStatusId);

                if (status)
                {
                    var ansGetFirmwareInfo = Driver.Exchange(new DriverUartInfoRequestGetFirmwareInfo()) as DriverUartInfoAnswerGetFirmwareInfo;
                    if (ansGetFirmwareInfo)
                    {
                        BlockInfo.Firmware.ChecksumWritten = ansGetFirmwareInfo.Checksum;
                        BlockInfo.Firmware.Length = ansGetFirmwareInfo.Length;
                        BlockInfo.Firmware.SHA1 = ansGetFirmwareInfo.SHA1;
                        BlockInfo.Firmware.CommitDate = ansGetFirmwareInfo.CommitTime;
                        BlockInfo.Firmware.CompileDate = ansGetFirmwareInfo.CompileTime;
                    
                    }
                }

                Statuses.Instance.SetProgress(current++, total, mStatusId);

                if (status)
                {
                    var ansGetProgrammingDate = Driver.Exchange(new DriverUartInfoRequestGetProgrammingDate()) as DriverUartInfoAnswerGetProgrammingDate;
                    if (ansGetProgrammingDate)
                    {
                        BlockInfo.ProgrammingDate = ansGetProgrammingDate.ProgrammingDate;
                    }
                }

                Statuses.Instance.SetProgress(current++, total, mStatusId);

                if (status)
                {
                    var ansGetChecksum = Driver.Exchange(new DriverUartInfoRequestGetChecksum()) as DriverUartInfoAnswerGetChecksum;
                    if (ansGetChecksum)
                    {
                        BlockInfo.ChecksumCalculated = ansGetChecksum.ChecksumCalculated;
                        // The checksum answer overwrites the ChecksumWritten value taken from the
                        // firmware info step.
                        BlockInfo.Firmware.ChecksumWritten = ansGetChecksum.ChecksumWritten;
                    }
                    else
                        status = false;
                }

                Statuses.Instance.SetProgress(current++, total, mStatusId);

                if (status)
                {
                    var ansGetSWVersion = Driver.Exchange(new DriverUartInfoRequestGetSoftwareVersion()) as DriverUartInfoAnswerGetSoftwareVersion;
                    if (ansGetSWVersion)
                    {
                        BlockInfo.SoftwareVersion = ansGetSWVersion.Version;
                    }
                    else
                        status = false;
                }

                Statuses.Instance.SetProgress(current++, total, mStatusId);

                if (status)
                {
                    var ansGetSerialNumber = Driver.Exchange(new DriverUartInfoRequestGetSerialNumber()) as DriverUartInfoAnswerGetSerialNumber;
                    if (ansGetSerialNumber)
                    {
                        BlockInfo.SerialNumber = ansGetSerialNumber.SerialNumber;
                    }
                    else
                        status = false;
                }

                Statuses.Instance.SetProgress(current++, total, mStatusId);

                if (status)
                {
                    var ansCalibrationDate = Driver.Exchange(new DriverUartInfoRequestGetCalibrationDate()) as DriverUartInfoAnswerGetCalibrationDate;
                    if (ansCalibrationDate)
                    {
                        BlockInfo.CalibrationDate = ansCalibrationDate.UpdateDate;
                    }
                }

                Statuses.Instance.SetProgress(current++, total, mStatusId);

                // Released before the failure branch below, because Disconnect takes the lock
                // itself.
                Driver.Release();
            }
            else
                status = false;

            
            // After a failed read the port is closed, so the next Connect opens it again and
            // repeats the code check.
            if (status)
                Statuses.Instance.SetMessage("Чтение информации завершено", mStatusId);
            else
            {
                // Отсоединиться от порта
                Disconnect();
                Statuses.Instance.SetMessage("Чтение информации не удалось", mStatusId);
            }
            
            return status;
        }

        #endregion // Информация о приборе

        // Applies the saved setup to Current and Voltage from the child elements named after each
        // variable. Nothing happens while the setup block has no id. A missing element leaves that
        // variable as it was, and the method still returns true.
        private bool LoadDataBlock()
        {
            bool res = false;

            if (mDeviceSetupBlock.Id != Guid.Empty)
            {
                mDeviceSetupBlock.LoadData();

                XmlNode root = mDeviceSetupBlock.XmlData;

                XmlNode curNode = root[Current.Name];

                if (curNode != null)
                    Current.LoadFromXmlNode(curNode);

                XmlNode voltNode = root[Voltage.Name];

                if (voltNode != null)
                    Voltage.LoadFromXmlNode(voltNode);

                res = true;
            }

            return res;
        }

        #endregion

        #endregion // Методы

        protected override Control MainControlCreate()
        {
            return new MainLibInterface(this);
        }

        #region Интерфейс IDeviceController

        /// <summary>
        /// Поддерживаемые сигналы.
        /// </summary>
        public Guid[] SupportedSignals
        {
            get
            {
                // Builds a new array on every read, so callers can change it without affecting
                // later reads.
                return new Guid[] { Variable.CurrentId, Variable.VoltageId };
            }
        }

        /// <summary>
        /// Получение свойства по ID.
        /// </summary>
        /// <param name="varId">ID свойства.</param>
        /// <returns></returns>
        public Variable GetVariable(Guid varId)
        {

            // Any id other than current or voltage returns null.
            if (varId == Variable.CurrentId)
                return Current;

            if (varId == Variable.VoltageId)
                return Voltage;

            return null;
        }

        /// <summary>
        /// Чтение сигнала.
        /// </summary>
        /// <returns></returns>
        public bool GetValue(Guid varId)
        {
            bool res = false;

            return res;
        }

        /// <summary>
        /// Остальные члены измерителя (плагин помечен "measuring device"): значения плата не
        /// передаёт, поэтому читать, обнулять и оценивать нечего.
        /// </summary>
        public bool GetLastValue()
        { return false; }

        public bool SetZero(Guid varId)
        { return false; }

        public bool SetUnits(HartUnits units)
        { return true; }

        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            accuracy = 0;
            return false;
        }

        /// <summary>
        /// Установка диапазона.
        /// </summary>
        /// <param name="urv"></param>
        /// <param name="lrv"></param>
        /// <returns></returns>
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            return true;
        }

        /// <summary>
        /// Получение описания.
        /// </summary>
        /// <returns></returns>
        public string GetDescription()
        {
            // The DescriptionFormat setter shows this return value as its preview.
            return string.Empty;
        }

        /// <summary>
        /// Установить значение.
        /// </summary>
        /// <param name="urv"></param>
        /// <param name="lrv"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value)
        {
            // Units choose the generator: mA goes to the current generator, V to the voltage
            // generator, and any other unit sends nothing and returns false. For mA and V the
            // board's answer is returned, false also when the lock was not obtained.
            bool result = false;
            // Both conditions are checked, but a unit matches at most one, so the lock is taken at
            // most once. The value is narrowed to float, so 12.3456789 mA is sent as about
            // 12.345679; urv and lrv are not part of the request.
            if (value.Units == HartUnits.milliamperes && Driver.Wait(5000, mInstanceName))
            {
                var ans = Driver.Exchange(new DriverUartIGenRequestSetValue(Convert.ToSingle(value.Value))) as DriverUartIGenAnswerSetValue;
                result = ans;

                Driver.Release();
            }

            if (value.Units == HartUnits.volts && Driver.Wait(5000, mInstanceName))
            {
                var ans = Driver.Exchange(new DriverUartUGenRequestSetValue(Convert.ToSingle(value.Value))) as DriverUartUGenAnswerSetValue;
                result = ans;

                // The pause runs while the lock is still held, so the next exchange with the board
                // starts at least 500 ms after a voltage set-point.
                Thread.Sleep(500);
                Driver.Release();
            }

            return result;
        }

        public bool ChangeValue(LoadPoint fromValue, LoadPoint toValue, bool quickly)
        {
            return false;
        }

        public void Purge()
        { }

        public bool GetReady()
        { return mReadyEnabled; }

        public bool Ready { get { return mReadyEnabled; } }

        // Starts enabled, so Ready and GetReady return true until SetReady turns the check off.
        bool mReadyEnabled = true;

        /// <summary>
        /// The board's output is there as soon as it is set, so there is no earlier readiness to
        /// keep or forget; only the check's enable counts.
        /// </summary>
        public void SetReady(bool isReadyEnabled)
        {
            mReadyEnabled = isReadyEnabled;
        }

        public void SetReady(bool isReadyEnabled, bool isReadyKept)
        {
            mReadyEnabled = isReadyEnabled;
        }
        #endregion
        #region SignalController

        // Null until InitializeEnumerator runs, either called directly or by the first
        // GotoNextPoint.
        RangesEnumerator mEnum = null;



        // Point last taken from the enumerator; SetupNextPoint sends it, and SetupPointValue
        // exposes it.
        Variable mSetupPointValue;


        /// <summary>
        /// Инициализация перечислителя контрольных точек.
        /// </summary>
        public void InitializeEnumerator()
        {
            // Modes other than Ugen and Igen leave mEnum as it was, which may still be null.
            switch (Mode)
            {
                case FunctionMode.Ugen:
                    mEnum = new RangesEnumerator(Voltage, true);
                    break;
                case FunctionMode.Igen:
                    mEnum = new RangesEnumerator(Current, true);
                    break;
            }
        }

        /// <summary>
        /// Функция перехода к следующему значению контрольной точки.
        /// </summary>
        /// <returns></returns>
        public bool SetupNextPoint()
        {
            // Needs GotoNextPoint first, since it reads the enumerator's current item. The
            // variable's URV, LRV and Point sub-value go out in its UsedUnits, and SetValue
            // chooses the generator from those units, so units other than mA or V send nothing and
            // return false.
            mSetupPointValue = (mEnum.Current as Variable);
            bool res =  SetValue(new LoadPoint(mSetupPointValue.URV, mSetupPointValue.UsedUnits),
                         new LoadPoint(mSetupPointValue.LRV, mSetupPointValue.UsedUnits),
                         new LoadPoint(mSetupPointValue.SubValues["Point"].Value, mSetupPointValue.UsedUnits));
            return res;
        }



        /// <summary>
        /// Информация о текущей контрольной точке.
        /// </summary>
        public Variable SetupPointValue
        {
            get
            {
                // Throws until GotoNextPoint or the setter has given it a value.
                if (mSetupPointValue == null)
                    throw new Exception("Пере получением SetupPointValue должен быть вызван метод GotoNextPoint");
                return mSetupPointValue;
            }
            set
            {
                mSetupPointValue = value;
            }
        }

        /// <summary>
        /// Перейти к следующей точке.
        /// </summary>
        /// <returns></returns>
        public bool GotoNextPoint()
        {
            // The enumerator is created lazily from the current Mode; mSetupPointValue is updated
            // from Current even when MoveNext returns false.
            if (mEnum == null)
                InitializeEnumerator();
            bool res = mEnum.MoveNext();
            mSetupPointValue = (mEnum.Current as Variable);

            return res;
        }


        /// <summary>
        /// Отмена.
        /// </summary>
        public void Abort()
        {
            // Does nothing until the data display control has been created.
            if (mDataDisplayControl != null)
                (mDataDisplayControl as DataDisplayControl).Abort();

        }

        public SignalControllerOptions ControllerOptions
        {
            get
            {
                return SignalControllerOptions.None;
            }
            set
            {
            }
        }

        public RangesEnumerator Enum
        {
            get
            {
                return mEnum;
            }
        }

        /// <summary>
        /// Событие - выбрана точка для регулирования.
        /// </summary>
        public event EventHandler<PointSelectedEventArgs> PointSelected;

        // Raises PointSelected with the given source, or does nothing when no handler is attached.
        internal void CallPointSelected(PointSelectedSource source)
        {
            if (PointSelected != null)
                PointSelected(this, new PointSelectedEventArgs(source));
        }

        #endregion

        public DeviceDataBlock DeviceInfo
        {
            get
            {
                return mDeviceInfoBlock;
            }
            set
            {
                // A block assigned here does not get the IdChanged handler that the constructor
                // attached to the original block.
                mDeviceInfoBlock = value;
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "DeviceSetupInfo")]
        public XmlDataBlock DeviceSetupInfo
        {
            get
            {
                return mDeviceSetupBlock;
            }
            set
            {
                // As with DeviceInfo, a replacement block is not hooked to
                // mDataBlock_BlockIdChanged.
                mDeviceSetupBlock = value;
            }
        }

        /// <summary>
        /// Сохранение нового блока данных в базу данных.
        /// </summary>
        /// <returns></returns>
        public DatabaseResult SaveDataBlock()
        {
            // Writes Current and Voltage into the setup block's XML and saves the block. A null
            // block or a block without an id shows an error box and returns Failed; otherwise the
            // result comes from SaveData.
            DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
            string error = string.Empty;

            if (mDeviceSetupBlock != null)
            {
                if (mDeviceSetupBlock.Id != Guid.Empty)
                {
                    XmlNode root = mDeviceSetupBlock.XmlData;

                    // The variable name is used as a relative XPath to find the child element; a
                    // missing element is created under the root, so LoadDataBlock can find it
                    // later.
                    XmlNode curNode = root.SelectSingleNode(Current.Name);

                    if (curNode == null)
                        curNode = root.AppendChild(root.OwnerDocument.CreateElement(Current.Name));

                    Current.SaveToXmlNode(curNode);

                    XmlNode voltNode = root.SelectSingleNode(Voltage.Name);

                    if (voltNode == null)
                        voltNode = root.AppendChild(root.OwnerDocument.CreateElement(Voltage.Name));

                    Voltage.SaveToXmlNode(voltNode);

                    result = mDeviceSetupBlock.SaveData();
                }
                else
                    error = string.Format("{0}: Необходимо выбрать блок настроек", mInstanceName);
            }
            else
                error = "Блок данных не определён (null)";

            if (!string.IsNullOrEmpty(error))
                MessageBox.Show(mHostWindow.Win, error, string.Format("Ошибка сохранения '{0}'", this.InstanceName));

            return result;
        }

        // Setting an Id raises IdChanged and starts the loading chain. deviceId is applied first
        // so the setup block's ParentId is already set when blockId loads. A malformed Guid is
        // caught and returns Failed, possibly after deviceId has already been applied. Missing or
        // empty attributes leave that id unchanged.
        public DatabaseResult ReadIds(XmlNode node)
        {
            DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);

            try
            {

                if (node.Attributes["deviceId"] != null && node.Attributes["deviceId"].Value != string.Empty)
                    mDeviceInfoBlock.Id = new Guid(node.Attributes["deviceId"].Value);

                if (node.Attributes["blockId"] != null && node.Attributes["blockId"].Value != string.Empty)
                    mDeviceSetupBlock.Id = new Guid(node.Attributes["blockId"].Value);

                result = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
                result = DatabaseResult.With(DatabaseResult.Codes.Failed);
            }

            return result;
        }

        // Creates missing deviceId and blockId attributes and writes both ids in Guid string form,
        // which ReadIds parses back; any exception is logged and returns Failed.
        public DatabaseResult WriteIds(XmlNode node)
        {
            DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);

            try
            {
                XmlAttribute attr = node.Attributes["deviceId"];

                if (attr == null)
                    attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("deviceId"));

                attr.Value = mDeviceInfoBlock.Id.ToString();

                attr = node.Attributes["blockId"];

                if (attr == null)
                    attr = node.Attributes.Append(node.OwnerDocument.CreateAttribute("blockId"));

                attr.Value = mDeviceSetupBlock.Id.ToString();

                result = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception ex)
            {
                result = DatabaseResult.With(DatabaseResult.Codes.Failed);
                EventLogger.Instance.Log(ex);
            }

            return result;
        }

    }
}
