using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using CalibrationDataBlock = ServiceApplication.Devices.PACE5000.Classes.CalibrationDataBlock;
using CalibrationDataBlockUpdateEventArgs = ServiceApplication.Devices.PACE5000.Classes.CalibrationDataBlockUpdateEventArgs;

namespace ServiceApplication.Devices.VirtualDistanceController
{
    /// <summary>
    /// Виртуальный задатчик расстояния: дистанцию устанавливает оператор (для поверки
    /// уровнемеров), заданной считается подтверждённая точка.
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList(new string[] {
        "InstanceName",
        "*DeviceSetupInfo",
        "*SerialNumber",
        "*DistanceVariable",
        "*FirstSubrangeOnly"})]
    public class VirtualDistanceControllerLib : DeviceBase, IDeviceController, IDeviceSaved
    {
        // Holds this device's saved settings. Loading and saving go through the handlers
        // subscribed in the constructor.
        internal CalibrationDataBlock CalibrationData;

        private bool mFirstSubrangeOnly;
        private bool mReady;
        private bool mReadyEnabled;
        private RangesEnumerator mEnum;
        private Variable mSetupPointValue;
        private SignalControllerOptions mControllerOptions;

        public event EventHandler<PointSelectedEventArgs> PointSelected;

        public VirtualDistanceControllerLib(IHostWindow hostWindow) : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
            mFirstSubrangeOnly = false;
            DistanceVariable = new Variable(Variable.DistanceId, "Dstandard", "Расстояние", new HartUnits[] { HartUnits.meters });
            DistanceVariable.AddSubValue("Point");
            // Only LRV and URV are marked virtual; Point is not.
            DistanceVariable.AddSubValue("LRV").Parameters.Add("virtual", true);
            DistanceVariable.AddSubValue("URV").Parameters.Add("virtual", true);
            // Ряд по умолчанию: диапазон 0..10 м из одной точки 0
            DistanceVariable.XmlLoadSeries = new XmlDocument();
            // One forward range (back="False") from 0 to 10 m, with a single subrange holding one
            // point, 0.
            DistanceVariable.XmlLoadSeries.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><xmldata><range value=""10"" urv=""10"" lrv=""0"" comment=""template"" back=""False"" units=""meters""><subrange urv=""10"" lrv=""0""><point>0</point></subrange></range></xmldata>");

            CalibrationData = new CalibrationDataBlock(mPluginInfo, false);
            // Subscribe here so any later load or save of the data block goes through these
            // handlers.
            CalibrationData.OnLoadData += mCalibrationData_Load;
            CalibrationData.OnSaveData += mCalibrationData_Save;

            // Stays null until GotoNextPoint runs. Until then the SetupPointValue getter throws
            // and SetupNextPoint cannot build its points.
            mSetupPointValue = null;
            // Enabled by default, so the operator's confirmation alone makes GetReady true.
            mReadyEnabled = true;
        }

        /// <summary>
        /// Задаваемое расстояние
        /// </summary>
        public Variable DistanceVariable { get; set; }

        public RangesEnumerator Enum
        {
            get { return mEnum; }
        }

        protected override Control DataOperationControlCreate()
        {
            return new DataDisplayControl(this);
        }

        private DataDisplayControl Panel
        {
            get { return mDataDisplayControl as DataDisplayControl; }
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
            get { return new Guid[] { DistanceVariable.VarId }; }
        }

        public Variable GetVariable(Guid varId)
        {
            if (varId == DistanceVariable.VarId)
                return DistanceVariable;
            return null;
        }
        #endregion

        #region IDeviceController
        public bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value)
        {
            // Cleared first, so without a panel the point counts as not set. The method returns
            // true either way.
            mReady = false;
            if (Panel != null)
            {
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
            // Polls the panel and caches the result. With no panel, readiness is false.
            mReady = Panel != null && Panel.Ready;
            return mReadyEnabled && mReady;
        }

        public bool Ready
        {
            // Returns the cached value from the last SetValue, ChangeValue or GetReady and does
            // not poll the panel.
            get { return mReadyEnabled && mReady; }
        }

        /// <summary>
        /// Значение задатчика - установленная оператором точка
        /// </summary>
        public bool GetValue(Guid varId)
        {
            if (varId == Variable.DistanceId)
            {
                // There is no measurement here, so the measured value is copied from the point the
                // operator confirmed.
                DistanceVariable.SubValues["Value"].Value = DistanceVariable.SubValues["Point"].Value;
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
                // Applied only to a panel that already exists. A panel created later does not pick
                // up this option here.
                if (Panel != null)
                    Panel.ManualControlHidden = (mControllerOptions & SignalControllerOptions.ManualControlHidden) == SignalControllerOptions.ManualControlHidden;
            }
        }

        public void InitializeEnumerator()
        {
            // FirstSubrangeOnly is read only here, so a later change takes effect on the next
            // InitializeEnumerator.
            mEnum = new RangesEnumerator(DistanceVariable, mFirstSubrangeOnly);
        }

        public bool SetupNextPoint()
        {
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

        internal void OnPointSelectedInternal(PointSelectedEventArgs e)
        {
            if (PointSelected != null)
                PointSelected(this, e);
        }
        #endregion

        public override void Dispose()
        {
            base.Dispose();
        }

        #region Загрузка и сохранение настроек в блоке данных
        private void mCalibrationData_Load(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            // A missing node leaves the current value, which may be the constructor default.
            XmlNode varNode = e.Node[DistanceVariable.Name];
            if (varNode != null)
                DistanceVariable.LoadFromXmlNode(varNode);
            XmlNode sub = e.Node["firstSubrangeOnly"];
            if (sub != null)
                mFirstSubrangeOnly = Convert.ToBoolean(sub.InnerText, CultureInfo.InvariantCulture);
        }

        private void mCalibrationData_Save(object sender, CalibrationDataBlockUpdateEventArgs e)
        {
            XmlNode node = e.Node;
            // Clears old children and attributes, so repeated saves do not pile up elements.
            node.RemoveAll();
            DistanceVariable.SaveToXmlNode(node.AppendChild(node.OwnerDocument.CreateElement(DistanceVariable.Name)));
            // Written with the invariant culture so the load handler can parse it back.
            node.AppendChild(node.OwnerDocument.CreateElement("firstSubrangeOnly")).InnerText =
                Convert.ToString(mFirstSubrangeOnly, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
