/*
 * Drives a pressure controller over a serial port through a NORVINOdriver instance and exposes it
 * to the host as a measuring and controlling device whose single signal is the Pstandard variable.
 * Settings start from the shared SavedContainer options; per-instance values are read from and
 * written to an XML node through the CalibrationData load and save events. Setting a point runs
 * SetValue, then SetPressure, which sends the units, lets SetRangeIfNeed compare the active range
 * with a sensor chosen by ChooseRPTs and CheckRptSuitable2, and then sends the setpoint. Sensor
 * choice depends on mExistsRPTs, which only Initialize fills, so Connect and then Initialize must
 * run before ranges can be picked. Commands such as connect, set pressure, read pressure, unit and
 * range changes hold the single semaphore mLockSem while they talk to the driver; the same driver
 * is also used from the background worker and the changer thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.NorviNo.Classes;
using ServiceApplication.Devices.NorviNo.Driver;
using ServiceApplication.Devices.NorviNo.ExternalControls.Calibration;
using ServiceApplication.Devices.NorviNo.InternalControls;
using ServiceApplication.Devices.PACE5000.Classes;
using ServiceApplication.Types;
using Options = ServiceApplication.Devices.NorviNo.Classes.Options;

namespace ServiceApplication.Devices.NorviNo
{
    /// <summary>
    /// The list names FirstSubrangeOnly2, the Yes/No wrapper, rather than the bool
    /// FirstSubrangeOnly; both read and write the same field mFirstSubrangeOnly.
    /// </summary>
    [PropertyVisibleList("InstanceName", "*DeviceSetupInfo", "SerialNumber", "*Pstandard", "AccuracyPressure", "DescriptionFormat", "ConfirmChangeARange", "*FirstSubrangeOnly2", "StabilityLimit", "HoldLimit", "ControlType", "PressureType", "PortName", "PortSpeed", "DataBits", "StopBits", "PortParity", "ReadyWaitSeconds", "*DriverControlActive", "*DriverActiveOnZero", "*DriverChannel")]
    [TypeConverter(typeof(PropertyFilterConverter))]
    public class Ppc3 : DeviceBase, IDeviceMeasuring, IDeviceController, IDeviceCommon, ILibraryControl, IDisposable, IDeviceVariabled, IDeviceSaved
    {
        /// <summary>
        /// Starts as Dynamic; mCalibrationData_Load overwrites it when the stored node has a
        /// controlType element, and mCalibrationData_Save writes it back.
        /// </summary>
        private ControlType mControlType = ControlType.Dynamic;

        /// <summary>
        /// Holds the device info block (serial number) and the setup block; its OnLoadData and
        /// OnSaveData events are routed to mCalibrationData_Load and mCalibrationData_Save, which
        /// read and write this device's own settings.
        /// </summary>
        internal CalibrationDataBlock CalibrationData;
        /// <summary>
        /// Computed by SelectRange(urv, lrv, units) from mPressureType and the sign of urv, then
        /// reused unchanged by SelectRange(double[]); until the first call it holds the enum's
        /// default value.
        /// </summary>
        private PressureMode mMeasurementMode;
        /// <summary>
        /// Absolute or GageAuto; chooses the branches in SelectRange, SetRangeIfNeed and SetRange,
        /// and is passed to the driver with each setpoint.
        /// </summary>
        private PressureType mPressureType = PressureType.GageAuto;


        /// <summary>
        /// Port settings are loaded from the options container in the constructor; each public
        /// setter writes its value straight back to that container, and Connect reads these fields
        /// at connect time.
        /// </summary>
        private string mPortName;
        private int mPortSpeed;
        private StopBits mStopBits;
        private int mDataBits;
        private Parity mParity;

        /// <summary>
        /// Passed to RangesEnumerator when it is created, so a change takes effect only at the next
        /// InitializeEnumerator or lazy creation in GotoNextPoint.
        /// </summary>
        private bool mFirstSubrangeOnly;

        /// <summary>
        /// Non-null while a ChangerFunction thread runs; ChangerFunction sets it to null when it
        /// finishes and ChangerStop clears it after joining.
        /// </summary>
        private Thread mThChanger;
        /// <summary>
        /// Polled by both wait loops in ChangerFunction; ChangerStop sets it and ChangerStart
        /// clears it before starting a new thread.
        /// </summary>
        private bool mThChangerNeedStop;
        /// <summary>
        /// Start and target of a slow ramp, written by ChangeValue only after ChangerStop has
        /// joined any running thread, then read by the new thread.
        /// </summary>
        private double mThChangerPressureFrom;
        private double mThChangerPressureTo;

        /// <summary>
        /// A count of one makes this a mutual-exclusion lock around driver commands. It is not
        /// re-entrant, so code holding it, such as SetRangeIfNeed under SetPressure, talks to mPpc3
        /// directly rather than calling another locking method, which would block until its wait
        /// ran out.
        /// </summary>
        private readonly Semaphore mLockSem = new Semaphore(1, 1);

        /// <summary>
        /// Holds Pstandard, whose SubValues "Value", "URV", "LRV" and "Point" are written by the
        /// measurement, range and setpoint methods.
        /// </summary>
        public Variables Vars { get; private set; }

        /// <summary>
        /// Starts as Variable.PressureId; GetValue updates it and GetLastValue repeats the read
        /// with it.
        /// </summary>
        private Guid mLastMeasuredId;

        /// <summary>
        /// Created by InitializeEnumerator, or lazily by GotoNextPoint, from Pstandard and
        /// mFirstSubrangeOnly; exposed through Enum.
        /// </summary>
        RangesEnumerator mEnum;

        /// <summary>
        /// The point currently taken from the enumerator. While it is non-null, SetRangeIfNeed uses
        /// its LRV, URV and Point instead of the values passed to SetPressure.
        /// </summary>
        private Variable mSetupPointValue = null;

        /// <summary>
        /// Copied into the driver in the constructor and again on every Connect, so a value changed
        /// through ReadyWaitSeconds reaches the device at the next connection.
        /// </summary>
        private int mReadyWaitSeconds;

        /// <summary>
        /// Готовность, разрешённая проверкой (SetReady).
        /// </summary>
        private bool mReadyEnabled = true;

        /// <summary>
        /// Filled by Initialize from the device's id and version replies.
        /// </summary>
        private string mId;
        private string mVersion;

        /// <summary>
        /// ControllerOptions keeps this and mirrors the ManualControlHidden flag into the display
        /// control.
        /// </summary>
        private SignalControllerOptions mControllerOptions = SignalControllerOptions.None;

        /// <summary>
        /// Runs the serial-number read off the UI thread; StartWork queues the job and
        /// mWorkCompleted reports the result.
        /// </summary>
        private BackgroundWorker mWorker;

        private double mAccuracyPressure;
        private string mDescriptionFormat;
        private string mARangeString;
        private string mRPTString;
        /// <summary>
        /// Sensors reported by the device whose labels GetRPTInfo recognises. Initialize clears and
        /// refills it; ChooseRPTs ranks only these entries, and SetRangeIfNeed searches it by
        /// location.
        /// </summary>
        private readonly List<RPTInfo> mExistsRPTs;

        /// <summary>
        /// When set, SetRangeIfNeed shows a message box with the chosen sensor labels each time it
        /// changes the active range.
        /// </summary>
        private bool mConfirmChangeARange;
        private double mStabilityLimit;
        private double mHoldLimit;

        /// <summary>
        /// Driver control settings come from the options container and are written back only in
        /// Dispose.
        /// </summary>
        private bool mDriverControlActive;
        private bool mDriverActiveOnZero;
        private int mDriverChannel;

        /// <summary>
        /// Объект драйвера
        /// </summary>
        private NORVINOdriver mPpc3;

        /// <summary>
        /// Records the argument of the last StartWork call.
        /// </summary>
        private string mThing;

        /// <summary>
        /// Time of the last real read in GetDeviceValue; MinValue makes the first call read from
        /// the device.
        /// </summary>
        private DateTime mGetDeviceValueTime = DateTime.MinValue;

        /// <summary>
        /// Everything runs inside one try block: if any step throws, the exception is only logged
        /// and the fields not yet set keep their defaults. Vars and CalibrationData are created
        /// before anything reads them, and the driver exists before its ReadyWaitSeconds and
        /// PressureMeasured handler are set.
        /// </summary>
        public Ppc3(IHostWindow hostWindow)
            :base(hostWindow)
        {
            try
            {
                mPluginInfo = new PluginInfo();
                Vars = new Variables();

                CalibrationData = new CalibrationDataBlock(mPluginInfo, false);
                CalibrationData.OnLoadData += mCalibrationData_Load;
                CalibrationData.OnSaveData += mCalibrationData_Save;

                mPortName = SavedContainer<Options.Options>.Instance.Connection.PortName;
                mDataBits = SavedContainer<Options.Options>.Instance.Connection.DataBits;
                mParity = SavedContainer<Options.Options>.Instance.Connection.PortParity;
                mStopBits = SavedContainer<Options.Options>.Instance.Connection.PortStopBits;
                mPortSpeed = SavedContainer<Options.Options>.Instance.Connection.PortSpeed;

                mPpc3 = new NORVINOdriver();
                // The driver reports pressure through this event as well as through polling; the
                // handler copies the driver's value into Pstandard.
                mPpc3.PressureMeasured += mPpc3_PressureMeasured;

                mExtendedProperties = false;

                mReadyWaitSeconds = SavedContainer<Options.Options>.Instance.Device.ReadyWaitSeconds;
                mPpc3.ReadyWaitSeconds = mReadyWaitSeconds;

                mLastMeasuredId = Variable.PressureId;


                mWorker = new BackgroundWorker();
                mWorker.DoWork += mWorkerFunction;
                mWorker.RunWorkerCompleted += mWorkCompleted;

                mSetupPointValue = null;
                mControllerOptions = SignalControllerOptions.None;

                mAccuracyPressure = SavedContainer<Options.Options>.Instance.Device.AccuracyPressure;

                mDescriptionFormat = SavedContainer<Options.Options>.Instance.Device.DescriptionFormat;
                // A missing or empty stored format falls back to the plugin name followed by
                // placeholders. The doubled braces survive this Format call as {0} and {1}, so a
                // plugin named X gives "X № {0} КТ {1}", later filled by GetDescription with the
                // serial number and accuracy.
                if (String.IsNullOrEmpty(mDescriptionFormat))
                {
                    mDescriptionFormat = String.Format("{0} № {{0}} КТ {{1}}", mPluginInfo.Name);
                }

                mExistsRPTs = new List<RPTInfo>();

                // The device declares measuring and computer control abilities.
                mDeviceAbilities = DeviceAbilities.MeasureCommon | DeviceAbilities.ComputerControlled;


                mStabilityLimit = SavedContainer<Options.Options>.Instance.Device.StabilityLimit;
                mHoldLimit = SavedContainer<Options.Options>.Instance.Device.HoldLimit;

                mDriverControlActive = SavedContainer<Options.Options>.Instance.Driver.ControlActive;
                mDriverActiveOnZero = SavedContainer<Options.Options>.Instance.Driver.ActiveOnZero;
                mDriverChannel = SavedContainer<Options.Options>.Instance.Driver.Channel;
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Copies mPpc3.PressureValue into the Value sub-value as it is, without the unit
        /// conversion GetPressure applies.
        /// </summary>
        void mPpc3_PressureMeasured(object sender, EventArgs e)
        {
            Vars.Pstandard.SubValues["Value"].Value = mPpc3.PressureValue;
        }

        #region Реализация IDeviceCommon

        /// <summary>
        /// Returns Failed without touching the driver when no port name is set. The semaphore wait
        /// has no timeout, so Connect blocks while another command holds the lock. The wait seconds
        /// are pushed again before connecting so that a change made after construction takes
        /// effect.
        /// </summary>
        public override ExchangeResult Connect()
        {
            ExchangeResult retval = ExchangeResult.With(ExchangeResult.Codes.Failed);
            try
            {
                if (!String.IsNullOrEmpty(mPortName))
                {
                    if (mLockSem.WaitOne())
                    {
                        Statuses.Instance.SetMessage(String.Format("{0}: Подключение на порту {1}...", mInstanceName, mPortName));
                        mPpc3.ReadyWaitSeconds = mReadyWaitSeconds;
                        // The stored port name goes through SerialPorts.ExtractComPortName before
                        // it reaches the driver, so the saved text may carry more than the bare
                        // port name.
                        if (mPpc3.Connect(SerialPorts.ExtractComPortName(mPortName), mPortSpeed, mDataBits, mStopBits, mParity))
                        {
                            retval = ExchangeResult.With(ExchangeResult.Codes.Success);
                            Statuses.Instance.SetMessage(String.Format("{0}: Подключение на порту {1} произведено", mInstanceName, mPortName));
                        }
                        else
                        {
                            retval = ExchangeResult.With(ExchangeResult.Codes.Failed);
                            Statuses.Instance.SetMessage(String.Format("{0}: Подключение на порту {1} не удалось", mInstanceName, mPortName));
                        }
                        mLockSem.Release();
                    }
                    else
                    {
                        MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            return retval;
        }

        /// <summary>
        /// A driver that is not connected counts as a successful disconnect. The lock is released
        /// in finally, so a throwing Disconnect still frees it for later commands.
        /// </summary>
        public override ExchangeResult Disconnect()
        {
            ExchangeResult retval = ExchangeResult.With(ExchangeResult.Codes.Failed);
            try
            {
                if (mPpc3.IsConnected)
                {
                    if (mLockSem.WaitOne())
                    {
                        try
                        {
                        Statuses.Instance.SetMessage(String.Format("{0}: Отключение порта", mInstanceName));
                        mPpc3.Disconnect();
                        retval = ExchangeResult.With(ExchangeResult.Codes.Success);
                        Statuses.Instance.SetMessage(String.Format("{0}: Порт отключён", mInstanceName));
                        }
                        finally
                        {
                            mLockSem.Release();
                        }
                    }
                    else
                    {
                        MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
                    }
                }
                else
                {
                    retval = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            return retval;
        }

        public override bool IsConnected
        {
            get { return mPpc3.IsConnected; }
        }

        public DeviceDataBlock DeviceInfo
        {
            get { return CalibrationData.DeviceInfoBlock; }
            set { CalibrationData.DeviceInfoBlock = value; }
        }


        /// <summary>
        /// The display control created here is what later methods reach through mDataDisplayControl
        /// to show points, the stroke direction and the manual-control state.
        /// </summary>
        protected override Control DataOperationControlCreate()
        {
            return new DataDisplayControl(this);
        }
        #endregion
        #region Реализация IDeviceMeasuring

        /// <summary>
        /// Runs the full device query in Initialize: id, serial number, version and sensor scan.
        /// </summary>
        public override bool InitializeInformation()
        {
            return Initialize();
        }

        [LocalDisplayName(typeof(Properties.Resources), "DeviceSetupInfo")]
        public XmlDataBlock DeviceSetupInfo
        {
            get { return CalibrationData.DeviceSetupBlock; }
            set { CalibrationData.DeviceSetupBlock = value; }
        }

        /// <summary>
        /// Reports Success whenever CalibrationData exists; Save is called outside any try block,
        /// so its exceptions reach the caller. The error box appears only when the block is null.
        /// </summary>
        public DatabaseResult SaveDataBlock()
        {
            var retval = DatabaseResult.With(DatabaseResult.Codes.Failed);
            var log = String.Empty;


            if (CalibrationData != null)
            {
                CalibrationData.Save();
                retval = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            else
            {
                log = "Блок данных не определён (null)";
            }

            if (!String.IsNullOrEmpty(log))
            {
                MessageBox.Show(mHostWindow.Win, log, String.Format("Ошибка сохранения '{0}'", InstanceName), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return retval;
        }

        /// <summary>
        /// Exceptions from CalibrationData.ReadIds are logged and turned into a Failed result.
        /// </summary>
        public DatabaseResult ReadIds(XmlNode node)
        {
            var retval = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                CalibrationData.ReadIds(node);
                retval = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
                retval = DatabaseResult.With(DatabaseResult.Codes.Failed);
            }
            return retval;
        }

        public DatabaseResult WriteIds(XmlNode node)
        {
            var retval = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                CalibrationData.WriteIds(node);
                retval = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception ex)
            {
                retval = DatabaseResult.With(DatabaseResult.Codes.Failed);
                EventLogger.Instance.Log(ex);
            }
            return retval;
        }

        #endregion

        #region Реализация IDeviceController

        /// <summary>
        /// Pstandard is the only signal this device offers, matching GetVariable.
        /// </summary>
        public Guid[] SupportedSignals
        {
            get
            {
                return new[]{
                                Vars.Pstandard.VarId
                            };
            }
        }

        /// <summary>
        /// Any id other than Pstandard's returns null.
        /// </summary>
        public Variable GetVariable(Guid varId)
        {
            if (varId == Vars.Pstandard.VarId)
                return Vars.Pstandard;
            return null;
        }

        /// <summary>
        /// Shows the point in the display control first, then sets Pstandard's units to those of
        /// the point before SetPressure runs, so later readings in GetPressure are converted to the
        /// same units. The result is SetPressure's result.
        /// </summary>
        public bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value)
        {
            var retval = true;


            var opctrl = (mDataDisplayControl as DataDisplayControl);
            if (opctrl != null)
                opctrl.ShowPoint(urv, lrv, value);

            Vars.Pstandard.UsedUnits = value.Units;

            retval = SetPressure(lrv, urv, value);

            return retval;
        }

        /// <summary>
        /// Returns true at once; the ramp itself runs on the changer thread. ChangerStop blocks
        /// until a previous ramp thread exits, so the shared from and to fields are never
        /// overwritten while that thread reads them. The units of fromValue become Pstandard's
        /// units and are used for both ends.
        /// </summary>
        public bool ChangeValue(LoadPoint fromValue, LoadPoint toValue, bool quickly)
        {
            var retval = true;

            ChangerStop();

            mThChangerPressureFrom = fromValue.Value;
            mThChangerPressureTo = toValue.Value;
            Vars.Pstandard.UsedUnits = fromValue.Units;

            ChangerStart();

            return retval;
        }

        /// <summary>
        /// Waits at most 5 s for the lock; if it is not obtained, no abort is sent and nothing is
        /// reported.
        /// </summary>
        public void Purge()
        {
            if (mLockSem.WaitOne(5000, false))
            {
                try
                {
                    mPpc3.Abort();
                }
                finally
                {
                    mLockSem.Release();
                }
            }
        }


        #region [Реализация IDeviceController за пределами плагина]

        /// <summary>
        /// Returns true only when the device answers, readiness is enabled through SetReady and the
        /// driver reports Ready. GetPressure then runs in every case to refresh Pstandard's value,
        /// and its own result is discarded.
        /// </summary>
        public bool GetReady()
        {
            var id = Guid.NewGuid();
            var retval = false;
            // This query runs without mLockSem.
            var res = mPpc3.GetReady();
            if (res == CommandStatus.ResponseReceived)
                retval = mReadyEnabled && mPpc3.Ready;

            GetPressure();

            return retval;
        }

        /// <summary>
        /// Reads the cached driver flag without querying the device; GetReady performs the query.
        /// </summary>
        public bool Ready
        {
            get { return mReadyEnabled && mPpc3.Ready; }
        }

        /// <summary>
        /// Keeps the readiness the device has already reported.
        /// </summary>
        public void SetReady(bool isReadyEnabled)
        {
            SetReady(isReadyEnabled, true);
        }

        /// <summary>
        /// При isReadyKept = false прежняя готовность забывается: прибор снова должен сообщать
        /// готовность не меньше ReadyWaitSeconds.
        /// </summary>
        public void SetReady(bool isReadyEnabled, bool isReadyKept)
        {
            // Disabling readiness makes GetReady and Ready return false whatever the device
            // reports.
            mReadyEnabled = isReadyEnabled;
            if (!isReadyKept)
                mPpc3.ResetReady();
        }

        /// <summary>
        /// Ids other than PressureId return true without reading anything and leave mLastMeasuredId
        /// unchanged.
        /// </summary>
        public bool GetValue(Guid varId)
        {
            var retval = true;
            if (varId == Variable.PressureId)
            {
                mLastMeasuredId = varId;
                retval = GetPressure();
            }
            return retval;
        }

        #endregion
        #region [Реализация IDeviceController за пределами плагина на уровне главной панели]

        /// <summary>
        /// A new enumerator restarts the walk over Pstandard's points, and readiness is reset so
        /// the first point has to become ready again.
        /// </summary>
        public void InitializeEnumerator()
        {
            mEnum = new RangesEnumerator(Vars.Pstandard, mFirstSubrangeOnly);
            mPpc3.ResetReady();
        }

        /// <summary>
        /// Requires a prior GotoNextPoint: with mSetupPointValue still null the SubValues access
        /// throws. Readiness is reset before the setpoint is sent so an earlier point's ready state
        /// is not taken for this one. The enumerator's ReverseMode then tells the display which
        /// stroke direction is active.
        /// </summary>
        public bool SetupNextPoint()
        {
            var retval = false;

            mPpc3.ResetReady();
            retval = SetValue(new LoadPoint(mSetupPointValue.SubValues["URV"].Value, mSetupPointValue.UsedUnits),
                              new LoadPoint(mSetupPointValue.SubValues["LRV"].Value, mSetupPointValue.UsedUnits),
                              new LoadPoint(mSetupPointValue.SubValues["Point"].Value, mSetupPointValue.UsedUnits));
            if (mEnum != null && mDataDisplayControl != null)
            {
                var ctrl = (mDataDisplayControl as DataDisplayControl);
                if (ctrl != null) ctrl.SetStroke(mEnum.ReverseMode);
            }

            return retval;
        }

        /// <summary>
        /// The getter throws until GotoNextPoint has set a point; the setter lets a caller supply a
        /// point directly, which SetupNextPoint and SetRangeIfNeed will then use.
        /// </summary>
        public Types.Variable SetupPointValue
        {
            get
            {
                if (mSetupPointValue == null)
                {
                    throw new Exception("Пере получением SetupPointValue должен быть вызван метод GotoNextPoint");
                }
                else
                {
                    return mSetupPointValue;
                }
            }

            set
            {
                mSetupPointValue = value;
            }
        }

        /// <summary>
        /// The enumerator is created on first use. mSetupPointValue takes whatever Current holds
        /// cast as Variable, so it becomes null whenever Current is not a Variable.
        /// </summary>
        public bool GotoNextPoint()
        {
            if (mEnum == null)
            {
                InitializeEnumerator();
            }

            bool retval = mEnum.MoveNext();
            mSetupPointValue = mEnum.Current as Variable;

            return retval;
        }



        /// <summary>
        /// The mode is chosen before the range is sent: with PressureType Absolute it is Absolute;
        /// otherwise urv 100 gives Gage and urv -50 gives NegGage. The device chooses the sensor
        /// itself through RPTLocator.Auto. URV and LRV are written to Pstandard after the command
        /// whatever its status, and the method returns true only for CommandStatus.Ok.
        /// </summary>
        public bool SelectRange(double urv, double lrv, HartUnits units)
        {
            CommandStatus res = CommandStatus.CommonError;
            try
            {
                if (mLockSem.WaitOne())
                {
                    try
                    {
                    if (mPressureType == PressureType.Absolute)
                    {
                        mMeasurementMode = PressureMode.Absolute;
                    }
                    else
                    {
                        if (urv >= 0)
                            mMeasurementMode = PressureMode.Gage;
                        else
                            mMeasurementMode = PressureMode.NegGage;
                    }

                    res = mPpc3.SetARange(urv, units, mMeasurementMode, RPTLocator.Auto);
                    Vars.Pstandard.SubValues["URV"].Value = urv;
                    Vars.Pstandard.SubValues["LRV"].Value = lrv;
                    }
                    finally
                    {
                    mLockSem.Release();
                    }
                }
                else
                {
                    MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }

            return (res == CommandStatus.Ok);
        }

        /// <summary>
        /// Same as Purge: at most 5 s of waiting for the lock, and a silent skip if it is not
        /// obtained.
        /// </summary>
        public void Abort()
        {
            if (mLockSem.WaitOne(5000, false))
            {
                try
                {
                mPpc3.Abort();
                }
                finally
                {
                    mLockSem.Release();
                }
            }
        }
        #endregion
        #region Реализация IDeviceController на уровень выше

        /// <summary>
        /// The flag reaches the display control only if it already exists; otherwise the value is
        /// just stored.
        /// </summary>
        public SignalControllerOptions ControllerOptions
        {
            get { return mControllerOptions; }
            set
            {
                mControllerOptions = value;
                var ctrl = (mDataDisplayControl as DataDisplayControl);
                if (ctrl != null) ctrl.ManualControlHidden = (mControllerOptions & SignalControllerOptions.ManualControlHidden) == SignalControllerOptions.ManualControlHidden;
            }
        }

        public RangesEnumerator Enum
        {
            get { return mEnum; }
        }


        /// <summary>
        /// Raised through CallPointSelected with the source of the selection and the stroke
        /// direction.
        /// </summary>
        public event EventHandler<PointSelectedEventArgs> PointSelected;

        internal void CallPointSelected(PointSelectedSource pointSelectedSource, bool mReverseStroke)
        {
            if (PointSelected != null)
                PointSelected(this, new PointSelectedEventArgs(pointSelectedSource, mReverseStroke));
        }

        #endregion

        /// <summary>
        /// Checks only whether some known sensor can cover the range; nothing is sent to the
        /// device. Both bounds are converted to kilopascals because the sensor table in GetRPTInfo
        /// is compared in those units; for example lrv -50 kPa and urv 100 kPa in gauge mode give
        /// true if any sensor is suitable for the whole span or either part of it.
        /// </summary>
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            var retval = false;

            if (varId == Vars.Pstandard.VarId)
            {
                var lrv1 = UnitsConvertor.Convert(urv, lrv.Units);
                var urv2 = UnitsConvertor.Convert(urv, HartUnits.kilopascals);
                var lrv2 = UnitsConvertor.Convert(lrv, HartUnits.kilopascals);

                RPTLocator location1;
                RPTLocator location2;
                RPTLocator location3;

                string labelAll;
                string labelAbsolute;
                string labelGauge;
                string labelVacuum;

                retval = ChooseRPTs(lrv2.Value, urv2.Value, (mPressureType == PressureType.Absolute), out location1, out location2, out location3, out labelAll, out labelAbsolute, out labelGauge, out labelVacuum);
            }

            return retval;

        }


        #endregion

        /// <summary>
        /// Both this bool and FirstSubrangeOnly2 write the same field; the enumerator picks it up
        /// only when it is created again.
        /// </summary>
        public bool FirstSubrangeOnly
        {
            get { return mFirstSubrangeOnly; }
            set
            {
                mFirstSubrangeOnly = value;
            }
        }

        [LocalDisplayName(typeof(Properties.Resources), "FirstSubrangeOnly")]
        public BooleanType FirstSubrangeOnly2
        {
            get { return mFirstSubrangeOnly ? BooleanType.Yes : BooleanType.No; }
            set { mFirstSubrangeOnly = (value == BooleanType.Yes); }
        }



        #region Реализация IDeviceValueSetter

        /// <summary>
        /// Stored and written to the XML node on save; the methods shown here do not read it.
        /// </summary>
        [TypeConverter(typeof(EnumTypeConverter))]
        [LocalDisplayName(typeof(Properties.Resources), "ControlType")]
        [LocalCategory( typeof(Properties.Resources), "CatControllerSettings")]
        [LocalDescription(typeof(Properties.Resources), "DescControlType")]
        public ControlType ControlType
        {
            get { return mControlType; }
            set
            {
                mControlType = value;
            }
        }
        
        /// <summary>
        /// Read at command time by SelectRange, SetPressure, SetRangeIfNeed and SetRange, so a
        /// change applies to the next setpoint.
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "DescPressureType")]
        [TypeConverter(typeof(EnumTypeConverter))]
        [LocalDisplayName(typeof(Properties.Resources), "PressureType")]
        [LocalCategory(typeof(Properties.Resources), "CatControllerSettings")]
        public PressureType PressureType
        {
            get { return mPressureType; }
            set
            {
                mPressureType = value;
            }
        }

        /// <summary>
        /// Saved to the options container at once; the open connection is not changed until the
        /// next Connect.
        /// </summary>
        [LocalCategory( typeof(Properties.Resources), "CategorySerialPort")]
        [TypeConverter(typeof(PortListTypeConverter))]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortName")]
        public string PortName
        {
            get { return mPortName; }
            set
            {
                mPortName = value;
                SavedContainer<Options.Options>.Instance.Connection.PortName = mPortName;
            }
        }


        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [TypeConverter(typeof(EnumTypeConverter))]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortStopBits")]
        public StopBits StopBits
        {
            get { return mStopBits; }
            set
            {
                mStopBits = value;
                SavedContainer<Options.Options>.Instance.Connection.PortStopBits = mStopBits;
            }
        }

        [TypeConverter(typeof(EnumTypeConverter))]
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortParity")]
        public Parity PortParity
        {
            get { return mParity; }
            set
            {
                mParity = value;
                SavedContainer<Options.Options>.Instance.Connection.PortParity = mParity;
            }
        }

        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortDataBits")]
        public int DataBits
        {
            get { return mDataBits; }
            set
            {
                mDataBits = value;
                SavedContainer<Options.Options>.Instance.Connection.DataBits = mDataBits;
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
                SavedContainer<Options.Options>.Instance.Connection.PortSpeed = mPortSpeed;
            }
        }


        #endregion


        /// <summary>
        /// The getter reads the device info block. The setter treats "Read..." as a request to read
        /// the number from the device in the background, but only when a port is set; "New..." is
        /// ignored; any other text is stored and SerialNumberChanged is raised.
        /// </summary>
        [TypeConverter(typeof(ReadDataTypeConverter))]
        [LocalDisplayName(typeof(Properties.Resources), "SerialNumber")]
        public override string SerialNumber
        {
            get
            {
                return CalibrationData.DeviceInfoBlock.SerialNumber;
            }
            set
            {
                try
                {
                    if (value == "Read...")
                    {
                        if (!string.IsNullOrEmpty(mPortName))
                        {
                            // RunWorkerAsync throws InvalidOperationException while a previous
                            // read is still running; the catch below only logs it.
                            StartWork("read serial number");
                        }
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

        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        [LocalDisplayName(typeof(Properties.Resources), "Pstandard")]
        public Variable Pstandard
        {
            get { return Vars.Pstandard; }
            set { Vars.Pstandard = value; }
        }
        

        /// <summary>
        /// Clamped to 5 seconds through one day: 3 becomes 5, 100000 becomes 86400, and 30 stays
        /// 30. The clamped value is saved to the options container at once.
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "ReadyWaitSeconds")]
        [LocalCategory(typeof(Properties.Resources), "CatControllerSettings")]
        [LocalDescription(typeof(Properties.Resources), "DescReadyWaitSeconds")]
        public int ReadyWaitSeconds
        {
            get { return mReadyWaitSeconds; }
            set
            {
                if (value < 5)
                {
                    mReadyWaitSeconds = 5;
                }
                else if (value > 24*60*60)
                {
                    mReadyWaitSeconds = (24*60*60);
                }
                else
                {
                    mReadyWaitSeconds = value;
                }

                SavedContainer<Options.Options>.Instance.Device.ReadyWaitSeconds = mReadyWaitSeconds;
            }
        }



        /// <summary>
        /// Used by GetAccuracy and GetDescription; written to the options container in Dispose.
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "AccuracyPressure")]
        [LocalDescription(typeof(Properties.Resources), "DescAccuracyPressure")]
        public double AccuracyPressure
        {
            get { return mAccuracyPressure; }
            set
            {
                mAccuracyPressure = value;
            }
        }

        /// <summary>
        /// The new format is tried at once through GetDescription. A format such as "{2}", which
        /// needs a third argument, throws FormatException there, the previous format is restored
        /// and the error is shown; only a format that works is saved.
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
        [LocalDescription(typeof(Properties.Resources), "DescDescriptionFormat")]
        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set
            {
                var lastValue = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    var description = GetDescription();
                    MessageBox.Show(mHostWindow.Win, description, "Принят новый формат описания", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    SavedContainer<Options.Options>.Instance.Device.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception ex)
                {
                    mDescriptionFormat = lastValue;
                    MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }


        /// <summary>
        /// Only enables the informational message box in SetRangeIfNeed; it does not stop the range
        /// change.
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "ConfirmChangeARange")]
        [LocalDescription(typeof(Properties.Resources), "DescConfirmChangeARange")]
        public bool ConfirmChangeARange
        {
            get { return mConfirmChangeARange; }
            set
            {
                mConfirmChangeARange = value;
            }
        }

        /// <summary>
        /// Saved to the options container and to the XML node; the methods shown here do not send
        /// it to the device.
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "StabilityLimit")]
        [LocalCategory(typeof(Properties.Resources), "CatControllerSettings")]
        [LocalDescription(typeof(Properties.Resources), "DescStabilityLimit")]
        public double StabilityLimit
        {
            get { return mStabilityLimit; }
            set
            {
                mStabilityLimit = value;
                SavedContainer<Options.Options>.Instance.Device.StabilityLimit = value;
            }
        }

        /// <summary>
        /// A percentage of Pstandard's span: SetRangeIfNeed sends (URV − LRV) × HoldLimit / 100
        /// after each range change, so URV 100, LRV 0 and HoldLimit 0.5 give 0.5.
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CatControllerSettings")]
        [LocalDisplayName(typeof(Properties.Resources), "HoldLimit")]
        [LocalDescription(typeof(Properties.Resources), "DescHoldLimit")]
        public double HoldLimit
        {
            get { return mHoldLimit; }
            set
            {
                mHoldLimit = value;
                SavedContainer<Options.Options>.Instance.Device.HoldLimit = value;
            }
        }

        /// <summary>
        /// Kept in memory and saved to the options container in Dispose.
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CatDriverControl")]
        [LocalDisplayName(typeof(Properties.Resources), "DriverControlActive")]
        public bool DriverControlActive
        {
            get { return mDriverControlActive; }
            set
            {
                mDriverControlActive = value;
            }
        }

        [LocalCategory(typeof(Properties.Resources), "CatDriverControl")]
        [LocalDisplayName(typeof(Properties.Resources), "DriverActiveOnZero")]
        public bool DriverActiveOnZero
        {
            get { return mDriverActiveOnZero; }
            set
            {
                mDriverActiveOnZero = value;
            }
        }


        [LocalCategory(typeof(Properties.Resources), "CatDriverControl")]
        [LocalDisplayName(typeof(Properties.Resources), "DriverChannel")]
        public int DriverChannel
        {
            get { return mDriverChannel; }
            set
            {
                // Values outside 1 through 8 are ignored without any message, and the previous
                // channel stays.
                if ((value >= 1) && (value <= 8))
                {
                    mDriverChannel = value;
                }
            }
        }


        #region Реализация IDevicePpc3

        /// <summary>
        /// Text of the sensor found for the active range, set by SetRangeIfNeed from mExistsRPTs.
        /// </summary>
        public string RPTString
        {
            get { return mRPTString; }
        }

        /// <summary>
        /// Label of the active range as last read by SetRangeIfNeed.
        /// </summary>
        public string ARangeString
        {
            get { return mARangeString; }
        }


        /// <summary>
        /// A new array on every call, so callers cannot change the sensor list.
        /// </summary>
        public RPTInfo[] RPTsInfo
        {
            get { return mExistsRPTs.ToArray(); }
        }


        public string ID
        {
            get { return mId; }
        }

        public string Version
        {
            get { return mVersion; }
        }

        /// <summary>
        /// Gives callers direct access to the driver, outside mLockSem.
        /// </summary>
        public NORVINOdriver Driver
        {
            get { return mPpc3; }
        }

        public bool FlushDataBlock()
        {
            var retval = false;
            var log = String.Empty;


            if (!String.IsNullOrEmpty(log))
            {
                MessageBox.Show(mHostWindow.Win, log, String.Format("Ошибка сохранения '{0}'", InstanceName));
            }
            return retval;
        }


        /// <summary>
        /// Получение текущего давления от прибора
        /// </summary>
        public bool GetPressure()
        {
            // This waits up to 5 s. On timeout nothing is read and the method returns false. The
            // value is stored even when the reading is not stable, but true is returned only for
            // a received reply with a stable reading.
            LoadPoint p;
            var isStable = false;
            var res = CommandStatus.CommonError;
            if (mLockSem.WaitOne(5000, false))
            {
                try
                {
                    Statuses.Instance.SetMessage(String.Format("{0}: Измерение давления", mInstanceName));
                    res = mPpc3.GetPressure(out p, out isStable);
                    if (res == CommandStatus.ResponseReceived)
                        p = UnitsConvertor.Convert(p, Vars.Pstandard.UsedUnits);
                    Vars.Pstandard.SubValues["Value"].Value = p.Value;
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
                mLockSem.Release();
            }

            return res == CommandStatus.ResponseReceived ? isStable : false;
        }

        /// <summary>
        /// Each step runs only after the previous one returned ResponseReceived: units, then the
        /// range check in SetRangeIfNeed, then the setpoint. The setpoint reply may be
        /// ResponseReceived or Ok; both are turned into Ok, which is the only status the method
        /// reports as success. The lock wait is 10 s, longer than the 5 s reads use.
        /// </summary>
        public bool SetPressure(LoadPoint lrv, LoadPoint urv, LoadPoint value)
        {
            var res = CommandStatus.CommonError;

            try
            {
                if (mLockSem.WaitOne(10000, false))
                {
                    try
                    {
                    Statuses.Instance.SetMessage(String.Format("{0}: Установка давления {1} {2}", mInstanceName, value.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(value.Units)));

                    res = mPpc3.SetUnits(value.Units);

                    if (res == CommandStatus.ResponseReceived)
                    {
                        res = SetRangeIfNeed(lrv, urv, value);
                    }

                    if (res == CommandStatus.ResponseReceived)
                    {
                        res = mPpc3.SetPressure(value.Value, 0, mPressureType);
                        if ((res == CommandStatus.ResponseReceived) || (res == CommandStatus.Ok))
                        {
                            // Point and units are recorded in Pstandard only after the device
                            // accepted the setpoint.
                            Vars.Pstandard.SubValues["Point"].Value = value.Value;
                            Vars.Pstandard.UsedUnits = value.Units;
                            res = CommandStatus.Ok;
                        }
                        else
                        {
                            Statuses.Instance.SetMessage(String.Format("{0}: Ошибка при установке величины давления {1}", mInstanceName, value.Value));
                        }
                    }
                    else
                    {
                        Statuses.Instance.SetMessage(String.Format("{0}: Ошибка при установке единиц измерения {1}", mInstanceName, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(value.Units)));
                    }
                    }
                    finally
                    {
                    mLockSem.Release();
                    }
                }
                else
                {
                    MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }

            return res == CommandStatus.Ok;
        }


        /// <summary>
        /// Reads the device's active range, asks ChooseRPTs which sensor suits the requested span,
        /// and sends a new active range only when the mode or full scale does not match. It runs
        /// under SetPressure's lock and calls the driver directly. The returned status decides
        /// whether SetPressure goes on to send the setpoint.
        /// </summary>
        private CommandStatus SetRangeIfNeed(LoadPoint lrv, LoadPoint urv, LoadPoint value)
        {
            var res = CommandStatus.CommonError;
            double arangeUrv;
            HartUnits arangeUnits;
            PressureMode arangeMode;
            RPTLocator arangeLocation;

            var arangeLabel = String.Empty;

            arangeUrv = 0;
            arangeUnits = HartUnits.kilopascals;
            arangeMode = PressureMode.None;
            arangeLocation = RPTLocator.None;

            res = CommandStatus.CommonError;

            // The range is read up to 10 times; the status is checked before each read, so the
            // loop stops right after the first ResponseReceived. If all 10 reads fail, that
            // failure is returned and SetPressure sends no setpoint.
            for (var i = 0; i < 10; i++)
            {
                if (res == CommandStatus.ResponseReceived)
                    break;
                res = mPpc3.GetARange(out arangeLabel, out arangeUrv, out arangeUnits, out arangeMode, out arangeLocation);
            }


            if (res == CommandStatus.ResponseReceived)
            {

                // A negative-gauge range is reported by magnitude; negating it lets it be compared
                // with negative targets, so NegGage 50 becomes -50.
                if (arangeMode == PressureMode.NegGage)
                    arangeUrv = -arangeUrv;

                mARangeString = arangeLabel;

                RPTInfo rpt = null;
                // Finds the sensor at the active location for RPTString; if several entries share
                // a location, the last one wins.
                foreach (var rptInfo in mExistsRPTs)
                {
                    if (rptInfo.Location == arangeLocation)
                    {
                        rpt = rptInfo;
                    }
                }
                if (rpt != null)
                {
                    mRPTString = rpt.ToString();
                }
            }

            if (res == CommandStatus.ResponseReceived)
            {
                var r1 = 0d;
                var r2 = 1d;
                var rp = 1d;
                // The enumerator's current point takes priority over the arguments. All three
                // values are converted to kilopascals because the sensor table and the tolerances
                // below work in those units.
                if (mSetupPointValue != null)
                {
                    r1 = UnitsConvertor.Convert(mSetupPointValue.SubValues["LRV"].Value, mSetupPointValue.UsedUnits, HartUnits.kilopascals);
                    r2 = UnitsConvertor.Convert(mSetupPointValue.SubValues["URV"].Value, mSetupPointValue.UsedUnits, HartUnits.kilopascals);
                    rp = UnitsConvertor.Convert(mSetupPointValue.SubValues["Point"].Value, mSetupPointValue.UsedUnits, HartUnits.kilopascals);
                }
                else
                {
                    r1 = UnitsConvertor.Convert(lrv.Value, lrv.Units, HartUnits.kilopascals);
                    r2 = UnitsConvertor.Convert(urv.Value, urv.Units, HartUnits.kilopascals);
                    rp = UnitsConvertor.Convert(value.Value, value.Units, HartUnits.kilopascals);
                }
                arangeUrv = UnitsConvertor.Convert(arangeUrv, arangeUnits, HartUnits.kilopascals);


                var ok = false;
                var location1 = RPTLocator.None;
                var location2 = RPTLocator.None;
                var location3 = RPTLocator.None;

                string label1;
                string label2;
                string label3;
                string labelAll;


                // A non-negative target is checked against 0 through URV, in absolute or gauge
                // mode as configured; a negative target is checked against LRV through 0 in gauge
                // mode. For example a point of -20 with LRV -50 calls ChooseRPTs(-50, 0, false).
                if (rp >= 0)
                {
                    ok = ChooseRPTs(0, r2, mPressureType == PressureType.Absolute, out location1, out location2, out location3, out labelAll, out label1, out label2, out label3);
                }
                else
                {
                    ok = ChooseRPTs(r1, 0, false, out location1, out location2, out location3, out labelAll, out label1, out label2, out label3);
                }

                if (ok)
                {
                    var needChange = false;
                    var newUrv = 0d;
                    if (mPressureType == PressureType.Absolute)
                    {
                        if (mSetupPointValue != null)
                        {
                            newUrv = mSetupPointValue.SubValues["URV"].Value;
                        }
                        else
                        {
                            newUrv = urv.Value;
                        }

                        if (arangeMode != PressureMode.Absolute)
                        {
                            needChange = true;
                        }

                        // The active full scale may differ from the target URV by up to 5 %: with
                        // r2 700 kPa, an active URV from 665 to 735 kPa is kept.
                        if ((Math.Abs(arangeUrv) < Math.Abs(r2) * 0.95) || (Math.Abs(arangeUrv) > Math.Abs(r2) * 1.05))
                        {
                            needChange = true;
                        }
                    }



                    if (mPressureType == PressureType.GageAuto)
                    {
                        if (rp >= 0)
                        {
                            if (mSetupPointValue != null)
                            {
                                newUrv = mSetupPointValue.SubValues["URV"].Value;
                            }
                            else
                            {
                                newUrv = urv.Value;
                            }

                            if (arangeMode != PressureMode.Gage)
                            {
                                needChange = true;
                            }

                            // In gauge mode the tolerance is an absolute 1 kPa: with r2 100, an
                            // active URV of 100.5 is kept and one of 101.5 triggers a change.
                            if (Math.Abs(arangeUrv - r2) > 1)
                            {
                                needChange = true;
                            }
                        }

                        // For a negative target the expected full scale is 0, unless the vacuum
                        // sensor chosen is labelled BG15K, in which case it is LRV. Its magnitude
                        // is taken only after the comparison, because the device receives the
                        // range as a positive value.
                        if (rp < 0)
                        {
                            newUrv = 0;
                            if (label3 == "BG15K")
                            {
                                newUrv = lrv.Value;
                            }

                            if (arangeMode != PressureMode.NegGage)
                            {
                                needChange = true;
                            }

                            if (Math.Abs(arangeUrv - newUrv) > 1)
                            {
                                needChange = true;
                            }

                            if (label3 == "BG15K")
                            {
                                newUrv = Math.Abs(newUrv);
                            }

                        }
                    }

                    if (needChange)
                    {

                        // The sensor location and mode follow the pressure type and target sign:
                        // Absolute uses the absolute choice, a non-negative gauge target the gauge
                        // choice, and a negative target the vacuum choice.
                        var loc = RPTLocator.IH;
                        var mode = PressureMode.Absolute;

                        if (mPressureType == PressureType.Absolute)
                        {
                            loc = location1;
                            mode = PressureMode.Absolute;
                        }

                        if (mPressureType == PressureType.GageAuto)
                        {
                            if (rp >= 0)
                            {
                                loc = location2;
                                mode = PressureMode.Gage;
                            }
                            else
                            {
                                loc = location3;
                                mode = PressureMode.NegGage;
                            }
                        }

                        RPTInfo rpt = null;
                        foreach (var rptInfo in mExistsRPTs)
                        {
                            if (rptInfo.Location == loc)
                            {
                                rpt = rptInfo;
                            }
                        }
                        if (rpt != null)
                        {
                            mRPTString = rpt.ToString();
                        }

                        // The box offers only OK, so it informs about the absolute, gauge and
                        // vacuum labels and the chosen sensor; the change goes ahead either way.
                        if (mConfirmChangeARange)
                        {
                            var confirm = MessageBox.Show(mHostWindow.Win, String.Format("A:{0}, G:{1}, N:{2}\n{3}", label1, label2, label3, rpt), "need change", MessageBoxButtons.OK,
                                                          MessageBoxIcon.Information);
                        }



                        // The range is sent in the setup point's units when there is one,
                        // otherwise in the units of the urv argument; the status of this command
                        // is not checked.
                        if (mSetupPointValue != null)
                        {
                            mPpc3.SetARange(Math.Abs(newUrv), mSetupPointValue.UsedUnits, mode, loc);
                        }
                        else
                        {
                            mPpc3.SetARange(Math.Abs(newUrv), urv.Units, mode, loc);
                        }

                        // Pauses 300 ms between the range command, the hold-limit command and the
                        // read-back.
                        Thread.Sleep(300);

                        var holdLimit = ((Vars.Pstandard.URV - Vars.Pstandard.LRV) * mHoldLimit) / 100;

                        mPpc3.SetHoldLimit(holdLimit);

                        Thread.Sleep(300);

                        // The range is read back so ARangeString shows what the device actually
                        // selected; this read's status is what SetRangeIfNeed returns.
                        res = mPpc3.GetARange(out arangeLabel, out arangeUrv, out arangeUnits, out arangeMode, out arangeLocation);
                        mARangeString = arangeLabel;

                    }
                }
            }


            return res;
        }

        /// <summary>
        /// Установка единиц измерения используемых в данный момент
        /// </summary>
        public bool SetUnits()
        {
            HartUnits lastUnits;
            var retval = false;
            CommandStatus res = CommandStatus.CommonError;
            try
            {
                if (mLockSem.WaitOne(10000, false))
                {
                    try
                    {
                    // Skips the set command when the device already uses Pstandard's units, and
                    // then reports true. A read that does not return Ok leaves the result false.
                    Statuses.Instance.SetMessage(String.Format("{0}: Установка единиц измерения {1}", mInstanceName, Vars.Pstandard.UsedUnits));

                    res = mPpc3.GetUnits(out lastUnits);
                    if (res == CommandStatus.Ok)
                    {
                        if (lastUnits == Vars.Pstandard.UsedUnits)
                        {
                            retval = true;
                        }
                        else
                        {
                            res = mPpc3.SetUnits(Vars.Pstandard.UsedUnits);
                            if (res == CommandStatus.ResponseReceived)
                            {
                                retval = true;
                            }
                        }
                    }
                    }
                    finally
                    {
                        mLockSem.Release();
                    }
                }
                else
                {
                    MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }

            return retval;
        }

        ///<summary>
        ///Установка диапазона измерения
        ///</summary>
        public void SelectRange(double[] range)
        {
            try
            {

                if (mLockSem.WaitOne())
                {
                    try
                    {
                    mPpc3.SetARange(range.Max(), Vars.Pstandard.UsedUnits, mMeasurementMode, RPTLocator.Auto);
                    Vars.Pstandard.SubValues["URV"].Value = range.Max();
                    Vars.Pstandard.SubValues["LRV"].Value = range.Min();
                    }
                    finally
                    {
                        mLockSem.Release();
                    }
                }
                else
                {
                    MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Включение системы вентиляции
        /// </summary>
        public void Vent(bool enable)
        {
            try
            {
                if (mLockSem.WaitOne())
                {
                    try
                    {
                    mPpc3.SetVent(enable);
                    }
                    finally
                    {
                        mLockSem.Release();
                    }
                }
                else
                {
                    MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }



        /// <summary>
        /// Опрос прибора, его идентификация и поиск датчиков
        /// </summary>
        public bool Initialize()
        {
            var retval = false;

            var res = mPpc3.GetId(out mId);

            if (res == CommandStatus.ResponseReceived)
            {
                string serialNumber;
                res = mPpc3.GetSerialNumber(out serialNumber);
                if (res == CommandStatus.ResponseReceived)
                {
                    CalibrationData.DeviceInfoBlock.SerialNumber = serialNumber;
                }
            }



            if (res == CommandStatus.ResponseReceived)
            {
                res = mPpc3.GetVersion(out mVersion);
            }

            if (res == CommandStatus.ResponseReceived)
            {
                Statuses.Instance.SetMessage(String.Format("{0}: Поиск датчиков...", mInstanceName));
                res = mPpc3.ScanRPTs();
            }

            if (res == CommandStatus.ResponseReceived)
            {
                mExistsRPTs.Clear();

                // Asks for sensors 1 through 6 and stops at the first position that does not
                // reply, so a gap ends the scan.
                for (var i = 0; i < 6; i++)
                {
                    Statuses.Instance.SetMessage(String.Format("{0}: Проверка датчика {1}...", mInstanceName, i + 1));

                    string label;

                    RPTLocator location;
                    string serialNumber;
                    double value;
                    double eup;
                    HartUnits units;
                    RPTMode mode;

                    res = mPpc3.GetRPTInfo(i + 1, out label, out location, out serialNumber, out value, out eup, out units, out mode);

                    if (res != CommandStatus.ResponseReceived)
                        break;


                    double gaugeUrv = 0;
                    double gaugeLrv = 0;

                    double absoluteUrv = 0;
                    double absoluteLrv = 0;

                    // Only labels known to GetRPTInfo are kept, and the table's mode and limits
                    // replace the mode the device reported; an unknown label is skipped without a
                    // message.
                    if (GetRPTInfo(label, out mode, out gaugeUrv, out gaugeLrv, out absoluteUrv, out absoluteLrv))
                    {
                        var rptInfo = new RPTInfo(label, location, serialNumber, mode, gaugeUrv, gaugeLrv, absoluteUrv, absoluteLrv, units);
                        mExistsRPTs.Add(rptInfo);
                    }



                }
                Statuses.Instance.SetMessage(String.Format("{0}: Поиск датчиков завершён", mInstanceName));


                retval = true;
            }



            return retval;
        }

        #endregion

        /// <summary>
        /// Disconnects after the base cleanup, then writes accuracy and driver settings to the
        /// options container and saves it; port, wait, stability and hold values were already
        /// written when they were set.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            Disconnect();

            SavedContainer<Options.Options>.Instance.Device.AccuracyPressure = mAccuracyPressure;


            SavedContainer<Options.Options>.Instance.Driver.ControlActive = mDriverControlActive;
            SavedContainer<Options.Options>.Instance.Driver.ActiveOnZero = mDriverActiveOnZero;
            SavedContainer<Options.Options>.Instance.Driver.Channel = mDriverChannel;

            SavedContainer<Options.Options>.Save();
        }

        /// <summary>
        /// The job name goes to the worker as its argument; mWorkerFunction compares it with the
        /// exact text "read serial number".
        /// </summary>
        private void StartWork(string value)
        {
            mWorker.RunWorkerAsync(value);

            mThing = value;
        }

        /// <summary>
        /// Runs on a worker thread. It opens its own connection, reads the serial number, and
        /// closes it. If Connect fails, the empty string becomes the result, which mWorkCompleted
        /// reports as a read error.
        /// </summary>
        private void mWorkerFunction(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var value = string.Empty;

            if (e.Argument.ToString() == "read serial number")
            {
                if (Connect())
                {
                    Driver.GetSerialNumber(out value);
                    Disconnect();
                }
                e.Result = value;
            }
        }

        /// <summary>
        /// Runs after the worker ends. A non-empty number is assigned through the SerialNumber
        /// property, so the setter stores it and raises SerialNumberChanged; an empty or missing
        /// result only posts an error status.
        /// </summary>
        private void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                if (string.IsNullOrEmpty(e.Result.ToString()))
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
        }


        /// <summary>
        /// A missing element leaves the current value in place, so a node without readyWait keeps
        /// the value taken from the options container. Pstandard is looked up by the variable's
        /// name and falls back to a child named Pstandart. Numbers and booleans are parsed with the
        /// invariant culture, matching mCalibrationData_Save.
        /// </summary>
        private void mCalibrationData_Load(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            var unode = e.Node;

            var pnode = unode[Vars.Pstandard.Name];
            if (pnode == null)
            {
                pnode = unode["Pstandart"];
            }
            if (pnode != null)
            {
                Vars.Pstandard.LoadFromXmlNode(pnode);
            }

            var ptNode = unode["pressureType"];
            if (ptNode != null)
            {
                mPressureType = (PressureType)GlobalEnumConverter.Conv(typeof(PressureType)).ConvertFromInvariantString(ptNode.InnerText);
            }


            var ctNode = unode["controlType"];
            if (ctNode != null)
            {
                mControlType = (ControlType)GlobalEnumConverter.Conv(typeof(ControlType)).ConvertFromInvariantString(ctNode.InnerText);
            }


            var firstSubrangeOnlyNode = unode["firstSubrangeOnly"];
            if (firstSubrangeOnlyNode != null)
            {
                mFirstSubrangeOnly = Convert.ToBoolean(firstSubrangeOnlyNode.InnerText, CultureInfo.InvariantCulture);
            }


            var protNode = unode["port"];
            if (protNode != null)
            {
                mPortName = protNode.InnerText;
            }



            var readyWaitNode = unode["readyWait"];
            if (readyWaitNode != null)
            {
                mReadyWaitSeconds = Convert.ToInt32(readyWaitNode.InnerText, CultureInfo.InvariantCulture);

            }

            var stabNode = unode["stability"];
            if (stabNode != null)
            {
                mStabilityLimit = Convert.ToDouble(stabNode.InnerText, CultureInfo.InvariantCulture);
            }

            var holdNode = unode["hold"];
            if (holdNode != null)
            {
                mHoldLimit = Convert.ToDouble(holdNode.InnerText, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// After RemoveAll every lookup below finds nothing, so each element is created anew in a
        /// fixed order. The element names must match those read in mCalibrationData_Load, and
        /// numbers are written with the invariant culture so they parse the same on any system.
        /// </summary>
        private void mCalibrationData_Save(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            var unode = e.Node;

            //Удаляем все узлы, находящиеся в этом разделе
            unode.RemoveAll();

            XmlNode pnode = unode[Vars.Pstandard.Name];
            if (pnode == null)
            {
                pnode = unode.AppendChild(unode.OwnerDocument.CreateElement(Vars.Pstandard.Name));
            }
            Vars.Pstandard.SaveToXmlNode(pnode);


            XmlNode ptNode = unode["pressureType"];
            if (ptNode == null)
            {
                ptNode = unode.AppendChild(unode.OwnerDocument.CreateElement("pressureType"));
            }
            ptNode.InnerText = GlobalEnumConverter.Conv(typeof(PressureType)).ConvertToInvariantString(mPressureType);


            XmlNode ctNode = unode["controlType"];
            if (ctNode == null)
            {
                ctNode = unode.AppendChild(unode.OwnerDocument.CreateElement("controlType"));
            }
            ctNode.InnerText = GlobalEnumConverter.Conv(typeof(ControlType)).ConvertToInvariantString(mControlType);

            XmlNode firstSubrangeOnlyNode = unode["firstSubrangeOnly"];
            if (firstSubrangeOnlyNode == null)
            {
                firstSubrangeOnlyNode = unode.AppendChild(unode.OwnerDocument.CreateElement("firstSubrangeOnly"));
            }
            firstSubrangeOnlyNode.InnerText = Convert.ToString(mFirstSubrangeOnly, CultureInfo.InvariantCulture);


            XmlNode protNode = unode["port"];
            if (protNode == null)
            {
                protNode = unode.AppendChild(unode.OwnerDocument.CreateElement("port"));
            }
            protNode.InnerText = mPortName;


            XmlNode readyWaitNode = unode["readyWait"];
            if (readyWaitNode == null)
            {
                readyWaitNode = unode.AppendChild(unode.OwnerDocument.CreateElement("readyWait"));
            }
            readyWaitNode.InnerText = Convert.ToString(mReadyWaitSeconds, CultureInfo.InvariantCulture);


            XmlNode stabNode = unode["stability"];
            if (stabNode == null)
            {
                stabNode = unode.AppendChild(unode.OwnerDocument.CreateElement("stability"));
            }
            stabNode.InnerText = Convert.ToString(mStabilityLimit, CultureInfo.InvariantCulture);


            XmlNode holdNode = unode["hold"];
            if (holdNode == null)
            {
                holdNode = unode.AppendChild(unode.OwnerDocument.CreateElement("hold"));
            }
            holdNode.InnerText = Convert.ToString(mHoldLimit, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds the main interface control with the host window and this device.
        /// </summary>
        protected override Control MainControlCreate()
        {
            return new MainLibInterface(mHostWindow, this);
        }





        /// <summary>
        /// Maps a device unit code to a HartUnits point with the same value. Codes 7 and 9 both
        /// give millibars; any other code outside 1 through 9 gives 0 kPa and drops the value, so
        /// (12.5, 2) gives 12.5 bar and (12.5, 15) gives 0 kPa.
        /// </summary>
        public static LoadPoint InternalUnitsToHart(double value, Byte unit)
        {
            LoadPoint retval = null;
            try
            {
                switch (unit)
                {
                    case 1:
                        retval = new LoadPoint(value, HartUnits.kilopascals);
                        break;
                    case 2:
                        retval = new LoadPoint(value, HartUnits.bars);
                        break;
                    case 3:
                        retval = new LoadPoint(value, HartUnits.pascals);
                        break;
                    case 4:
                        retval = new LoadPoint(value, HartUnits.torr);
                        break;
                    case 5:
                        retval = new LoadPoint(value, HartUnits.inches_of_water_per_68_degress_F);
                        break;
                    case 6:
                        retval = new LoadPoint(value, HartUnits.inches_of_mercury_per_0_degrees_C);
                        break;
                    case 7:
                        retval = new LoadPoint(value, HartUnits.millibars);
                        break;
                    case 8:
                        retval = new LoadPoint(value, HartUnits.pounds_per_square_inch);
                        break;
                    case 9:
                        retval = new LoadPoint(value, HartUnits.millibars);
                        break;
                    default:
                        retval = new LoadPoint(0.0, HartUnits.kilopascals);
                        break;
                }
            }
            catch
            {

            }
            return retval;
        }

        /// <summary>
        /// Inverse of InternalUnitsToHart for the eight units listed: millibars give code 9, so
        /// code 7 read back through InternalUnitsToHart comes out as 9. Any other unit yields 0
        /// with code 1, and a null point throws inside the try and leaves those same defaults.
        /// </summary>
        public static void HartUnitsToInternal(LoadPoint valueUnit, out double value, out Byte unit)
        {
            value = 0;
            unit = 1;
            try
            {
                switch (valueUnit.Units)
                {
                    case HartUnits.kilopascals:
                        value = valueUnit.Value;
                        unit = 1;
                        break;
                    case HartUnits.bars:
                        value = valueUnit.Value;
                        unit = 2;
                        break;
                    case HartUnits.pascals:
                        value = valueUnit.Value;
                        unit = 3;
                        break;
                    case HartUnits.torr:
                        value = valueUnit.Value;
                        unit = 4;
                        break;
                    case HartUnits.inches_of_water_per_68_degress_F:
                        value = valueUnit.Value;
                        unit = 5;
                        break;
                    case HartUnits.inches_of_mercury_per_0_degrees_C:
                        value = valueUnit.Value;
                        unit = 6;
                        break;
                    case HartUnits.pounds_per_square_inch:
                        value = valueUnit.Value;
                        unit = 8;
                        break;
                    case HartUnits.millibars:
                        value = valueUnit.Value;
                        unit = 9;
                        break;
                    default:
                        value = 0;
                        unit = 1;
                        break;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Only Pstandard is read; any other variable returns false.
        /// </summary>
        private bool ReadValue(Variable var)
        {
            var retval = false;
            if (var == Vars.Pstandard)
            {
                retval = GetDeviceValue(var, false);
            }
            return retval;
        }

        /// <summary>
        /// A sub-value triggers a read of its parent variable, and only when that parent is
        /// Pstandard.
        /// </summary>
        private bool ReadValue(SubValue value)
        {
            var retval = false;
            if (value.Parent == Vars.Pstandard)
            {
                retval = GetDeviceValue(value.Parent, false);
            }
            return retval;
        }

        /// <summary>
        /// Throttled to one device read per 500 ms: a read at t=0 goes to the device, a call at 0.3
        /// s returns true with the stored value, and one at 0.6 s reads again. The timestamp is
        /// updated even when the lock was not obtained. Exceptions are logged and give false.
        /// </summary>
        private bool GetDeviceValue(Variable var, bool getCodes)
        {
            var retval = false;

            try
            {
                if (var == Vars.Pstandard)
                {
                    if (mGetDeviceValueTime.AddMilliseconds(500) < DateTime.Now)
                    {
                        if (mLockSem.WaitOne(10000, false))
                        {
                            try
                            {


                            LoadPoint pressure;
                            bool ignore;
                            var res = mPpc3.GetPressure(out pressure, out ignore);
                            if (res == CommandStatus.ResponseReceived)
                            {
                                // The reading is converted to Pstandard's units, as in GetPressure.
                                pressure = UnitsConvertor.Convert(pressure, Vars.Pstandard.UsedUnits);
                                Vars.Pstandard.SubValues["Value"].Value = pressure.Value;
                                retval = true;
                            }
                            }
                            finally
                            {
                                mLockSem.Release();
                            }
                        }
                        else
                        {
                            MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
                        }
                        mGetDeviceValueTime = DateTime.Now;
                    }
                    else
                    {
                        retval = true;
                    }
                }

            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }

            return retval;

        }

        /// <summary>
        /// Starts a thread only when none is recorded, so a second call while a ramp runs does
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
        /// Sets the stop flag and then blocks until the thread exits. The thread checks the flag
        /// only inside its two wait loops, so a stop during the initial setpoint waits for that
        /// setpoint to finish.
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
        /// Sets the start pressure, waits until the device reports ready, then ramps slowly toward
        /// the target while polling, and stops the ramp. The range always has the larger of the two
        /// values as URV: ramping 10 to 50 sends URV 50, LRV 10 and point 10, while 50 to 10 sends
        /// URV 50, LRV 10 and point 50. Equal values take the decrease branch.
        /// </summary>
        private void ChangerFunction()
        {
            bool increaseMode = (mThChangerPressureFrom < mThChangerPressureTo);


            Statuses.Instance.SetMessage("Установка начального давления");
            // подаём начальное давление
            if (increaseMode)
            {
                SetValue(new LoadPoint(mThChangerPressureTo, Vars.Pstandard.UsedUnits), new LoadPoint(mThChangerPressureFrom, Vars.Pstandard.UsedUnits), new LoadPoint(mThChangerPressureFrom, Vars.Pstandard.UsedUnits));
            }
            else
            {
                SetValue(new LoadPoint(mThChangerPressureFrom, Vars.Pstandard.UsedUnits), new LoadPoint(mThChangerPressureTo, Vars.Pstandard.UsedUnits), new LoadPoint(mThChangerPressureFrom, Vars.Pstandard.UsedUnits));
            }


            Statuses.Instance.SetMessage("Ожидание готовности начального давления");
            // Polls readiness every 500 ms; GetReady also refreshes the displayed pressure each
            // time.
            while (!mThChangerNeedStop)
            {
                if (GetReady())
                {
                    break;
                }
                Thread.Sleep(500);
            }

            Statuses.Instance.SetMessage("Изменение давления...");

            // шевелим давление
            if (increaseMode)
            {
                mPpc3.IncreaseSlowly(true);
            }
            else
            {
                mPpc3.DecreaseSlowly(true);
            }

            LoadPoint currentValue = null;
            bool isStable;

            mPpc3.GetPressure(out currentValue, out isStable);

            var reached = false;
            // The target test uses the reading from the previous pass, and another reading is
            // taken after a hit before the loop exits. Each pass waits 200 ms.
            while (!reached && !mThChangerNeedStop)
            {
                if (increaseMode)
                {
                    if (currentValue.Value >= mThChangerPressureTo)
                    {
                        reached = true;
                    }
                }
                else
                {
                    if (currentValue.Value <= mThChangerPressureTo)
                    {
                        reached = true;
                    }
                }

                mPpc3.GetPressure(out currentValue, out isStable);

                Thread.Sleep(200);
            }

            // The slow ramp is switched off in the same direction it was started, also when the
            // loop ended through the stop flag.
            if (increaseMode)
            {
                mPpc3.IncreaseSlowly(false);
            }
            else
            {
                mPpc3.DecreaseSlowly(false);
            }

            Statuses.Instance.SetMessage("Давление установлено");
            // Clearing the field lets the next ChangerStart create a new thread.
            mThChanger = null;
        }

        /// <summary>
        /// Looks up a sensor label in a fixed table of limits in kilopascals, after removing every
        /// "u" from the label. Absolute sensors get both an absolute span and a gauge span. An
        /// unknown label returns false with all limits 0 and mode Gauge. For example "A700K" gives
        /// gauge -100 through 700 and absolute 0 through 700.
        /// </summary>
        private bool GetRPTInfo(string label, out RPTMode mode, out double gaugeUrv, out double gaugeLrv, out double absoluteUrv, out double absoluteLrv)
        {
            var retval = true;

            mode = RPTMode.Gauge;

            gaugeLrv = 0;
            gaugeUrv = 0;

            absoluteLrv = 0;
            absoluteUrv = 0;


            switch (label.Replace("u", ""))
            {
                case "A10M":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 10000;
                    gaugeLrv = -100;
                    absoluteUrv = 10000;
                    absoluteLrv = 0;
                    break;
                case "A7M":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 7000;
                    gaugeLrv = -100;
                    absoluteUrv = 7000;
                    absoluteLrv = 0;
                    break;
                case "A3.5M":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 3500;
                    gaugeLrv = -100;
                    absoluteUrv = 3500;
                    absoluteLrv = 0;
                    break;
                case "A2M":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 2000;
                    gaugeLrv = -100;
                    absoluteUrv = 2000;
                    absoluteLrv = 0;
                    break;
                case "A1.4M":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 1400;
                    gaugeLrv = -100;
                    absoluteUrv = 1400;
                    absoluteLrv = 0;
                    break;
                case "A700K":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 700;
                    gaugeLrv = -100;
                    absoluteUrv = 700;
                    absoluteLrv = 0;
                    break;
                case "A350K":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 250;
                    gaugeLrv = -100;
                    absoluteUrv = 350;
                    absoluteLrv = 0;
                    break;
                case "A200K":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 100;
                    gaugeLrv = -100;
                    absoluteUrv = 200;
                    absoluteLrv = 0;
                    break;
                case "A160K":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 60;
                    gaugeLrv = -100;
                    absoluteUrv = 160;
                    absoluteLrv = 0;
                    break;
                case "A100K":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 10;
                    gaugeLrv = -100;
                    absoluteUrv = 110;
                    absoluteLrv = 0;
                    break;
                case "BA100K":
                    mode = RPTMode.Absolute;
                    gaugeUrv = 10;
                    gaugeLrv = -30;
                    absoluteUrv = 110;
                    absoluteLrv = 70;
                    break;
                case "G200K":
                    mode = RPTMode.Gauge;
                    gaugeUrv = 200;
                    gaugeLrv = 0;
                    break;
                case "G100K":
                    mode = RPTMode.Gauge;
                    gaugeUrv = 100;
                    gaugeLrv = 0;
                    break;
                case "G15K":
                    mode = RPTMode.Gauge;
                    gaugeUrv = 15;
                    gaugeLrv = 0;
                    break;
                case "BG15K":
                    mode = RPTMode.NegativeGauge;
                    gaugeUrv = 15;
                    gaugeLrv = -15;
                    break;

                default:
                    retval = false;
                    break;
            }

            return retval;
        }

        /// <summary>
        /// Scores every known sensor with CheckRptSuitable2 and keeps, for each category, the one
        /// with the highest reserve. The comparison is strict and starts from 0, so ties keep the
        /// earlier sensor and a zero reserve is never chosen. The result is true when any sensor
        /// was suitable in any way, even if a requested category's location stays None.
        /// </summary>
        private bool ChooseRPTs(double lrv, double urv, bool isAbs, out RPTLocator locationAbsolute, out RPTLocator locationGauge, out RPTLocator locationVacuum, out string labelAll, out string labelAbsolute, out string labelGauge, out string labelVacuum)
        {
            var retval = false;

            locationAbsolute = RPTLocator.None;
            locationGauge = RPTLocator.None;
            locationVacuum = RPTLocator.None;

            double maxGaugeReserve = 0;
            double maxVacuumReserve = 0;
            double maxAbsoluteReserve = 0;

            labelAll = String.Empty;
            labelAbsolute = String.Empty;
            labelGauge = String.Empty;
            labelVacuum = String.Empty;

            for (var i = 0; i < mExistsRPTs.Count; i++)
            {
                var label = mExistsRPTs[i].Label;

                var checkSuitable = true;
                var goodLabel = false;

                double reserve = 0;
                double reserveAbsolute = 0;
                double reserveGauge = 0;
                double reserveVacuum = 0;

                if (checkSuitable)
                {
                    goodLabel = CheckRptSuitable2(label, lrv, urv, isAbs, out reserve, out reserveAbsolute, out reserveGauge, out reserveVacuum);


                    if (goodLabel)
                    {
                        if (isAbs)
                        {
                            if (reserveAbsolute > maxAbsoluteReserve)
                            {
                                maxAbsoluteReserve = reserveAbsolute;
                                labelAbsolute = label;
                                locationAbsolute = mExistsRPTs[i].Location;
                            }
                        }
                        else
                        {
                            if (reserveGauge > maxGaugeReserve)
                            {
                                maxGaugeReserve = reserveGauge;
                                labelGauge = label;
                                locationGauge = mExistsRPTs[i].Location;
                            }

                            if (reserveVacuum > maxVacuumReserve)
                            {
                                maxVacuumReserve = reserveVacuum;
                                labelVacuum = label;
                                locationVacuum = mExistsRPTs[i].Location;
                            }
                        }
                        retval = true;
                    }
                }
            }

            var log = String.Empty;
            if (isAbs)
            {
                log = String.Format("Для измерения абсолютного давления {0}...{1} выбран датчик {2}", lrv, urv, labelAbsolute);
            }
            else
            {
                log = String.Format("Для измерения давления {0}...{1} выбран датчик {2}", lrv, urv, labelAll);
                if (lrv < 0)
                {
                    log += String.Format("\nДля измерения вакуумного давления {0}...{1} выбран датчик {2}", lrv, 0, labelVacuum);
                }

                if (urv > 0)
                {
                    log += String.Format("\nДля измерения избыточного давления {0}...{1} выбран датчик {2}", 0, urv, labelGauge);
                }
            }

            return retval;
        }

        /// <summary>
        /// Reserve is the share of a sensor's span that the requested span fills, so a larger
        /// reserve means a tighter fit and ChooseRPTs picks the smallest sensor that still covers
        /// it. For absolute 0 through 100 kPa, A200K gives 100/200 = 0.5 and A700K gives 100/700 ≈
        /// 0.14, so A200K is chosen.
        /// </summary>
        private bool CheckRptSuitable2(string label, double lrv, double urv, bool isAbs, out double reserve, out double reserveAbsolute, out double reserveGauge, out double reserveVacuum)
        {
            var retval = false;

            reserve = 0;
            reserveAbsolute = 0;
            reserveGauge = 0;
            reserveVacuum = 0;

            double lrvG, urvG, lrvA, urvA;

            RPTMode mode;

            GetRPTInfo(label, out mode, out urvG, out lrvG, out urvA, out lrvA);

            // In absolute mode only absolute sensors whose absolute span contains the whole
            // request qualify.
            if (isAbs)
            {
                if ((mode == RPTMode.Absolute) && (lrv >= lrvA) && (urv <= urvA))
                {
                    reserve = (urv - lrv) / (urvA - lrvA);
                    reserveAbsolute = reserve;
                    retval = true;
                }
            }
            else
            {

                // Gauge and vacuum parts are scored separately: the vacuum part checks only that
                // LRV lies within the sensor's lower limit, and the gauge part only that URV lies
                // within its upper limit. For BG15K with lrv -10 and urv 0 the vacuum reserve is
                // 10/30 ≈ 0.33; for G200K with 0 through 100 the gauge reserve is 100/200 = 0.5.
                if ((mode == RPTMode.Gauge) || (mode == RPTMode.NegativeGauge))
                {
                    if ((lrv >= lrvG) && (urv <= urvG))
                    {
                        reserve = (urv - lrv) / (urvG - lrvG);
                        retval = true;
                    }
                    if ((lrv < 0) && (lrvG < 0) && (lrv >= lrvG))
                    {
                        reserveVacuum = (0 - lrv) / (urvG - lrvG);
                        retval = true;
                    }
                    if ((urv > 0) && (urvG > 0) && (urv <= urvG))
                    {
                        reserveGauge = (urv - 0) / (urvG - lrvG);
                        retval = true;
                    }
                }

                // Absolute sensors also qualify for gauge requests through their gauge span, and a
                // full fit also sets reserveAbsolute.
                if (mode == RPTMode.Absolute)
                {
                    if ((lrv >= lrvG) && (urv <= urvG))
                    {
                        reserve = (urv - lrv) / (urvG - lrvG);
                        reserveAbsolute = reserve;
                        retval = true;
                    }
                    if ((lrv < 0) && (lrvG < 0) && (lrv >= lrvG))
                    {
                        reserveVacuum = (0 - lrv) / (urvG - lrvG);
                        retval = true;
                    }
                    if ((urv > 0) && (urvG > 0) && (urv <= urvG))
                    {
                        reserveGauge = (urv - 0) / (urvG - lrvG);
                        retval = true;
                    }
                }
            }

            return retval;

        }
        #region IDeviceController Members


        /// <summary>
        /// Zeroing is not supported: every call throws.
        /// </summary>
        public bool SetZero(Guid varId)
        {
            throw new Exception("Method not implemented");
        }

        /// <summary>
        /// Repeats the last GetValue request; before any such call it reads pressure.
        /// </summary>
        public bool GetLastValue()
        {
            return GetValue(mLastMeasuredId);
        }

        /// <summary>
        /// Same flow as SetUnits() but with the units given by the caller: the set command is
        /// skipped when the device already uses them, and the result stays false unless the read
        /// returns Ok.
        /// </summary>
        public bool SetUnits(HartUnits unitsNew)
        {


            HartUnits lastUnits;
            var retval = false;
            CommandStatus res = CommandStatus.CommonError;
            try
            {
                if (mLockSem.WaitOne(10000, false))
                {
                    try
                    {
                    Statuses.Instance.SetMessage(String.Format("{0}: Установка единиц измерения {1}", mInstanceName, Vars.Pstandard.UsedUnits));

                    res = mPpc3.GetUnits(out lastUnits);
                    if (res == CommandStatus.Ok)
                    {
                        if (lastUnits == unitsNew)
                        {
                            retval = true;
                        }
                        else
                        {
                            res = mPpc3.SetUnits(unitsNew);
                            if (res == CommandStatus.ResponseReceived)
                            {
                                retval = true;
                            }
                        }
                    }
                    }
                    finally
                    {
                        mLockSem.Release();
                    }
                }
                else
                {
                    MessageBox.Show(mHostWindow.Win, String.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }

            return retval;
        }

        /// <summary>
        /// Always succeeds with the stored accuracy and appends one line to the caller's list,
        /// using a fixed pattern rather than DescriptionFormat; a plugin named X with serial 123
        /// and accuracy 0.02 adds "X № 123 КТ 0.02".
        /// </summary>
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            accuracy = mAccuracyPressure;

            descriptions.Add(String.Format("{0} № {1} КТ {2}", mPluginInfo.Name, CalibrationData.DeviceInfoBlock.SerialNumber, mAccuracyPressure));

            return true;
        }

        /// <summary>
        /// Fills {0} with the serial number and {1} with the accuracy. A format that refers to a
        /// higher index throws FormatException, which the DescriptionFormat setter uses to reject
        /// the format.
        /// </summary>
        public string GetDescription()
        {
            return String.Format(mDescriptionFormat, CalibrationData.DeviceInfoBlock.SerialNumber, mAccuracyPressure);
        }

        #endregion





    }
}
