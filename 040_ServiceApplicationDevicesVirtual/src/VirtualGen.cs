/*
 * Acts as a virtual current or voltage generator device. Signal requests from the calibration
 * workflow go to a DataDisplayControl, and readiness is read back from it. A "measurement" just
 * copies a variable's Point sub-value into its Value. Setup points come from a RangesEnumerator
 * built over Igen or Ugen according to Mode, and GotoNextPoint must advance it before
 * SetupNextPoint sends the current point. Readiness is an externally set enable flag combined by
 * AND with the last Ready value taken from the control. Igen, Ugen, the first-subrange flag and
 * Mode persist to XML through the load and save events of a CalibrationDataBlock, subscribed in
 * the constructor.
 */
using System;
using System.Globalization;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Types;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.VirtualGen.InternalCotrols;
using ServiceApplication.Devices.VirtualGen.Classes;
using ServiceApplication.Devices.VirtualGen.Properties;
using ServiceApplication.Devices.VirtualGen.ExternalControls.Calibration;
using CalibrationDataBlock = ServiceApplication.Devices.PACE5000.Classes.CalibrationDataBlock;
using CalibrationDataBlockUpdateEventArgs = ServiceApplication.Devices.PACE5000.Classes.CalibrationDataBlockUpdateEventArgs;
using Options = ServiceApplication.Devices.VirtualGen.Classes.Options;

namespace ServiceApplication.Devices.VirtualGen
{
  /// <summary>
  /// InstanceName is inherited; the other names in the list match properties of this class, and the
  /// list is used together with PropertyFilterConverter.
  /// </summary>
  [PropertyVisibleList(
    "InstanceName",
    "*DeviceSetupInfo",
    "*SerialNumber",
    "*Igen",
    "*Ugen",
    "Mode",
    "*FirstSubrangeOnly")]
  [TypeConverter(typeof(PropertyFilterConverter))]
  public class VirtualGen : DeviceBase, IDeviceController
  {
    /// <summary>
    /// Holds the device info and setup blocks, and persists the variables through the OnLoadData
    /// and OnSaveData handlers at the end of the class.
    /// </summary>
    internal CalibrationDataBlock CalibrationData;

    private bool mFirstSubrangeOnly;
    /// <summary>
    /// Last readiness taken from the display control; it is reset to false whenever a new signal is
    /// requested or SetReady is told not to keep it.
    /// </summary>
    private bool mReady;
    /// <summary>
    /// External gate on readiness: while it is false, Ready and GetReady report false whatever the
    /// display control says.
    /// </summary>
    private bool mReadyEnabled;

    /// <summary>
    /// Starts as the pressure id and afterwards holds the current or voltage id passed to the
    /// latest successful GetValue.
    /// </summary>
    private Guid mLastMeasuredId;

    private RangesEnumerator mEnum;

    /// <summary>
    /// Point currently being set up; GotoNextPoint fills it from the enumerator, and SetupNextPoint
    /// and SetupPointValue read it.
    /// </summary>
    private Variable mSetupPointValue;

    private BackgroundWorker mWorker;

    private SignalControllerOptions mControllerOptions;
    private string mDescriptionFormat;

    #region Методы управления средствами построения градуировочных характеристик

    public VirtualGen(IHostWindow hostWindow)
      : base(hostWindow)
    {
      mPluginInfo = new PluginInfo();
      mFirstSubrangeOnly = false;

      Vars = new Variables();
      Mode = GeneratorMode.Current;

      // Handlers are attached right after creation, so any later load or save of the block goes
      // through mCalibrationData_Load and mCalibrationData_Save.
      CalibrationData = new CalibrationDataBlock(mPluginInfo, false);
      CalibrationData.OnLoadData += mCalibrationData_Load;
      CalibrationData.OnSaveData += mCalibrationData_Save;

      mExtendedProperties = false;

      mLastMeasuredId = Variable.PressureId;

      mWorker = new BackgroundWorker();
      mWorker.DoWork += new DoWorkEventHandler(mWorkerFunction);
      mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mWorkCompleted);

      mSetupPointValue = null;
      mReadyEnabled = true;
      // Zero means no option flags are set, so the manual control is not hidden.
      mControllerOptions = (SignalControllerOptions)0;

      mDescriptionFormat = SavedContainer<Options>.Instance.DescriptionFormat;
      // Without a saved format a default is built from the plugin name; string.Format turns the
      // doubled braces into single ones, so the result still holds a {0} placeholder for a later
      // Format call.
      if (string.IsNullOrEmpty(mDescriptionFormat))
        mDescriptionFormat = string.Format("{0} № {{0}} КТ 0", mPluginInfo.Name);
    }

    /// <summary>
    /// Created once in the constructor; the Igen and Ugen properties and all signal methods read
    /// their variables from it.
    /// </summary>
    public Classes.Variables Vars
    {
      get;
      private set;
    }

    protected override Control DataOperationControlCreate()
    {
      return new DataDisplayControl(this);
    }

    [LocalDisplayName(typeof(Resources), "SerialNumber")]
    public override string SerialNumber
    {
      get
      {
        return CalibrationData.DeviceInfoBlock.SerialNumber;
      }
      set
      {
        // По сути функционал Тормоза.
        // Вызывается при записи значения (тип данных String) устройству и осуществляет сабмит.
        CalibrationData.DeviceInfoBlock.SerialNumber = value;
        // Raised only after the block holds the new value, so listeners reading SerialNumber see
        // it.
        base.CallSerialNumberChanged();
      }
    }

    public DeviceDataBlock DeviceInfo
    {
      get { return CalibrationData.DeviceInfoBlock; }
      set { CalibrationData.DeviceInfoBlock = value; }
    }

    [LocalDisplayName(typeof(Resources), "DeviceSetupInfo")]
    public XmlDataBlock DeviceSetupInfo
    {
      get { return CalibrationData.DeviceSetupBlock; }
      set { CalibrationData.DeviceSetupBlock = value; }
    }

    #region Работа с БД

    public DatabaseResult SaveDataBlock()
    {
      // Этот метод уже не активно используется. Данные в БД сохраняем в рамках Call-методов уже в рамках загрузки формы
      // (закрыть, сохранить и т.д.)
      DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
      string errorText = string.Empty;

      // With no block nothing is saved, and the error text is shown in a message box owned by the
      // host window.
      if (CalibrationData != null)
        CalibrationData.Save();
      else
        errorText = "Блок данных не определён (null)";

      if (!string.IsNullOrEmpty(errorText))
        MessageBox.Show(mHostWindow.Win, errorText, string.Format("Ошибка сохранения '{0}'", InstanceName), MessageBoxButtons.OK, MessageBoxIcon.Error);

      return result;
    }

    public DatabaseResult ReadIds(XmlNode node)
    {
      DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);

      // Any exception from the block is logged and turned into a Failed result instead of
      // propagating; WriteIds below follows the same pattern.
      try
      {
        CalibrationData.ReadIds(node);
        result = DatabaseResult.With(DatabaseResult.Codes.Success);
      }
      catch (Exception ex)
      {
        EventLogger.Instance.Log(ex);
        result = DatabaseResult.With(DatabaseResult.Codes.Failed);
      }
      return result;
    }

    public DatabaseResult WriteIds(XmlNode node)
    {
      DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
      try
      {
        CalibrationData.WriteIds(node);
        result = DatabaseResult.With(DatabaseResult.Codes.Success);
      }
      catch (Exception ex)
      {
        result = DatabaseResult.With(DatabaseResult.Codes.Failed);
        EventLogger.Instance.Log(ex);
      }
      return result;
    }

    #endregion

    #region Реализация интерфейса ISignalController

    public Guid[] SupportedSignals 
    { 
      get
      {
        // A new array is built on each call, in Igen, Ugen order.
        return new Guid[] { Vars.Igen.VarId, Vars.Ugen.VarId };
      }
    }

    /// <summary>
    /// Matches only the two generator variables' own ids; any other id gives null.
    /// </summary>
    public Variable GetVariable(Guid varId)
    {
      if (varId == Vars.Igen.VarId) return Vars.Igen;
      if (varId == Vars.Ugen.VarId) return Vars.Ugen;

      return null;
    }

    public bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value)
    {
      // Readiness is cleared first, then the control is asked for the signal and its Ready is
      // copied; without a control the method still returns true, but readiness stays false.
      mReady = false;

      if (mDataDisplayControl != null)
      {
        ((DataDisplayControl)mDataDisplayControl).QuerySignal(urv, lrv, value);
        mReady = ((DataDisplayControl)mDataDisplayControl).Ready;
      }

      return true;
    }

    public bool ChangeValue(LoadPoint fromValue, LoadPoint toValue, bool quickly)
    {
      // Quickly добавлен для того, чтобы можно было указывать использование ускорения 
      // при быстрой смене одного сигнала на другой (например 10->0). Иначе при разряде ЦАПа
      // действенным может и не быть :)

      mReady = false;

      // Same readiness handling as SetValue, but the control is given the start and target values
      // plus the quickly flag.
      if (mDataDisplayControl != null)
      {
        ((DataDisplayControl)mDataDisplayControl).QuerySignalChange(fromValue, toValue, quickly);
        mReady = ((DataDisplayControl)mDataDisplayControl).Ready;
      }

      return true;
    }

    public void Purge()
    {
    }

    public bool GetReady()
    {
      // Like SetValue and ChangeValue, without a display control the signal is not ready.
      mReady = mDataDisplayControl != null && ((DataDisplayControl)mDataDisplayControl).Ready;
      // Example: if the control reports Ready but SetReady(false) was called earlier, this returns
      // false while mReady still records true.
      return mReadyEnabled && mReady;      
    }

    public bool Ready
    {
      get
      {
        // Unlike GetReady, this does not query the control; it uses the value stored by the last
        // SetValue, ChangeValue or GetReady.
        return mReadyEnabled && mReady;
      }
    }

    /// <summary>
    /// Simulates a measurement by copying the generated Point into Value, so after a point of 12 is
    /// set, GetValue(CurrentId) leaves Igen's Value at 12. Ids are compared with Variable.CurrentId
    /// and Variable.VoltageId, not with the Vars ids; any other id returns false and leaves
    /// mLastMeasuredId unchanged.
    /// </summary>
    public bool GetValue(Guid varId)
    {
      if (varId == Variable.CurrentId)
      {
        mLastMeasuredId = varId;
        Vars.Igen.SubValues["Value"].Value = Vars.Igen.SubValues["Point"].Value;
        return true;
      }

      if (varId == Variable.VoltageId)
      {
        mLastMeasuredId = varId;
        Vars.Ugen.SubValues["Value"].Value = Vars.Ugen.SubValues["Point"].Value;
        return true;
      }

      return false;
    }

    #endregion 

    #region Реализация интерфейса ISignalSetupController

    /// <summary>
    /// Builds the enumerator over Ugen in voltage mode and over Igen in current mode, replacing any
    /// earlier one; the second argument is true in both cases.
    /// </summary>
    public void InitializeEnumerator()
    {
      switch (Mode)
      {
        case GeneratorMode.Voltage:
          mEnum = new RangesEnumerator(Vars.Ugen, true);
          break;

        case GeneratorMode.Current:
          mEnum = new RangesEnumerator(Vars.Igen, true);
          break;
      }      
    }

    /// <summary>
    /// Sends the enumerator's current point to SetValue as URV, LRV and Point in the variable's
    /// UsedUnits, so readiness is refreshed from the control and the result is whatever SetValue
    /// returns.
    /// </summary>
    public bool SetupNextPoint()
    {
      // Теперь до вызова SetupNextPoint() необходимо явно задавать мувнейкст.

      mSetupPointValue = mEnum.Current as Variable;

      // Задавать отдельно уставку не надо, она задаётся в составе Variable (Point)
      // Значения как value можно и не задавать, т.к. при втором вызове (ожидаю) метод GotoNextpoint()
      // должен вернуть 2-й уже диапазон.
      bool success = SetValue(
        new LoadPoint(mSetupPointValue.URV, mSetupPointValue.UsedUnits),
        new LoadPoint(mSetupPointValue.LRV, mSetupPointValue.UsedUnits),
        new LoadPoint(mSetupPointValue.SubValues["Point"].Value, mSetupPointValue.UsedUnits));

      return success;
    }

    public Variable SetupPointValue
    {
      get 
      { 
        // Null until the first GotoNextPoint or an explicit assignment; reading it earlier throws.
        if (mSetupPointValue == null)
          throw new Exception("Пере получением SetupPointValue должен быть вызван метод GotoNextPoint");
        return mSetupPointValue; 
      }
      set
      {
        // Этим методом можно переназначать точку (сделать это для стабилизацитра).
        mSetupPointValue = value;  
      }  
    }

    /// <summary>
    /// Creates the enumerator on first use, so the Mode in effect at that moment decides which
    /// variable is walked; a later Mode change takes effect only through InitializeEnumerator. The
    /// stored point is whatever Current then yields as a Variable, including after MoveNext returns
    /// false.
    /// </summary>
    public bool GotoNextPoint()
    {
      // Невозможно вызвать следующую точку, не начинав первую.
      if (mEnum == null)
        InitializeEnumerator();
      
      bool success = mEnum.MoveNext();

      // Записывается во время GotoNextPoint
      mSetupPointValue = mEnum.Current as Variable;

      return success;
    }

    public bool SelectRange(double urv, double lrv, HartUnits units)
    {
      // Пока не нужно. В TemltateCreator диапазоны берутся независимо.

      return true;
    }

    public void Abort()
    {
      // Does nothing without a display control.
      if (mDataDisplayControl != null)
        ((DataDisplayControl)mDataDisplayControl).Abort();
    }

    public SignalControllerOptions ControllerOptions
    {
      get { return mControllerOptions; }
      set
      {
        // The ManualControlHidden flag is pushed only to a display control that already exists;
        // the full value is kept in mControllerOptions either way.
        mControllerOptions = value;
        if (mDataDisplayControl != null)
          ((DataDisplayControl)mDataDisplayControl).ManualControlHidden = ((mControllerOptions & SignalControllerOptions.ManualControlHidden) == SignalControllerOptions.ManualControlHidden);
      }
    }

    public RangesEnumerator Enum { get { return mEnum; } }

    /// <summary>
    /// Разрешение готовности извне (проверкой); при isReadyKept = false готовность,
    /// подтверждённая оператором раньше, забывается до следующего GetReady.
    /// </summary>
    public void SetReady(bool isReadyEnabled)
    {
      // Keeps the readiness already read, so only the enable gate changes.
      SetReady(isReadyEnabled, true);
    }

    /// <summary>
    /// Example: SetReady(true, false) after the operator confirmed a point enables readiness but
    /// clears mReady, so Ready stays false until GetReady or a new signal request reads the control
    /// again.
    /// </summary>
    public void SetReady(bool isReadyEnabled, bool isReadyKept)
    {
      mReadyEnabled = isReadyEnabled;
      if (!isReadyKept)
        mReady = false;
    }

    #endregion 

    #region Реализация интерфейса IVariableController 

    public event EventHandler<PointSelectedEventArgs> PointSelected;

    internal void CallPointSelected(PointSelectedSource source)
    {
      // Raises PointSelected only when there are subscribers, with this instance as sender.
      if (PointSelected != null)
        PointSelected(this, new PointSelectedEventArgs(source));
    }

    public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
    {
      return true;
    }

    #endregion

    #endregion

    #region Свойства

    [LocalDisplayName(typeof(Resources), "FirstSubrangeOnly")]
    public bool FirstSubrangeOnly
    {
      get
      {
        return mFirstSubrangeOnly;
      }
      set
      {
        mFirstSubrangeOnly = value;
      }
    }

    [LocalDisplayName(typeof(Resources), "Igen")]
    [LocalCategory(typeof(Resources), "CategoryVariables")]
    [VariableEditorOptions(true, AllowReverse = false)]
    public Variable Igen
    {
      get
      {
        return Vars.Igen;
      }
    }

    [LocalDisplayName(typeof(Resources), "Ugen")]
    [LocalCategory(typeof(Resources), "CategoryVariables")]
    [VariableEditorOptions(true, AllowReverse=false)]
    public Variable Ugen
    {
      get
      {
        return Vars.Ugen;
      }
    }

    [LocalDisplayName(typeof(Resources), "Mode")]
    [LocalCategory(typeof(Resources), "CategoryVariables")]
    public GeneratorMode Mode { get; set; }

    #endregion

    #region Методы

    public bool FlushDataBlock()
    {
      // Устарелый метод
      bool result = false;
      string errorText = string.Empty;

      if (!string.IsNullOrEmpty(errorText))
        MessageBox.Show(mHostWindow.Win, errorText, string.Format("Ошибка сохранения '{0}'", InstanceName));

      return result;
    }

    public bool SetPressure(LoadPoint urv, LoadPoint lrv, LoadPoint value)
    {
      // Requests the signal and then blocks the calling thread on WaitTempEvent for up to 21600000
      // ms, which is six hours; true is returned whether the wait was signalled or timed out.
      if (mDataDisplayControl != null)
      {
        ((DataDisplayControl)mDataDisplayControl).QuerySignal(urv, lrv, value);
        ((DataDisplayControl)mDataDisplayControl).WaitTempEvent.WaitOne(21600000, true);
      }

      return true;
    }

    public void SelectRange(double[] range)
    {

    }

    public override void Dispose()
    {
      // Base cleanup runs first, then Disconnect, then the shared Options container is written
      // out.
      base.Dispose();
      Disconnect();
      SavedContainer<Options>.Save();
    }

    #endregion

    private void StartWork(string value)
    {
      mWorker.RunWorkerAsync(value);
    }

    private void mWorkerFunction(object sender, DoWorkEventArgs e)
    {

    }

    private void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
    {

    }

    #region CalibrationData_

    private void mCalibrationData_Load(object sender, CalibrationDataBlockUpdateEventArgs e)
    {
      // Each element is optional: a missing one leaves the current value, so partial XML overrides
      // only what it contains.
      XmlNode root = e.Node;

      // Загрузка токового диапазона
      XmlNode igen = root[Vars.Igen.Name];
      if (igen != null)
      {
        Vars.Igen.LoadFromXmlNode(igen);
      }

      // Загрузка диапазона напряжения
      XmlNode ugen = root[Vars.Ugen.Name];
      if (ugen != null)
      {
        Vars.Ugen.LoadFromXmlNode(ugen);
      }

      XmlNode nodeFirstSubrangeOnly = root["firstSubrangeOnly"];
      if (nodeFirstSubrangeOnly != null)
      {
        // Convert.ToBoolean accepts the True or False text written by the save handler and throws
        // on other text.
        mFirstSubrangeOnly = Convert.ToBoolean(nodeFirstSubrangeOnly.InnerText, CultureInfo.InvariantCulture);
      }

      XmlNode nodeGeneratorMode = root["mode"];
      if (nodeGeneratorMode != null)
      {
        // Only the exact lowercase texts current and voltage are recognised; any other text falls
        // back to current mode.
        switch (nodeGeneratorMode.InnerText)
        {
          case "current":
            Mode = GeneratorMode.Current;
            break;
          case "voltage":
            Mode = GeneratorMode.Voltage;
            break;
          default:
            Mode = GeneratorMode.Current;
            break;
        }
      }
    }

    private void mCalibrationData_Save(object sender, CalibrationDataBlockUpdateEventArgs e)
    {
      XmlNode root = e.Node;
      // RemoveAll clears children and attributes, so every element below is created anew from the
      // current state and nothing from an earlier save remains.
      root.RemoveAll();

      // Сохраняет от силы два диапазона.

      // Сохранение токового диапазона
      XmlNode igen = root.SelectSingleNode(Vars.Igen.Name); //проверка на существование
      if (igen == null)
        igen = root.AppendChild(root.OwnerDocument.CreateElement(Vars.Igen.Name));
      Vars.Igen.SaveToXmlNode(igen);

      // Сохранение диапазона напряжения
      XmlNode ugen = root.SelectSingleNode(Vars.Ugen.Name); //проверка на существование
      if (ugen == null)
        ugen = root.AppendChild(root.OwnerDocument.CreateElement(Vars.Ugen.Name));
      Vars.Ugen.SaveToXmlNode(ugen);

      XmlNode nodeFirstSubrangeOnly = root.SelectSingleNode("firstSubrangeOnly");
      if (nodeFirstSubrangeOnly == null)
      {
        nodeFirstSubrangeOnly = root.AppendChild(root.OwnerDocument.CreateElement("firstSubrangeOnly"));
      }
      // Convert.ToString on a bool writes True or False, which the load handler reads back.
      nodeFirstSubrangeOnly.InnerText = Convert.ToString(mFirstSubrangeOnly, CultureInfo.InvariantCulture);

      XmlNode nodeGeneratorMode = root["mode"];
      if (nodeGeneratorMode == null)
      {
        nodeGeneratorMode = root.AppendChild(root.OwnerDocument.CreateElement("mode"));
      }
      // Only the two known modes write text; any other Mode value leaves the new mode element
      // empty, which loading treats as current.
      switch (Mode)
      {
        case GeneratorMode.Current:
          nodeGeneratorMode.InnerText = "current";
          break;
        
        case GeneratorMode.Voltage:
          nodeGeneratorMode.InnerText = "voltage";
          break;
        
        default:
          break;
      }
    }

    #endregion

    protected override Control MainControlCreate()
    {
      // The main interface gets both the host window and this device instance.
      return new MainLibInterface(mHostWindow, this);
    }
  }
}
