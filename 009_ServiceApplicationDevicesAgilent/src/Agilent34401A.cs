/*
 * Plugs a serial-port multimeter into the host as a device that measures DC voltage and DC
 * current. It talks to the meter through an AgilentDriver instance. Grid-editable settings are
 * written through to the shared Options container, which the constructor reads back and Dispose
 * saves. Two data blocks are chained by IdChanged: choosing a device record points the XML setup
 * block at it, and loading the setup block restores variables, port, range and resolution.
 * Connect, Disconnect and each measurement are serialized by one semaphore. GetValue does not
 * connect by itself, so callers must call Connect first, while the serial-number read opens and
 * closes the port on a BackgroundWorker.
 */
#region using

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;

using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

#endregion using

namespace ServiceApplication.Devices.Agilent34401A
{
    /// <summary>
    /// PropertyFilterConverter together with PropertyVisibleList limits the PropertyGrid to the
    /// listed names, so VoltageDC, CurrentDC, DeviceInfo and Driver stay hidden even though they
    /// are public.
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))] // This sets the custom displaying of properties in PropertyGrid

    [PropertyVisibleList("InstanceName", "*DeviceSetupInfo", "SerialNumber", 
    "DescriptionFormat", "AccuracyCurrent", "AccuracyVoltage",
    "PortName", "PortSpeed", "DataBits", "StopBits", "PortParity",
    "Range", "Resolution")]
    public class Agilent34401A : DeviceBase, IDeviceMeasuring, IDeviceVariabled, IDeviceSaved
    {
        #region Properties

        /// <summary>
        /// Assigning a new block here does not subscribe it to IdChanged, because that subscription
        /// is made only in the constructor, so a replacement block would no longer drive the
        /// setup-block chain.
        /// </summary>
        public DeviceDataBlock DeviceInfo
        {
            get { return mDeviceInfoBlock; }
            set { mDeviceInfoBlock = value; }
        }

        /// <summary>
        /// Serial number
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "SerialNumber")]
        [TypeConverter(typeof(ReadDataTypeConverter))]
        public override string SerialNumber
        {
            get { return mDeviceInfoBlock.SerialNumber; }
            set
            {
                try
                {
                    // The grid's ReadDataTypeConverter supplies sentinel texts. "Read..." starts
                    // the background read only when a port is configured, and the answer later
                    // comes back through this same setter from mWorkCompleted. "New..." is
                    // ignored, and any other text becomes the serial number and raises the change
                    // notification.
                    if (value == "Read...")
                    {
                        if (!string.IsNullOrEmpty(mPortName))
                            StartWork("read serial number");
                    }
                    else if (value == "New...") { }
                    else
                    {
                        mDeviceInfoBlock.SerialNumber = value;
                        CallSerialNumberChanged();
                    }
                }
                catch (Exception ex) { EventLogger.Instance.Log(ex); }
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "DeviceSetupInfo")]
        public XmlDataBlock DeviceSetupInfo
        {
            // As with DeviceInfo, a block assigned here replaces the one the constructor
            // subscribed to IdChanged.
            get { return mDeviceSetupBlock; }
            set { mDeviceSetupBlock = value; }
        }


        /// <summary>
        /// PortName
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortName")]
        [TypeConverter(typeof(PortListTypeConverter))]
        public string PortName
        {
            get { return mPortName; }
            // Each serial setting is written through to the shared Options instance, which the
            // constructor reads at start-up and Dispose persists via SavedContainer.Save, so a
            // change here becomes the default for the next instance.
            set
            {
                mPortName = value;
                SavedContainer<Options>.Instance.PortName = mPortName;
            }
        }

        /// <summary>
        /// Stop bits
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortStopBits")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public StopBits StopBits
        {
            get { return mStopBits; }
            set
            {
                mStopBits = value;
                SavedContainer<Options>.Instance.PortStopBits = mStopBits;
            }
        }

        /// <summary>
        /// Parity
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortParity")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public Parity PortParity
        {
            get { return mParity; }
            set
            {
                mParity = value;
                SavedContainer<Options>.Instance.PortParity = mParity;
            }
        }

        /// <summary>
        /// DataBits
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortDataBits")]
        public int DataBits
        {
            get { return mDataBits; }
            set
            {
                mDataBits = value;
                SavedContainer<Options>.Instance.DataBits = mDataBits;
            }
        }

        /// <summary>
        /// Baud rate
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortSpeed")]
        public int PortSpeed
        {
            get { return mPortSpeed; }
            set
            {
                mPortSpeed = value;
                SavedContainer<Options>.Instance.PortSpeed = mPortSpeed;
            }
        }

        /// <summary>
        /// Voltage variable
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable VoltageDC
        {
            get { return mVoltageDC; }
            set { mVoltageDC = value; }
        }

        /// <summary>
        /// Current variable
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable CurrentDC
        {
            get { return mCurrentDC; }
            set { mCurrentDC = value; }
        }

        /// <summary>
        /// Current accuracy
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "AccuracyCurrent")]
        [LocalDescription(typeof(Properties.Resources), "DescAccuracyCurrent")]
        public double AccuracyCurrent
        {
            get { return mAccuracyCurrent; }
            set
            {
                // The two accuracy values feed GetAccuracy and the second and third placeholders
                // of GetDescription.
                mAccuracyCurrent = value;
                SavedContainer<Options>.Instance.AccuracyCurrent = value;
            }
        }

        /// <summary>
        /// Voltage accuracy
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "AccuracyVoltage")]
        [LocalDescription(typeof(Properties.Resources), "DescAccuracyVoltage")]
        public double AccuracyVoltage
        {
            get { return mAccuracyVoltage; }
            set
            {
                mAccuracyVoltage = value;
                SavedContainer<Options>.Instance.AccuracyVoltage = value;
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
        [LocalDescription(typeof(Properties.Resources), "DescDescriptionFormat")]
        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set
            {
                // The new format is tried out before it is accepted. GetDescription runs
                // string.Format with three arguments, so a format like "{3}" or an unbalanced
                // brace throws, and the catch restores the backup. Only a format that formats
                // successfully is saved to Options.
                string backup = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    string desc = GetDescription();
                    // The sample text shown to the user is the description rendered with the
                    // current serial number and accuracies.
                    MessageBox.Show(mHostWindow.Win, desc, "Принят новый формат описания",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SavedContainer<Options>.Instance.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception e)
                {
                    mDescriptionFormat = backup;
                    MessageBox.Show(mHostWindow.Win, e.Message, "Ошибка в формате",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "Range")]
        public Range Range
        {
            get { return mRange; }
            set
            {
                // Range and Resolution are passed to every measurement command, and SaveDataBlock
                // also stores them per setup block, so LoadDataBlock can overwrite the value set
                // here.
                mRange = value;
                SavedContainer<Options>.Instance.Range = value;
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "Resolution")]
        public Resolution Resolution
        {
            get { return mResolution; }
            set
            {
                mResolution = value;
                SavedContainer<Options>.Instance.Resolution = value;
            }
        }

        public AgilentDriver Driver
        {
            // Commands sent directly through this driver do not take mLockSem, unlike Connect,
            // Disconnect and GetDeviceValue.
            get { return mAgilent; }
        }

        #endregion Properties

        #region Fields

        AgilentDriver mAgilent;
        string mPortName;
        int mPortSpeed;
        StopBits mStopBits;
        int mDataBits;
        Parity mParity;

        Variable mVoltageDC;
        Variable mCurrentDC;

        /// <summary>
        /// Holds the same two Variable objects as mVoltageDC and mCurrentDC.
        /// </summary>
        List<Variable> mVariables;

        /// <summary>
        /// Id repeated by GetLastValue. GetValue updates it whenever the id matches voltage or
        /// current, even if the reading failed.
        /// </summary>
        Guid mLastMeasuredId = Variable.PressureId;

        DeviceDataBlock mDeviceInfoBlock;

        XmlDataBlock mDeviceSetupBlock;

        /// <summary>
        /// Runs the serial-number read off the UI thread. StartWork starts it, mWorkerFunction does
        /// the exchange, and mWorkCompleted applies the result.
        /// </summary>
        BackgroundWorker mWorker;

        /// <summary>
        /// Argument of the last job started by StartWork, which mWorkCompleted checks before
        /// applying the result.
        /// </summary>
        string thing;

        double mAccuracyCurrent;
        double mAccuracyVoltage;

        /// <summary>
        /// Upper and lower range values; SetRange overwrites them.
        /// </summary>
        LoadPoint mVoltageUrv;
        LoadPoint mVoltageLrv;
        LoadPoint mCurrentUrv;
        LoadPoint mCurrentLrv;

        /// <summary>
        /// Binary semaphore shared by Connect, Disconnect and GetDeviceValue so that only one
        /// exchange uses the port at a time. A semaphore has no owning thread, so the worker thread
        /// and the UI thread can both take and release it.
        /// </summary>
        Semaphore mLockSem = new Semaphore(1, 1);

        DateTime mGetDeviceValueTime = DateTime.MinValue;

        Range mRange;
        Resolution mResolution;

        string mDescriptionFormat;

        #endregion Fields

        /// <summary>
        /// The exception handler only logs, so a failure part-way leaves the fields after the
        /// failing step at their defaults.
        /// </summary>
        public Agilent34401A(IHostWindow hostWindow)
            : base(hostWindow)
        {
            try
            {
                mPluginInfo = new PluginInfo();

                mHostWindow = hostWindow;

                // The current variable is created in milliamperes, which is why GetDeviceValue
                // scales the current reading by 1000.
                mVoltageDC = new Variable(Variable.VoltageId, "VoltageDC", "Напряжение", new[] { HartUnits.volts });
                mCurrentDC = new Variable(Variable.CurrentId, "CurrentDC", "Ток", new[] { HartUnits.milliamperes });

                mVariables = new List<Variable>();
                mVariables.Add(mVoltageDC);
                mVariables.Add(mCurrentDC);

                //
                // Datablocks
                //
                mDeviceInfoBlock = new DeviceDataBlock();
                mDeviceInfoBlock.LibraryId = mPluginInfo.Guid;
                // Both blocks share one handler, which tells them apart by sender.
                mDeviceInfoBlock.IdChanged += new EventHandler(mDataBlock_BlockIdChanged);

                mDeviceSetupBlock = new XmlDataBlock("calibr_datablocks", "blockId", "deviceId");
                mDeviceSetupBlock.IdChanged += new EventHandler(mDataBlock_BlockIdChanged);


                // The serial settings are read into the fields directly rather than through the
                // properties, so nothing is written back to Options during construction.
                mPortName = SavedContainer<Options>.Instance.PortName;

                mDataBits = SavedContainer<Options>.Instance.DataBits;
                mParity = SavedContainer<Options>.Instance.PortParity;
                mStopBits = SavedContainer<Options>.Instance.PortStopBits;
                mPortSpeed = SavedContainer<Options>.Instance.PortSpeed;

                mAgilent = new AgilentDriver();

                mExtendedProperties = false;

                mWorker = new BackgroundWorker();
                mWorker.DoWork += mWorkerFunction;
                mWorker.RunWorkerCompleted += mWorkCompleted;

                mAccuracyCurrent = SavedContainer<Options>.Instance.AccuracyCurrent;
                mAccuracyVoltage = SavedContainer<Options>.Instance.AccuracyVoltage;

                mCurrentLrv = new LoadPoint(0, HartUnits.milliamperes);
                mCurrentLrv = new LoadPoint(20, HartUnits.milliamperes);
                mVoltageLrv = new LoadPoint(0, HartUnits.volts);
                mVoltageLrv = new LoadPoint(1, HartUnits.volts);

                mRange = SavedContainer<Options>.Instance.Range;
                mResolution = SavedContainer<Options>.Instance.Resolution;

                mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
                // With no saved format, a default is built. If the plugin name were "M", the
                // result is "M № {0} ... {1} ... {2}", because the doubled braces survive this
                // first Format call as single placeholders that GetDescription fills with serial
                // number, current accuracy and voltage accuracy.
                if (string.IsNullOrEmpty(mDescriptionFormat))
                    mDescriptionFormat = string.Format("{0} № {{0}} Погр. по току. {{1}}, Погр. по напр. {{2}}", mPluginInfo.Name);

                // Set device abilities
                mDeviceAbilities = DeviceAbilities.SupportBackgroundRead;
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }

        }

        /// <summary>
        /// Selecting a device record loads it and re-parents the setup block to that device with a
        /// default row. Selecting a setup block loads its XML and applies it through LoadDataBlock.
        /// </summary>
        void mDataBlock_BlockIdChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender == mDeviceInfoBlock)
                {
                    mDeviceInfoBlock.LoadData();

                    // ParentId must follow the device id so the setup block belongs to the newly
                    // chosen device.
                    mDeviceSetupBlock.ParentId = mDeviceInfoBlock.Id;
                    mDeviceSetupBlock.InitDefaultDataRow();
                }
                if (sender == mDeviceSetupBlock)
                {
                    mDeviceSetupBlock.LoadData();
                    LoadDataBlock();
                }
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
        }

        /// <summary>
        /// Connect device to communication port or network
        /// </summary>
        /// <returns>true on success</returns>
        public override ExchangeResult Connect()
        {
            // Default value
            ExchangeResult connectResult = ExchangeResult.With(ExchangeResult.Codes.Failed);

            try
            {
                if (!string.IsNullOrEmpty(mPortName))
                {
                    // WaitOne without a timeout blocks until the semaphore is free, so Connect
                    // waits for any running measurement or disconnect.
                    if (mLockSem.WaitOne())
                    {
                        Statuses.Instance.SetMessage(string.Format("{0}: Подключение на порту {1}", mInstanceName, mPortName));

                        // The configured name is passed through SerialPorts.ExtractComPortName
                        // before opening, together with speed, data bits, stop bits and parity.
                        if (mAgilent.Connect(SerialPorts.ExtractComPortName(mPortName), mPortSpeed, mDataBits, mStopBits, mParity))
                        {
                            // After opening, the meter is reset, its status cleared and it is put
                            // into remote mode; a 100 ms pause follows before success is reported.
                            mAgilent.RST();                            
                            mAgilent.CLS();
                            mAgilent.SYSTem_REMote();
                            Thread.Sleep(100);
                            connectResult = ExchangeResult.With(ExchangeResult.Codes.Success);
                        }
                        else
                            Statuses.Instance.SetMessage(string.Format("{0}: Ошибка подключения", mInstanceName, mPortName));

                        // Release happens only on paths that do not throw; an exception inside the
                        // block goes straight to the catch.
                        mLockSem.Release();
                    }
                    else MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodInfo.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }

            return connectResult;
        }

        /// <summary>
        /// Disconnect device
        /// </summary>
        public override ExchangeResult Disconnect()
        {
            // A port that is not connected counts as a successful disconnect, so Dispose and the
            // worker can call this unconditionally.
            ExchangeResult disResult = ExchangeResult.With(ExchangeResult.Codes.Failed);

            try
            {
                if (mAgilent.IsConnected)
                {
                    if (mLockSem.WaitOne())
                    {
                        Statuses.Instance.SetMessage(string.Format("{0}: Отключение порта", mInstanceName));

                        // The meter is returned to local mode before the port is closed, while the
                        // port is still open.
                        mAgilent.SYSTem_LOCal();
                        mAgilent.Disconnect();

                        disResult = ExchangeResult.With(ExchangeResult.Codes.Success);

                        mLockSem.Release();
                    }
                    else MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodInfo.GetCurrentMethod().Name));
                }
                else
                    disResult = ExchangeResult.With(ExchangeResult.Codes.Success);

            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
            return disResult;
        }

        /// <summary>
        /// Return true if device is connected
        /// </summary>
        public override bool IsConnected
        {
            get { return mAgilent.IsConnected; }
        }

        /// <summary>
        /// Creates data management control for the given device.
        /// </summary>
        /// <returns>UserControl or null</returns>
        protected override Control DataOperationControlCreate()
        {
            return new DataDisplayControl(this);
        }

        /// <summary>
        /// Save data
        /// </summary>
        /// <returns></returns>
        public DatabaseResult SaveDataBlock()
        {
            // Requires a chosen setup block (non-empty Id); otherwise nothing is written and the
            // user gets a message.
            DatabaseResult resultValue = DatabaseResult.With(DatabaseResult.Codes.Failed);

            string errorMessage = string.Empty;

            if (mDeviceSetupBlock != null)
            {
                if (mDeviceSetupBlock.Id != Guid.Empty)
                {
                    XmlNode node = mDeviceSetupBlock.XmlData;

                    // Each value lives in a child element named after its variable. The element is
                    // created when missing and then overwritten, so repeated saves update one
                    // element instead of adding duplicates.
                    XmlNode pressureNode = node[mVoltageDC.Name];
                    if (pressureNode == null)
                        pressureNode = node.AppendChild(node.OwnerDocument.CreateElement(mVoltageDC.Name));
                    mVoltageDC.SaveToXmlNode(pressureNode);

                    XmlNode tempNode = node[mCurrentDC.Name];
                    if (tempNode == null)
                        tempNode = node.AppendChild(node.OwnerDocument.CreateElement(mCurrentDC.Name));
                    mCurrentDC.SaveToXmlNode(tempNode);

                    XmlNode portNode = node["port"];
                    if (portNode == null)
                        portNode = node.AppendChild(node.OwnerDocument.CreateElement("port"));
                    // Convert.ToString turns a null port name into an empty string.
                    portNode.InnerText = Convert.ToString(mPortName);

                    XmlNode rangeNode = node["range"];
                    if (rangeNode == null)
                        rangeNode = node.AppendChild(node.OwnerDocument.CreateElement("range"));
                    // Range and resolution are stored as invariant enum text; LoadDataBlock reads
                    // them back by matching "MAX" and "MIN".
                    rangeNode.InnerText = GlobalEnumConverter.Conv(typeof(Range)).ConvertToInvariantString(mRange);

                    XmlNode resolutionNode = node["resolution"];
                    if (resolutionNode == null)
                        resolutionNode = node.AppendChild(node.OwnerDocument.CreateElement("resolution"));
                    resolutionNode.InnerText = GlobalEnumConverter.Conv(typeof(Resolution)).ConvertToInvariantString(mResolution);

                    // Only this call persists the block; the XML edits above change the in-memory
                    // node.
                    resultValue = mDeviceSetupBlock.SaveData();
                }
                else
                    errorMessage = string.Format("{0}: Необходимо выбрать блок настроек", mInstanceName);
            }
            else
                errorMessage = "Блок данных не определён (null)";

            // The result stays Failed on both error paths, and the message names the instance.
            if (!string.IsNullOrEmpty(errorMessage))
                MessageBox.Show(mHostWindow.Win, errorMessage, string.Format("Ошибка сохранения '{0}'", this.InstanceName));

            return resultValue;
        }

        //
        // IDeviceSaved Members
        //
        /// <summary>
        /// Read info from XML
        /// </summary>
        /// <param name="node">XML node with data</param>
        /// <returns>true on success</returns>
        public DatabaseResult ReadIds(XmlNode node)
        {
            // Empty or missing attributes leave the current ids untouched.
            DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                // deviceId is applied before blockId, so when both IdChanged handlers run, the
                // setup block already has its ParentId from the device before its own data is
                // loaded.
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

        /// <summary>
        /// Write info to XML
        /// </summary>
        /// <param name="node">XMl node where need to save data</param>
        /// <returns>true on success</returns>
        public DatabaseResult WriteIds(XmlNode node)
        {
            // Both attributes are created when missing and always overwritten, including with
            // Guid.Empty when no record is chosen.
            DatabaseResult saveResult = DatabaseResult.With(DatabaseResult.Codes.Failed);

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

                saveResult = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception ex)
            {
                saveResult = DatabaseResult.With(DatabaseResult.Codes.Failed);
                EventLogger.Instance.Log(ex);
            }
            return saveResult;
        }

        public bool FlushDataBlock()
        {
            bool resultValue = false;

            string errorMessage = string.Empty;

            if (!string.IsNullOrEmpty(errorMessage))
                MessageBox.Show(mHostWindow.Win, errorMessage, string.Format("Ошибка сохранения '{0}'", this.InstanceName));

            return resultValue;
        }


        /// <summary>
        /// Dispose method
        /// </summary>
        public override void Dispose()
        {
            // Dispose base class
            base.Dispose();

            // Disconnect
            Disconnect();

            // Save config
            SavedContainer<Options>.Save();
        }

        /// <summary>
        /// Only one job can run at a time. While the worker is busy, the new request is not queued:
        /// the user is told a cancellation is pending, or is asked whether to cancel the running
        /// job and must repeat the request afterwards.
        /// </summary>
        void StartWork(string value)
        {
            if (mWorker.IsBusy)
            {
                if (mWorker.CancellationPending)
                    MessageBox.Show(mHostWindow.Win, "Операция отменяется, подождите", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else if (MessageBox.Show(mHostWindow.Win, "Предыдущая операция не завершена. Продолжить? ", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    mWorker.CancelAsync();
            }
            else
            {
                // The argument becomes both the worker's e.Argument and the remembered job name in
                // thing.
                mWorker.RunWorkerAsync(value);
                thing = value;
            }
        }

        /// <summary>
        /// Runs on a worker thread. The serial number is read with its own connect and disconnect,
        /// so the port must not be held open by another caller for Connect to reach the meter.
        /// </summary>
        void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            string ret = string.Empty;
            if (e.Argument.ToString() == "read serial number")
            {
                // ExchangeResult is converted to bool here; any failure skips the query and leaves
                // ret empty.
                if ((bool)Connect())
                {
                    // A cancellation requested during Connect skips the identification query but
                    // still disconnects.
                    if (!mWorker.CancellationPending)
                        Driver.IDN_Get(out ret);

                    Disconnect();
                }
                // The result is set even when connecting failed, so mWorkCompleted receives an
                // empty string rather than null.
                e.Result = ret;
            }
        }

        void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Because e.Result is an empty string on failure rather than null, a failed read still
            // passes this check and sets the serial number to empty text.
            if (((e.Cancelled != true) && (thing == "read serial number") && (e.Result != null)))
            {
                // Going through the property runs its setter, which stores the value and raises
                // the serial-number change notification.
                SerialNumber = e.Result.ToString();
            }
        }

        bool LoadDataBlock()
        {
            bool bResult = false;

            // Returns false and changes nothing when no setup block is chosen. Otherwise each
            // element found is applied, and missing elements keep the current values.
            if (mDeviceSetupBlock.Id != Guid.Empty)
            {
                XmlNode node = mDeviceSetupBlock.XmlData;

                XmlNode varNode = node[mVoltageDC.Name];
                if (varNode != null)
                    mVoltageDC.LoadFromXmlNode(varNode);

                // The current variable is restored from the element named after it.
                XmlNode pressureNode = node[mCurrentDC.Name];
                if (pressureNode != null)
                    mCurrentDC.LoadFromXmlNode(pressureNode);

                XmlNode portNode = node["port"];
                // The port name is assigned to the field directly, so the Options default is not
                // changed by loading a setup block.
                if (portNode != null)
                    mPortName = portNode.InnerText;

                XmlNode rangeNode = node["range"];
                if (rangeNode != null)
                    switch (rangeNode.InnerText)
                    {
                        case "MAX": mRange = Range.MAX; break;
                        case "MIN": mRange = Range.MIN; break;
                        case "DEF":
                        default:
                            mRange = Range.DEF; break;
                    }

                XmlNode resolutionNode = node["resolution"];
                if (resolutionNode != null)
                    switch (resolutionNode.InnerText)
                    {
                        case "MAX": mResolution = Resolution.MAX; break;
                        case "MIN": mResolution = Resolution.MIN; break;
                        case "DEF":
                        default:
                            mResolution = Resolution.DEF; break;
                    }

                bResult = true;
            }

            return bResult;
        }

        protected override Control MainControlCreate()
        {
            return new MainLibInterface(mHostWindow, this);
        }
        #region IDeviceMeasuring Members

        /// <summary>
        /// Maps the internal unit codes 1 to 9 to HartUnits, keeping the value. Code 4 gives bars,
        /// for example. Codes 7 and 9 both produce millimeters of water, and any other code gives 0
        /// kilopascals regardless of the value.
        /// </summary>
        public static LoadPoint InternalUnitsToHart(double value, byte unit)
        {
            LoadPoint result = null;
            try
            {
                switch (unit)
                {
                    case 1: result = new LoadPoint(value, HartUnits.kilopascals); break;
                    case 2: result = new LoadPoint(value, HartUnits.megapascals); break;
                    case 3: result = new LoadPoint(value, HartUnits.pascals); break;
                    case 4: result = new LoadPoint(value, HartUnits.bars); break;
                    case 5: result = new LoadPoint(value, HartUnits.millibars); break;
                    case 6: result = new LoadPoint(value, HartUnits.millimeters_of_mercury_per_0_degress_C); break;
                    case 7: result = new LoadPoint(value, HartUnits.millimeters_of_water_per_68_degress_F); break;
                    case 8: result = new LoadPoint(value, HartUnits.kilograms_per_square_centimeter); break;
                    case 9: result = new LoadPoint(value, HartUnits.millimeters_of_water_per_68_degress_F); break;
                    default: result = new LoadPoint(0, HartUnits.kilopascals); break;
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Reverse of InternalUnitsToHart. The outputs start at 0 and code 1, so unlisted units, or
        /// a null argument (its exception is swallowed), yield value 0 with code 1. Millimeters of
        /// water always map to code 9, never 7.
        /// </summary>
        public static void HartUnitsToInternal(LoadPoint valueUnit, out double value, out byte unit)
        {
            value = 0;
            unit = 1;
            try
            {
                switch (valueUnit.Units)
                {
                    case HartUnits.kilopascals: value = valueUnit.Value; unit = 1; break;
                    case HartUnits.megapascals: value = valueUnit.Value; unit = 2; break;
                    case HartUnits.pascals: value = valueUnit.Value; unit = 3; break;
                    case HartUnits.bars: value = valueUnit.Value; unit = 4; break;
                    case HartUnits.millibars: value = valueUnit.Value; unit = 5; break;
                    case HartUnits.millimeters_of_mercury_per_0_degress_C: value = valueUnit.Value; unit = 6; break;
                    case HartUnits.kilograms_per_square_centimeter: value = valueUnit.Value; unit = 8; break;
                    case HartUnits.millimeters_of_water_per_68_degress_F: value = valueUnit.Value; unit = 9; break;
                    case HartUnits.pounds_per_square_inch:
                    case HartUnits.grams_per_square_centimeter:
                    case HartUnits.inches_of_water_per_68_degress_F:
                    default: value = 0; unit = 1; break;
                }
            }
            catch { }
        }

        #region IDeviceMeasuring Members

        /// <summary>
        /// Only the two variables owned by this device are measured; any other Variable returns
        /// false without touching the meter.
        /// </summary>
        bool ReadValue(Variable var)
        {
            bool retValue = false;
            if (var == mVoltageDC || var == mCurrentDC)
                retValue = GetDeviceValue(var, false);

            return retValue;
        }

        /// <summary>
        /// Makes request to device
        /// </summary>
        /// <returns></returns>
        bool GetDeviceValue(Variable var, bool getCodes)
        {
            bool bReturn = false;
            try
            {
                if (mLockSem.WaitOne(1000, false))
                {
                    try
                    {
                 double value;
                    CommandStatus cmdStatus;
                    if (var == mVoltageDC)
                    {

                        // The variable's "Value" sub-value is updated only when the command
                        // reports Ok; otherwise the previous reading stays.
                        cmdStatus = mAgilent.MEASure_VOLTage_DC(mRange, mResolution, out value);
                        if ( CommandStatus.Ok == cmdStatus)
                        {
                            mVoltageDC.SubValues["Value"].Value = value;
                            bReturn = true;
                        }
                    }

                    if (var == mCurrentDC)
                    {
                        cmdStatus = mAgilent.MEASure_CURRent_DC(mRange, mResolution, out value);
                        if (CommandStatus.Ok == cmdStatus)
                        {
                            // The current variable is in milliamperes, so the reading is scaled by
                            // 1000: 0.004 becomes 4.
                            mCurrentDC.SubValues["Value"].Value = value*1000;
                            bReturn = true;
                        }
                    }

                    }
                    finally
                    {
                        // The finally block releases the semaphore even if a measurement command
                        // throws.
                        mLockSem.Release();
                    }
                }
                else MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodInfo.GetCurrentMethod().Name));
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
            return bReturn;
        }

        #endregion IDeviceMeasuring Members

        #region IDeviceVariabled Members
        /// <summary>
        /// A new array is built on each call, so callers can modify it freely.
        /// </summary>
        public Guid[] SupportedSignals { get { return new Guid[] { mVoltageDC.VarId, mCurrentDC.VarId }; } }

        /// <summary>
        /// Returns null for any id that is neither this device's voltage nor current id.
        /// </summary>
        public Variable GetVariable(Guid varId) { if (varId == mVoltageDC.VarId) return mVoltageDC; if (varId == mCurrentDC.VarId) return mCurrentDC; return null; }


        /// <summary>
        /// GetValue compares against the Variable.VoltageId and Variable.CurrentId constants, which
        /// the constructor assigned to the two variables. An unmatched id returns false and leaves
        /// mLastMeasuredId unchanged.
        /// </summary>
        public bool GetValue(Guid varId)
        {
            bool result = false;
            if (varId == Variable.VoltageId)
            {
                result = ReadValue(mVoltageDC);
                mLastMeasuredId = varId;
            }
            if (varId == Variable.CurrentId)
            {
                result = ReadValue(mCurrentDC);
                mLastMeasuredId = varId;
            }

            return result;
        }

        public bool SetZero(Guid varId)
        {
            throw new Exception("Method not implemented");
        }

        /// <summary>
        /// Repeats the measurement for the id remembered by GetValue; before any matching GetValue
        /// call it uses the field's initial id.
        /// </summary>
        public bool GetLastValue()
        {
            return GetValue(mLastMeasuredId);
        }

        public bool SetUnits(HartUnits units)
        {
            return true;
        }

        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            // Ids other than current or voltage are ignored, and the method still returns true.
            if (varId == mCurrentDC.VarId)
            {
                mCurrentLrv = lrv;
                mCurrentUrv = urv;
            }
            if (varId == mVoltageDC.VarId)
            {
                mVoltageLrv = lrv;
                mVoltageUrv = urv;
            }
            return true;
        }

        /// <summary>
        /// The descriptions list must be non-null, since one line is appended for a matching id.
        /// For any other id, accuracy stays 0, nothing is added and the result is false.
        /// </summary>
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            bool result = false;
            accuracy = 0;
            if (varId == Variable.VoltageId)
            {
                accuracy = mAccuracyVoltage;
                descriptions.Add(string.Format("{0} № {1} КТu {2}", mPluginInfo.Name,mDeviceInfoBlock.SerialNumber, mAccuracyVoltage));
                result = true;
            }
            if (varId == Variable.CurrentId)
            {
                descriptions.Add(string.Format("{0} № {1} КТi {2}", mPluginInfo.Name, mDeviceInfoBlock.SerialNumber, mAccuracyCurrent));
                accuracy = mAccuracyCurrent;
                result = true;
            }

            return result;
        }

        public string GetDescription()
        {
            // Fills the format's {0}, {1} and {2} with serial number, current accuracy and voltage
            // accuracy; the DescriptionFormat setter relies on this call throwing for an invalid
            // format.
            return string.Format(mDescriptionFormat, mDeviceInfoBlock.SerialNumber, mAccuracyCurrent, mAccuracyVoltage);
        }

        #endregion
        #endregion IDeviceVariabled Members
    }
}
