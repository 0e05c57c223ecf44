/*
 * Drives a pressure module over a serial link through a Driver518 instance and exposes it to the
 * host as a measuring, saved and variable-bearing device. Connect opens the port, optionally scans
 * bus addresses, reads the module-info block and checks an access code. InitializeInformation or
 * ReadFullModuleMemory then fill the shared MemoryData buffers. Range selection, subrange lists,
 * descriptions, accuracy and the access hashes all read from those buffers, so they depend on that
 * order. Readings flow into Variables and then into an XML rowset. Settings persist through
 * CalibrationDataBlock load and save events, and slow jobs run on a BackgroundWorker keyed by
 * command strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Devices.m518module.Classes;
using ServiceApplication.Devices.m518module.Classes.Options;
using Options = ServiceApplication.Devices.m518module.Classes.Options.Options;

namespace ServiceApplication.Devices.m518module {
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList("InstanceName", "*DeviceSetupInfo", "*SerialNumber", "PortName", "DevInfo", "*Address", "DescriptionFormat",
         "*Pmeas", "*Pangle", 
        "*PressureController", "*TemperatureController", "*AngleController",
        "*PressureMeasurer", "*TemperatureMeasurer", "*AngleMeasurer",  "*DeviceRowset", "*GainT", "*Damping",
         "*ModuleType", "*DeviceType", "*TargetVarName", "*Average", "*PossiblePgains", "*CalMode2")]
    public class Selroren518Module : DeviceBase, IDeviceMeasuring, ILibraryControl, IDeviceVariabled, IDeviceSaved {
        #region Поля данных
        #region Поля модуля
        /// <summary>
        /// Holds the device-info, setup, rowset and memory XML blocks. Its OnLoadData and
        /// OnSaveData events are wired to mCalibrationData_Load and mCalibrationData_Save, so every
        /// setting persisted for this module passes through it. The SerialNumber property reads and
        /// writes its DeviceInfoBlock.
        /// </summary>
        internal CalibrationDataBlock CalibrationData;
        /// <summary>
        /// Тип редактируемого/проверяемого модуля
        /// </summary>
        private Classes.ModuleType mModuleType;
        /// <summary>
        /// Copied into DevInfo.DeviceType every time module information is read. It comes from this
        /// field, not from the module's memory, and is persisted under "deviceType".
        /// </summary>
        private Classes.DeviceType mDeviceType;
        /// <summary>
        /// Handed to NonlinearityView when the worker completes a "calc nonlinearity" or "calc
        /// graphics by data and coefficients" job.
        /// </summary>
        private System.Xml.XmlDocument mDocNonlinearity;
        /// <summary>
        /// One pressure gain byte per subrange 0..4, each starting at 4. It is stored as Base64
        /// under "gainP", and loading restores whatever length was saved.
        /// </summary>
        private byte[] mGainP;
        /// <summary>
        /// Stored as an invariant decimal string under "gainT".
        /// </summary>
        private byte mGainT;
        /// <summary>
        /// The Average setter accepts only 7..49. The default is 10, and the archive load assigns
        /// it without that check.
        /// </summary>
        private int mAverage;
        /// <summary>
        /// The Damping setter accepts 1..9 and copies the value into Vars.Pmeas. GetDeviceValue
        /// also reapplies it before every read.
        /// </summary>
        private int mDamping;
        /// <summary>
        /// Имя порта прибора
        /// </summary>
        private string mPortName;
        /// <summary>
        /// Holds the names of the six external controller and measurer devices. The six public
        /// properties forward to it, and load and save map it to measP, measT, measA, contP, contT
        /// and contA.
        /// </summary>
        private ConnectedDevices mConnectedDevices;
        /// <summary>
        /// Последняя измеренная переменная
        /// </summary>
        private Guid mLastMeasuredId;
        /// <summary>
        /// Space-separated gain list kept in normalised form by the PossiblePgains setter,
        /// defaulting to "4 5 6 7".
        /// </summary>
        private string mPossiblePgains;
        /// <summary>
        /// When false, GetValue warns if a pressure reading falls more than 10% of the span outside
        /// the module range.
        /// </summary>
        private bool mCalibrationMode;
        /// <summary>
        /// The requested range converted to module units by SetRange. Its span is the denominator
        /// of the accuracy scaling in GetAccuracy and GetDescription.
        /// </summary>
        private LoadPoint mDesiredUrv;
        private LoadPoint mDesiredLrv;
        /// <summary>
        /// Найденные поддиапазоны
        /// </summary>
        private LoadPoint mFoundUrv;
        /// <summary>
        /// Null until SetRange succeeds. GetDescription falls back to the raw module error and zero
        /// bounds while either found bound is null.
        /// </summary>
        private LoadPoint mFoundLrv;
        /// <summary>
        /// Bus address, 0..15 when set through Address. OpenPort copies it to the driver, and the
        /// address scan may overwrite it.
        /// </summary>
        private int mAddress;
        /// <summary>
        /// Флаг указывающий игнорирование серийного номера
        /// </summary>
        private bool mCheckIgnore;

        /// <summary>
        /// Асинхронный обработчик
        /// </summary>
        private System.ComponentModel.BackgroundWorker mWorker;
        /// <summary>
        /// Последний установленный поддиапазон
        /// </summary>
        private int mLastRangeIndex;
        /// <summary>
        /// Последнее записанное значение аналогового выхода
        /// </summary>
        private double mZeroRefValue;

        /// <summary>
        /// Composite format string with four arguments: serial number {0}, scaled error {1}, lower
        /// bound {2} and upper bound {3}.
        /// </summary>
        private string mDescriptionFormat;

        /// <summary>
        /// Receives the key that satisfied CheckCodes. Keys from the stored list are kept without
        /// dashes, and keys typed in the dialog are kept as typed.
        /// </summary>
        private string mValidSerialKey;

        /// <summary>
        /// When true, OpenPort searches addresses 0..15 after opening the port instead of trusting
        /// mAddress.
        /// </summary>
        private bool mAutoSearchAddress;

        /// <summary>
        /// Identifies this instance's line in Statuses. Dispose removes it.
        /// </summary>
        private Guid mStatusId;

        /// <summary>
        /// Chosen in InitializeInformation from the module's LRV, URV and type. When non-null,
        /// Subranges and SelectPressureRangeVirtual use its range list instead of the ranges stored
        /// in module memory.
        /// </summary>
        private Code518 mModuleCode;

        #endregion

        /// <summary>
        /// Пакет переменных
        /// </summary>
        public Classes.Variables Vars { get; set; }

        /// <summary>
        /// Считанные данные 
        /// </summary>
        internal Classes.MemoryData Memory { get; private set; }
        #endregion

        #region Конструктор
        /// <summary>
        /// The order matters here: mPluginInfo must exist before CalibrationData is built from it,
        /// and Vars before Pmeas is added to GraphicsVars. Port, address and description format
        /// come from the saved Options. Any exception is only logged, which can leave the instance
        /// partly initialised.
        /// </summary>
        public Selroren518Module(IHostWindow hostWindow) : base(hostWindow) {
            try {
                mPluginInfo = new Classes.PluginInfo();
                mStatusId = Guid.NewGuid();
                mConnectedDevices = new ConnectedDevices();
                Vars = new Classes.Variables();
                GraphicsVars = new List<object>();
                GraphicsVars.Add(Vars.Pmeas);
                mGainT = 4;
                mGainP = new byte[] {4, 4, 4, 4, 4};
                mModuleType = Classes.ModuleType.Gage;
                mDeviceType = Classes.DeviceType.None;
                CalibrationData = new CalibrationDataBlock(mPluginInfo, true);
                CalibrationData.OnLoadData += mCalibrationData_Load;
                CalibrationData.OnSaveData += mCalibrationData_Save;
                Memory = new Classes.MemoryData();
                // An archive load may later replace this with its "portname" element.
                mPortName = SavedContainer<Options>.Instance.Connection.PortName;
                Driver = new Driver.Driver518();
                Driver.OnConnectionLost += mDriverUart_OnConnectionLost;
                mAverage = 10;
                mDamping = 1;
                mExtendedProperties = false;
                mLastMeasuredId = Variable.PressureId;
                DevInfo = new Classes.DeviceInfoBlock();
                DevInfo.UpdateData += mDevInfo_UpdateData;
                mWorker = new System.ComponentModel.BackgroundWorker();
                mWorker.DoWork += mWorkerFunction;
                mWorker.RunWorkerCompleted += mWorkCompleted;
                // -1 marks that SelectPressureRange has not yet selected a range.
                mLastRangeIndex = -1;
                mZeroRefValue = 0;
                mPossiblePgains = "4 5 6 7";
                mCalibrationMode = true;
                mCheckIgnore = false;
                mDesiredLrv = new LoadPoint(0, HartUnits.millibars);
                mDesiredUrv = new LoadPoint(0, HartUnits.millibars);
                mAddress = SavedContainer<Options>.Instance.Connection.Address;
                mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
                if (String.IsNullOrEmpty(mDescriptionFormat)) {
                    // The plugin name is substituted now, and the doubled braces survive as
                    // {0}..{3} for GetDescription. For a plugin named "M" this gives "M № {0}
                    // Погр. по давл. {1}, {2}...{3}".
                    mDescriptionFormat = string.Format("{0} № {{0}} Погр. по давл. {{1}}, {{2}}...{{3}}", mPluginInfo.Name);
                }
                mDeviceAbilities = DeviceAbilities.ComputerControlled;
                mAutoSearchAddress = false;
                mModuleCode = null;
            } catch (Exception ex) {
                EventLogger.Instance.Log(ex);
            }
        }

        private void mDriverUart_OnConnectionLost(object sender, EventArgs e) {
        }

        /// <summary>
        /// Queues a full module reread on the worker. If the worker is busy the request is dropped,
        /// not queued.
        /// </summary>
        private void mDevInfo_UpdateData(object sender, EventArgs e) {
            StartWork("update data");
        }
        #endregion

        #region Вспомогательные методы
        #region Методы ILibraryControl
        /// <summary>
        /// Создание контрола, отображающего основной интерфейс формы настройки
        /// </summary>
        /// <returns></returns>
        protected override Control MainControlCreate() {
            return new InternalControls.MainLibInterface(this);
        }
        #endregion
        #region Методы IDeviceCommon
        /// <summary>
        /// Соединение с прибором
        /// Открыть порт
        /// Чтение информации о модуле
        /// Проверка кода доступа
        /// </summary>
        /// <returns></returns>
        public override ExchangeResult Connect() {
            // An already open port returns Success without rereading the module or rechecking the
            // code. Otherwise the steps run as open port, read the info block, check the access
            // code, and the first failure closes the port so a failed connect leaves nothing open.
            ExchangeResult ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            if (!Driver.IsOpen) {
                ret = OpenPort();
                // Stays empty when the port fails to open, so the failure status then shows only
                // the suffix text.
                string text = string.Empty;
                if ((bool)ret) {
                    text = string.Format("{0}: Чтение информации о модуле", mInstanceName);
                    Statuses.Instance.Show(1, 2, text, mStatusId);
                    ret = ReadDeviceInfo(ret);
                    Sleep(100);
                }
                if ((bool)ret) {
                    Statuses.Instance.Show(2, 2, text + " завершено", mStatusId);
                } else {
                    Statuses.Instance.Show(2, 2, text + " не удалось", mStatusId);
                }
                if ((bool)ret) {
                    // The access hashes are derived from DevInfo's serial number, calibration date
                    // and range count, so ReadDeviceInfo must have succeeded first.
                    ret = CheckCodes();
                }
                if (!(bool)ret) {
                    Disconnect();
                }
            } else {
                ret = ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            return ret;
        }

        private ExchangeResult ReadDeviceInfo(ExchangeResult result) {
            // The incoming result is overwritten. The module-info structure is read from memory
            // block 7 starting at offset 0, then its fields are copied into DevInfo, whose
            // UpdateData-driven consumers see the new values.
            result = MemoryRead(Memory.ModuleInfo, 7, 0, Classes.ModuleInfo.Size);
            if ((bool)result) {
                DevInfo.CalibrationDate = Memory.ModuleInfo.CalibrationDateTime;
                DevInfo.Error = Memory.ModuleInfo.Error;
                DevInfo.ModuleLRV = Memory.ModuleInfo.ModuleLRV;
                DevInfo.ModuleURV = Memory.ModuleInfo.ModuleURV;
                DevInfo.ModuleMaxPressure = Memory.ModuleInfo.MaxPressure;
                DevInfo.ModuleName = Memory.ModuleInfo.Name;
                // The raw type byte is cast straight into the enum, so an unlisted byte yields an
                // unnamed enum value rather than an error.
                DevInfo.ModuleType = (Classes.ModuleType)(byte)Memory.ModuleInfo.ModuleType;
                DevInfo.OverloadDate = Memory.ModuleInfo.OverloadDateTime;
                DevInfo.OverloadsCount = Memory.ModuleInfo.OverloadCount;
                DevInfo.RangesCount = Memory.ModuleInfo.RangesCount;
                DevInfo.SerialNumber = Memory.ModuleInfo.SerialNumber;
                DevInfo.DeviceType = mDeviceType;
            }
            return result;
        }
        /// <summary>
        /// Открытие порта для связи с прибором
        /// </summary>
        /// <returns></returns>
        private ExchangeResult OpenPort() {
            ExchangeResult ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            // The stored port name is checked for presence and passed through
            // SerialPorts.ExtractComPortName before opening, with channel 0 and the current
            // address set on the driver first. A missing port produces a message box rather than
            // an exception.
            if (SerialPorts.IsSerialPortPresent(mPortName)) {
                Driver.Channel = 0;
                Driver.Address = mAddress;
                ret = Driver.Open(SerialPorts.ExtractComPortName(mPortName));
            } else {
                ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
                MessageBox.Show(mHostWindow.Win, string.Format("Указанный порт \"{0}\" не обнаружен в системе.", mPortName),
                                         "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Probes addresses 0..15 with an ADC-code request and keeps the first one that
            // answers, both in mAddress and on the driver. The found address is not written to
            // Options, unlike the Address setter. If nothing answers, the result is Failed even
            // though the port is open, and Connect then closes it.
            if ((bool)ret && mAutoSearchAddress) {
                bool addressFound = false;
                for (int i = 0; i < 16; ++i) {
                    Statuses.Instance.Show(i, 16, "Проверка адреса " + i.ToString(), mStatusId);
                    Driver.Address = i;
                    Driver.Driver518AnswerGetAdcCodes data = Driver.Exchange(new Driver.Driver518RequestGetAdcCodes()) as Driver.Driver518AnswerGetAdcCodes;
                    if ((bool)data) {
                        Statuses.Instance.Show(100, "Найден адрес " + i.ToString(), mStatusId);
                        mAddress = i;
                        addressFound = true;
                        break;
                    }
                }
                if (addressFound) {
                    ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                } else {
                    ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
                }
            }
            return ret;
        }
        /// <summary>
        /// проверка серийного кода
        /// </summary>
        private ExchangeResult CheckCodes() {
            // Compares the dash-free new and old hashes with the stored keys for this plugin. If
            // neither matches, it asks the user for a key and repeats until a match or Cancel. A
            // dialog result other than OK or Cancel simply asks again. Only a key accepted from
            // the dialog is appended to the list and saved.
            ExchangeResult ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            string hash = GetHash();
            string hashOld = GetHashOld();
            hash = hash.Replace("-", "");
            hashOld = hashOld.Replace("-", "");
            SerialNumbersList list = new SerialNumbersList(mHostWindow);
            list.Load();
            string[] keys = list.GetKeys(mPluginInfo.Guid);
            ret = ExchangeResult.With(ExchangeResult.Codes.AccessRestricted);
            bool addKeyToList = false;
            // With mCheckIgnore set, access is granted at once, and the dashed new hash becomes
            // the valid key.
            if (mCheckIgnore) {
                ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                mValidSerialKey = GetHash();
            }
            // The stored keys never change inside this loop, so after the first pass only a key
            // typed in the dialog can end it with Success.
            while (ret.Code == ExchangeResult.Codes.AccessRestricted) {
                foreach (string keyStr in keys) {
                    string keyStr2 = keyStr.Replace("-", "");
                    if (hash == keyStr2) {
                        ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                        mValidSerialKey = hash;
                        break;
                    } else if (hashOld == keyStr2) {
                        ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                        mValidSerialKey = hashOld;
                        break;
                    }
                }
                if (ret.Code == ExchangeResult.Codes.AccessRestricted) {
                    object keyWord;
                    DialogResult dResult = mHostWindow.DialogInvoker.ShowDialog(typeof(Types.FormSerialCode), new QuerySerialCodeData((mPluginInfo as Classes.PluginInfo).Mask), out keyWord);
                    if (dResult == DialogResult.Cancel) {
                        break;
                    } else if (dResult == DialogResult.OK) {
                        string keyStr = Convert.ToString(keyWord);
                        string keyStrCorrected = keyStr.Replace("-", "");
                        // The typed key is compared with its dashes removed, so "ABCDE-FGHIJ" and
                        // "ABCDEFGHIJ" are treated alike. The text saved is the text as typed.
                        if (hash == keyStrCorrected || hashOld == keyStrCorrected) {
                            addKeyToList = true;
                            mValidSerialKey = keyStr;
                            ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                        }
                    }
                }
            }
            if (ret.Code == ExchangeResult.Codes.Success) {
                if (addKeyToList) {
                    // The saved entry ties the key to the plugin GUID, plugin name and the module
                    // serial number read during Connect.
                    list.AddSerial(mPluginInfo.Guid, mPluginInfo.Name, mValidSerialKey, DevInfo.SerialNumber);
                    list.Save();
                }
            }
            return ret;
        }
        /// <summary>
        /// Закрытие соединения с прибором
        /// </summary>
        /// <returns></returns>
        public override ExchangeResult Disconnect() {
            // An already closed port counts as a successful disconnect, so repeated calls are
            // harmless.
            ExchangeResult ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            if (Driver.IsOpen) {
                ret = Driver.Close();
            } else {
                ret = ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            return ret;
        }
        /// <summary>
        /// Получение состояния - открыт канал порта или нет
        /// </summary>
        /// <returns></returns>
        public override bool IsConnected {
            get { return Driver.IsOpen; }
        }
        /// <summary>
        /// Серийный номер прибора
        /// </summary>
        [TypeConverter(typeof(ReadDataTypeConverter))]
        [RefreshProperties(RefreshProperties.All)]
        [LocalDisplayName(typeof(Properties.Resources), "SerialNumber")]
        public override string SerialNumber {
            get {
                return CalibrationData.DeviceInfoBlock.SerialNumber;
            }
            set {
                // The literal "Read..." starts a background read instead of assigning a value, and
                // only when a port name is set. The worker's completion later offers the read
                // number back through this setter. Any other value is cut to ten characters, so
                // "123456789012" becomes "1234567890".
                if (value == "Read...") {
                    if (!String.IsNullOrEmpty(mPortName)) {
                        StartWork("read serial number");
                    }
                } else {
                    if (value.Length > 10) {
                        value = value.Remove(10);
                    }
                    CalibrationData.DeviceInfoBlock.SerialNumber = value;
                    CallSerialNumberChanged();
                }
            }
        }

        protected override System.Windows.Forms.Control DataOperationControlCreate() {
            // The rowset block is passed by reference, so the display control works on the same
            // XML that ReadValues appends rows to.
            ExternalControls.Calibration.DataDisplayControl ret = new ExternalControls.Calibration.DataDisplayControl(ref CalibrationData.DeviceRowsetBlock, this);

            return ret;
        }

        /// <summary>
        /// Загрузка информации о приборе
        /// </summary>
        /// <returns></returns>
        public override bool InitializeInformation() {
            // Reads module info, picks mModuleCode, refreshes a 16-byte window of each range
            // block, then reads the custom-info block. The chain stops at the first failed read.
            // The serial number is copied into the calibration data even after a failure, from
            // whatever Memory.ModuleInfo holds, and a failure closes the port.
            ExchangeResult ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            int steps = 7;
            int stepCount = 0;
            Statuses.Instance.Show(stepCount++, steps, string.Format("{0}: Считывание данных модуля", mInstanceName), mStatusId);
            System.Threading.Thread.Sleep(50);
            Statuses.Instance.Show(stepCount++, steps, string.Format("{0}: Чтение информации о модуле", mInstanceName), mStatusId);
            ret = MemoryRead(Memory.ModuleInfo, 7, 0, Classes.ModuleInfo.Size);
            if ((bool)ret) {
                // If this yields null, Subranges and SelectPressureRangeVirtual stay on the
                // memory-range path.
                mModuleCode = Classes.Ranges518.SelectCodeByRange(Memory.ModuleInfo.ModuleLRV, Memory.ModuleInfo.ModuleURV, (Classes.RangeType)(byte)Memory.ModuleInfo.ModuleType);
            }
            if ((bool)ret) {
                Statuses.Instance.Show(stepCount++, steps, string.Format("{0}: Чтение ВПИ 0 диапазона", mInstanceName), mStatusId);
                // Only offsets 128..143 of each range block are refreshed here. The pressure gain
                // that SetGains and GetGains address at offset 132 lies inside this window.
                // ReadFullModuleMemory reads the whole block instead.
                ret = MemoryRead(Memory.Range0, 0, 128, 16);
            }
            if ((bool)ret) {
                Statuses.Instance.Show(stepCount++, steps, string.Format("{0}: Чтение ВПИ 1 диапазона", mInstanceName), mStatusId);
                ret = MemoryRead(Memory.Range1, 1, 128, 16);
            }
            if ((bool)ret) {
                Statuses.Instance.Show(stepCount++, steps, string.Format("{0}: Чтение ВПИ 2 диапазона", mInstanceName), mStatusId);
                ret = MemoryRead(Memory.Range2, 2, 128, 16);
            }
            if ((bool)ret) {
                Statuses.Instance.Show(stepCount++, steps, string.Format("{0}: Чтение ВПИ 3 диапазона", mInstanceName), mStatusId);
                ret = MemoryRead(Memory.Range3, 3, 128, 16);
            }
            if ((bool)ret) {
                Statuses.Instance.Show(stepCount++, steps, string.Format("{0}: Чтение ВПИ 4 диапазона", mInstanceName), mStatusId);
                ret = MemoryRead(Memory.Range4, 4, 128, 16);
            }
            if ((bool)ret) {
                Statuses.Instance.Show(stepCount++, steps, string.Format("{0}: Чтение версии ПО", mInstanceName), mStatusId);
                ret = MemoryRead(Memory.CustomInfo, 5, 0, Classes.CustomModuleInfo.Size);
            }

            Statuses.Instance.Show(stepCount++, steps, string.Format("{0}: Чтение информации завершено", mInstanceName), mStatusId);
            CalibrationData.DeviceInfoBlock.SerialNumber = Memory.ModuleInfo.SerialNumber;
            if ((bool)ret) {
                Statuses.Instance.SetMessage(String.Format("Чтение информации завершено"), mStatusId);
            } else {
                Disconnect();
                Statuses.Instance.SetMessage("Чтение информации не удалось", mStatusId);
            }
            return (bool)ret;
        }

        #endregion
        #region Методы IDeviceSaved
        /// <summary>
        /// Набор данных для записи в архив или из архива при калибровке
        /// </summary>
        public DeviceDataBlock DeviceInfo {
            get { return CalibrationData.DeviceInfoBlock; }
            set { CalibrationData.DeviceInfoBlock = value; }
        }
        /// <summary>
        /// Набор данных хранимых в архиве об установочных параметрах прибора
        /// </summary>
        [LocalDisplayName(typeof(ServiceApplication.Devices.m518module.Properties.Resources), "DeviceSetupInfo")]
        public XmlDataBlock DeviceSetupInfo {
            get { return CalibrationData.DeviceSetupBlock; }
            set { CalibrationData.DeviceSetupBlock = value; }
        }
        /// <summary>
        /// Набор данных, хранимых в архиве, содержащих результаты калибровки
        /// </summary>
        [LocalDisplayName(typeof(ServiceApplication.Devices.m518module.Properties.Resources), "DeviceRowset")]
        public XmlDataBlock DeviceRowset {
            get { return CalibrationData.DeviceRowsetBlock; }
            set { CalibrationData.DeviceRowsetBlock = value; }
        }
        /// <summary>
        /// Сохранение в архив, изменённых данных
        /// </summary>
        /// <returns></returns>
        public DatabaseResult SaveDataBlock() {
            // Saving raises CalibrationData's save event, which runs mCalibrationData_Save to
            // write this module's settings into the archive node. A null block is reported in a
            // message box and gives Failed.
            DatabaseResult ret = DatabaseResult.With(DatabaseResult.Codes.Failed);
            string message = string.Empty;
            if (CalibrationData != null) {
                CalibrationData.Save();
                ret = DatabaseResult.With(DatabaseResult.Codes.Success);
            } else {
                message = "Блок данных не определён (null)";
            }
            if (!String.IsNullOrEmpty(message)) {
                MessageBox.Show(mHostWindow.Win, message, string.Format("Ошибка сохранения '{0}'", InstanceName),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return ret;
        }
        /// <summary>
        /// Чтение идентификаторов для CalibrationData
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public DatabaseResult ReadIds(System.Xml.XmlNode node) {
            // Any exception from the calibration block is logged and turned into Failed, so
            // callers see a result instead of an exception. WriteIds follows the same pattern.
            DatabaseResult ret = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try {
                CalibrationData.ReadIds(node);
                ret = DatabaseResult.With(DatabaseResult.Codes.Success);
            } catch (Exception ex) {
                EventLogger.Instance.Log(ex);
                ret = DatabaseResult.With(DatabaseResult.Codes.Failed);
            }
            return ret;
        }
        /// <summary>
        /// Запись идентификаторов от CalibrationData
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public DatabaseResult WriteIds(System.Xml.XmlNode node) {
            DatabaseResult ret = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try {
                CalibrationData.WriteIds(node);
                ret = DatabaseResult.With(DatabaseResult.Codes.Success);
            } catch (Exception ex) {
                ret = DatabaseResult.With(DatabaseResult.Codes.Failed);
                EventLogger.Instance.Log(ex);
            }
            return ret;
        }
        #endregion
        #region Методы IDeviceMeasuring
        /// <summary>
        /// Установка значения обнуления
        /// </summary>
        /// <param name="shift"></param>
        /// <returns></returns>
        public bool SetZero(double shift) {
            bool ret = false;
            // The shift is sent as a single-precision float. Unlike the memory methods, a missing
            // answer here does not raise the connection-lost notice.
            Driver.Driver518AnswerSetOffset rdata = Driver.Exchange(new Driver.Driver518RequestSetOffset(Convert.ToSingle(shift))) as Driver.Driver518AnswerSetOffset;
            ret = (bool)rdata;
            return ret;
        }

        /// <summary>
        /// Each controller property has a measurer twin carrying the same SupportedVariableIdString
        /// but a different LibraryTag. The six properties only forward to mConnectedDevices and are
        /// persisted by the load and save handlers.
        /// </summary>
        [TypeConverter(typeof(Types.DeviceListTypeConverter))]
        [LocalCategory(typeof(Properties.Resources), "CategoryExternalDevices")]
        [LocalDisplayName(typeof(Properties.Resources), "PressureController")]
        [MergableProperty(true)]
        [DeviceListFilter(LibraryTag="signal controller", SupportedVariableIdString="{842C84CE-F257-47f7-A342-0A9E2DE57437}")]
        public string PressureController {
            get { return mConnectedDevices.PressureController; }
            set { mConnectedDevices.PressureController = value; }
        }

        [TypeConverter(typeof(Types.DeviceListTypeConverter))]
        [LocalCategory(typeof(Properties.Resources), "CategoryExternalDevices")]
        [LocalDisplayName(typeof(Properties.Resources), "TemperatureController")]
        [MergableProperty(true)]
        [DeviceListFilter(LibraryTag = "signal controller", SupportedVariableIdString = "{683C7933-FB4F-42ce-BC63-5DD0677F3B84}")]
        public string TemperatureController {
            get { return mConnectedDevices.TemperatureController; }
            set { mConnectedDevices.TemperatureController = value; }
        }

        [TypeConverter(typeof(Types.DeviceListTypeConverter))]
        [LocalCategory(typeof(Properties.Resources), "CategoryExternalDevices")]
        [LocalDisplayName(typeof(Properties.Resources), "AngleController")]
        [MergableProperty(true)]
        [DeviceListFilter(LibraryTag = "signal controller", SupportedVariableIdString = "{CAD8EFCC-DBF4-4d68-A12E-B288A4F301EC}")]
        public string AngleController {
            get { return mConnectedDevices.AngleController; }
            set { mConnectedDevices.AngleController = value; }
        }

        [TypeConverter(typeof(Types.DeviceListTypeConverter))]
        [LocalCategory(typeof(Properties.Resources), "CategoryExternalDevices")]
        [LocalDisplayName(typeof(Properties.Resources), "PressureMeasurer")]
        [MergableProperty(true)]
        [DeviceListFilter(LibraryTag = "measuring device", SupportedVariableIdString = "{842C84CE-F257-47f7-A342-0A9E2DE57437}")]
        public string PressureMeasurer {
            get { return mConnectedDevices.PressureMeasurer; }
            set { mConnectedDevices.PressureMeasurer = value; }
        }

        [TypeConverter(typeof(Types.DeviceListTypeConverter))]
        [LocalCategory(typeof(Properties.Resources), "CategoryExternalDevices")]
        [LocalDisplayName(typeof(Properties.Resources), "TemperatureMeasurer")]
        [MergableProperty(true)]
        [DeviceListFilter(LibraryTag = "measuring device", SupportedVariableIdString = "{683C7933-FB4F-42ce-BC63-5DD0677F3B84}")]
        public string TemperatureMeasurer {
            get { return mConnectedDevices.TemperatureMeasurer; }
            set { mConnectedDevices.TemperatureMeasurer = value; }
        }

        [TypeConverter(typeof(Types.DeviceListTypeConverter))]
        [LocalCategory(typeof(Properties.Resources), "CategoryExternalDevices")]
        [LocalDisplayName(typeof(Properties.Resources), "AngleMeasurer")]
        [MergableProperty(true)]
        [DeviceListFilter(LibraryTag = "measuring device", SupportedVariableIdString = "{CAD8EFCC-DBF4-4d68-A12E-B288A4F301EC}")]
        public string AngleMeasurer {
            get { return mConnectedDevices.AngleMeasurer; }
            set { mConnectedDevices.AngleMeasurer = value; }
        }

        /// <summary>
        /// Filled from Memory.ModuleInfo by ReadDeviceInfo, ReadFullModuleMemory and the "update
        /// data" job. Its UpdateData event in turn queues that job.
        /// </summary>
        public Classes.DeviceInfoBlock DevInfo { get; private set; }


        private bool mIsModuleConnected;
        public bool IsModuleConnected {
            get { return mIsModuleConnected; }
            set { mIsModuleConnected = value; }
        }
        /// <summary>
        /// Stored as given with no range check, and persisted under "gainT".
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "GainT")]
        public byte GainT {
            get { return mGainT; }
            set { mGainT = value; }
        }

        [LocalDisplayName(typeof(Properties.Resources), "Average")]
        public int Average {
            get { return mAverage; }
            set {
                // Values outside 7..49 are silently ignored: 6 leaves the old value, 7 is stored.
                if (value > 6 && value < 50) {
                    mAverage = value;
                }
            }
        }
        [LocalDisplayName(typeof(Properties.Resources), "Damping")]
        public int Damping {
            get { return mDamping; }
            set {
                // Only 1..9 is accepted, and an unchanged value skips the copy into Vars.Pmeas.
                if (value > 0 && value < 10 && value != mDamping) {
                    mDamping = value;
                    Vars.Pmeas.Damping = mDamping;
                }
            }
        }
        /// <summary>
        /// Переменные, выводимые на графики
        /// </summary>
        public List<object> GraphicsVars { get; private set; }

        /// <summary>
        /// This is the configured type saved in the archive. The type read from the module goes to
        /// DevInfo.ModuleType instead.
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "ModuleType")]
        [DefaultValue(Classes.ModuleType.Gage)]
        [TypeConverter(typeof(EnumTypeConverter))]
        public Classes.ModuleType ModuleType {
            get { return mModuleType; }
            set {
                mModuleType = value;
            }
        }

        [TypeConverter(typeof(EnumTypeConverter))]
        [DefaultValue(Classes.DeviceType.None)]
        [LocalDisplayName(typeof(Properties.Resources),"DeviceType")]
        public Classes.DeviceType DeviceType {
            get { return mDeviceType; }
            set {
                mDeviceType = value;
            }
        }

        private string mModuleName;
        public string ModuleName {
            // ReadFullModuleMemory sets the backing field to "unknown", and it has no setter.
            get { return mModuleName; }
        }

        /// <summary>
        /// Последний коммуникационный порт
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortName")]
        [TypeConverter(typeof(PortListTypeConverter))]
        [PortListOptions(PortListOptions.Port)]
        public string PortName {
            // The setter writes straight through to the saved Options without checking the name.
            // OpenPort later checks that the port exists.
            get { return mPortName; }
            set {
                mPortName = value;
                SavedContainer<Options>.Instance.Connection.PortName = mPortName;
            }
        }
        /// <summary>
        /// Основная переменная давления
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        [LocalDisplayName(typeof(Properties.Resources), "Pmeas")]
        public Variable Pmeas {
            get { return Vars.Pmeas; }
            set { Vars.Pmeas = value; }
        }

        /// <summary>
        /// Основная переменная угла
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        [LocalDisplayName(typeof(Properties.Resources), "Pangle")]
        public Variable Pangle {
            get { return Vars.Pangle; }
            set { Vars.Pangle = value; }
        }

        /// <summary>
        /// The DefaultValue is 2, but the constructor takes the saved address from Options. Values
        /// outside 0..15 are ignored, and accepted ones are saved and pushed to the driver at once.
        /// </summary>
        [DefaultValue(2)]
        [LocalDisplayName(typeof(Properties.Resources), "Address")]
        public int Address {
            get { return mAddress; }
            set {
                if (value >= 0 && value <= 15) {
                    mAddress = value;
                    SavedContainer<Options>.Instance.Connection.Address = value;
                    if (Driver != null) {
                        Driver.Address = value;
                    }
                }
            }
        }


        /// <summary>
        /// Основная переменная
        /// </summary>
        [TypeConverter(typeof(Types.TargetVariableSelector))]
        [LocalDisplayName(typeof(Properties.Resources), "TargetVarName")]
        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public string TargetVarName {
            // A name matching neither variable is ignored. Pmeas stays in GraphicsVars in every
            // case, while Pangle is added only while it is the target and removed again when Pmeas
            // is chosen.
            get { return Vars.Target.Name; }
            set {
                if (value == Vars.Pmeas.Name) {
                    Vars.Target = Vars.Pmeas;
                    if (GraphicsVars.Contains(Vars.Pangle)) {
                        GraphicsVars.Remove(Vars.Pangle);
                    }
                }
                if (value == Vars.Pangle.Name) {
                    Vars.Target = Vars.Pangle;
                    if (!GraphicsVars.Contains(Vars.Pangle)) {
                        GraphicsVars.Add(Vars.Pangle);
                    }
                }
            }
        }
        [LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
        [LocalDescription(typeof(Properties.Resources), "DescDescriptionFormat")]
        public string DescriptionFormat {
            // A new format is validated by rendering it through GetDescription. If that throws,
            // for example on "{5}" when only four arguments exist, the old format is restored and
            // the error is shown. Otherwise the rendered sample is shown and the format is saved
            // to Options.
            get { return mDescriptionFormat; }
            set {
                string oldValue = mDescriptionFormat;
                try {
                    mDescriptionFormat = value;
                    string s = GetDescription();
                    MessageBox.Show(mHostWindow.Win, s, "Принят новый формат описания", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
                } catch (Exception ex) {
                    mDescriptionFormat = oldValue;
                    MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "PossiblePgains")]
        public string PossiblePgains {
            get { return mPossiblePgains; }
            set {
                // Splits on any of the listed separators into at most eight pieces, dropping empty
                // ones, then rejoins them with single spaces, so "4,5;;6" becomes "4 5 6". Tokens
                // are not parsed as numbers. Input with no tokens restores "4 5 6 7".
                string[] s = value.Split(new char[] { ',', '.', ' ', ';', '-', '+', '|', '*', '/' }, 8, StringSplitOptions.RemoveEmptyEntries);
                if (s.Length == 0) {
                    mPossiblePgains = "4 5 6 7";
                } else {
                    mPossiblePgains = String.Join(" ", s);
                }

            }
        }
        public bool CalibrationMode {
            get { return mCalibrationMode; }
            set { mCalibrationMode = value; }
        }

        [LocalDisplayName(typeof(Properties.Resources), "CalibrationMode")]
        public BooleanType CalMode2 {
            // Exposes mCalibrationMode as a Yes/No value for the property grid. Any BooleanType
            // other than Yes or No leaves the flag unchanged.
            get {
                if (mCalibrationMode) {
                    return BooleanType.Yes;
                } else {
                    return BooleanType.No;
                }
            }
            set {
                if (value == BooleanType.Yes) {
                    mCalibrationMode = true;
                }
                if (value == BooleanType.No) {
                    mCalibrationMode = false;
                }
            }
        }

        public string ValidSerialKey {
            get { return mValidSerialKey; }
        }

        public Driver.Driver518 Driver { get; private set; }

        /// <summary>
        /// Reads block 7 module info, block 6 range list, blocks 0..4 in full and block 5 custom
        /// info, pausing 200 ms after each read. The chain stops at the first failure. On success
        /// the module data, including all five pressure gains and the temperature gain, is copied
        /// into DevInfo. Exceptions are logged, and the return value reflects the last read
        /// attempted.
        /// </summary>
        public bool ReadFullModuleMemory() {
            ExchangeResult ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            mModuleName = "unknown";
            try {
                int steps = 8;
                int stepCount = 0;
                string resultString = "";
                resultString = string.Format("{0}: Чтение информации о модуле", mInstanceName);
                Statuses.Instance.Show(stepCount++, steps, resultString, mStatusId);
                ret = MemoryRead(Memory.ModuleInfo, 7, 0, Classes.ModuleInfo.Size);
                Sleep(200);
                if ((bool)ret) {
                    resultString = string.Format("{0}: Список поддиапазонов", mInstanceName);
                    Statuses.Instance.Show(stepCount++, steps, resultString, mStatusId);
                    ret = MemoryRead(Memory.RangesList, 6, 0, Classes.RangesList.Size);
                    Sleep(200);

                }
                if ((bool)ret) {
                    resultString = string.Format("{0}: Поддиапазон 0", mInstanceName);
                    Statuses.Instance.Show(stepCount++, steps, resultString, mStatusId);
                    ret = MemoryRead(Memory.Range0, 0, 0, Classes.Range.Size);
                    Sleep(200);

                }
                if ((bool)ret) {
                    resultString = string.Format("{0}: Поддиапазон 1", mInstanceName);
                    Statuses.Instance.Show(stepCount++, steps, resultString, mStatusId);
                    ret = MemoryRead(Memory.Range1, 1, 0, Classes.Range.Size);
                    Sleep(200);
                }
                if ((bool)ret) {
                    resultString = string.Format("{0}: Поддиапазон 2", mInstanceName);
                    Statuses.Instance.Show(stepCount++, steps, resultString, mStatusId);
                    ret = MemoryRead(Memory.Range2, 2, 0, Classes.Range.Size);
                    Sleep(200);
                }
                if ((bool)ret) {
                    resultString = string.Format("{0}: Поддиапазон 3", mInstanceName);
                    Statuses.Instance.Show(stepCount++, steps, resultString, mStatusId);
                    ret = MemoryRead(Memory.Range3, 3, 0, Classes.Range.Size);
                    Sleep(200);
                }
                if ((bool)ret) {
                    resultString = string.Format("{0}: Поддиапазон 4", mInstanceName);
                    Statuses.Instance.Show(stepCount++, steps, resultString, mStatusId);
                    ret = MemoryRead(Memory.Range4, 4, 0, Classes.Range.Size);
                    Sleep(200);
                }
                if ((bool)ret) {
                    resultString = string.Format("{0}: Дополнительная информация", mInstanceName);
                    Statuses.Instance.Show(stepCount++, steps, resultString, mStatusId);
                    ret = MemoryRead(Memory.CustomInfo, 5, 0, Classes.CustomModuleInfo.Size);
                    Sleep(200);
                }
                if ((bool)ret) {
                    DevInfo.CalibrationDate = Memory.ModuleInfo.CalibrationDateTime;
                    DevInfo.Error = Memory.ModuleInfo.Error;
                    DevInfo.GainsP = new int[] { Memory.Range0.PChannelGain,
                                                          Memory.Range1.PChannelGain,
                                                          Memory.Range2.PChannelGain,
                                                          Memory.Range3.PChannelGain,
                                                          Memory.Range4.PChannelGain };
                    DevInfo.GainT = Memory.ModuleInfo.TChannelGain;
                    DevInfo.ModuleLRV = Memory.ModuleInfo.ModuleLRV;
                    DevInfo.ModuleURV = Memory.ModuleInfo.ModuleURV;
                    DevInfo.ModuleMaxPressure = Memory.ModuleInfo.MaxPressure;
                    DevInfo.ModuleName = Memory.ModuleInfo.Name;
                    DevInfo.ModuleType = (Classes.ModuleType)(byte)Memory.ModuleInfo.ModuleType;
                    DevInfo.OverloadDate = Memory.ModuleInfo.OverloadDateTime;
                    DevInfo.OverloadsCount = Memory.ModuleInfo.OverloadCount;
                    DevInfo.RangesCount = Memory.ModuleInfo.RangesCount;
                    DevInfo.SerialNumber = Memory.ModuleInfo.SerialNumber;
                    DevInfo.DeviceType = mDeviceType;
                    Statuses.Instance.Show(stepCount++, steps, String.Format("{0}: Считывание коэффициентов модуля - Ok", mInstanceName),
                                                                  mStatusId);
                } else {
                    // resultString still holds the label of the last step attempted, so the error
                    // message names the block that failed.
                    Statuses.Instance.SetProgress(0, mStatusId);
                    Statuses.Instance.SetMessage(String.Format("{0}: Считывание коэффициентов модуля {1} - Error", mInstanceName, resultString), mStatusId);
                }
            } catch (Exception ex) {
                EventLogger.Instance.Log(ex);
            }
            return (bool)ret;
        }

        public bool AutoSearchAddress {
            get { return mAutoSearchAddress; }
            set { mAutoSearchAddress = value; }
        }

        public Guid StatusId {
            get { return mStatusId; }
        }

        /// <summary>
        /// Builds a multi-line text purely from the Memory buffers and the hashes. Subranges are
        /// listed up to RangesCount, each rounded to five decimals: two ranges give "0...100
        /// (0...10, 0...100)". The overload date line appears only when the overload count is
        /// non-zero.
        /// </summary>
        public string GetShortDescription() {
            string value = string.Empty;
            value = string.Format("№ {0}\n", Memory.ModuleInfo.SerialNumber);
            DateTime d = Memory.ModuleInfo.CalibrationDateTime;
            value += string.Format("Дата калибровки {0:yyyy.MM.dd HH:mm:ss}\n", d);
            value += string.Format("Название: {0} ", Memory.ModuleInfo.Name);
            value += String.Concat(", ", GlobalEnumConverter.Conv(typeof(Classes.ModuleType)).ConvertToString((Classes.ModuleType)(byte)Memory.ModuleInfo.ModuleType));
            value += String.Concat(", ", GlobalEnumConverter.Conv(typeof(Classes.DeviceType)).ConvertToString((Classes.DeviceType)(byte)Memory.ModuleInfo.DeviceType));
            StringBuilder rangeString = new StringBuilder();
            int round = 5;
            rangeString.AppendFormat("{0}...{1}", Math.Round(Memory.ModuleInfo.ModuleLRV, round), Math.Round(Memory.ModuleInfo.ModuleURV, round));
            if (Memory.ModuleInfo.RangesCount > 0) {
                rangeString.AppendFormat(" ({0}...{1}", Math.Round(Memory.Range0.LRV, round), Math.Round(Memory.Range0.URV, round));
            }
            if (Memory.ModuleInfo.RangesCount > 1) {
                rangeString.AppendFormat(", {0}...{1}", Math.Round(Memory.Range1.LRV, round), Math.Round(Memory.Range1.URV, round));
            }
            if (Memory.ModuleInfo.RangesCount > 2) {
                rangeString.AppendFormat(", {0}...{1}", Math.Round(Memory.Range2.LRV, round), Math.Round(Memory.Range2.URV, round));
            }
            if (Memory.ModuleInfo.RangesCount > 3) {
                rangeString.AppendFormat(", {0}...{1}", Math.Round(Memory.Range3.LRV, round), Math.Round(Memory.Range3.URV, round));
            }
            if (Memory.ModuleInfo.RangesCount > 4) {
                rangeString.AppendFormat(", {0}...{1}", Math.Round(Memory.Range4.LRV, round), Math.Round(Memory.Range4.URV, round));
            }
            rangeString.Append(")");
            value += "\nПоддиапазоны: " + rangeString.ToString() + "\n";
            value += string.Format("Погрешность: {0:F3}\n", Memory.ModuleInfo.Error);
            // Both hashes are computed from DevInfo, not from Memory, so they match only after
            // DevInfo has been filled from the same read.
            string hashStr = GetHashOld() + " (старый)\n" + GetHash() + " (новый)";
            value += string.Format("Код доступа: {0}\n", hashStr);
            if (Memory.ModuleInfo.OverloadCount == 0) {
                value += "Перегрузки не зафиксированы\n";
            } else {
                value += string.Format("Количество перегрузок: {0}", Memory.ModuleInfo.OverloadCount) + "\n";
            }
            if (Memory.ModuleInfo.OverloadCount > 0) {
                value += string.Format("Последняя перегрузка: {0:d MMMM yyyy г. в HH:mm:ss}", Memory.ModuleInfo.OverloadDateTime);
            }
            return value;
        }

        public Code518 ModuleCode {
            get { return mModuleCode; }
            set { mModuleCode = value; }
        }

        /// <summary>
        /// Without a module code, this returns the first RangesCount memory ranges, at most five,
        /// each flagged absolute when the module type byte is Absolute. With a code, it returns
        /// every subrange of every code range, flattened in order. SelectPressureRangeVirtual takes
        /// indexes into this array.
        /// </summary>
        public Subrange518[] Subranges {
            get {
                List<Subrange518> ret = new List<Subrange518>();
                if (mModuleCode == null) {
                    if (Memory.ModuleInfo.RangesCount > 0) {
                        ret.Add(new Subrange518(Memory.Range0.LRV, Memory.Range0.URV, (Classes.ModuleType)Memory.ModuleInfo.ModuleType == Classes.ModuleType.Absolute));
                        if (Memory.ModuleInfo.RangesCount > 1) {
                            ret.Add(new Subrange518(Memory.Range1.LRV, Memory.Range1.URV, (Classes.ModuleType)Memory.ModuleInfo.ModuleType == Classes.ModuleType.Absolute));
                            if (Memory.ModuleInfo.RangesCount > 2) {
                                ret.Add(new Subrange518(Memory.Range2.LRV, Memory.Range2.URV, (Classes.ModuleType)Memory.ModuleInfo.ModuleType == Classes.ModuleType.Absolute));
                                if (Memory.ModuleInfo.RangesCount > 3) {
                                    ret.Add(new Subrange518(Memory.Range3.LRV, Memory.Range3.URV, (Classes.ModuleType)Memory.ModuleInfo.ModuleType == Classes.ModuleType.Absolute));
                                    if (Memory.ModuleInfo.RangesCount > 4) {
                                        ret.Add(new Subrange518(Memory.Range4.LRV, Memory.Range4.URV, (Classes.ModuleType)Memory.ModuleInfo.ModuleType == Classes.ModuleType.Absolute));
                                    }
                                }
                            }
                        }
                    }
                } else {
                    foreach (Range518 range in mModuleCode.Ranges) {
                        foreach (Subrange518 subrange in range.Subranges) {
                            ret.Add(subrange);
                        }
                    }
                }
                return ret.ToArray();
            }
        }

        /// <summary>
        /// Without a module code, the index is a memory range index. With one, the subrange's high
        /// and low pressures are looked up among the five memory ranges to find the physical index.
        /// A negative index from that search reaches SelectPressureRange, which accepts only 0..4
        /// and so returns false.
        /// </summary>
        public bool SelectPressureRangeVirtual(int index) {
            bool ret = false;
            if (mModuleCode == null) {
                ret = SelectPressureRange(index);
            } else {
                Subrange518 subrange = Subranges[index];
                double lrv, urv;
                int eepromSubrangeIndex = Ranges518.FindRangeFromEeprom(subrange.PressureHigh, subrange.PressureLow, 0,
                                                                        Memory.Range0, Memory.Range1, Memory.Range2,
                                                                        Memory.Range3, Memory.Range4, Memory.ModuleInfo,
                                                                        out urv, out lrv
                    );
                ret = SelectPressureRange(eepromSubrangeIndex);
            }
            return ret;
        }
        /// <summary>
        /// Only the pressure variable is checked, and other variables give false. The first "range"
        /// element of the load series lists child ranges with invariant-culture urv and lrv
        /// attributes. A point counts as applied when a child of the range with exactly equal
        /// bounds holds exactly that value.
        /// </summary>
        public bool IsPointApplied(Variable var, double upperRange, double lowRange, double point) {
            bool result = false;
            if (var.VarId == Vars.Pmeas.VarId) {
                System.Xml.XmlNode nodeRange = Vars.Pmeas.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
                for (int i = 0; i < nodeRange.ChildNodes.Count; ++i) {
                    System.Xml.XmlNode range = nodeRange.ChildNodes[i];
                    double rangeUpper = Convert.ToDouble(range.Attributes["urv"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    double rangeLower = Convert.ToDouble(range.Attributes["lrv"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    if (upperRange == rangeUpper && lowRange == rangeLower) {
                        foreach (System.Xml.XmlNode p in range.ChildNodes) {
                            double value = Convert.ToDouble(p.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            if (value == point) {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one reading into the rowset XML, creating "rowset", "columns" and hidden "id" and
        /// "date" columns if they are missing. The values are read in order. A string names the
        /// column for the next SubValue. A Variable is read from the device, and all its subvalues
        /// become row attributes. A SubValue has its parent read when needed and is stored under
        /// the pending name or its own name.
        /// </summary>
        public void ReadValues(bool newRow, int cycleCount, params object[] values) {
            System.Xml.XmlDocument doc = CalibrationData.DeviceRowsetBlock.XmlData.OwnerDocument;
            System.Xml.XmlNode root = CalibrationData.DeviceRowsetBlock.XmlData;

            System.Xml.XmlNode columns = root["columns"];
            System.Xml.XmlNode rowset = root["rowset"];
            if (rowset == null) {
                rowset = root.AppendChild(doc.CreateElement("rowset"));
            }
			if (columns == null) {
				columns = root.AppendChild(doc.CreateElement("columns"));
			}

			if (columns["id"] == null) {
				var columnId = columns.AppendChild(doc.CreateElement("id"));
				columnId.Attributes.Append(doc.CreateAttribute("visible")).Value = Convert.ToString(false, CultureInfo.InvariantCulture);
			}

			if (columns["date"] == null) {
				var columnDate = columns.AppendChild(doc.CreateElement("date"));
				columnDate.Attributes.Append(doc.CreateAttribute("visible")).Value = Convert.ToString(false, CultureInfo.InvariantCulture);
			}

            // Without newRow, the last existing row is updated in place. Only an empty rowset
            // forces a new row.
            System.Xml.XmlNode row = rowset.LastChild;
            if (newRow || row == null) {
                row = doc.CreateElement("row");
                newRow = true;
            }
            if (row.Attributes["id"] == null) {
                row.Attributes.Append(doc.CreateAttribute("id"));
            }
            if (newRow) {
                // New rows get a fresh GUID. A reused row keeps its id, but its date is refreshed
                // below.
                row.Attributes["id"].Value = Convert.ToString(Guid.NewGuid(), System.Globalization.CultureInfo.InvariantCulture);
            }
            if (row.Attributes["date"] == null) {
                row.Attributes.Append(doc.CreateAttribute("date"));
            }
            row.Attributes["date"].Value = string.Format("{0:yyyy.MM.dd HH:mm:ss}", DateTime.Now);
            string mem = null;
            Variable currentReading = null;
            SubValue currentValue = null;
            foreach (object val in values) {
                if (val is string) {
                    mem = Convert.ToString(val);
                }
                if (val is Variable) {
                    currentReading = val as Variable;
                    // Columns created from a Variable are visible unless the subvalue's "virtual"
                    // parameter converts to true.
                    ReadValue(currentReading, cycleCount);
                    foreach (SubValue sv in currentReading.SubValues.Values) {
                        if (columns[sv.Name] == null) {
                            System.Xml.XmlNode column = columns.AppendChild(doc.CreateElement(sv.Name));
                            column.InnerText = sv.Name;
                            bool isVirtual = false;
                            if (sv.Parameters.ContainsKey("virtual")) {
                                isVirtual = Convert.ToBoolean(sv.Parameters["virtual"]);
                            }
                           
                            column.Attributes.Append(doc.CreateAttribute("visible")).Value = Convert.ToString(!isVirtual, System.Globalization.CultureInfo.InvariantCulture);
                        }
                        if (row.Attributes[sv.Name] == null) {
                            row.Attributes.Append(row.OwnerDocument.CreateAttribute(sv.Name));
                        }
                        row.Attributes[sv.Name].Value = Convert.ToString(sv.Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    // Reading a Variable discards a pending column name, so a string placed
                    // directly before a Variable has no effect.
                    mem = null;
                }
                if (val is SubValue) {
                    currentValue = val as SubValue;
                    // Avoids a second device read when subvalues of the variable just read follow
                    // it. For (Pmeas, Pmeas's "Value" subvalue), the device is read once.
                    if (currentReading != currentValue.Parent) {
                        currentReading = currentValue.Parent;
                        ReadValue(currentReading, cycleCount);
                    }
                    string colName;
                    if (mem != null) {
                        colName = mem;
                    } else {
                        colName = currentValue.Name;
                    }
                    if (columns[colName] == null) {
                        // Columns added on this path get no "visible" attribute, unlike those
                        // added for a whole Variable.
                        columns.AppendChild(doc.CreateElement(colName)).InnerText = colName;
                    }
                    if (row.Attributes[colName] == null) {
                        row.Attributes.Append(row.OwnerDocument.CreateAttribute(colName));
                    }
                    row.Attributes[colName].Value = Convert.ToString(currentValue.Value, System.Globalization.CultureInfo.InvariantCulture);
                    mem = null;
                }
            }
            if (newRow) {
                // The new row is attached only after all its attributes are filled.
                rowset.AppendChild(row);
            }

            if (mDataDisplayControl != null) {
                (mDataDisplayControl as ServiceApplication.Devices.m518module.ExternalControls.Calibration.DataDisplayControl).UpdateRows();
            }
        }

        /// <summary>
        /// Finds the position of the range with exactly these bounds among the load-series ranges
        /// and uses that position as the module range index. If the second listed range is 0...250,
        /// the index is 1. No match gives -1 and false. The units appear only in the status text.
        /// On success the requested bounds are written to the URV and LRV subvalues.
        /// </summary>
        public bool SelectPressureRange(double lowRangeValue, double upperRangeValue, HartUnits units) {
            int rangeIndex = -1;
            Statuses.Instance.SetMessage(String.Format("{0}: Выбор диапазона {1}...{2} {3}", mInstanceName, lowRangeValue, upperRangeValue, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units)), mStatusId);
            
            System.Xml.XmlNode nodeRange = Vars.Pmeas.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
            for (int i = 0; i < nodeRange.ChildNodes.Count; ++i) {
                System.Xml.XmlNode range = nodeRange.ChildNodes[i];
                double urv = Convert.ToDouble(range.Attributes["urv"].Value, System.Globalization.CultureInfo.InvariantCulture);
                double lrv = Convert.ToDouble(range.Attributes["lrv"].Value, System.Globalization.CultureInfo.InvariantCulture);
                if (urv == upperRangeValue && lrv == lowRangeValue) {
                    rangeIndex = i;
                    break;
                }
            }
            bool ret = SelectPressureRange(rangeIndex);
            if (ret) {
                Vars.Pmeas.SubValues["URV"].Value = upperRangeValue;
                Vars.Pmeas.SubValues["LRV"].Value = lowRangeValue;
            }
            return ret;
        }
        /// <summary>
        /// Asks the module for its active range with the 255 request and sends a set command only
        /// when the index differs. Both success paths record the index in mLastRangeIndex. An index
        /// outside 0..4 or no answer gives false.
        /// </summary>
        public bool SelectPressureRange(int index) {
            bool ret = false;
            if (index >= 0 && index <= 4) {
                Driver.Driver518AnswerGetRangeInfo infoData = Driver.Exchange(new Driver.Driver518RequestGetRangeInfo(255)) as Driver.Driver518AnswerGetRangeInfo;
                if ((bool)infoData) {
                    if (index != infoData.RangeIndex) {
                        Driver.Driver518AnswerSetRangeIndex answer = Driver.Exchange(new Driver.Driver518RequestSetRangeIndex(index)) as Driver.Driver518AnswerSetRangeIndex;
                        if ((bool)answer) {
                            mLastRangeIndex = index;
                            ret = true;
                        }
                    } else {
                        mLastRangeIndex = index;
                        ret = true;
                    }
                }
            }
            return ret;
        }

        #endregion
        #region Методы IDeviceVariabled
        /// <summary>
        /// Диспоузер, просит освободить все ресурсы занятые экземпляром.
        /// </summary>
        public override void Dispose() {
            // Closes the port after the base cleanup, saves the shared Options so port, address
            // and format changes persist, and removes this instance's status line.
            base.Dispose();
            Disconnect();
            SavedContainer<Options>.Save();
            Statuses.Instance.Remove(mStatusId);
        }

        /// <summary>
        /// A request made while the worker is busy is discarded, not queued.
        /// </summary>
        private void StartWork(string value) {
            if (!mWorker.IsBusy) {
                mWorker.RunWorkerAsync(value);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread. The command string chooses the job, and the string stored
        /// in e.Result tells mWorkCompleted what to show. Several commands do no device work here
        /// and only echo their name back so that the completion handler displays existing data.
        /// </summary>
        private void mWorkerFunction(object sender, System.ComponentModel.DoWorkEventArgs e) {
            string valueName = Convert.ToString(e.Argument);
            string result = string.Empty;
            #region  чтение серийного номера
            // Performs a full Connect, including the access check, and yields "read serial number
            // <sn>" only when connected. The finally block closes the port even if it was open
            // before the job began.
            if (valueName == "read serial number") {
                bool isConnected = false;
                try {
                    isConnected = (bool)Connect();
                    Statuses.Instance.SetProgress(50, mStatusId);
                    Statuses.Instance.SetMessage(string.Format("{0}: Считывание серийного номера...", mInstanceName), mStatusId);
                    Sleep(100);
                    if (isConnected) {
                        result = string.Format("{0} {1}", valueName, Memory.ModuleInfo.SerialNumber);
                    }
                    Statuses.Instance.SetProgress(100, mStatusId);
                    Statuses.Instance.SetMessage(string.Format("{0}: Считывание серийного номера завершено", mInstanceName), mStatusId);
                } catch (Exception ex) {
                    EventLogger.Instance.Log(ex);
                } finally {
                    Disconnect();
                }
            }
            if (valueName == "read data") {
                result = valueName;
            }
            if (valueName == "write data") {
                result = valueName;
            }
            if (valueName == "calc coeffs") {
                result = valueName;
            }
            if (valueName == "calc nonlinearity") {
                result = valueName;
            }
            #endregion
            if (valueName == "multi zero") {
                Guid statusid = Guid.NewGuid();
                // Reads one 16-byte chunk starting at offset 54 of block 7 and then takes
                // ModuleInfo.CurrentRange as the range to return to. If that read fails, no
                // zeroing happens, though the result string is still set.
                if ((bool)MemoryRead(Memory.ModuleInfo, 7, 54, 1)) {
                    int uRangeindex = Memory.ModuleInfo.CurrentRange;
                    System.Xml.XmlNode nodeRange = Vars.Pmeas.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
                    int count = nodeRange.ChildNodes.Count;
                    Statuses.Instance.Show(0, count + 3, "Обнуление...", statusid);
                    // Walks as many range indexes as the load series lists. Each index is selected
                    // and given a one-second wait, then receives five pressure reads and a zero
                    // offset of mZeroRefValue. Indexes above 4 are refused by SelectPressureRange,
                    // and the loop continues past them.
                    for (int i = 0; i < count; ++i) {
                        Statuses.Instance.Show(1 + i, count, string.Format("Установка диапазона {0}...", i), statusid);
                        SelectPressureRange(i);
                        Sleep(1000);
                        Statuses.Instance.Show(1 + i, count, string.Format("Установка диапазона {0}...", i), statusid);
                        for (int z = 0; z < 5; ++z) {
                            // Only the last successful reading of the five remains in the "Value"
                            // subvalue.
                            Driver.Driver518AnswerGetPressure data = Driver.Exchange(new Driver.Driver518RequestGetPressure()) as Driver.Driver518AnswerGetPressure;
                            if ((bool)data) {
                                Vars.Pmeas.SubValues["Value"].Value = data.Value;
                            }
                        }
                        Statuses.Instance.Show(0, count + 3, "Обнуление...", statusid);
                        SetZero(mZeroRefValue);
                        Sleep(100);
                    }
                    Statuses.Instance.Show(2 + count, count + 3, "Возврат на прежний диапазон...", statusid);
                    SelectPressureRange(uRangeindex);
                    Statuses.Instance.Show(2, 2, "Обнуление завершено", statusid);
                    Sleep(1000);
                    Statuses.Instance.Remove(statusid);
                }
                result = valueName;
            }
            if (valueName == "update data") {
                // Connects only when the port was closed, and closes it afterwards only in that
                // case and only if the connect succeeded, because a failed Connect has already
                // closed the port itself. The DevInfo copy repeats what ReadFullModuleMemory does
                // on success.
                bool connected = IsConnected;
                bool result0 = true;
                try {
                    if (!connected) {
                        result0 = (bool)Connect();
                    }
                    if (result0) {
                        ReadFullModuleMemory();
                        DevInfo.CalibrationDate = Memory.ModuleInfo.CalibrationDateTime;
                        DevInfo.Error = Memory.ModuleInfo.Error;
                        DevInfo.GainsP = new int[] { Memory.Range0.PChannelGain,
                                                          Memory.Range1.PChannelGain,
                                                          Memory.Range2.PChannelGain,
                                                          Memory.Range3.PChannelGain,
                                                          Memory.Range4.PChannelGain };
                        DevInfo.GainT = Memory.ModuleInfo.TChannelGain;
                        DevInfo.ModuleLRV = Memory.ModuleInfo.ModuleLRV;
                        DevInfo.ModuleURV = Memory.ModuleInfo.ModuleURV;
                        DevInfo.ModuleMaxPressure = Memory.ModuleInfo.MaxPressure;
                        DevInfo.ModuleName = Memory.ModuleInfo.Name;
                        DevInfo.ModuleType = (Classes.ModuleType)(byte)Memory.ModuleInfo.ModuleType;
                        DevInfo.OverloadDate = Memory.ModuleInfo.OverloadDateTime;
                        DevInfo.OverloadsCount = Memory.ModuleInfo.OverloadCount;
                        DevInfo.RangesCount = Memory.ModuleInfo.RangesCount;
                        DevInfo.SerialNumber = Memory.ModuleInfo.SerialNumber;
                        DevInfo.DeviceType = mDeviceType;
                    }
                } catch (Exception ex) {
                    EventLogger.Instance.Log(ex);
                } finally {
                    if (result0 && !connected) {
                        Disconnect();
                    }
                }
            }
            if (valueName == "calc graphics by data and coefficients") {
                result = valueName;
            }
            e.Result = result;
        }

        private void mWorkCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            // BackgroundWorker raises this on the synchronization context that started the job,
            // which is where the message boxes and viewers are opened. The dispatch is by the
            // result text from mWorkerFunction.
            string result = Convert.ToString(e.Result);
            
            #region Вывод считанного серийного номера
            if (result.StartsWith("read serial number")) {
                // Strips the command prefix. A connected read that returned an empty serial leaves
                // an empty string and so no prompt. A failed connect returns no prefix at all.
                string sn = result.Replace("read serial number ", "");
                if (!string.IsNullOrEmpty(sn)) {
                    if (MessageBox.Show(mHostWindow.Win, string.Format("Считан серийный номер {0}. Применить?", sn),
                                        "Смена серийного номера", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                        DialogResult.Yes) {
                        SerialNumber = sn;
                    }
                }
            }
            #endregion
            #region Вывод считанных данных
            if (result == "read data") {
                // The first plugin registered with custom info "htmlviewer" renders the memory
                // block XML with the data_style stylesheet. A library that is not an IHtmlViewer
                // is disposed again.
                IPluginInfo[] pi = Plugins.Instance.GetByCustomInfo("htmlviewer");
                if (pi != null && pi.Length > 0) {
                    IPluginInfo libHtmlViever = pi[0];
                    ILibraryControl control = mHostWindow.GetLibrary(libHtmlViever);
                    IHtmlViewer viewer = control as IHtmlViewer;
                    if (viewer != null) {
                        viewer.ShowXmlXsl("Считанные данные", CalibrationData.DeviceMemoryBlock.XmlData.InnerXml, Properties.Resources.data_style);
                        mHostWindow.ShowLibrary(control);
                    } else {
                        control.Dispose();
                    }
                } else {
                    MessageBox.Show(mHostWindow.Win, "Библиотека вывода html/xml не найдена");
                }
            }
            #endregion
            #region  Вывод расчитанных данных
            if (result == "calc coeffs") {
                IPluginInfo[] pi = Plugins.Instance.GetByCustomInfo("htmlviewer");
                if (pi != null && pi.Length > 0) {
                    IPluginInfo libHtmlViever = pi[0];
                    ILibraryControl control = mHostWindow.GetLibrary(libHtmlViever);
                    IHtmlViewer viewer = control as IHtmlViewer;
                    if (viewer != null) {
                        viewer.ShowXmlXsl("Расчитанные данные", CalibrationData.DeviceMemoryBlock.XmlData.InnerXml, Properties.Resources.data_style);
                        mHostWindow.ShowLibrary(control);
                    } else {
                        control.Dispose();
                    }
                } else {
                    MessageBox.Show(mHostWindow.Win, "Библиотека вывода html/xml не найдена");
                }
            }
            #endregion
            #region Вывод графиков нелинейности
            // Both nonlinearity commands open the same view over mDocNonlinearity.
            if(result == "calc nonlinearity") {
                NonlinearityView nv = new NonlinearityView(mDocNonlinearity);
                ShowNextControl(nv);
            }
            #endregion
            #region Вывод графиков нелинейности
            if (result == "calc graphics by data and coefficients") {
                NonlinearityView nv = new NonlinearityView(mDocNonlinearity);
                ShowNextControl(nv);
            }
            #endregion
        }

        /// <summary>
        /// Blocks the calling thread, including the UI thread when property setters or host calls
        /// reach device methods directly.
        /// </summary>
        public void Sleep(int ms) {
            System.Threading.Thread.Sleep(ms);
        }

        /// <summary>
        /// Загрузка данных
        /// </summary>
        private void mCalibrationData_Load(object sender, CalibrationDataBlockUpdateEventArgs e) {
            // Every element is optional, and a missing one keeps the current value. Average,
            // damping and address are assigned directly, without the setter checks or side
            // effects. GetDeviceValue reapplies damping on the next read, and OpenPort pushes
            // mAddress on the next open. The target variable goes through TargetVarName so the
            // graphics list follows it.
            System.Xml.XmlNode node = e.Node;

            if (node["measP"] != null) {
                mConnectedDevices.PressureMeasurer = node["measP"].InnerText;
            }
            if (node["measT"] != null) {
                mConnectedDevices.TemperatureMeasurer = node["measT"].InnerText;
            }
            if (node["measA"] != null) {
                mConnectedDevices.AngleMeasurer = node["measA"].InnerText;
            }
            if (node["contP"] != null) {
                mConnectedDevices.PressureController = node["contP"].InnerText;
            }
            if (node["contT"] != null) {
                mConnectedDevices.TemperatureController = node["contT"].InnerText;
            }
            if (node["contA"] != null) {
                mConnectedDevices.AngleController = node["contA"].InnerText;
            }
            if (node[Vars.Pmeas.Name] != null) {
                Vars.Pmeas.LoadFromXmlNode(node[Vars.Pmeas.Name]);
            }
            if (node[Vars.Pangle.Name] != null) {
                Vars.Pangle.LoadFromXmlNode(node[Vars.Pangle.Name]);
            }
            if (node["portname"] != null) {
                mPortName = node["portname"].InnerText;
            }
            if (node["gainP"] != null) {
                mGainP = Convert.FromBase64String(node["gainP"].InnerText);
            }
            if (node["gainT"] != null) {
                mGainT = Convert.ToByte(node["gainT"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (node["moduleType"] != null) {
                System.Xml.XmlNode n = node["moduleType"];
                // Two spellings are accepted for gage and gage-vacuum types. Text matching none of
                // the four cases leaves mModuleType unchanged.
                if (n.InnerText == "GauveVacuum" || n.InnerText == "GageVacuum") {
                    mModuleType = Classes.ModuleType.GageVacuum;
                }
                if (n.InnerText == "Gauge" || n.InnerText == "Gage") {
                    mModuleType = Classes.ModuleType.Gage;
                }
                if (n.InnerText == "Vacuum") {
                    mModuleType = Classes.ModuleType.Vacuum;
                }
                if (n.InnerText == "Absolute") {
                    mModuleType = Classes.ModuleType.Absolute;
                }
            }
            if (node["deviceType"] != null) {
                mDeviceType = (Classes.DeviceType)GlobalEnumConverter.Conv(typeof(Classes.DeviceType)).ConvertFromInvariantString(node["deviceType"].InnerText);
            }
            if (node["average"] != null) {
                mAverage = Convert.ToInt32(node["average"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (node["damping"] != null) {
                mDamping = Convert.ToInt32(node["damping"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (node["targetVar"] != null) {
                TargetVarName = node["targetVar"].InnerText;
            }
            if (node["enableSkipping"] != null) {
                SavedContainer<Options>.Instance.Calculation.EnableSkippping =
                    Convert.ToBoolean(node["enableSkipping"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (node["possiblePgains"] != null) {
                mPossiblePgains = node["possiblePgains"].InnerText;
            }
            if (node["address"] != null) {
                mAddress = Convert.ToInt32(node["address"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (node["calibrationMode"] != null) {
                mCalibrationMode = Convert.ToBoolean(node["calibrationMode"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Сохранение данных в архив
        /// </summary>
        private void mCalibrationData_Save(object sender, CalibrationDataBlockUpdateEventArgs e) {
            // Mirrors the load handler. Each element is created if absent and then overwritten, so
            // the names here must match those read back there. Booleans are written with
            // Convert.ToString as "True" or "False", which Convert.ToBoolean parses on load.
            System.Xml.XmlNode node = e.Node;
            System.Xml.XmlNode nodeMeasT = node["measT"];
            if (nodeMeasT == null) {
                nodeMeasT = node.AppendChild(node.OwnerDocument.CreateElement("measT"));
            }
            nodeMeasT.InnerText = mConnectedDevices.TemperatureMeasurer;

            System.Xml.XmlNode nodeMeasP = node["measP"];
            if (nodeMeasP == null) {
                nodeMeasP = node.AppendChild(node.OwnerDocument.CreateElement("measP"));
            }
            nodeMeasP.InnerText = mConnectedDevices.PressureMeasurer;
            System.Xml.XmlNode nodeMeasA = node["measA"];
            if (nodeMeasA == null) {
                nodeMeasA = node.AppendChild(node.OwnerDocument.CreateElement("measA"));
            }
            nodeMeasA.InnerText = mConnectedDevices.AngleMeasurer;

            System.Xml.XmlNode nodeContT = node["contT"];
            if (nodeContT == null) {
                nodeContT = node.AppendChild(node.OwnerDocument.CreateElement("contT"));
            }
            nodeContT.InnerText = mConnectedDevices.TemperatureController;
            System.Xml.XmlNode nodeContP = node["contP"];
            if (nodeContP == null) {
                nodeContP = node.AppendChild(node.OwnerDocument.CreateElement("contP"));
            }
            nodeContP.InnerText = mConnectedDevices.PressureController;
            System.Xml.XmlNode nodeContA = node["contA"];
            if (nodeContA == null) {
                nodeContA = node.AppendChild(node.OwnerDocument.CreateElement("contA"));
            }
            nodeContA.InnerText = mConnectedDevices.AngleController;
            System.Xml.XmlNode nodePmeas = node[Vars.Pmeas.Name];
            if (nodePmeas == null) {
                nodePmeas = node.AppendChild(node.OwnerDocument.CreateElement(Vars.Pmeas.Name));
            }
            Vars.Pmeas.SaveToXmlNode(nodePmeas);

            System.Xml.XmlNode nodePangle = node[Vars.Pangle.Name];
            if (nodePangle == null) {
                nodePangle = node.AppendChild(node.OwnerDocument.CreateElement(Vars.Pangle.Name));
            }
            Vars.Pangle.SaveToXmlNode(nodePangle);
            System.Xml.XmlNode nodePortName = node["portname"];
            if (nodePortName == null) {
                nodePortName = node.AppendChild(node.OwnerDocument.CreateElement("portname"));
            }
            nodePortName.InnerText = mPortName;
            System.Xml.XmlNode nodeGainP = node["gainP"];
            if (nodeGainP == null) {
                nodeGainP = node.AppendChild(node.OwnerDocument.CreateElement("gainP"));
            }
            // The gain array travels as Base64, so its length round-trips unchanged. For example,
            // five bytes of 4 load back as five bytes of 4.
            nodeGainP.InnerText = Convert.ToBase64String(mGainP);
            System.Xml.XmlNode nodeGainT = node["gainT"];
            if (nodeGainT == null) {
                nodeGainT = node.AppendChild(node.OwnerDocument.CreateElement("gainT"));
            }
            nodeGainT.InnerText = Convert.ToString(mGainT, System.Globalization.CultureInfo.InvariantCulture);
            System.Xml.XmlNode nodeModuleType = node["moduleType"];
            if (nodeModuleType == null) {
                nodeModuleType = node.AppendChild(node.OwnerDocument.CreateElement("moduleType"));
            }
            nodeModuleType.InnerText = GlobalEnumConverter.Conv(typeof(Classes.ModuleType)).ConvertToInvariantString(mModuleType);
            System.Xml.XmlNode nodeDeviceType = node["deviceType"];
            if (nodeDeviceType == null) {
                nodeDeviceType = node.AppendChild(node.OwnerDocument.CreateElement("deviceType"));
            }
            nodeDeviceType.InnerText = GlobalEnumConverter.Conv(typeof(Classes.DeviceType)).ConvertToInvariantString(mDeviceType);
            
            System.Xml.XmlNode nodeAverage = node["average"];
            if (nodeAverage == null) {
                nodeAverage = node.AppendChild(node.OwnerDocument.CreateElement("average"));
            }
            nodeAverage.InnerText = Convert.ToString(mAverage, System.Globalization.CultureInfo.InvariantCulture);
            System.Xml.XmlNode nodeDamping = node["damping"];
            if (nodeDamping == null) {
                nodeDamping = node.AppendChild(node.OwnerDocument.CreateElement("damping"));
            }
            nodeDamping.InnerText = Convert.ToString(mDamping, System.Globalization.CultureInfo.InvariantCulture);

            System.Xml.XmlNode nodeVar = node["targetVar"];
            if (nodeVar == null) {
                nodeVar = node.AppendChild(node.OwnerDocument.CreateElement("targetVar"));
            }
            nodeVar.InnerText = Convert.ToString(Vars.Target.Name);
            System.Xml.XmlNode nodeEnableSkipping = node["enableSkipping"];
            if (nodeEnableSkipping == null) {
                nodeEnableSkipping = node.AppendChild(node.OwnerDocument.CreateElement("enableSkipping"));
            }
            // This is a global Options value, so loading an archive also changes the calculation
            // option for every instance that reads it.
            nodeEnableSkipping.InnerText = Convert.ToString(SavedContainer<Options>.Instance.Calculation.EnableSkippping);

            System.Xml.XmlNode nodePossiblePgains = node["possiblePgains"];
            if (nodePossiblePgains == null) {
                nodePossiblePgains = node.AppendChild(node.OwnerDocument.CreateElement("possiblePgains"));
            }
            nodePossiblePgains.InnerText = mPossiblePgains;
            System.Xml.XmlNode nodeAddress = node["address"];
            if (nodeAddress == null) {
                nodeAddress = node.AppendChild(node.OwnerDocument.CreateElement("address"));
            }
            nodeAddress.InnerText = Convert.ToString(mAddress, System.Globalization.CultureInfo.InvariantCulture);
            System.Xml.XmlNode nodeCalibrationMode = node["calibrationMode"];
            if (nodeCalibrationMode == null) {
                nodeCalibrationMode = node.AppendChild(node.OwnerDocument.CreateElement("calibrationMode"));
            }
            nodeCalibrationMode.InnerText = Convert.ToString(mCalibrationMode);
        }


        public static byte HartUnitsTo518(HartUnits units) {
            // Maps HART units to module unit codes 0..9, with 7 unused in this direction. Any
            // unlisted unit becomes 0, the millibar code. The separate InternalUnitsToHart and
            // HartUnitsToInternal pair numbers millibars as 1, so codes from the two pairs are not
            // interchangeable.
            byte ret = 0;
            switch (units) {
                case HartUnits.millibars:
                    ret = 0;
                    break;
                case HartUnits.pascals:
                    ret = 1;
                    break;
                case HartUnits.millimeters_of_water_per_4_degress_C:
                    ret = 2;
                    break;
                case HartUnits.torr:
                    ret = 3;
                    break;
                case HartUnits.millimeters_of_mercury_per_0_degress_C:
                    ret = 4;
                    break;
                case HartUnits.inches_of_water_per_68_degress_F:
                    ret = 5;
                    break;
                case HartUnits.kilopascals:
                    ret = 6;
                    break;
                case HartUnits.kilograms_per_square_centimeter:
                    ret = 8;
                    break;
                case HartUnits.inches_of_water_per_4_degress_C:
                    ret = 9;
                    break;

            }
            return ret;
        }

        public static HartUnits Units518ToHart(int units) {
            // The inverse mapping used by SetRange with ModuleInfo.ModuleUnits. Codes 5 and 7 both
            // give inches of water at 68 °F, and any code outside 0..9 gives millibars. For
            // example, kilopascals map to 6 and back to kilopascals.
            HartUnits ret = HartUnits.millibars;
            switch (units) {
                case 0:
                    ret = HartUnits.millibars;
                    break;
                case 1:
                    ret = HartUnits.pascals;
                    break;
                case 2:
                    ret = HartUnits.millimeters_of_water_per_4_degress_C;
                    break;
                case 3:
                    ret = HartUnits.torr;
                    break;
                case 4:
                    ret = HartUnits.millimeters_of_mercury_per_0_degress_C;
                    break;
                case 5:
                    ret = HartUnits.inches_of_water_per_68_degress_F;
                    break;
                case 6:
                    ret = HartUnits.kilopascals;
                    break;
                case 7:
                    ret = HartUnits.inches_of_water_per_68_degress_F;
                    break;
                case 8:
                    ret = HartUnits.kilograms_per_square_centimeter;
                    break;
                case 9:
                    ret = HartUnits.inches_of_water_per_4_degress_C;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Конвертация из внутренних единиц модуля в Hart единицы.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static LoadPoint InternalUnitsToHart(double value, byte unit) {
            // Only attaches a unit to the value and never converts it. Codes 7 and 9 both give
            // inches of water at 4 °C. An unknown code discards the value and returns zero
            // millibars, so (5.0, 8) gives 5 kPa while (5.0, 0) gives 0 mbar.
            LoadPoint ret = null;
            switch (unit) {
                case 1:
                    ret = new LoadPoint(value, HartUnits.millibars);
                    break;
                case 2:
                    ret = new LoadPoint(value, HartUnits.pascals);
                    break;
                case 3:
                    ret = new LoadPoint(value, HartUnits.millimeters_of_water_per_4_degress_C);
                    break;
                case 4:
                    ret = new LoadPoint(value, HartUnits.torr);
                    break;
                case 5:
                    ret = new LoadPoint(value, HartUnits.millimeters_of_mercury_per_0_degress_C);
                    break;
                case 6:
                    ret = new LoadPoint(value, HartUnits.kilograms_per_square_centimeter);
                    break;
                case 7:
                    ret = new LoadPoint(value, HartUnits.inches_of_water_per_4_degress_C);
                    break;
                case 8:
                    ret = new LoadPoint(value, HartUnits.kilopascals);
                    break;
                case 9:
                    ret = new LoadPoint(value, HartUnits.inches_of_water_per_4_degress_C);
                    break;
                default:
                    ret = new LoadPoint(0, HartUnits.millibars);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// переводит значения из Hart единиц во внутренние единицы модуля
        /// </summary>
        /// <param name="valueUnit"></param>
        /// <param name="value"></param>
        /// <param name="unit"></param>
        public static void HartUnitsToInternal(LoadPoint valueUnit, out double value, out byte unit) {
            // The value is passed through unchanged and only the unit code is chosen. A unit
            // without a case, such as inches of water at 68 °F, yields value 0 with code 1.
            value = 0;
            unit = 1;
            switch (valueUnit.Units) {
                case HartUnits.millibars:
                    value = valueUnit.Value;
                    unit = 1;
                    break;
                case HartUnits.pascals:
                    value = valueUnit.Value;
                    unit = 2;
                    break;
                case HartUnits.millimeters_of_water_per_4_degress_C:
                    value = valueUnit.Value;
                    unit = 3;
                    break;
                case HartUnits.torr:
                    value = valueUnit.Value;
                    unit = 4;
                    break;
                case HartUnits.millimeters_of_mercury_per_0_degress_C:
                    value = valueUnit.Value;
                    unit = 5;
                    break;
                case HartUnits.kilograms_per_square_centimeter:
                    value = valueUnit.Value;
                    unit = 6;
                    break;
                case HartUnits.kilopascals:
                    value = valueUnit.Value;
                    unit = 8;
                    break;
                case HartUnits.inches_of_water_per_4_degress_C:
                    value = valueUnit.Value;
                    unit = 9;
                    break;
                default:
                    value = 0;
                    unit = 1;
                    break;
            }
        }

        private bool ReadValue(Variable var, int cycleCount) {
            // Reads the converted value first and then the raw codes. Each GetDeviceValue call is
            // evaluated before the && so both always run, and the result is true only if both
            // succeed.
            bool ret = false;
            ret = (bool)GetDeviceValue(var, false, cycleCount);
            ret = (bool)GetDeviceValue(var, true, cycleCount) && ret;
            return ret;
        }

        /// <summary>
        /// Time of the last pressure code read. It paces the next code read and decides whether
        /// angle codes are fetched.
        /// </summary>
        private DateTime mGetDeviceValueCodeTime = DateTime.MinValue;
        /// <summary>
        /// Чтение данных с устройства.
        /// </summary>
        /// <returns></returns>
        private ExchangeResult GetDeviceValue(Variable var, bool getCodes, int cycleCount) {
            // Dispatches on the variable and on getCodes. Pressure codes are read cycleCount
            // times, then combined as the median pressure code and the mean temperature code, each
            // rounded. For pressure codes 100, 102, 180 and temperatures 20, 21, 22, this stores
            // 102 and 21. The plain pressure value is averaged over accepted readings. Angle is
            // read only as codes. A closed port gives Failed and a status message.
            ExchangeResult ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            Vars.Pmeas.Damping = mDamping;
            if (IsConnected) {
                Sleep(50);
                if (getCodes) {
                    if (var == Vars.Pmeas) {
                        // The extra 50 ms wait happens when the previous code read is more than 50
                        // ms old, which includes the first call since DateTime.MinValue.
                        if (mGetDeviceValueCodeTime.AddMilliseconds(50) < DateTime.Now) {
                            System.Threading.Thread.Sleep(50);    
                        }
                        List<double> pressureCodes = new List<double>();
                        List<double> temperatureCodes = new List<double>();
                        for (int i = 0; i < cycleCount; i++) {
                            Driver.Driver518AnswerGetAdcCodes data = Driver.Exchange(new Driver.Driver518RequestGetAdcCodes()) as Driver.Driver518AnswerGetAdcCodes;
                            if ((bool)data) {
                                ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                                if (float.IsNaN((float)data.PressureCode) || float.IsNaN((float)data.TemperatureCode) ||
                                    float.IsInfinity((float)data.PressureCode) || float.IsInfinity((float)data.TemperatureCode)) {
                                    ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
                                }
                                if ((bool)ret) {
                                    pressureCodes.Add(data.PressureCode);
                                    temperatureCodes.Add(data.TemperatureCode);
                                    Vars.Pmeas.SubValues["Pcode"].Value = data.PressureCode;
                                    Vars.Pmeas.SubValues["Tcode"].Value = data.TemperatureCode;
                                }
                            } else {
                                CallConnectionLost(null);
                            }
                            if (cycleCount > 1) {
                                Sleep(100);
                            }
                        }
                        if (pressureCodes.Count > 0 && temperatureCodes.Count > 0) {
                            Vars.Pmeas.SubValues["Pcode"].Value = Math.Round(GetMedianValue(pressureCodes.ToArray()), 0);
                            double sum = 0;
                            for (int i = 0; i < temperatureCodes.Count; ++i) {
                                sum += temperatureCodes[i];
                            }
                            Vars.Pmeas.SubValues["Tcode"].Value = Math.Round(sum / temperatureCodes.Count, 0);
                            ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                        } else {
                            ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
                        }
                        mGetDeviceValueCodeTime = DateTime.Now;
                    }
                    if (var == Vars.Pangle) {
                        // Angle codes are fetched only when the last pressure code read is more
                        // than 50 ms old. Otherwise the call reports Success and the previous X,
                        // Y, Z and correction values stay in place. Valid samples are summed and
                        // divided by their count.
                        if (mGetDeviceValueCodeTime.AddMilliseconds(50) < DateTime.Now) {
                        
                            float x = 0, y = 0, z = 0, c = 0;
                            int okCount = 0;
                            for (int i = 0; i < cycleCount; i++) {
                                Driver.Driver518AnswerGetAdxlCodes data = Driver.Exchange(new Driver.Driver518RequestGetAdxlCodes()) as Driver.Driver518AnswerGetAdxlCodes;
                                if ((bool)data) {
                                    ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                                    if (float.IsNaN(data.Xcode) || float.IsNaN(data.Ycode) || float.IsNaN(data.Zcode) ||
                                        float.IsInfinity(data.Xcode) || float.IsInfinity(data.Ycode) || float.IsInfinity(data.Zcode)) {
                                        ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
                                    }
                                    if ((bool)ret) {
                                        Vars.Pangle.SubValues["Xcode"].Value = data.Xcode;
                                        Vars.Pangle.SubValues["Ycode"].Value = data.Ycode;
                                        Vars.Pangle.SubValues["Zcode"].Value = data.Zcode;
                                        Vars.Pangle.SubValues["Value"].Value = data.Correction;
                                        okCount++;
                                        x += data.Xcode;
                                        y += data.Ycode;
                                        z += data.Zcode;
                                        c += data.Correction;
                                    }
                                } else {
                                    CallConnectionLost(null);
                                }
                                if (cycleCount > 1) {
                                    Sleep(100);
                                }
                            }
                            x /= okCount; y /= okCount; z /= okCount; c /= okCount;
                            Vars.Pangle.SubValues["Xcode"].Value = x;
                            Vars.Pangle.SubValues["Ycode"].Value = y;
                            Vars.Pangle.SubValues["Zcode"].Value = z;
                            Vars.Pangle.SubValues["Value"].Value = c;
                        } else {
                            ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                        }
                        
                    }    
                } else {
                    if (var == Vars.Pmeas) {
                        double sum = 0;
                        int okCount = 0;
                        for (int i = 0; i < cycleCount; i++) {
                            Driver.Driver518AnswerGetPressure data = Driver.Exchange(new Driver.Driver518RequestGetPressure()) as Driver.Driver518AnswerGetPressure;
                            if ((bool)data) {
                                // A reading taken while bit value 8 of the driver's device status
                                // is set is not counted and marks this cycle Failed.
                                if (((byte)Driver.DeviceStatus & 8) == 0) {
                                    Vars.Pmeas.SubValues["Value"].Value = data.Value;
                                    okCount++;
                                    sum += data.Value;
                                    ret = ExchangeResult.With(ExchangeResult.Codes.Success);
                                } else {
                                    ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
                                }
                            } else {
                                CallConnectionLost(null);
                                ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
                            }
                            if (cycleCount > 1) {
                                Sleep(100);
                            }
                        }
                        // The stored value is the mean of accepted readings, while the returned
                        // code reflects the last cycle. With three cycles of 10, 12 and one
                        // rejected reading, Value is 11 and the result is Failed.
                        if (okCount > 0) {
                            Vars.Pmeas.SubValues["Value"].Value = sum / okCount;
                        }
                    }
                    
                }
                Sleep(50);
            } else {
                Statuses.Instance.SetMessage(String.Format("{0}: Соединение утеряно", mInstanceName), mStatusId);
            }
            return ret;
        }

        /// <summary>
        /// Reads in 16-byte requests from start, rounding length up to a multiple of 16 and
        /// stopping at offset 256. Bytes land at the same offsets in dataBytes.Bytes, so the buffer
        /// mirrors the block layout. Start 128 with length 20 sends requests at 128 and 144. Start
        /// 54 with length 1 fills 54..69. A missing answer raises the connection-lost notice and
        /// ends the loop.
        /// </summary>
        public ExchangeResult MemoryRead(Classes.DataBytes dataBytes, int block, int start, int length) {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            for (int i = 0; (i * 16) < length; ++i) {
                if (start + i * 16 >= 256) {
                    break;
                }
                Driver.Driver518AnswerGetMemory data = Driver.Exchange(new Driver.Driver518RequestGetMemory(block, start + i * 16, 16)) as Driver.Driver518AnswerGetMemory;
                if ((bool)data) {
                    for (int j = 0; j < 16; j++) {
                        dataBytes.Bytes[i * 16 + j + start] = data.Data[j];
                    }
                    Sleep(50);
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                } else {
                    CallConnectionLost(null);
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Запись полей  структуры в указанный блок
        /// </summary>
        /// <param name="dataBytes"></param>
        /// <param name="block"></param>
        /// <param name="start"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public ExchangeResult MemoryWrite(Classes.DataBytes dataBytes, int block, int start, int size) {
            // Sends bytes in batches of up to eight, flushing when a batch is full or the last
            // byte is reached. Each batch's address is its first byte's offset, so start 10 with
            // size 10 writes 8 bytes at 10 and then 2 at 18. When start + size reaches 256,
            // nothing is sent and the result is Failed, as it is for size 0.
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            byte[] arr = new byte[8];
            int pos = 0;
            for (int i = 0; i < size; ++i) {
                if (start + size >= 256) {
                    break;
                }
                int address = start + i;
                arr[pos++] = dataBytes.Bytes[address];
                if (pos == 8 || (address + 1) == (start + size)) {
                    int address2 = (address + 1) - pos;
                    Driver.Driver518AnswerSetMemory data = Driver.Exchange(new Driver.Driver518RequestSetMemory(block, address2, arr.Take(pos).ToArray())) as Driver.Driver518AnswerSetMemory;
                    if ((bool)data) {
                        Sleep(50);
                        pos = 0;
                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                    } else {
                        CallConnectionLost(null);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sends the restart command and waits a second afterwards, so code that follows can
        /// address the module again.
        /// </summary>
        public ExchangeResult MemoryReload() {
            ExchangeResult ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            Statuses.Instance.Show(50, 100, String.Format("{0}: Перезагрузка памяти...", mInstanceName), mStatusId);
            Sleep(200);
            Driver.Driver518AnswerRestart data = Driver.Exchange(new Driver.Driver518RequestRestart()) as Driver.Driver518AnswerRestart;
            if ((bool)data) {
                ret = ExchangeResult.With(ExchangeResult.Codes.Success);
            } else {
                CallConnectionLost(null);
            }
            Sleep(1000);
            return ret;
        }

        /// <summary>
        /// The checksum stays 0 on failure, and no connection-lost notice is raised here.
        /// </summary>
        public ExchangeResult ChecksumRead(out uint checksum) {
            ExchangeResult ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            checksum = 0;
            Driver.Driver518AnswerGetChecksum data = Driver.Exchange(new Driver.Driver518RequestGetChecksum()) as Driver.Driver518AnswerGetChecksum;
            if ((bool)data) {
                checksum = data.Checksum;
                ret = ExchangeResult.With(ExchangeResult.Codes.Success);
            } else {
                ret = ExchangeResult.With(ExchangeResult.Codes.Failed);
            }
            return ret;
        }

        /// <summary>
        /// Reads the active range index and both current gains first. It writes the pressure gain
        /// at offset 132 of that range's block and the temperature gain at offset 29 of block 7,
        /// and only writes a gain that differs from what is stored. Any write triggers a module
        /// restart, whose outcome becomes the result. Otherwise it only reports that the gains are
        /// already set.
        /// </summary>
        private ExchangeResult SetGains(byte gainP, byte gainT) {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            bool rewrite = false;
            System.Threading.Thread.Sleep(300);
            byte gainPOld, gainTOld;
            int index;
            result = GetGains(out index, out gainPOld, out gainTOld);
            if (gainP != gainPOld) {
                Sleep(300);
                Statuses.Instance.SetMessage(String.Format("{0}: Установка коэффициентов: p={1}, t={2}", mInstanceName, gainP, gainT), mStatusId);
                Driver.Driver518AnswerSetMemory data = Driver.Exchange(new Driver.Driver518RequestSetMemory(index, 132, new byte[] { gainP })) as Driver.Driver518AnswerSetMemory;
                if ((bool)data) {
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                } else {
                    CallConnectionLost(null);
                }
                rewrite = true;
            }
            if (gainT != gainTOld) {
                Sleep(300);
                Statuses.Instance.SetMessage(String.Format("{0}: Установка коэффициентов: p={1}, t={2}", mInstanceName, gainP, gainT), mStatusId);
                Driver.Driver518AnswerSetMemory data = Driver.Exchange(new Driver.Driver518RequestSetMemory(7, 29, new byte[] { gainT })) as Driver.Driver518AnswerSetMemory;
                if ((bool)data) {
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                } else {
                    CallConnectionLost(null);
                }
                rewrite = true;
            }
            if (rewrite) {
                System.Threading.Thread.Sleep(100);
                result = MemoryReload();
            }else {
                Statuses.Instance.SetMessage(String.Format("{0}: Коэффициенты уже установлены", mInstanceName), mStatusId);
            }
            return result;
        }

        /// <summary>
        /// Treats the RangeIndex answer to the 255 request as the active range, as
        /// SelectPressureRange does, then reads one byte at offset 132 of that block and one at
        /// offset 29 of block 7. Each step is separated by a 500 ms pause. On failure the outputs
        /// stay 0, and the index stays 255 when the range query fails.
        /// </summary>
        private ExchangeResult GetGains(out int index, out byte gainP, out byte gainT) {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            gainP = 0; gainT = 0; index = 255;
            Sleep(500);
            Driver.Driver518AnswerGetRangeInfo infoData = Driver.Exchange(new Driver.Driver518RequestGetRangeInfo(255)) as Driver.Driver518AnswerGetRangeInfo;
            if ((bool)infoData) {
                index = infoData.RangeIndex;
                Sleep(500);
                Driver.Driver518AnswerGetMemory dataGainP = Driver.Exchange(new Driver.Driver518RequestGetMemory(infoData.RangeIndex, 132, 1)) as Driver.Driver518AnswerGetMemory;
                if ((bool)dataGainP) {
                    gainP = dataGainP.Data[0];
                    Sleep(500);
                    dataGainP = Driver.Exchange(new Driver.Driver518RequestGetMemory(7, 29, 1)) as Driver.Driver518AnswerGetMemory;
                    if ((bool)dataGainP) {
                        gainT = dataGainP.Data[0];
                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                    }
                } else {
                    CallConnectionLost(null);
                }
            } else {
                if (result.Code == ExchangeResult.Codes.Failed) {
                    CallConnectionLost(null);
                }
            }
            Sleep(500);
            return result;
        }

        /// <summary>
        /// An index above 4 is replaced by the module's active range. For 0..4 the given index is
        /// used without asking the module. The connection-lost notice is raised once, after the
        /// final pause, rather than at each failed step.
        /// </summary>
        public ExchangeResult GetGainsOfRange(int index, out int gainP, out int gainT) {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            bool connectionLost = false;
            gainP = 0; gainT = 0;
            Sleep(100);
            if (index > 4) {
                index = 255;
                Driver.Driver518AnswerGetRangeInfo infoData = Driver.Exchange(new Driver.Driver518RequestGetRangeInfo(index)) as Driver.Driver518AnswerGetRangeInfo;
                if ((bool)infoData) {
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                    index = infoData.RangeIndex;
                }
            } else {
                result = ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            if ((bool)result) {
                Sleep(100);
                Driver.Driver518AnswerGetMemory dataGainP = Driver.Exchange(new Driver.Driver518RequestGetMemory(index, 132, 1)) as Driver.Driver518AnswerGetMemory;
                if ((bool)dataGainP) {
                    gainP = dataGainP.Data[0];
                    Sleep(100);
                    dataGainP = Driver.Exchange(new Driver.Driver518RequestGetMemory(7, 29, 1)) as Driver.Driver518AnswerGetMemory;
                    if ((bool)dataGainP) {
                        gainT = dataGainP.Data[0];
                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                    }
                } else {
                    if (result.Code == ExchangeResult.Codes.Failed) {
                        connectionLost = true;
                    }
                }
            } else {
                if (result.Code == ExchangeResult.Codes.Failed) {
                    connectionLost = true;
                }
            }
            Sleep(100);
            if (connectionLost) {
                CallConnectionLost(null);
            }
            return result;
        }

        /// <summary>
        /// Writes only the gains that differ from the stored ones and, unlike SetGains, does not
        /// restart the module afterwards. Convert.ToByte throws OverflowException for a gain
        /// outside 0..255.
        /// </summary>
        public ExchangeResult SetGainsForRange(int index, int gainP, int gainT) {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            int gainPOld, gainTOld;
            result = GetGainsOfRange(index, out gainPOld, out gainTOld);
            if (gainP != gainPOld) {
                Sleep(50);
                Statuses.Instance.SetMessage(String.Format("{0}: Установка коэффициентов: p={1}, t={2}", mInstanceName, gainP, gainT), mStatusId);
                Driver.Driver518AnswerSetMemory data = Driver.Exchange(new Driver.Driver518RequestSetMemory(index, 132, new byte[] { Convert.ToByte(gainP) })) as Driver.Driver518AnswerSetMemory;
                if ((bool)data) {
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                } else {
                    CallConnectionLost(null);
                }
            }
            if (gainT != gainTOld) {
                Sleep(50);
                Statuses.Instance.SetMessage(String.Format("{0}: Установка коэффициентов: p={1}, t={2}", mInstanceName, gainP, gainT), mStatusId);
                Driver.Driver518AnswerSetMemory data = Driver.Exchange(new Driver.Driver518RequestSetMemory(7, 29, new byte[] { Convert.ToByte(gainT) })) as Driver.Driver518AnswerSetMemory;
                if ((bool)data) {
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                } else {
                    CallConnectionLost(null);
                }
            }
            return result;
        }

        /// <summary>
        /// Fits pressError as a polynomial of degree seven in the angle code by least squares,
        /// returning eight coefficients from the constant term upward. It needs at least nine
        /// points, and pressError needs at least as many entries as angleCode.
        /// </summary>
        public double[] Get_AngleCoefficients(List<double> angleCode, List<double> pressError) {
            int MaxOrder = 8;
            //количество слагаемых полинома
            double[] LFI = new double[MaxOrder];
            //коэффициенты полинома
            double SFIX1 = 0;
            int Numb = angleCode.ToArray().Length;
            if (Numb < 9) {
                // не хватает точек для калибровки
                throw new Exception("Недостаточно калибровочных точек");
            }
            // преобразование входного списка в массив
            double[] TILT = new double[Numb];
            for (int i = 0; i < Numb; ++i) {
                TILT[i] = angleCode[i];
            }
            List<double[]> X = new List<double[]>();
            for (int i = 0; i < Numb; i++) {
                X.Add(new double[MaxOrder]);
            }
            List<double> SFIT = new List<double>(MaxOrder);
            List<double[]> UF = new List<double[]>();
            for (int i = 0; i < MaxOrder; ++i) {
                UF.Add(new double[MaxOrder]);
                SFIT.Add(0);
            }
            for (int I = 0; I < Numb; ++I) {
                X[I][0] = 1;
                X[I][1] = TILT[I];
                // Each row holds the powers 0..7 of one angle code, so a code of 2 gives 1, 2, 4 …
                // 128.
                X[I][2] = Math.Pow(TILT[I], 2);
                X[I][3] = Math.Pow(TILT[I], 3);
                X[I][4] = Math.Pow(TILT[I], 4);
                X[I][5] = Math.Pow(TILT[I], 5);
                X[I][6] = Math.Pow(TILT[I], 6);
                X[I][7] = Math.Pow(TILT[I], 7);
            }
            for (int J = 0; J < MaxOrder; ++J) {
                for (int K = 0; K < MaxOrder; ++K) {
                    for (int I = 0; I < Numb; ++I) {
                        // UF accumulates XᵀX, the normal-equation matrix, and the next loop
                        // accumulates Xᵀy into SFIT.
                        UF[J][K] += X[I][J] * X[I][K];
                    }
                }
            }
            //второе уравнение ANKET, аналогия S[i] и u[i]
            for (int K = 0; K < MaxOrder; ++K) {
                for (int I = 0; I < Numb; ++I) {
                    SFIT[K] += X[I][K] * pressError[I];
                }
            }
            // Forward elimination: when row K+1 has a non-zero entry R in column J, the row is
            // replaced by row J minus itself scaled by UF[J][J]/R. This makes that entry UF[J][J]
            // − R·UF[J][J]/R = 0, and SFIT is transformed the same way.
            for (int J = 0; J < MaxOrder - 1; ++J) {
                for (int K = J; K < MaxOrder - 1; ++K) {
                    double R = UF[K + 1][J];
                    if (R != 0) {
                        SFIT[K + 1] = SFIT[J] - SFIT[K + 1] * ((UF[J][J]) / R);
                        for (int I = J; I < MaxOrder; ++I) {
                            UF[K + 1][I] = UF[J][I] - UF[K + 1][I] * ((UF[J][J]) / R);
                        }
                    }
                }
            }
            // Back substitution: the last coefficient comes from the final diagonal, and each
            // earlier one subtracts the known higher terms of its row before dividing by its
            // diagonal.
            LFI[MaxOrder - 1] = SFIT[MaxOrder - 1] / UF[MaxOrder - 1][MaxOrder - 1];
            for (int J = MaxOrder - 2; J >= 0; --J) {
                SFIX1 = 0;
                for (int J1 = J; J1 < MaxOrder - 1; ++J1) {
                    SFIX1 += UF[J][J1 + 1] * LFI[J1 + 1];
                }
                LFI[J] = (SFIT[J] - SFIX1) / (UF[J][J]);
            }
            return LFI;
        }
        public double[] Get_AngleCoefficients(List<double> xCode, List<double> yCode, List<double> pressError) {
            // Same least-squares scheme as the one-variable overload, with sixteen terms x^i·y^j
            // for i and j in 0..3. It therefore needs at least sixteen points, and yCode and
            // pressError must be at least as long as xCode.
            int MaxOrder = 8*2;
            //количество слагаемых полинома
            double[] LFI = new double[MaxOrder];
            //коэффициенты полинома
            double SFIX1 = 0;

            int Numb = xCode.ToArray().Length; //количество опорных точек
            if (Numb < MaxOrder) {
                // не хватает точек для калибровки
                throw new Exception("Недостаточно калибровочных точек");
            }
            // преобразование входных списков в массивы
            double[] XA = new double[Numb];
            double[] YA = new double[Numb];
            // замена кодов углов (Xcode, Ycode) на синусы XA, YA
            for (int i = 0; i < Numb; ++i) {
                XA[i] = xCode[i] / 1000;
                YA[i] = yCode[i] / 1000;
            }
            // Инициализация матрицы коэффициентов полинома
            List<double[]> X = new List<double[]>();
            for (int i = 0; i < Numb; i++) {
                X.Add(new double[MaxOrder]);
            }
            // Инициализация слагаемых уравнения
            List<double> SFIT = new List<double>(MaxOrder);
            List<double[]> UF = new List<double[]>();
            for (int i = 0; i < MaxOrder; ++i) {
                UF.Add(new double[MaxOrder]);
                SFIT.Add(0);
            }
            for (int I = 0; I < Numb; ++I) {
                // Term index is 4·j + i for x^i·y^j, so index 9 is y²·x and index 15 is y³·x³. The
                // returned coefficients follow the same order.
                X[I][0] = 1;
                X[I][1] = XA[I];
                X[I][2] = Math.Pow(XA[I], 2);
                X[I][3] = Math.Pow(XA[I], 3);
                X[I][4] = YA[I];
                X[I][5] = YA[I] * XA[I];
                X[I][6] = YA[I] * Math.Pow(XA[I], 2);
                X[I][7] = YA[I] * Math.Pow(XA[I], 3);
                X[I][8] = Math.Pow(YA[I], 2);
                X[I][9] = Math.Pow(YA[I], 2) * XA[I];
                X[I][10] = Math.Pow(YA[I], 2) * Math.Pow(XA[I], 2);
                X[I][11] = Math.Pow(YA[I], 2) * Math.Pow(XA[I], 3);
                X[I][12] = Math.Pow(YA[I], 3);
                X[I][13] = Math.Pow(YA[I], 3) * XA[I];
                X[I][14] = Math.Pow(YA[I], 3) * Math.Pow(XA[I], 2);
                X[I][15] = Math.Pow(YA[I], 3) * Math.Pow(XA[I], 3);
            }
            // первое уравнение ANKET, аналогия U[k+1,j] и p[j,k]
            for (int J = 0; J < MaxOrder; ++J) {
                for (int K = 0; K < MaxOrder; ++K) {
                    for (int I = 0; I < Numb; ++I) {
                        UF[J][K] += X[I][J] * X[I][K];
                    }
                }
            }
            //второе уравнение ANKET, аналогия S[i] и u[i]
            for (int K = 0; K < MaxOrder; ++K) {
                for (int I = 0; I < Numb; ++I) {
                    SFIT[K] += X[I][K] * pressError[I];
                }
            }
            for (int J = 0; J < MaxOrder - 1; ++J) {
                for (int K = J; K < MaxOrder - 1; ++K) {
                    double R = UF[K + 1][J];
                    if (R != 0) {
                        SFIT[K + 1] = SFIT[J] - SFIT[K + 1] * ((UF[J][J]) / R);
                        for (int I = J; I < MaxOrder; ++I) {
                            UF[K + 1][I] = UF[J][I] - UF[K + 1][I] * ((UF[J][J]) / R);
                        }
                    }
                }
            }
            LFI[MaxOrder - 1] = SFIT[MaxOrder - 1] / UF[MaxOrder - 1][MaxOrder - 1];
            for (int J = MaxOrder - 2; J >= 0; --J) {
                SFIX1 = 0;
                for (int J1 = J; J1 < MaxOrder - 1; ++J1) {
                    SFIX1 += UF[J][J1 + 1] * LFI[J1 + 1];
                }
                LFI[J] = (SFIT[J] - SFIX1) / (UF[J][J]);
            }
            return LFI;
        }

        private double GetAverageValue(double[] points) {
            // For more than five points, it averages only the points closer to the mean than 1.5
            // population standard deviations. For 10, 10, 10, 10, 10, 40, the mean is 15 and σ is
            // about 11.18, so 40 is dropped and the result is 10. If no point survives, the
            // division yields NaN and the plain mean is used. Five or fewer points always get the
            // plain mean.
            double result = 0;
            if (points.Length > 5) {
                double average = 0;
                double devSum = 0;
                int i;
                for (i = 0; i < points.Length; i++) {
                    average += points[i];
                }
                average /= points.Length;
                for (i = 0; i < points.Length; i++) {
                    devSum += ((average - points[i]) * (average - points[i]));
                }
                devSum = Math.Sqrt(devSum / points.Length);
                double sum = 0;
                int count = 0;
                List<double> skips = new List<double>();
                for (i = 0; i < points.Length; ++i) {
                    if (Math.Abs(points[i] - average) >= devSum * 1.5) {
                        skips.Add(points[i]);
                    } else {
                        sum += points[i];
                        count++;
                    }
                }
                result = sum / (count);
                if (double.IsNaN(result) || double.IsInfinity(result)) {
                    sum = 0; count = points.Length;
                    for (i = 0; i < points.Length; ++i) {
                        sum += points[i];
                    }
                    result = sum / count;
                }
            } else {
                double sum = 0;
                double count = points.Length;
                for (int i = 0; i < points.Length; ++i) {
                    sum += points[i];
                }
                result = sum / count;
            }
            return result;
        }

        private double GetMedianValue(double[] points) {
            // Sorts a copy so the caller's array keeps its order. An even count averages the two
            // middle values, so 4, 1, 3, 2 gives 2.5, and an odd count takes the middle one.
            double result = 0;
            List<double> values = new List<double>();
            for (int i = 0; i < points.Length; ++i) {
                values.Add(points[i]);
            }
            values.Sort();
            if (points.Length % 2 == 0) {
                result = (values[(points.Length / 2) - 1] + values[points.Length / 2]) / 2.0;
            } else {
                result = values[(points.Length - 1) / 2];
            }
            return result;
        }

        public double getRobustAverageValue(double[] points) {
            // Uses the distance between the mean and the upper-middle sorted value as the spread,
            // and keeps the points within 5.2 spreads of the mean. For 1, 2, 3, 10, the mean is 4
            // and the spread is 1, so 10 falls outside 9.2 and the result is 2.
            double result = 0;
            double median = 0;
            List<double> values = new List<double>();
            int i;
            for (i = 0; i < points.Length; ++i) {
                values.Add(points[i]);
                result += points[i];
            }
            result /= points.Length;
            values.Sort();
            median = Math.Abs(result - values[points.Length / 2]);
            double sum = 0;
            int count = 0;
            List<double> skips = new List<double>();
            for (int j = 0; j < points.Length; ++j) {
                if (points[j] > (result + 5.2 * median) || points[j] < (result - 5.2 * median)) {
                    skips.Add(points[j]);
                } else {
                    sum += points[j];
                    count++;
                }
            }
            return sum / count;
        }
        #endregion
        #endregion

        #region Реализация IDeviceMeasuring
        public Guid[] SupportedSignals {
            // Only pressure is advertised, although GetVariable also returns the angle variable.
            get {
                Guid[] ret = new Guid[1];
                ret[0] = Variable.PressureId;
                return ret;
            }
        }

        public Variable GetVariable(Guid varId) {
            if (varId == Variable.PressureId) {
                return Vars.Pmeas;
            }
            if (varId == Variable.AngleId) {
                return Vars.Pangle;
            }
            return null;
        }

        /// <summary>
        /// Only pressure is read, with a single cycle, and that id is remembered for GetLastValue.
        /// Outside calibration mode, a reading more than a tenth of the span beyond the module
        /// limits only posts a status warning and still returns true. LRV 0 with URV 100 warns
        /// below -10 or above 110.
        /// </summary>
        public bool GetValue(Guid varId) {
            bool result = false;
            if (varId == Variable.PressureId) {
                mLastMeasuredId = varId;
                result = ReadValue(Vars.Pmeas, 1);
                if (result && !mCalibrationMode) {
                    double urv = Memory.ModuleInfo.ModuleURV;
                    double lrv = Memory.ModuleInfo.ModuleLRV;
                    double val = Vars.Pmeas.SubValues["Value"].Value;
                    double delta = (urv - lrv) / 10;
                    if (val < (lrv - delta) || val > (urv + delta)) {
                        string message = string.Format("{0}: Давление модуля {1:F3} вышло за пределы {2:F3}...{3:F3} более 10%",
                                                  mInstanceName, val, lrv, urv);
                        Statuses.Instance.SetMessage(message, mStatusId);
                    }
                } 
            }
            
            return result;
        }

        public bool SetZero(Guid varId) {
            bool result = false;
            if (varId == Variable.PressureId) {
                // Zeroing the pressure variable sends a zero shift, whereas the multi-zero job
                // uses mZeroRefValue.
                result = SetZero(0);
            }
            return result;
        }

        public bool GetLastValue() {
            // Repeats the last GetValue id, which starts as pressure, so it works before any
            // explicit read.
            return GetValue(mLastMeasuredId);
        }

        public bool SetUnits(HartUnits units) {
            return true;
        }

        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv) {
            bool ret = false;
            // Converts the requested bounds to the module's units, finds a matching memory range,
            // selects it, and then looks the bounds up in Subranges to record the found range.
            // Memory.ModuleInfo must already be read for the unit and range search. A request that
            // fits no range shows a message and returns false.
            if (varId == Vars.Pmeas.VarId) {
                mDesiredUrv = UnitsConvertor.Convert(urv, Units518ToHart(Memory.ModuleInfo.ModuleUnits));
                mDesiredLrv = UnitsConvertor.Convert(lrv, Units518ToHart(Memory.ModuleInfo.ModuleUnits));
                double lRv, uRv;
                int subrangeIndex = Classes.Ranges518.FindRangeFromEeprom(mDesiredUrv.Value, mDesiredLrv.Value, 0, Memory.Range0, Memory.Range1,
                                                               Memory.Range2, Memory.Range3, Memory.Range4,
                                                               Memory.ModuleInfo, out uRv, out lRv);
                if (subrangeIndex >= 0) {
                    if (SelectPressureRange(subrangeIndex)) {
                        subrangeIndex = Classes.Ranges518.FindRangeFromList(Subranges, mDesiredUrv.Value, mDesiredLrv.Value, 0, out lRv, out uRv);
                        string message = string.Format("{0}: Выбран диапазон {1}...{2}", mInstanceName, lRv, uRv);
                        mFoundUrv = new LoadPoint(uRv, Units518ToHart(Memory.ModuleInfo.ModuleUnits));
                        mFoundLrv = new LoadPoint(lRv, Units518ToHart(Memory.ModuleInfo.ModuleUnits));
                        Statuses.Instance.SetMessage(message, mStatusId);
                        ret = true;
                    }
                } else {
                    string m = string.Format("Указанный диапазон {0}...{1} не соответствует\nдиапазону модуля давления", lrv.Value, urv);
                    MessageBox.Show(mHostWindow.Win, m, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

            }
            return ret;
        }

        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions) {
            bool ret = false;
            accuracy = 0;
            if (varId == Vars.Pmeas.VarId) {
                // SetRange must have succeeded first, because the found bounds are read without a
                // null check. The module error is scaled by found span over desired span, so error
                // 0.1 with found 0..100 and desired 0..50 gives 0.2.
                accuracy = Memory.ModuleInfo.Error * (mFoundUrv.Value - mFoundLrv.Value) / (mDesiredUrv.Value - mDesiredLrv.Value);
                accuracy = Math.Round(accuracy, 3);
                descriptions.Add(string.Format("{0} № {1} КТ {2} {3}...{4}", mPluginInfo.Name,
                                                                   CalibrationData.DeviceInfoBlock.SerialNumber,
                                                                   Memory.ModuleInfo.Error,
                                                                   mDesiredLrv.Value, mDesiredUrv));
                ret = true;
            }
            return ret;
        }

        public string GetDescription() {
            double value;
            // Scales the error like GetAccuracy only when all four bounds are set. Otherwise it
            // uses the raw module error, and zero bounds are formatted until a range has been
            // found.
            if (mFoundUrv != null && mFoundLrv != null && mDesiredUrv != null && mDesiredLrv != null) {
                value = Memory.ModuleInfo.Error * (mFoundUrv.Value - mFoundLrv.Value) / (mDesiredUrv.Value - mDesiredLrv.Value);
            } else {
                value = Memory.ModuleInfo.Error;
            }
            value = Math.Round(value, 3);
            if (mFoundUrv != null && mFoundLrv != null) {
                return string.Format(mDescriptionFormat, SerialNumber, value, mFoundLrv.Value, mFoundUrv);
            } else {
                return string.Format(mDescriptionFormat, SerialNumber, value, 0, 0);
            }
        }
        private string GetHash(string source) {
            const string picker = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] sourceData = Encoding.ASCII.GetBytes(source);
            byte[] signature = md5.ComputeHash(sourceData);
            byte[] secretData = Encoding.ASCII.GetBytes("SERIAL_KEY_SALT_PLACEHOLDER");
            int pos = 0;
            string key = string.Empty;
            for (int i = 0; i < secretData.Length; i++) {
                secretData[i] = Convert.ToByte(secretData[i] ^ signature[pos++]);
                key += picker[(int)secretData[i] * (picker.Length - 1) / 255];
                if (pos >= signature.Length) {
                    pos = 0;
                }
            }
            key = key.Substring(0, 25);
            return key;
        }

        internal string GetHashOld() {
            // The source is the trimmed serial number, the calibration date as yyyy-MM-dd and the
            // range count as two digits, separated by semicolons, so three ranges appear as "03".
            // Dashes are inserted from the right at 20, 15, 10 and 5 so earlier positions do not
            // shift, giving five groups of five.
            string str1 = string.Format("{0};{1:yyyy-MM-dd};{2:D2}", DevInfo.SerialNumber.Trim(),
                                           DevInfo.CalibrationDate, DevInfo.RangesCount);
            string key1 = GetHash(str1.Trim());
            key1 = key1.Insert(20, "-");
            key1 = key1.Insert(15, "-");
            key1 = key1.Insert(10, "-");
            key1 = key1.Insert(5, "-");
            return key1;
        }

        internal string GetHash() {
            // A serial number that parses as an integer is normalised first, so "007" and "7"
            // produce the same key. The result is grouped with dashes like GetHashOld.
            string sn = DevInfo.SerialNumber;
            sn = sn.Trim();
            int temp;
            if (int.TryParse(sn, out temp)) {
                sn = Convert.ToString(temp, System.Globalization.CultureInfo.InvariantCulture);
            }
            string key1 = GetHash(sn);
            key1 = key1.Insert(20, "-");
            key1 = key1.Insert(15, "-");
            key1 = key1.Insert(10, "-");
            key1 = key1.Insert(5, "-");
            return key1;
        }
        #endregion
    }
}
