/*
 * Wraps an m510 instrument driver as a host plugin that measures current, voltage and resistance
 * over a serial port. The constructor builds the driver, the description format, the three
 * Variable objects and default accuracies; the host then calls Connect, SetRange and GetValue.
 * Connect looks up an access key from the saved serial-number list, asks the user for one if
 * needed, opens the port and syncs the instrument's serial number with that list. GetValue stores
 * each reading in the matching Variable and remembers its Guid for GetLastValue. Dispose saves the
 * shared options, closes the driver and clears the plugin's status line.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using m510_lib = ServiceApplication.Devices.m510.MetrologyPart;

namespace ServiceApplication.Devices.m510
{
    [PropertyVisibleList(new string[] { "InstanceName", "SerialNumber", "PortName",
        "DescriptionFormat", "CurrentAccuracy", "VoltageAccuracy", "ResistanceAccuracy"})]
    [System.ComponentModel.TypeConverter(typeof(PropertyFilterConverter))]
    public class Selroren510PKMLib : LibraryControlBase, IDeviceMeasuring
    {
        // Key under which GetValue writes each reading into a variable's SubValues.
        public const string VARIABLE_VALUE_KEY = "Value";

        #region События
        /// <summary>
        /// Уведомляет об потере соединения с контроллером.
        /// </summary>
        public event EventHandler<ConnectionLostEventArgs> ConnectionLost
        {
            // Handlers are kept in the private mConnectionLost event, which only OnConnectionLost
            // raises.
            add { mConnectionLost += value; }
            remove { mConnectionLost -= value; }
        }

        /// <summary>
        /// Уведомляет об потере соединения с контроллером.
        /// </summary>
        private event EventHandler<ConnectionLostEventArgs> mConnectionLost;

        /// <summary>
        /// Вызывает событие потери соединения с контроллером.
        /// </summary>
        /// <param name="e">Данные события.</param>
        protected virtual void OnConnectionLost(ConnectionLostEventArgs e)
        {
            // With no subscribers the event field is null, so the check avoids a
            // NullReferenceException.
            if (mConnectionLost != null)
                mConnectionLost(this, e);
        }

        /// <summary>
        /// Уведомляет об измении серийного номера.
        /// </summary>
        public event EventHandler SerialNumberChanged
        {
            add { mSerialNumberChanged += value; }
            remove { mSerialNumberChanged -= value; }
        }

        /// <summary>
        /// Уведомляет об измении серийного номера.
        /// </summary>
        private event EventHandler mSerialNumberChanged;

        /// <summary>
        /// Вызывает событие измерения серийного номера.
        /// </summary>
        /// <param name="e">Данные события.</param>
        protected virtual void OnSerialNumberCahnged(EventArgs e)
        {
            // Raised by the SerialNumber setter only when the value actually changes.
            if (mSerialNumberChanged != null)
                mSerialNumberChanged(this, e);
        }
        #endregion

        // Guid of the last variable read successfully; starts as Guid.Empty, which GetValue
        // matches to no variable.
        private Guid mLastMeasuredVariableGuid;

        // Driver object shared by every method here; the constructor creates it, and Dispose
        // assumes it exists.
        private m510_lib.Selroren510PKM mSelroren510PKM;

        // Starts empty; Connect fills it from the serial-number list or writes it back to that
        // list.
        private string mSerialNumber;

        private Variable mCurrentVariable;
        private Variable mVoltageVariable;
        private Variable mResistanceVariable;

        #region Методы

        // Loads the list and compares every cell of every row with mSelroren510PKM.SerialKeyLine,
        // returning a zero-based row index or -1 when nothing matches.
        private int SearchSerialRowIndex(string serialKeyLine)
        {
            int tempRowIndex = -1;
            int tempIndex = -1;
            SerialNumbersList tempSerialNumbersList = new SerialNumbersList(mHostWindow);
            tempSerialNumbersList.Load();

            foreach (System.Data.DataRow tempRow in tempSerialNumbersList.TableCodes.Rows)
            {
                tempIndex++;

                foreach (object tempItem in tempRow.ItemArray)
                {
                    // The break leaves only the inner loop, so a later matching row overwrites the
                    // index, and the result is the last matching row.
                    if (tempItem.ToString() == mSelroren510PKM.SerialKeyLine)
                    {
                        tempRowIndex = tempIndex;
                        break;
                    }
                }
            }
            return tempRowIndex;
        }

        private object GetSerialKeyFromQuery()
        {
            object tempSerialKeyString;
            // Shows FormSerialCode with the plugin's key mask and returns whatever object the
            // dialog hands back; Connect calls ToString on it.
            mHostWindow.DialogInvoker.ShowDialog(typeof(FormSerialCode), new QuerySerialCodeData(((PluginInfo)mPluginInfo).Mask),
                out tempSerialKeyString);
            return tempSerialKeyString;
        }

        private string CreateAccuracyDescription(double accuracyValue, HartUnits accuracyHartUnits)
        {
            // Example: accuracy 0.0075 with milliamperes gives the plugin name, "№", the serial
            // number, "КТp 0.0075" and the unit's display text; the decimal separator follows the
            // current culture.
            return string.Format("{0} № {1} КТp {2} {3}", mPluginInfo.Name, this.SerialNumber, accuracyValue,
                GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(accuracyHartUnits));
        }
        #endregion

        #region Методы инициализации

        /// <inheritdoc/>
        protected override Control MainControlCreate()
        {
            return new MainLibInterface(mHostWindow, this);
        }

        // Builds a composite format whose slots {0} to {3} GetDescription fills with SerialNumber,
        // CurrentAccuracy, VoltageAccuracy and ResistanceAccuracy in that order, so the labels
        // here must stay in the same order.
        private void InitDecriptionFormat()
        {
            var serialNumberAttribute = new LocalDisplayNameAttribute(typeof(Properties.Resources), "SerialNumber");
            var accuracyAttribute = new LocalDisplayNameAttribute(typeof(Properties.Resources), "Accuracy");
            var voltageAccuracyAttribute = new LocalDisplayNameAttribute(typeof(Properties.Resources), "VoltageAccuracy");
            var resistanceAccuracyAttribute = new LocalDisplayNameAttribute(typeof(Properties.Resources), "ResistanceAccuracy");

            // mPluginInfo must already exist here, which is why the constructor calls
            // InitPluginInfo first.
            this.DescriptionFormat = mPluginInfo.Name + " №: {0} " + accuracyAttribute.DisplayName +
                ": {1} " + voltageAccuracyAttribute.DisplayName + ": {2} " + resistanceAccuracyAttribute.DisplayName + ": {3} ";
        }

        private void InitPluginInfo()
        {
            mPluginInfo = new PluginInfo();
        }

        private void InitSelroren510PKM()
        {
            mSelroren510PKM = new m510_lib.Selroren510PKM();
        }
        #endregion
        #region Свойства

        /// <summary>
        /// Получает информацию о datchike.
        /// </summary>
        public string InfoText
        {
            get
            {
                // Slot {3} shows the driver's current access key, which Connect may have set from
                // the list or from the user.
                return string.Format(InfoFormat, mPluginInfo.Name, mSerialNumber, mPluginInfo.Description, mSelroren510PKM.SerialKeyLine);
            }
        }

        public string InfoFormat
        {
            get
            {
                return "{0} № {1}\n{2}\nКод доступа: {3}";
            }
        }

        public bool IsConnected
        {
            get
            {
                // A failed port query counts as not connected, as does a successful query that
                // reports the port closed.
                m510_lib.MethodResponseArgs<bool> tempResponse = mSelroren510PKM.IsPortOpen;
                return tempResponse.IsSuccess && tempResponse.Argument;
            }
        }

        public Guid[] SupportedSignals
        {
            get
            {
                // The same three Guids are the only ones GetValue, GetVariable, GetAccuracy and
                // SetRange act on.
                return new Guid[] {Variable.CurrentId, Variable.VoltageId, Variable.ResistanceId};
            }
        }

        public DeviceAbilities Abilities
        {
            get {return DeviceAbilities.None;}
        }

        [LocalDisplayName(typeof(Properties.Resources), "SerialNumber")]
        [LocalCategory(typeof(Properties.Resources), "CommonCategory")]
        public string SerialNumber
        {
            get
            {
                return mSerialNumber;
            }
            set
            {
                // Raises SerialNumberChanged only on a real change; Connect writes mSerialNumber
                // directly, so no event is raised there.
                if (mSerialNumber != value)
                {
                    mSerialNumber = value;
                    this.OnSerialNumberCahnged(EventArgs.Empty);
                }
            }
        }

        [LocalCategory(typeof(Properties.Resources), "SerialPortCategory")]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortName")]
        [System.ComponentModel.TypeConverter(typeof(PortListTypeConverter))]
        public string PortName
        {
            get
            {
                // The port name lives in the shared SavedContainer<Options> instance, which
                // Dispose saves.
                return SavedContainer<Options>.Instance.PortName;
            }
            set
            {
                // The setter stores the name and also passes the driver the port number extracted
                // from it.
                SavedContainer<Options>.Instance.PortName = value;
                mSelroren510PKM.PortNumber = SerialPorts.ExtractPortNumber(SavedContainer<Options>.Instance.PortName);
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "CurrentAccuracy")]
        [LocalDescription(typeof(Properties.Resources), "DescCurrentAccuracy")]
        public double CurrentAccuracy
        {
            get; set;
        }

        [LocalDisplayName(typeof(Properties.Resources), "VoltageAccuracy")]
        [LocalDescription(typeof(Properties.Resources), "DescVoltageAccuracy")]
        public double VoltageAccuracy
        {
            get; set;
        }

        [LocalDisplayName(typeof(Properties.Resources), "ResistanceAccuracy")]
        [LocalDescription(typeof(Properties.Resources), "DescResistanceAccuracy")]
        public double ResistanceAccuracy
        {
            get; set;
        }

        [LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
        [LocalDescription(typeof(Properties.Resources), "DescDescriptionFormat")]
        public string DescriptionFormat
        {
            get; set;
        }

        public Variable CurrentVariable
        {
            get {return mCurrentVariable;}
        }

        public Variable VoltageVariable
        {
            get {return mVoltageVariable;}
        }

        public Variable ResistanceVariable
        {
            get {return mResistanceVariable;}
        }
        #endregion

        #region Конструкторы

        public Selroren510PKMLib(IHostWindow hostWindow)
            : base(hostWindow)
        {
            try
            {
                // The order matters: InitDecriptionFormat reads mPluginInfo.Name, and PortName and
                // Dispose need mSelroren510PKM. An exception is only logged, so the object can be
                // left partly initialized.
                this.InitPluginInfo();
                this.InitSelroren510PKM();
                this.InitDecriptionFormat();

                mLastMeasuredVariableGuid = Guid.Empty;

                mSerialNumber = string.Empty;

                mCurrentVariable = new Variable(Variable.CurrentId, "Ток", "Ток", new HartUnits[] { HartUnits.milliamperes });
                mVoltageVariable = new Variable(Variable.VoltageId, "Напряжение", "Напряжение", new HartUnits[] { HartUnits.volts });
                mResistanceVariable = new Variable(Variable.ResistanceId, "Сопротивление", "Сопротивление", new HartUnits[] { HartUnits.ohms });

                // All three accuracies start at 0.0075; GetAccuracy and GetDescription report
                // these values until they are changed.
                this.CurrentAccuracy = 0.0075;
                this.VoltageAccuracy = 0.0075;
                this.ResistanceAccuracy = 0.0075;
            }
            catch(Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }
        #endregion

        #region Реализация IMeasure

        // Options are saved before the port is closed, so the chosen port is kept even if
        // Disconnect fails. Dispose assumes the constructor created mSelroren510PKM.
        public override void Dispose()
        {
            base.Dispose();
            Core.SavedContainer<Options>.Save();
            mSelroren510PKM.Disconnect();
            mSelroren510PKM.Dispose();
            // Removes the status entry that Connect shows under the same plugin Guid.
            Statuses.Instance.Remove(mPluginInfo.Guid);
        }

        // Three steps run in order: load the access key, open the connection, then reconcile the
        // serial number with the saved list. Only the result of the open step decides Success or
        // Failed.
        public ExchangeResult Connect()
        {
            Statuses.Instance.Show(0, 1, "Чтение серийного ключа из словаря...", mPluginInfo.Guid);
            // Tries each key stored for this plugin's Guid in the serial-number list.
            m510_lib.MethodResponse tempResponse = mSelroren510PKM.SetSerialKeyFromArray(SerialKeyLineArray);
            Statuses.Instance.Show(1, 1, tempResponse.Description, mPluginInfo.Guid);

            // The user is prompted only when no stored key worked while the connection itself was
            // still valid; with an invalid connection the method goes straight on to Connect.
            if (false == tempResponse.IsSuccess && tempResponse.IsConnectionValid)
                mSelroren510PKM.SerialKeyLine = this.GetSerialKeyFromQuery().ToString();

            Statuses.Instance.Show(0, 1, "Открытие соединения с прибором...", mPluginInfo.Guid);
            tempResponse = mSelroren510PKM.Connect();
            Statuses.Instance.Show(1, 1, tempResponse.IsSuccess ? "Подключен." : tempResponse.Description, mPluginInfo.Guid);

            if (tempResponse.IsSuccess == true)
            {
                int tempRowIndex;
                // The row index found by SearchSerialRowIndex, which loads its own list, is used
                // to address rows of this separately loaded list.
                SerialNumbersList tempSerialNumbersList = new SerialNumbersList(mHostWindow);
                tempSerialNumbersList.Load();
                tempRowIndex = this.SearchSerialRowIndex(mSelroren510PKM.SerialKeyLine);

                if (tempRowIndex >= 0)
                {
                    // An empty serial number is taken from column index 4 of the matching row;
                    // otherwise the current number is written into that row's "number" column and
                    // the list is saved.
                    if (mSerialNumber == string.Empty)
                        mSerialNumber = tempSerialNumbersList.TableCodes.Rows[tempRowIndex].ItemArray[4].ToString();
                    else
                        if (mSerialNumber != string.Empty)
                        {
                            tempSerialNumbersList.TableCodes.Rows[tempRowIndex]["number"] = mSerialNumber;
                            tempSerialNumbersList.Save();
                        }
                }
            }

            return ExchangeResult.With(tempResponse.IsSuccess ? ExchangeResult.Codes.Success : ExchangeResult.Codes.Failed);
        }

        public ExchangeResult Disconnect()
        {
            return ExchangeResult.With(mSelroren510PKM.Disconnect().IsSuccess ? ExchangeResult.Codes.Success : ExchangeResult.Codes.Failed);
        }

        // Only the first matching branch can apply, since the three Guids differ. Example:
        // VoltageId reads mSelroren510PKM.Voltage and stores its Argument in mVoltageVariable; an
        // unknown Guid leaves the response null and returns false.
        public bool GetValue(Guid variableGuid)
        {
            var tempResponse = (m510_lib.MeasureResponse<double>)null;

            if (variableGuid.Equals(Variable.CurrentId))
            {
                tempResponse = mSelroren510PKM.Current;
                // The reading is stored before IsSuccess is checked, so the variable holds the
                // response's Argument whatever the outcome.
                mCurrentVariable.SubValues[VARIABLE_VALUE_KEY].Value = tempResponse.Argument;
            }

            if (variableGuid.Equals(Variable.VoltageId))
            {
                tempResponse = mSelroren510PKM.Voltage;
                mVoltageVariable.SubValues[VARIABLE_VALUE_KEY].Value = tempResponse.Argument;
            }

            if (variableGuid.Equals(Variable.ResistanceId))
            {
                tempResponse = mSelroren510PKM.Resistance;
                mResistanceVariable.SubValues[VARIABLE_VALUE_KEY].Value = tempResponse.Argument;
            }
            bool tempIsSuccessResult = (tempResponse != null) && (tempResponse.IsSuccess);

            // Only successful reads update the Guid that GetLastValue replays.
            if (tempIsSuccessResult)
                mLastMeasuredVariableGuid = variableGuid;

            // A failed read whose response says the connection is no longer valid closes the port
            // and raises ConnectionLost with null data; other failures return false without
            // closing.
            if ((false == tempIsSuccessResult) && (tempResponse != null) && false == tempResponse.IsConnectionValid)
            {
                this.Disconnect();
                this.OnConnectionLost(new ConnectionLostEventArgs(null));
            }

            return tempIsSuccessResult;
        }

        public bool SetZero(Guid variableGuid)
        {
            return true;
        }

        public bool GetLastValue()
        {
            // Before any successful read this passes Guid.Empty, so it returns false.
            return this.GetValue(mLastMeasuredVariableGuid);
        }

        /// <summary>
        /// Возвращает количество знаков после точки для переменной.
        /// </summary>
        /// <returns>Количество знаков после точки, -1 для неподдерживаемой переменной.</returns>
        public int GetMaxDigitsAfterPoint(Guid variableGuid)
        {
            // -1 remains the result for any Guid other than the three supported ones; for those,
            // the driver's digit count is cast to int.
            int tempCharCount = -1;

            if (variableGuid.Equals(Variable.CurrentId))
                tempCharCount = (int)mSelroren510PKM.CurrentMeasureAfterPointDigitCount;

            if (variableGuid.Equals(Variable.VoltageId))
                tempCharCount = (int)mSelroren510PKM.VoltageMeasureAfterPointDigitCount;

            if (variableGuid.Equals(Variable.ResistanceId))
                tempCharCount = (int)mSelroren510PKM.ResistanceMeasureAfterPointDigitCount;

            return tempCharCount;
        }

        // Returns null for an unsupported Guid, and otherwise the same Variable instance that
        // GetValue updates.
        public Variable GetVariable(Guid variableGuid)
        {
            Variable tempVariable = null;

            if (variableGuid.Equals(Variable.CurrentId))
                tempVariable = mCurrentVariable;

            if (variableGuid.Equals(Variable.VoltageId))
                tempVariable = mVoltageVariable;

            if (variableGuid.Equals(Variable.ResistanceId))
                tempVariable = mResistanceVariable;

            return tempVariable;
        }

        public string GetDescription()
        {
            // DescriptionFormat is a public settable property, so a format using slots beyond {3}
            // would make String.Format throw a FormatException.
            return String.Format(this.DescriptionFormat, this.SerialNumber, this.CurrentAccuracy,
                this.VoltageAccuracy, this.ResistanceAccuracy);
        }

        public bool SetUnits(HartUnits units) {return true;}

        public Control GetDataOperationControl() { return null;}

        public void ReturnDataOperationControl()
        {
            return;
        }

        public bool InitializeInformation()
        {
            return true;
        }

        /// <summary>
        /// Иничиализирует массив строк для поиска серийного ключика.
        /// </summary>
        protected string[] SerialKeyLineArray
        {
            get
            {
                // Reloads the list on every access, so keys saved by another instance are picked
                // up at each Connect.
                SerialNumbersList tempSerialNumbersList = new SerialNumbersList(mHostWindow);
                tempSerialNumbersList.Load();
                return tempSerialNumbersList.GetKeys(mPluginInfo.Guid);
            }
        }

        /// <summary>
        /// Получение допускаемой основной погрешности.
        /// </summary>
        /// <param name="accuracy">Допускаемая основная погрешность.</param>
        /// <param name="descriptions">Описание к каждой variable.</param>
        /// <returns>true - если допускаемая основная погрешность присутствует в описании,
        /// в противном случае false.</returns>
        public bool GetAccuracy(Guid variableGuid, out double accuracy, List<string> descriptions)
        {
            // The nullable value tells whether a supported Guid matched. An unknown Guid adds no
            // description, sets accuracy to 0 and returns false.
            double? tempAccuracy = null;

            if (variableGuid.Equals(Variable.CurrentId))
            {
                tempAccuracy = this.CurrentAccuracy;
                // descriptions must not be null for a supported Guid, because the text is appended
                // to it.
                descriptions.Add(this.CreateAccuracyDescription(this.CurrentAccuracy, HartUnits.milliamperes));
            }

            if (variableGuid.Equals(Variable.VoltageId))
            {
                tempAccuracy = this.VoltageAccuracy;
                descriptions.Add(this.CreateAccuracyDescription(this.VoltageAccuracy, HartUnits.volts));
            }

            if (variableGuid.Equals(Variable.ResistanceId))
            {
                tempAccuracy = this.ResistanceAccuracy;
                descriptions.Add(this.CreateAccuracyDescription(this.ResistanceAccuracy, HartUnits.ohms));
            }

            // GetValueOrDefault yields 0.0 when no branch matched.
            accuracy = tempAccuracy.GetValueOrDefault();
            return tempAccuracy.HasValue;
        }

        /// <summary>
        /// Устанавливает пределы измерений.
        /// </summary>
        /// <param name="uppRangeValue">Верхний диапазон измерений.</param>
        /// <param name="lowRangeValue">Нижний диапазон измерений.</param>
        public bool SetRange(Guid variableGuid, ServiceApplication.Types.LoadPoint uppRangeValue, ServiceApplication.Types.LoadPoint lowRangeValue)
        {
            // The lower bound is checked only for being non-negative, and the smallest subrange
            // whose limit covers the upper bound is chosen. Example: voltage 0 to 0.5 picks V1;
            // voltage 0 to 15 or current 0 to 25 returns false and changes nothing.
            bool tempRangeExist = false;

            if (variableGuid.Equals(Variable.CurrentId))
                if ((lowRangeValue.Value >= 0) && (uppRangeValue.Value <= 20))
                {
                    tempRangeExist = true;
                    mSelroren510PKM.CurrentSubrange = m510_lib.CurrentSubrangeTypes.mA20;
                }

            if (variableGuid.Equals(Variable.VoltageId))
            {
                // Voltage is tried from smallest to largest: up to 0.1 gives mV01, up to 1 gives
                // V1, up to 10 gives V10.
                if ((lowRangeValue.Value >= 0) && (uppRangeValue.Value <= 0.1))
                {
                    tempRangeExist = true;
                    mSelroren510PKM.VoltageSubrange = m510_lib.VoltageSubrangeTypes.mV01;
                }
                else
                    if ((lowRangeValue.Value >= 0) && (uppRangeValue.Value <= 1))
                    {
                        tempRangeExist = true;
                        mSelroren510PKM.VoltageSubrange = m510_lib.VoltageSubrangeTypes.V1;
                    }
                    else
                        if ((lowRangeValue.Value >= 0) && (uppRangeValue.Value <= 10))
                        {
                            tempRangeExist = true;
                            mSelroren510PKM.VoltageSubrange = m510_lib.VoltageSubrangeTypes.V10;
                        }
            }

            if (variableGuid.Equals(Variable.ResistanceId))
            {
                // Resistance: up to 400 selects Ohm400, up to 2000 selects Ohm2000; anything
                // larger returns false.
                if ((lowRangeValue.Value >= 0) && (uppRangeValue.Value <= 400))
                {
                    tempRangeExist = true;
                    mSelroren510PKM.ResistanceSubrange = m510_lib.ResistanceSubrangeTypes.Ohm400;
                }
                else
                    if ((lowRangeValue.Value >= 0) && (uppRangeValue.Value <= 2000))
                    {
                        tempRangeExist = true;
                        mSelroren510PKM.ResistanceSubrange = m510_lib.ResistanceSubrangeTypes.Ohm2000;
                    }
            }
            return tempRangeExist;
        }
        #endregion
    }
}
