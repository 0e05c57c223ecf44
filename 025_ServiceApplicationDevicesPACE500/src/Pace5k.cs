/*
 * Drives a pressure controller over a serial port through PaceDriver. It connects and reads the
 * device identity, sends pressure setpoints after matching the pressure mode and units, measures,
 * vents, and steps through calibration points. Settings shown as properties are written to the
 * saved options singleton and, for the port and ready wait, pushed to the driver; port, pressure
 * mode, first-subrange flag and ready wait also travel in calibration-data XML through the load
 * and save handlers. Device exchanges from UI calls, the ramp thread and the background
 * serial-number read are serialized by one single-slot semaphore. A typical order is Connect,
 * Initialize, then GotoNextPoint and SetupNextPoint with GetReady polling, or ChangeValue for a
 * slow ramp; Dispose stops the ramp, vents, disconnects and saves the options.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Xml;
using System.IO.Ports;

using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Devices.PACE5000.Classes;
using ServiceApplication.Devices.PACE5000.Classes.Options;


#endregion

namespace ServiceApplication.Devices.PACE5000
{
    [PropertyVisibleList("InstanceName", "*DeviceSetupInfo", "SerialNumber", "*Pstandard", "AccuracyPressure", 
        "DescriptionFormat","*FirstSubrangeOnly2", "OvershootType", "SlewType", "SlewRate", "PortName", 
        "PortSpeed", "DataBits", "StopBits", "PortParity", "ReadyWaitSeconds", "*DriverControlActive", "*DriverActiveOnZero", 
        "*DriverChannel")]
    [TypeConverter(typeof(PropertyFilterConverter))]
    public class Pace5k : DeviceBase, IDeviceMeasuring, IDeviceController, IDeviceCommon, ILibraryControl, IDisposable, IDeviceVariabled, IDeviceSaved
    {
        /// <summary>
        /// Initial and maximum count are both 1, so it behaves as a mutual-exclusion lock between
        /// threads. It is not re-entrant: a thread that holds it and calls another method that
        /// waits on it blocks until that wait times out, or forever for the waits without a
        /// timeout.
        /// </summary>
        private readonly Semaphore mLockSem = new Semaphore(1, 1);
        private Driver.PaceDriver mDriver;
        /// <summary>
        /// Becomes true only after Connect gets a device-info reply, and false when connecting or
        /// that reply fails; IsConnected also requires the driver's own connected flag.
        /// </summary>
        private bool mConnected;

        #region ...Configuration...

        /// <summary>
        /// Holds the device info, setup block and ids. Its load and save events are routed to
        /// CalibrationDataLoad and CalibrationDataSave so the controller settings travel with it.
        /// </summary>
        internal CalibrationDataBlock CalibrationData;

        private Driver.PressureMode mPressureType;
        private Driver.OvershootMode mOvershootType;
        private Driver.SlewMode mSlewType;
        private double mSlewRate;

        private Variables mVars;

        private string mPortName;
        private int mPortSpeed;
        private StopBits mStopBits;
        private int mDataBits;
        private Parity mParity;

        private bool mFirstSubrangeOnly;

        #endregion

        /// <summary>
        /// Starts from built-in defaults and then takes the port, ready wait, accuracy, description
        /// format and slew settings from the saved options. The driver must exist before
        /// UpdatePortParameters and ReadyWaitSeconds are used, which is why it is created partway
        /// through.
        /// </summary>
        public Pace5k(IHostWindow hostWindow) : base(hostWindow)
        {
            try
            {
                mPluginInfo = new PluginInfo();
                mVars = new Variables();
                // Overshoot, slew type and slew rate are replaced from the saved options further
                // down; the pressure mode keeps GageAuto until calibration data is loaded or the
                // property is set.
                mPressureType = PACE5000.Driver.PressureMode.GageAuto;
                mOvershootType = PACE5000.Driver.OvershootMode.NotAllowed;
                mSlewType = PACE5000.Driver.SlewMode.Maximum;
                mSlewRate = 100;
                CalibrationData = new CalibrationDataBlock(mPluginInfo, false);
                mFirstSubrangeOnly = false;

                mControllerOptions = SignalControllerOptions.None;

                CalibrationData = new CalibrationDataBlock(mPluginInfo, false);
                // Without these handlers, loading or saving calibration data would not restore or
                // store pressure mode, port, first-subrange flag and ready wait.
                CalibrationData.OnLoadData += CalibrationDataLoad;
                CalibrationData.OnSaveData += CalibrationDataSave;

                // The worker is used only for the background serial-number read started from the
                // SerialNumber setter.
                mWorker = new BackgroundWorker();
                mWorker.DoWork += mWorkerFunction;
                mWorker.RunWorkerCompleted += mWorkCompleted;
                
                mDeviceAbilities = DeviceAbilities.ComputerControlled;
                
                mAccuracyPressure = SavedContainer<Classes.Options.Options>.Instance.Device.AccuracyPressure;
                mDescriptionFormat = SavedContainer<Classes.Options.Options>.Instance.Device.DescriptionFormat;
            
                // An empty saved format gets a default built from the plugin name: with a name P
                // the doubled braces leave "P № {0} КТ {1}", whose {0} and {1} GetDescription
                // later fills with the serial number and accuracy.
                if (String.IsNullOrEmpty(mDescriptionFormat))
                {
                    mDescriptionFormat = String.Format("{0} № {{0}} КТ {{1}}", mPluginInfo.Name);
                    SavedContainer<Classes.Options.Options>.Instance.Device.DescriptionFormat = mDescriptionFormat;
                }
                mDriver = new Driver.PaceDriver();
                mConnected = false;

                mDriver.PressureMeasured += PressureMeasuredHandler;

                mPortName = SavedContainer<Classes.Options.Options>.Instance.Connection.PortName;
                mDataBits = SavedContainer<Classes.Options.Options>.Instance.Connection.DataBits;
                mParity   = SavedContainer<Classes.Options.Options>.Instance.Connection.PortParity;
                mStopBits = SavedContainer<Classes.Options.Options>.Instance.Connection.PortStopBits;
                mPortSpeed = SavedContainer<Classes.Options.Options>.Instance.Connection.PortSpeed;
                // Hands the five loaded port settings to the driver at once, so a later Connect
                // uses them without any property being set.
                UpdatePortParameters();

                mDriver.ReadyWaitSeconds = SavedContainer<Classes.Options.Options>.Instance.Device.ReadyWaitSeconds;

                mOvershootType = SavedContainer<Classes.Options.Options>.Instance.Device.OvershootType;
                mSlewType = SavedContainer<Classes.Options.Options>.Instance.Device.SlewType;
                mSlewRate = SavedContainer<Classes.Options.Options>.Instance.Device.SlewRate;
            
            }
            catch (Exception ex)
            {
                // Any failure above is only logged; fields not yet assigned keep their defaults,
                // and a null mDriver would make later calls fail.
                EventLogger.Instance.Log(ex);
            }
        }


        public Driver.PaceDriver Driver
        {
            get { return mDriver; }
        }

        public Classes.Variables Vars
        {
            get
            {
                return mVars;
            }
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string RangeString
        {
            get { return string.Empty; }
        }

        #region >>> IGetPoint <<<

        public RangesEnumerator Enum
        {
            get { return mEnum; }
        }

        public event EventHandler<PointSelectedEventArgs> PointSelected;

        /// <summary>
        /// Raises PointSelected only when something is subscribed.
        /// </summary>
        internal void CallPointSelected(PointSelectedSource pointSelectedSource, bool reverseStroke)
        {
            if(PointSelected!=null)
                PointSelected(this, new PointSelectedEventArgs(pointSelectedSource, reverseStroke));
        }
        #endregion

        #region ...Конфигурация...
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortName")]
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [TypeConverter(typeof(PortListTypeConverter))]
        public string PortName
        {
            get { return mPortName; }
            // Each of the five port setters stores its value in the saved options and then pushes
            // the full set to the driver; the new values take effect on the driver's next
            // connection or whenever it applies them.
            set
            {
                mPortName = value;
                SavedContainer<Classes.Options.Options>.Instance.Connection.PortName = mPortName;
                UpdatePortParameters();
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortStopBits")]
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public StopBits StopBits
        {
            get { return mStopBits; }
            set
            {
                mStopBits = value;
                SavedContainer<Classes.Options.Options>.Instance.Connection.PortStopBits = mStopBits;
                UpdatePortParameters();
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortParity")]
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public Parity PortParity
        {
            get { return mParity; }
            set
            {
                mParity = value;
                SavedContainer<Classes.Options.Options>.Instance.Connection.PortParity = mParity;
                UpdatePortParameters();
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortDataBits")]
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        public int DataBits
        {
            get { return mDataBits; }
            set
            {
                mDataBits = value;
                SavedContainer<Classes.Options.Options>.Instance.Connection.DataBits = mDataBits;
                UpdatePortParameters();
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortSpeed")]
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        public int PortSpeed
        {
            get { return mPortSpeed; }
            set
            {
                mPortSpeed = value;
                SavedContainer<Classes.Options.Options>.Instance.Connection.PortSpeed = mPortSpeed;
                UpdatePortParameters();
            }
        }

        /// <summary>
        /// Called from the constructor, every port setter and CalibrationDataLoad, always with all
        /// five values together.
        /// </summary>
        private void UpdatePortParameters()
        {
            mDriver.SetPortParameters(mPortName,mPortSpeed,mDataBits,mStopBits,mParity);
        }
        
        [LocalDisplayName(typeof(Properties.Resources), "SerialNumber")]
        [TypeConverter(typeof(ReadDataTypeConverter))]
        public override String SerialNumber
        {
            get { return CalibrationData.DeviceInfoBlock.SerialNumber; }
            // Two values act as commands: "Read..." starts a background read of the serial number
            // when a port is set, and "New..." is ignored. Any other string is stored in the
            // device info block and announced through CallSerialNumberChanged.
            set
            {
                try
                {
                    // If the worker is already busy, RunWorkerAsync throws
                    // InvalidOperationException, which the catch below logs.
                    if (value == "Read...")
                    {
                        if (!String.IsNullOrEmpty(mPortName))
                            StartWork("read serial number");
                    }
                    else if (value != "New...")
                    {
                        CalibrationData.DeviceInfoBlock.SerialNumber = value;
                        CallSerialNumberChanged();
                    }
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
            }
        }

        [LocalDescription(typeof(Properties.Resources), "DescPressureMode")]
        [LocalDisplayName(typeof(Properties.Resources), "PressureMode")]
        [LocalCategory(typeof(Properties.Resources), "CatControllerSettings")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public Driver.PressureMode PressureType
        {
            get { return mPressureType; }
            // Not stored in the saved options; the mode is kept only in calibration data and is
            // applied to the controller at the next SetPressure.
            set
            {
                mPressureType = value;
            }
        }
        [LocalDescription(typeof(Properties.Resources), "DescOvershootMode")]
        [LocalDisplayName(typeof(Properties.Resources), "OvershootMode")]
        [LocalCategory(typeof(Properties.Resources), "CatControllerSettings")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public Driver.OvershootMode OvershootType
        {
            get { return mOvershootType; }
            set
            {
                mOvershootType = value;
                SavedContainer<Classes.Options.Options>.Instance.Device.OvershootType = mOvershootType;
            }
        }
        [LocalDescription(typeof(Properties.Resources), "DescSlewMode")]
        [LocalDisplayName(typeof(Properties.Resources), "SlewMode")]
        [LocalCategory(typeof(Properties.Resources), "CatControllerSettings")]
        [TypeConverter(typeof(EnumTypeConverter))]
        public Driver.SlewMode SlewType
        {
            get { return mSlewType; }
            set { mSlewType = value;
            SavedContainer<Classes.Options.Options>.Instance.Device.SlewType = mSlewType;
            }
        }
        [LocalDescription(typeof(Properties.Resources), "DescSlewRate")]
        [LocalDisplayName(typeof(Properties.Resources), "SlewRate")]
        [LocalCategory(typeof(Properties.Resources), "CatControllerSettings")]
        public double SlewRate
        {
            get { return mSlewRate; }
            set { mSlewRate = value;
            SavedContainer<Classes.Options.Options>.Instance.Device.SlewRate = mSlewRate;
            }
        }

        /// <summary>
        /// Read when InitializeEnumerator builds the enumerator, so changing it later affects only
        /// the next enumerator. It is also persisted in calibration data, not in the options.
        /// </summary>
        public bool FirstSubrangeOnly
        {
            get { return mFirstSubrangeOnly; }
            set { mFirstSubrangeOnly = value; }
        }

        [LocalDisplayName(typeof(Properties.Resources), "FirstSubrangeOnly")]
        public BooleanType FirstSubrangeOnly2
        {
            // Exposes the same flag as a Yes/No value for the property grid; any value other than
            // Yes sets it to false.
            get { return mFirstSubrangeOnly ? BooleanType.Yes : BooleanType.No; }
            set { mFirstSubrangeOnly = value == BooleanType.Yes; }
        }

        [LocalDisplayName(typeof(Properties.Resources), "AccuracyPressure")]
        [LocalDescription(typeof(Properties.Resources), "DescAccuracyPressure")]
        public double AccuracyPressure
        {
            get { return mAccuracyPressure; }
            set
            {
                mAccuracyPressure = value;
                SavedContainer<Classes.Options.Options>.Instance.Device.AccuracyPressure = mAccuracyPressure;
            }
        }
        [LocalDisplayName(typeof(Properties.Resources), "ReadyWaitSeconds")]
        [LocalCategory(typeof(Properties.Resources), "CatControllerSettings")]
        [LocalDescription(typeof(Properties.Resources), "DescReadyWaitSeconds")]
        public int ReadyWaitSeconds
        { get
        {
            return mDriver.ReadyWaitSeconds;
        } 
            set
        {
            // Keeps the wait between 5 seconds and one day: 3 becomes 5, 100000 becomes 86400, and
            // 120 is kept.
            if (value < 5)
                mDriver.ReadyWaitSeconds = 5;
            else if (value > (60 * 60 * 24))
                mDriver.ReadyWaitSeconds = 60 * 60 * 24;
            else
                mDriver.ReadyWaitSeconds = value;

            // The clamped value is read back from the driver, so the options always hold what the
            // driver uses.
            SavedContainer<Classes.Options.Options>.Instance.Device.ReadyWaitSeconds = mDriver.ReadyWaitSeconds;
        }
        }

        [LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
        [LocalDescription(typeof(Properties.Resources), "DescDescriptionFormat")]
        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            // Tries the new format by building a description with the current serial number and
            // accuracy and showing it. It is saved only when that formatting succeeds; a
            // FormatException or any other error restores the previous format and shows the error
            // text.
            set
            {
                string old = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    string newDescription = GetDescription();
                    MessageBox.Show(mHostWindow.Win, newDescription, "Принят новый формат описания", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SavedContainer<Classes.Options.Options>.Instance.Device.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception ex)
                {
                    mDescriptionFormat = old;
                    MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion



        #region >>> Control creation <<<

        /// <summary>
        /// The device's main control is a DevicesListMenu bound to this instance.
        /// </summary>
        protected override Control MainControlCreate()
        {
            return new InternalControls.Menu.DevicesListMenu(this);
        }
        #endregion

        /// <summary>
        /// Applies the overshoot mode, slew mode and slew rate in that order, reading back each
        /// mode before moving on. Returns false when the semaphore is not free within 5 seconds, a
        /// read-back fails or differs, or an exception is logged.
        /// </summary>
        public bool Initialize()
        {
            bool retvalue = false;
            if (mLockSem.WaitOne(5000, false))
            {
                try
                {
                    mDriver.SetSlewOvershoot(mOvershootType);

                    Driver.CommandStatus status = PACE5000.Driver.CommandStatus.Ok;

                    Driver.OvershootMode curOvershootType;
                    status = mDriver.GetSlewOvershoot(out curOvershootType);
                    // The slew mode is sent only when the controller reports the overshoot mode
                    // just set, so a mismatch stops the sequence here.
                    if (status == PACE5000.Driver.CommandStatus.Ok && curOvershootType == mOvershootType)
                    {
                        mDriver.SetSlewMode(mSlewType);
                        Driver.SlewMode curSlewType;
                        status = mDriver.GetSlewMode(out curSlewType);
                        if (status == PACE5000.Driver.CommandStatus.Ok && curSlewType == mSlewType)
                        {
                            // The slew rate is sent without a read-back, and the method reports
                            // success once both modes were confirmed.
                            mDriver.SetSlewRate(mSlewRate);
                            retvalue = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
                finally
                {
                    mLockSem.Release();
                }
            }
            return retvalue;
        }

        /// <summary>
        /// Only compares the units of the upper and lower range values; the value's units and all
        /// numbers are not checked. Returns CommandFailed on differing units, otherwise Ok.
        /// </summary>
        private Driver.CommandStatus CheckRangeCorrect(LoadPoint lrv,LoadPoint urv,LoadPoint value)
        {
            Driver.CommandStatus status = PACE5000.Driver.CommandStatus.CommandFailed;
            if (urv.Units != lrv.Units)
                return status;
            return PACE5000.Driver.CommandStatus.Ok;
        }

        /// <summary>
        /// Reads the current pressure into the Value sub-value and units of Pstandard. Returns
        /// false when the semaphore is not free within 5 seconds (the status stays CommonError),
        /// when the read fails, or when an exception is logged.
        /// </summary>
        public bool GetPressure()
        {
            LoadPoint point;
            Driver.CommandStatus status = PACE5000.Driver.CommandStatus.CommonError;
            if (mLockSem.WaitOne(5000, false))
            {
                try
                {
                    Statuses.Instance.SetMessage(String.Format("{0}: Измерение давления",mInstanceName));
                    status = mDriver.GetPressure(out point);
                    if (status == PACE5000.Driver.CommandStatus.Ok)
                    {
                        Vars.Pstandard.SubValues["Value"].Value = point.Value;
                        Vars.Pstandard.UsedUnits = point.Units;
                    }
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
                finally
                {
                    mLockSem.Release();
                }
            }
            return status == PACE5000.Driver.CommandStatus.Ok;
        }

        #region ...Changer...

        /// <summary>
        /// Starts a ramp thread only when none is recorded, so a second call while one runs does
        /// nothing.
        /// </summary>
        private void ChangerStart()
        {
            if (mThChanger == null)
            {
                mThChangerNeedStop = false;
                mThChanger = new Thread(ChangerFunction);
                mThChanger.Start();
            }
        }

        /// <summary>
        /// Sets the stop flag before Join so both loops in ChangerFunction exit at their next
        /// check; the thread reference is cleared even if Join throws.
        /// </summary>
        private void ChangerStop()
        {
            mThChangerNeedStop = true;
            if (mThChanger != null)
            {
                try
                {
                    mThChanger.Join();
                }
                finally
                {
                    mThChanger = null;
                }
            }
        }
        
        /// <summary>
        /// Runs on its own thread. It first sets the start pressure and waits for readiness, then
        /// switches on the controller's slow increase or decrease and polls the pressure until it
        /// reaches the target or a stop is requested, and finally switches the slow mode off.
        /// </summary>
        private void ChangerFunction()
        {
            // From 10 to 50 ramps upward; from 50 to 10, or with equal values, it ramps downward.
            bool increaseMode = mThChangerPressureFrom < mThChangerPressureTo;
            Statuses.Instance.SetMessage("Установка начального давления");
            // SetValue takes the upper value first, so the target goes in as the upper range and
            // the start pressure as both the lower range and the setpoint.
            SetValue(new LoadPoint(mThChangerPressureTo, Vars.Pstandard.UsedUnits),
                      new LoadPoint(mThChangerPressureFrom, Vars.Pstandard.UsedUnits),
                      new LoadPoint(mThChangerPressureFrom, Vars.Pstandard.UsedUnits));
            Statuses.Instance.SetMessage("Ожидание готовности начального давления");
            // Polls readiness every 50 ms; GetReady also reads the pressure each time. A stop
            // request ends the wait early.
            while (!mThChangerNeedStop)
            {
                if (GetReady())
                    break;
                Thread.Sleep(50);
            }
            Statuses.Instance.SetMessage("Изменение давления...");
            LoadPoint point;
            // The ramp's own exchanges take the device semaphore too, so the UI and the worker
            // cannot come between their commands and replies.
            mLockSem.WaitOne();
            try
            {
                if (increaseMode)
                    mDriver.IncreaseSlowly(true);
                else
                    mDriver.DecreaseSlowly(true);
                mDriver.GetPressure(out point);
            }
            finally
            {
                mLockSem.Release();
            }
            bool finish = false;
            // Each pass compares the previous reading with the target before taking a new one,
            // then pauses 200 ms. Increasing to 50, a reading of 49.8 continues and 50.1 ends the
            // loop; decreasing to 10, 10.3 continues and 9.9 ends it.
            while (!finish && !mThChangerNeedStop)
            {
                if (increaseMode)
                {
                    if (point.Value >= mThChangerPressureTo)
                        finish = true;
                }
                else
                {
                    if (point.Value <= mThChangerPressureTo)
                        finish = true;
                }
                mLockSem.WaitOne();
                try
                {
                    mDriver.GetPressure(out point);
                }
                finally
                {
                    mLockSem.Release();
                }
                Thread.Sleep(200);
            }

            // The slow mode is switched off after the loop however it ended, including after a
            // stop request.
            mLockSem.WaitOne();
            try
            {
                if (increaseMode)
                    mDriver.IncreaseSlowly(false);
                else
                    mDriver.DecreaseSlowly(false);
            }
            finally
            {
                mLockSem.Release();
            }

            Statuses.Instance.SetMessage("Давление установлено");
            // Clearing the reference lets ChangerStart launch a new ramp after this one has
            // finished by itself.
            mThChanger = null;
        }
        #endregion

        /// <summary>
        /// Starts venting and polls for completion up to 10 times, 100 ms apart (about one second).
        /// Returns false only when the vent command is refused; it returns true whether or not
        /// completion was seen within those polls.
        /// </summary>
        private bool PerformVent()
        {
            Statuses.Instance.SetMessage(String.Format("{0}: Вентиляция", mInstanceName));
            bool completed;
            Driver.CommandStatus status = mDriver.SetVent(PACE5000.Driver.VentCommand.Start);
            if (status != PACE5000.Driver.CommandStatus.Ok)
                return false;

            for (int i = 10; i > 0; i--)
            {
                completed = mDriver.GetVentCompleted();
                if (completed)
                    break;
                Thread.Sleep(100);
            }
            // Clears the driver's ready flag so readiness must come from a new setpoint after the
            // vent.
            mDriver.ResetReady();
            
            return true;
        }

        /// <summary>
        /// Called when the driver raises PressureMeasured; copies the driver's last pressure value
        /// and units into Pstandard.
        /// </summary>
        private void PressureMeasuredHandler(object sender, EventArgs e)
        {
            Vars.Pstandard.SubValues["Value"].Value = mDriver.PressureValue.Value;
            Vars.Pstandard.UsedUnits = mDriver.PressureValue.Units;
        }


        /// <summary>
        /// Rebuilds the device's section of the calibration XML with the Pstandard variable,
        /// pressure mode, first-subrange flag, port name and ready wait. Enum and numeric values
        /// use invariant text so CalibrationDataLoad reads them back the same way on any culture.
        /// </summary>
        private void CalibrationDataSave(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            XmlNode node = e.Node;
            // RemoveAll drops every child and attribute, so the lookups below find nothing and
            // each element is created anew.
            node.RemoveAll();

            XmlNode subNode = node[Vars.Pstandard.Name];
            if (subNode == null)
                subNode = node.AppendChild(node.OwnerDocument.CreateElement(Vars.Pstandard.Name));
            Vars.Pstandard.SaveToXmlNode(subNode);


            XmlNode pressureTypeNode = node["pressureType"];
            if (pressureTypeNode == null)
                pressureTypeNode = node.AppendChild(node.OwnerDocument.CreateElement("pressureType"));
            pressureTypeNode.InnerText = GlobalEnumConverter.Conv(typeof(Driver.PressureMode)).ConvertToInvariantString(mPressureType);

            XmlNode firstSubrangeOnlyNode = node["firstSubrangeOnly"];
            if (firstSubrangeOnlyNode == null)
                firstSubrangeOnlyNode = node.AppendChild(node.OwnerDocument.CreateElement("firstSubrangeOnly"));
            firstSubrangeOnlyNode.InnerText = Convert.ToString(mFirstSubrangeOnly, CultureInfo.InvariantCulture);

            XmlNode portNode = node["port"];
            if (portNode == null)
                portNode = node.AppendChild(node.OwnerDocument.CreateElement("port"));
            portNode.InnerText = mPortName;

            XmlNode readyWaitNode = node["readyWait"];
            if (readyWaitNode == null)
                readyWaitNode = node.AppendChild(node.OwnerDocument.CreateElement("readyWait"));
            readyWaitNode.InnerText = Convert.ToString(mDriver.ReadyWaitSeconds, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Restores what CalibrationDataSave writes. Each missing element leaves the current value
        /// in place, while a malformed value throws out of the handler.
        /// </summary>
        private void CalibrationDataLoad(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            XmlNode node = e.Node;
            XmlNode subNode = node[Vars.Pstandard.Name];
            // When no element carries the variable's own name, an element named Pstandart is read
            // instead.
            if (subNode == null)
                subNode = node["Pstandart"];

            if (subNode != null)
                Vars.Pstandard.LoadFromXmlNode(subNode);

            XmlNode pressureTypeNode = node["pressureType"];
            if (pressureTypeNode != null)
                mPressureType = (Driver.PressureMode)GlobalEnumConverter.Conv(typeof(Driver.PressureMode)).ConvertFromInvariantString(pressureTypeNode.InnerText);

            XmlNode firstSubrangeOnlyNode = node["firstSubrangeOnly"];
            if (firstSubrangeOnlyNode != null)
                mFirstSubrangeOnly = Convert.ToBoolean(firstSubrangeOnlyNode.InnerText, CultureInfo.InvariantCulture);

            XmlNode portNode = node["port"];
            // The loaded port goes to the driver at once, but unlike the PortName setter it is not
            // saved to the options.
            if (portNode != null)
            {
                mPortName = portNode.InnerText;
                UpdatePortParameters();
            }

            XmlNode readyWaitNode = node["readyWait"];
            if (readyWaitNode != null)
                mDriver.ReadyWaitSeconds  = Convert.ToInt32(readyWaitNode.InnerText, CultureInfo.InvariantCulture);
        }
        
        #region >>> IDeviceController members <<<

        /// <summary>
        /// Sends an abort only when the semaphore is free within 5 seconds; otherwise nothing is
        /// sent.
        /// </summary>
        public void Abort()
        {
            if (mLockSem.WaitOne(5000, false))
            {
                mDriver.Abort();
                mLockSem.Release();
            }
        }

        /// <summary>
        /// Aborts any running command, then vents; the vent runs after Abort has released the
        /// semaphore.
        /// </summary>
        public void Purge()
        {
            Abort();
            PerformVent();
        }

        /// <summary>
        /// Returns false without changes when the start and target units differ. Otherwise it stops
        /// and waits for any running ramp, stores the new endpoints and starts a fresh ramp thread,
        /// returning true as soon as it starts rather than when the target is reached.
        /// </summary>
        public bool ChangeValue(LoadPoint fromValue, LoadPoint toValue, bool quickly)
        {
            bool retval = true;
            if (fromValue.Units != toValue.Units)
                return false;
            ChangerStop();
            mThChangerPressureFrom = fromValue.Value;
            mThChangerPressureTo = toValue.Value;
            // The ramp thread builds all its points with Pstandard's units, so they are set before
            // the thread starts.
            Vars.Pstandard.UsedUnits = fromValue.Units;
            ChangerStart();
            retval = true;
            return retval;
        }
        #endregion

        /// <summary>
        /// These ramp fields are written by ChangeValue and ChangerStop and read by the ramp
        /// thread.
        /// </summary>
        private bool mThChangerNeedStop;
        private double mThChangerPressureFrom;
        private double mThChangerPressureTo;
        private Thread mThChanger;
        private Guid mLastMeasuredId;
        private RangesEnumerator mEnum;
        private Variable mSetupPointValue;
        
        /// <summary>
        /// Builds a fresh point enumerator over Pstandard using the current first-subrange flag and
        /// clears the driver's ready flag, so the first point needs a new setpoint before it counts
        /// as ready.
        /// </summary>
        public void InitializeEnumerator()
        {

            mEnum = new RangesEnumerator(Vars.Pstandard, mFirstSubrangeOnly);
            mDriver.ResetReady();
        }

        /// <summary>
        /// The getter throws until GotoNextPoint (or the setter) has supplied a point.
        /// </summary>
        public Variable SetupPointValue
        {
            get
            {
                if (mSetupPointValue == null)
                    throw new Exception("Перед получением SetupPointValue должен быть вызван метод GotoNextPoint");
                return mSetupPointValue;
            }
            set { mSetupPointValue = value; }
        }

        /// <summary>
        /// Sends the current setup point to the controller; GotoNextPoint must have produced a
        /// Variable first. After the attempt, the display shows whether the enumerator is on the
        /// reverse stroke.
        /// </summary>
        public bool SetupNextPoint()
        {
            bool retval = false;
            mDriver.ResetReady();

            // The point's URV, LRV and Point sub-values become the upper range, lower range and
            // setpoint, all in the point's units.
            retval = SetValue(new LoadPoint(mSetupPointValue.SubValues["URV"].Value, mSetupPointValue.UsedUnits),
                      new LoadPoint(mSetupPointValue.SubValues["LRV"].Value, mSetupPointValue.UsedUnits),
                      new LoadPoint(mSetupPointValue.SubValues["Point"].Value, mSetupPointValue.UsedUnits));

            if (mEnum != null && mDataDisplayControl != null)
            {
                ((mDataDisplayControl as ExternalControls.DataDisplayControl)).SetStroke(mEnum.ReverseMode);
            }
            return retval;
        }

        /// <summary>
        /// Shows the point on the display control if there is one, records the point's units on
        /// Pstandard and sends the setpoint through SetPressure. Returns false without sending when
        /// the upper and lower range units differ.
        /// </summary>
        public bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value)
        {
            bool retval = false;

            if (mDataDisplayControl != null) {   
                ( mDataDisplayControl as ExternalControls.DataDisplayControl).ShowPoint(urv, lrv, value);
            }   
            // The units are recorded before the range check, so they change even when the point is
            // then rejected.
            Vars.Pstandard.UsedUnits = value.Units;
            Driver.CommandStatus status = CheckRangeCorrect(lrv, urv, value);
            if (status == PACE5000.Driver.CommandStatus.Ok)
                retval = SetPressure(value);
            return retval;
        }

        /// <summary>
        /// Combines the gate set through SetReady with the driver's last known ready flag, without
        /// querying the device.
        /// </summary>
        public bool Ready
        {
            get { return mReadyEnabled && mDriver.Ready; }
        }

        /// <summary>
        /// Starts enabled; only SetReady changes it.
        /// </summary>
        private bool mReadyEnabled = true;

        /// <summary>
        /// The check disables readiness while it moves to the next point; the driver's own ready
        /// flag is kept.
        /// </summary>
        public void SetReady(bool isReadyEnabled)
        {
            SetReady(isReadyEnabled, true);
        }

        /// <summary>
        /// With isReadyKept false the driver forgets its readiness: it is ready again only after
        /// the next set point and its wait.
        /// </summary>
        public void SetReady(bool isReadyEnabled, bool isReadyKept)
        {
            mReadyEnabled = isReadyEnabled;
            if (!isReadyKept)
                mDriver.ResetReady();
        }

        /// <summary>
        /// Matches the controller's pressure mode to PressureType and its units to the requested
        /// ones before sending the setpoint. On success it records the setpoint in Pstandard's
        /// Point sub-value and returns true; a failure leaves a status message, an exception is
        /// logged, and a busy semaphore shows a message box after 10 seconds.
        /// </summary>
        public bool SetPressure(LoadPoint value)
        {
            Driver.CommandStatus status = PACE5000.Driver.CommandStatus.CommonError;
            if (mLockSem.WaitOne(10000, false))
            {
                try
                {
                    Statuses.Instance.SetMessage(String.Format("{0}: Установка давления {1} {2}",mInstanceName, value.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(value.Units)));

                    Driver.PressureMode newRangeType;
                    // This read decides whether a mode change is needed; its status is overwritten
                    // by the later steps.
                    status = mDriver.GetPressureType(out newRangeType);

                    // The mode is changed only when it differs, and is read back to confirm; a
                    // failed change shows a message, and the check after the units step keeps
                    // the setpoint from being sent.
                    if (newRangeType != mPressureType)
                    {
                        status = mDriver.SetPressureType(mPressureType);
                        status = mDriver.GetPressureType(out newRangeType);
                        if (newRangeType != mPressureType)
                        {
                            MessageBox.Show(mHostWindow.Win, String.Format("Не удалось изменить диапазон на {0}", mPressureType == PACE5000.Driver.PressureMode.Absolute ? "абсолютный" : "избыточный"), "need change", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            status = PACE5000.Driver.CommandStatus.CommandFailed;
                        }
                        else
                        {
                            MessageBox.Show(mHostWindow.Win, String.Format("Диапазон был изменен на {0}", mPressureType == PACE5000.Driver.PressureMode.Absolute ? "абсолютный" : "избыточный"), "need change", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }

                    // From here the status comes from the unit commands, so an earlier failed mode
                    // command counts only through the comparison with the read-back mode below.
                    status = mDriver.SetUnits(value.Units);
                    HartUnits currentHUnits;
                    double currentHValue;
                    status = mDriver.GetUnits(out currentHUnits, out currentHValue);

                    // GetUnits returns a scale value next to the unit; anything that does not
                    // round to 1 (e.g. 0.6 or 1.5), a unit mismatch or a pressure mode left
                    // unchanged above counts as failed, and the setpoint is not sent.
                    if (Math.Round(currentHValue) != 1 || currentHUnits != value.Units || newRangeType != mPressureType)
                    {
                        status = PACE5000.Driver.CommandStatus.CommandFailed;
                    }

                    if (status == PACE5000.Driver.CommandStatus.Ok)
                    {
                        status = mDriver.SetPressure(value.Value);
                        if (status == PACE5000.Driver.CommandStatus.Ok)
                        {
                            // Only a setpoint the controller accepted is recorded in Pstandard.
                            Vars.Pstandard.SubValues["Point"].Value = value.Value;
                            Vars.Pstandard.UsedUnits = value.Units;
                        }
                        else
                        {
                            Statuses.Instance.SetMessage(String.Format("{0}: Ошибка при установке величины давления {1}",mInstanceName, value.Value));
                        }
                    }
                    else
                    {
                        Statuses.Instance.SetMessage(String.Format("{0}: Ошибка при установке единиц измерения {1}", mInstanceName, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(value.Units)));
                    }
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
                finally
                {
                    mLockSem.Release();
                }
            }
            else
            {
                // The message names the method whose wait timed out.
                MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            return status == PACE5000.Driver.CommandStatus.Ok;
        }

        #region >>> IDeviceMeasuring members <<<
        /// <summary>
        /// Only the pressure id triggers a reading and is remembered for GetLastValue; any other id
        /// returns true without a reading.
        /// </summary>
        public bool GetValue(System.Guid varId)
        {
            bool retVal = true;
            if (varId == Variable.PressureId)
            {
                mLastMeasuredId = varId;
                retVal = GetPressure();
            }
            return retVal;

        }

        #endregion

        #region >>> IDeviceController members <<<

        /// <summary>
        /// Setting the options also shows or hides the display control's manual controls according
        /// to the ManualControlHidden flag.
        /// </summary>
        public SignalControllerOptions ControllerOptions
        {
            get { return mControllerOptions; }
            set
            {
                mControllerOptions = value;
                if (mDataDisplayControl != null)
                    ((mDataDisplayControl as ExternalControls.DataDisplayControl)).ManualControlHidden = (mControllerOptions & SignalControllerOptions.ManualControlHidden) == SignalControllerOptions.ManualControlHidden;
            }
        }

        /// <summary>
        /// True only when readiness is enabled, the driver's ready query succeeds and its ready
        /// flag is set. The pressure is read afterwards in every case, so each poll also updates
        /// Pstandard.
        /// </summary>
        public bool GetReady()
        {
            Guid guid = Guid.NewGuid();
            bool retValue = false;
            if (mReadyEnabled && mDriver.GetReady() == PACE5000.Driver.CommandStatus.Ok && mDriver.Ready)
                retValue = true;
            GetPressure();
            return retValue;
        }

        /// <summary>
        /// Creates the enumerator on first use, advances it and keeps its current item as the setup
        /// point. The return value is that of MoveNext, so false marks the end of the points.
        /// </summary>
        public bool GotoNextPoint()
        {
            if (mEnum == null)
                InitializeEnumerator();
            bool retval = mEnum.MoveNext();
            // An item that is not a Variable leaves the setup point null, and SetupPointValue then
            // throws.
            mSetupPointValue = mEnum.Current as Variable;
            return retval;
        }

        /// <summary>
        /// A new one-element array with Pstandard's id is built on every read.
        /// </summary>
        public Guid[] SupportedSignals
        {
            get
            {
                Guid[] ids = 
                   {
                    mVars.Pstandard.VarId
                };
                return ids;
            }
        }

        /// <summary>
        /// Returns Pstandard for its id and null for any other id.
        /// </summary>
        public Variable GetVariable(Guid varId)
        {
            if (varId == mVars.Pstandard.VarId)
                return mVars.Pstandard;
            return null;
        }
        #endregion

        #region >>> IDevice members <<<

        /// <summary>
        /// Opens the port, switches the controller to local control and reads its identity. Returns
        /// Failed at once for an empty port name; the device counts as connected only after the
        /// identity reply, which also fills the id, serial number and version.
        /// </summary>
        public override ExchangeResult Connect()
        {
            ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Failed);

            if (String.IsNullOrEmpty(mPortName))
                return exchangeResult;

            // Waits without a timeout, so a long exchange on another thread holds Connect until it
            // finishes.
            if (mLockSem.WaitOne())
            {
                try
                {
                    Statuses.Instance.SetMessage(string.Format("{0}: Подключение на порту {1}...",mInstanceName, mPortName));
                    exchangeResult = mDriver.Connect();
                    if (exchangeResult.Code == ExchangeResult.Codes.Success)
                    {
                        Statuses.Instance.SetMessage(string.Format("{0}: Подключение на порту {1} произведено",mInstanceName,  mPortName));
                    }
                    else
                    {
                        mConnected = false;
                        Statuses.Instance.SetMessage(string.Format("{0}: Подключение на порту {1} не удалось",mInstanceName, mPortName));
                        return exchangeResult;
                    }
                    mDriver.SetLocal();
                    DeviceInfo info;
                    Driver.CommandStatus status = mDriver.GetDeviceInfo(out info);
                    if (status == PACE5000.Driver.CommandStatus.Ok)
                    {
                        // The id is the manufacturer and model joined by a space, and the reported
                        // serial replaces the one in the device info block.
                        mId = info.Manufacturer + " " + info.Model;
                        CalibrationData.DeviceInfoBlock.SerialNumber = info.Serial;
                        mVersion = info.Version; ;
                        mConnected = true;
                        Statuses.Instance.SetMessage(String.Format("{0}: Ответ от прибора получен", mInstanceName));
                    }
                    else
                    {
                        mConnected = false;
                        Statuses.Instance.SetMessage(String.Format("{0}: Нет ответа от прибора", mInstanceName));
                       exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Failed);
                    }
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
                finally
                {
                    mLockSem.Release();
                }
            }
            else
            {
                MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            return exchangeResult;
        }

        /// <summary>
        /// Vents the controller, returns it to local control and closes the port while holding the
        /// semaphore. Returns Success at once when not connected, and Failed when an exception is
        /// logged.
        /// </summary>
        public override ExchangeResult Disconnect()
        {
            ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Failed);

            if (!IsConnected)
            {
                exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
                return exchangeResult;
            }

            if (mLockSem.WaitOne())
            {
                try
                {
                    Statuses.Instance.SetMessage(String.Format("{0}: Отключение порта", mInstanceName));
                    // The vent runs before the port closes so the controller is not left holding
                    // pressure.
                    PerformVent();
                    mDriver.SetLocal();
                    mDriver.Disconnect();
                    exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
                    Statuses.Instance.SetMessage(String.Format("{0}: Порт отключён", mInstanceName));
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
                finally
                {
                    mLockSem.Release();
                }
            }
            else
            {
                MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            return exchangeResult;
        }

        /// <summary>
        /// Requires both the driver's open connection and a successful identity read from Connect.
        /// </summary>
        public override bool IsConnected
        {
            get { return mDriver.IsConnected && mConnected; }
        }

        public DeviceDataBlock DeviceInfo
        {
            get { return CalibrationData.DeviceInfoBlock; }
            set { CalibrationData.DeviceInfoBlock = value; }
        }

        /// <summary>
        /// SetValue, SetupNextPoint and ControllerOptions cast the data display control to this
        /// type.
        /// </summary>
        protected override Control DataOperationControlCreate()
        {
            return new Devices.PACE5000.ExternalControls.DataDisplayControl(this);
        }

        /// <summary>
        /// Delegates to Initialize, which applies the overshoot and slew settings.
        /// </summary>
        public override bool InitializeInformation()
        {
            return Initialize();
        }

        /// <summary>
        /// A running ramp is stopped first; Disconnect vents the controller, and then the options are
        /// saved to storage.
        /// </summary>
        public override void Dispose()
        {
            ChangerStop();
            base.Dispose();
            Disconnect();
            SavedContainer<Classes.Options.Options>.Save();
        }
        public bool SetZero(Guid varId)
        {
            // Zeroing is not supported and always throws.
            throw new Exception("Method not implemented");
        }

        /// <summary>
        /// Repeats GetValue with the id from the last pressure request.
        /// </summary>
        public bool GetLastValue()
        {
            return GetValue(mLastMeasuredId);
        }

        /// <summary>
        /// Sets the controller's units and returns true only when the read-back status is Ok, the
        /// units match and the returned scale rounds to 1. A busy semaphore shows a message box
        /// after 10 seconds and returns false.
        /// </summary>
        public bool SetUnits(HartUnits newUnits)
        {
            bool retval = false;
            Driver.CommandStatus status = PACE5000.Driver.CommandStatus.CommonError;
            if (mLockSem.WaitOne(10000, false))
            {
                try
                {
                    Statuses.Instance.SetMessage(String.Format("{0}: Установка единиц измерения {1}", mInstanceName, Vars.Pstandard.UsedUnits));

                    status = mDriver.SetUnits(newUnits);

                    HartUnits currentHUnits;
                    double currentHValue;
                    status = mDriver.GetUnits(out currentHUnits, out currentHValue);

                    // Math.Round rounds halves to even: a scale of 1.4 gives 1 and passes, 1.5
                    // gives 2 and fails, 0.4 gives 0 and fails.
                    if (status == PACE5000.Driver.CommandStatus.Ok && Math.Round(currentHValue) == 1 && currentHUnits == newUnits)
                    {
                        retval = true;
                    }

                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
                finally
                {
                    mLockSem.Release();
                }
            }
            else
            {
                MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            return retval;
        }

        private string mVersion;

        private String mId;
        private SignalControllerOptions mControllerOptions;
        private BackgroundWorker mWorker;
        private double mAccuracyPressure;
        private string mDescriptionFormat;

        /// <summary>
        /// Ignores the id: returns the configured pressure accuracy and appends a description built
        /// with a fixed format rather than DescriptionFormat. The list must be non-null.
        /// </summary>
        public bool GetAccuracy(Guid varId, out double Accuracy, System.Collections.Generic.List<string> Descriptions)
        {
            Accuracy = mAccuracyPressure;
            Descriptions.Add(String.Format("{0} № {1} КТ {2}",mPluginInfo.Name, CalibrationData.DeviceInfoBlock.SerialNumber, mAccuracyPressure));
            return true;
        }

        /// <summary>
        /// Fills {0} with the serial number and {1} with the accuracy: "P № {0} КТ {1}" with serial
        /// 123 and accuracy 0.05 gives "P № 123 КТ 0.05", using the current culture's decimal
        /// separator. A format naming {2} or beyond throws FormatException.
        /// </summary>
        public String GetDescription()
        {
            return String.Format(mDescriptionFormat, CalibrationData.DeviceInfoBlock.SerialNumber, mAccuracyPressure);
        }

        /// <summary>
        /// Checks that a requested range fits the controller for the Pstandard id only; other ids
        /// and a busy semaphore return false. Only the upper value is compared; the lower one is
        /// not used.
        /// </summary>
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            Driver.CommandStatus status = PACE5000.Driver.CommandStatus.CommandFailed;
            bool retVal = false;
            if (mLockSem.WaitOne(10000, false))
            {
                try
                {
                    if (varId == Vars.Pstandard.VarId)
                    {
                        // Получение диапазона у устройства
                        double deviceRange;
                        HartUnits units;
                        Driver.PressureMode rangeType;
                        status = mDriver.GetRange(out deviceRange, out units, out rangeType);
                        
                        // The upper value is converted to the device's units and may exceed the
                        // device range by 0.1%: with a range of 100, 100.08 passes and 100.2
                        // fails.
                        if (status == PACE5000.Driver.CommandStatus.Ok)
                        {
                            // Перевести указанный диапазон в единицы прибора
                            LoadPoint convRange = UnitsConvertor.Convert(urv, units);
                            // Проверить указанный диапазон на соответствие диапазону прибора
                            if (convRange.Value <= deviceRange * 1.001)
                                retVal = true;
                            else
                                retVal = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
                finally
                {
                    mLockSem.Release();
                }
            }
            else
            {
                MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
            return retVal;
        }

        [LocalDisplayName(typeof(Properties.Resources), "DeviceSetupInfo")]
        public XmlDataBlock DeviceSetupInfo
        {
            get { return CalibrationData.DeviceSetupBlock; }
            set { CalibrationData.DeviceSetupBlock = value; }
        }

        /// <summary>
        /// Saves the calibration data block; a null block shows an error box with the instance name
        /// and returns Failed.
        /// </summary>
        public DatabaseResult SaveDataBlock()
        {
            DatabaseResult retVal = DatabaseResult.With(DatabaseResult.Codes.Failed);
            string str = string.Empty;
            if (CalibrationData != null)
            {
                CalibrationData.Save();
                retVal = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            else
            {
                str = @"Блок данных не определён (null)";
            }
            if (!string.IsNullOrEmpty(str))
            {
                MessageBox.Show(mHostWindow.Win, str, string.Format(@"Ошибка сохранения '{0}'", InstanceName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return retVal;
        }

        /// <summary>
        /// Reads the ids into the calibration data; any exception is logged and returns Failed.
        /// </summary>
        public DatabaseResult ReadIds(XmlNode node)
        {
            DatabaseResult retVal = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                CalibrationData.ReadIds(node);
                retVal = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception er)
            {
                EventLogger.Instance.Log(er);
                retVal = DatabaseResult.With(DatabaseResult.Codes.Failed);
            }
            return retVal;
        }

        /// <summary>
        /// Writes the ids from the calibration data into the node; any exception is logged and
        /// returns Failed.
        /// </summary>
        public DatabaseResult WriteIds(XmlNode node)
        {
            DatabaseResult retVal = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                CalibrationData.WriteIds(node);
                retVal = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception er)
            {
                retVal = DatabaseResult.With(DatabaseResult.Codes.Failed);
                EventLogger.Instance.Log(er);
            }
            return retVal;
        }
        #endregion
        
        /// <summary>
        /// Hands the command text to the background worker, where mWorkerFunction compares it.
        /// </summary>
        private void StartWork(string Value)
        {
            mWorker.RunWorkerAsync(Value);
        }

        /// <summary>
        /// Runs on the worker thread: connects and, if that succeeds, reads the device identity and
        /// passes the serial number out as the result. A failed connection or read leaves the
        /// result null.
        /// </summary>
        private void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            if (e.Argument.ToString() == "read serial number")
            {
                if (!(bool)Connect())
                    return;
                DeviceInfo info;
                Driver.CommandStatus status = mDriver.GetDeviceInfo(out info);
                if (status == PACE5000.Driver.CommandStatus.Ok)
                    e.Result = info.Serial;
            }
        }

        /// <summary>
        /// A null or empty result reports a read error; otherwise the serial number is stored
        /// through the SerialNumber setter, which raises the serial-number change.
        /// </summary>
        private void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(e.Result != null) {
                if (String.IsNullOrEmpty(e.Result.ToString()))
                {
                    Statuses.Instance.SetMessage(String.Format("{0}: Ошибка чтения серийного номера", mInstanceName));
                }
                else
                {
                    Statuses.Instance.SetMessage(String.Format("{0}: Серийный номер успешно считан ({1})", mInstanceName, e.Result));
                    SerialNumber = e.Result.ToString();
                }
            }
            else
            {
                Statuses.Instance.SetMessage(String.Format("{0}: Ошибка чтения серийного номера", mInstanceName));
            }
            // The port is closed after every read attempt; when connecting had failed, Disconnect
            // returns at once.
            Disconnect();
        }
    }
}
