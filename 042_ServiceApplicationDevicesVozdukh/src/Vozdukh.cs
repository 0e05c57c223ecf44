using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using CalibrationDataBlock = ServiceApplication.Devices.PACE5000.Classes.CalibrationDataBlock;
using CalibrationDataBlockUpdateEventArgs = ServiceApplication.Devices.PACE5000.Classes.CalibrationDataBlockUpdateEventArgs;

namespace ServiceApplication.Devices.Vozdukh
{
    /// <summary>
    /// Калибратор пневматический "Метран 500" (ручной): давление устанавливает оператор,
    /// измеренным считается установленное значение с погрешностью калибратора.
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList(new string[] {
        "InstanceName",
        "*DeviceSetupInfo",
        "*SerialNumber",
        "*Pstandard",
        "*FirstSubrangeOnly",
        "PAccuracy",
        "DescriptionFormat"})]
    public class Vozdukh : DeviceBase, IDeviceController, IDeviceMeasuring, IDeviceSaved
    {
        internal CalibrationDataBlock CalibrationData;

        private bool mFirstSubrangeOnly;
        private bool mReady;
        private bool mReadyEnabled;
        private Guid mLastMeasuredId;
        private RangesEnumerator mEnum;
        private Variable mSetupPointValue;
        private SignalControllerOptions mControllerOptions;
        private string mDescriptionFormat;

        public event EventHandler<PointSelectedEventArgs> PointSelected;

        public Vozdukh(IHostWindow hostWindow) : base(hostWindow)
        {
            mPluginInfo = new Classes.PluginInfo();
            mFirstSubrangeOnly = false;
            // Vars must exist before CalibrationData, whose load handler reads Vars.Pstandard.
            Vars = new Classes.Variables();

            CalibrationData = new CalibrationDataBlock(mPluginInfo, false);
            CalibrationData.OnLoadData += mCalibrationData_Load;
            CalibrationData.OnSaveData += mCalibrationData_Save;

            mSetupPointValue = null;
            mReadyEnabled = true;
            mLastMeasuredId = Variable.PressureId;

            // Empty or missing saved format falls back to a default.
            mDescriptionFormat = SavedContainer<Classes.Options>.Instance.DescriptionFormat;
            if (string.IsNullOrEmpty(mDescriptionFormat))
                mDescriptionFormat = string.Format("{0} № {{0}} КТ {{1}}", mPluginInfo.Name);
        }

        public Classes.Variables Vars { get; private set; }

        public RangesEnumerator Enum
        {
            get { return mEnum; }
        }

        protected override Control DataOperationControlCreate()
        {
            return new ExternalControls.DataDisplayControl(this);
        }

        private ExternalControls.DataDisplayControl Panel
        {
            get { return mDataDisplayControl as ExternalControls.DataDisplayControl; }
        }

        #region Свойства
        public override string SerialNumber
        {
            get { return CalibrationData.DeviceInfoBlock.SerialNumber; }
            set
            {
                CalibrationData.DeviceInfoBlock.SerialNumber = value;
                CallSerialNumberChanged();
            }
        }

        public bool FirstSubrangeOnly
        {
            get { return mFirstSubrangeOnly; }
            set { mFirstSubrangeOnly = value; }
        }

        public Variable Pstandard
        {
            get { return Vars.Pstandard; }
            set { Vars.Pstandard = value; }
        }

        /// <summary>
        /// Погрешность калибратора, %
        /// </summary>
        public double PAccuracy
        {
            // Stored in the shared saved options, not in the device data block. It is written to
            // disk by Save in Dispose.
            get { return SavedContainer<Classes.Options>.Instance.PAccuracy; }
            set { SavedContainer<Classes.Options>.Instance.PAccuracy = value; }
        }

        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set
            {
                // The new format is tried with GetDescription. If that throws, the old format is
                // restored, the error is shown, and nothing is saved.
                string old = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    GetDescription();
                    SavedContainer<Classes.Options>.Instance.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception ex)
                {
                    mDescriptionFormat = old;
                    MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        #endregion

        #region IDeviceSaved
        public DeviceDataBlock DeviceInfo
        {
            get { return CalibrationData.DeviceInfoBlock; }
            set { CalibrationData.DeviceInfoBlock = value; }
        }

        public XmlDataBlock DeviceSetupInfo
        {
            get { return CalibrationData.DeviceSetupBlock; }
            set { CalibrationData.DeviceSetupBlock = value; }
        }

        public DatabaseResult SaveDataBlock()
        {
            CalibrationData.Save();
            return DatabaseResult.With(DatabaseResult.Codes.Success);
        }

        public DatabaseResult ReadIds(XmlNode node)
        {
            CalibrationData.ReadIds(node);
            return DatabaseResult.With(DatabaseResult.Codes.Success);
        }

        public DatabaseResult WriteIds(XmlNode node)
        {
            CalibrationData.WriteIds(node);
            return DatabaseResult.With(DatabaseResult.Codes.Success);
        }
        #endregion

        #region IDeviceVariabled
        public Guid[] SupportedSignals
        {
            // Only pressure is offered, although the class is both controller and meter.
            get { return new Guid[] { Vars.Pstandard.VarId }; }
        }

        public Variable GetVariable(Guid varId)
        {
            if (varId == Vars.Pstandard.VarId)
                return Vars.Pstandard;
            return null;
        }
        #endregion

        #region IDeviceController
        public bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value)
        {
            mReady = false;
            if (Panel != null)
            {
                // mReady was cleared above, so without a panel the point counts as not set. The
                // method returns true either way.
                Panel.QueryPressure(urv, lrv, value);
                mReady = Panel.Ready;
            }
            return true;
        }

        public bool ChangeValue(LoadPoint fromValue, LoadPoint toValue, bool quickly)
        {
            mReady = false;
            if (Panel != null)
            {
                Panel.QueryPressureChange(fromValue, toValue, quickly);
                mReady = Panel.Ready;
            }
            return true;
        }

        public void Purge()
        {
        }

        public bool GetReady()
        {
            // Polls the panel; with no panel, readiness is false.
            mReady = Panel != null && Panel.Ready;
            return mReadyEnabled && mReady;
        }

        public bool Ready
        {
            // Returns the cached value and does not poll the panel.
            get { return mReadyEnabled && mReady; }
        }

        /// <summary>
        /// Измеренное значение - установленная оператором точка
        /// </summary>
        public bool GetValue(Guid varId)
        {
            if (varId == Variable.PressureId)
            {
                // Recorded only for pressure, so GetLastValue always repeats a pressure reading.
                mLastMeasuredId = varId;
                // The reading is the confirmed set point; its error comes from PAccuracy in
                // GetAccuracy.
                Vars.Pstandard.SubValues["Value"].Value = Vars.Pstandard.SubValues["Point"].Value;
                return true;
            }
            return false;
        }

        public SignalControllerOptions ControllerOptions
        {
            get { return mControllerOptions; }
            set
            {
                mControllerOptions = value;
                // Applied only to a panel that already exists.
                if (Panel != null)
                    Panel.ManualControlHidden = (mControllerOptions & SignalControllerOptions.ManualControlHidden) == SignalControllerOptions.ManualControlHidden;
            }
        }

        public void InitializeEnumerator()
        {
            // FirstSubrangeOnly is read only here; a later change needs a new
            // InitializeEnumerator.
            mEnum = new RangesEnumerator(Vars.Pstandard, mFirstSubrangeOnly);
        }

        public bool SetupNextPoint()
        {
            // Needs GotoNextPoint first; before that mSetupPointValue is null.
            bool rslt = SetValue(
                new LoadPoint(mSetupPointValue.SubValues["URV"].Value, mSetupPointValue.UsedUnits),
                new LoadPoint(mSetupPointValue.SubValues["LRV"].Value, mSetupPointValue.UsedUnits),
                new LoadPoint(mSetupPointValue.SubValues["Point"].Value, mSetupPointValue.UsedUnits));
            // Установка стрелочки направления опроса
            if (mEnum != null && Panel != null)
                Panel.SetStroke(mEnum.ReverseMode);
            return rslt;
        }

        public Variable SetupPointValue
        {
            get
            {
                if (mSetupPointValue == null)
                    throw new Exception("Пере получением SetupPointValue должен быть вызван метод GotoNextPoint");
                return mSetupPointValue;
            }
            set { mSetupPointValue = value; }
        }

        public bool GotoNextPoint()
        {
            // Created lazily on the first step.
            if (mEnum == null)
                InitializeEnumerator();
            bool rslt = mEnum.MoveNext();
            // The as-cast gives null when Current is not a Variable.
            mSetupPointValue = mEnum.Current as Variable;
            return rslt;
        }

        public void Abort()
        {
            if (Panel != null)
                Panel.Abort();
        }

        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            // Always reports success; the range is not used.
            return true;
        }

        /// <summary>
        /// Разрешение готовности извне (проверкой); при isReadyKept = false готовность,
        /// подтверждённая оператором раньше, забывается до следующего GetReady.
        /// </summary>
        public void SetReady(bool isReadyEnabled)
        {
            // Keeps any readiness the operator has already confirmed.
            SetReady(isReadyEnabled, true);
        }

        public void SetReady(bool isReadyEnabled, bool isReadyKept)
        {
            mReadyEnabled = isReadyEnabled;
            if (!isReadyKept)
                mReady = false;
        }

        internal void CallPointSelected(PointSelectedSource source, bool reverse)
        {
            // The event is raised only when there is a subscriber.
            if (PointSelected != null)
                PointSelected(this, new PointSelectedEventArgs(source, reverse));
        }
        #endregion

        #region IDeviceMeasuring
        public bool SetZero(Guid varId)
        {
            return false;
        }

        public bool GetLastValue()
        {
            return GetValue(mLastMeasuredId);
        }

        public bool SetUnits(HartUnits units)
        {
            return false;
        }

        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            // The same percentage also appears in the description through the {1} placeholder.
            accuracy = PAccuracy;
            descriptions.Add(GetDescription());
            return true;
        }

        public string GetDescription()
        {
            // {0} is the serial number and {1} is PAccuracy. A format with an index above 1 throws
            // FormatException, which the DescriptionFormat setter catches.
            return string.Format(mDescriptionFormat, SerialNumber, PAccuracy);
        }
        #endregion

        public override void Dispose()
        {
            base.Dispose();
            // Writes PAccuracy and DescriptionFormat, which were kept only in memory until now.
            SavedContainer<Classes.Options>.Save();
        }

        #region Загрузка и сохранение настроек в блоке данных
        private void mCalibrationData_Load(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            // A missing node keeps the current Pstandard settings.
            XmlNode varNode = e.Node[Vars.Pstandard.Name];
            if (varNode != null)
                Vars.Pstandard.LoadFromXmlNode(varNode);
            XmlNode sub = e.Node["firstSubrangeOnly"];
            if (sub != null)
                mFirstSubrangeOnly = Convert.ToBoolean(sub.InnerText, CultureInfo.InvariantCulture);
        }

        private void mCalibrationData_Save(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            XmlNode node = e.Node;
            // Clears old children and attributes, so repeated saves do not pile up elements.
            node.RemoveAll();
            Vars.Pstandard.SaveToXmlNode(node.AppendChild(node.OwnerDocument.CreateElement(Vars.Pstandard.Name)));
            // Written with the invariant culture so the load handler can parse it back.
            node.AppendChild(node.OwnerDocument.CreateElement("firstSubrangeOnly")).InnerText =
                Convert.ToString(mFirstSubrangeOnly, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
