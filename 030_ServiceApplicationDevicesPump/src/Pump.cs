/*
 * Implements a pressure device plugin that offers one pressure variable, Pstandard, to the host
 * and passes pressure set-point requests to its data display control. Readiness is reported as the
 * AND of a gate set by callers through SetReady and the control's own Ready flag. Before each
 * read, SetValue, ChangeValue and GetReady copy that flag into a cached field. To walk the test
 * points, a caller runs GotoNextPoint to move a ranges enumerator over Pstandard and then
 * SetupNextPoint to send the current URV, LRV and Point to the control. Settings are stored in a
 * calibration data block whose load and save events read and write the Pstandard,
 * firstSubrangeOnly and pumpType XML elements.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Collections;
using System.Collections.Generic;
//
using GlobalEnums = ServiceApplication.Types;
using GlobalDB = ServiceApplication.Core;

namespace ServiceApplication.Devices.Pump
{
    /// <summary>
    /// Модуль работы с прибором Пресс - калибратор 'ПГД-2500'
    /// </summary>
	[TypeConverter(typeof(GlobalEnums.PropertyFilterConverter))]
    [GlobalEnums.PropertyVisibleList(new string[]{
        "InstanceName", 
        "*DeviceSetupInfo", 
        "*SerialNumber", 
        "*Pstandard", 
        "*FirstSubrangeOnly"})]
    public class Pump : GlobalEnums.DeviceBase, GlobalEnums.IDeviceController, GlobalEnums.IDeviceVariabled, GlobalEnums.IDeviceSaved
    {
        // Holds the device info, the setup XML and the stored settings. The load and save handlers
        // attached in the constructor move this instance's values in and out of it.
        internal PACE5000.Classes.CalibrationDataBlock CalibrationData;

        #region Параметры экземпляра класса 
        /// <summary>
        /// Параметры экземпляра класса 
        /// </summary>
        public Classes.Variables Vars { get; private set; }

        /// <summary>
        /// Первый поддиапазон снимать только поддиапазон
        /// </summary>
        private bool mFirstSubrangeOnly;

        // Last readiness copied from the display control. It is always combined with
        // mReadyEnabled, so on its own it never makes the device ready.
        private bool mReady;
        // Outside gate on readiness, set through SetReady. It starts true, so the control's state
        // decides until a caller turns it off.
        private bool mReadyEnabled;
        // Set by GetValue to the pressure id each time a read is accepted. It is also given that
        // id at construction.
        private Guid mLastMeasuredId;

        // Enumerator over the Pstandard ranges. GotoNextPoint creates it lazily, and each
        // InitializeEnumerator call replaces it, which restarts the walk.
        private GlobalEnums.RangesEnumerator mEnum;
        // Current point taken from the enumerator. It is null until GotoNextPoint runs, and both
        // SetupNextPoint and the SetupPointValue getter depend on it being set.
        private GlobalEnums.Variable mSetupPointValue;
        // Stored as the pumpType XML element. It keeps this default when the loaded data has no
        // such element.
        private Classes.PumpType mPumpType;

        // Backing delegate for PointSelected. It is raised only through CallPointSelected.
        private event EventHandler<GlobalEnums.PointSelectedEventArgs> PointSelectedEvent = null;

        #endregion

        #region Основные методы работы с модулем
        /// <summary>
        /// Конструктор класса 'Pump'
        /// </summary>
		public Pump(GlobalDB.Plugins.IHostWindow hostWindow) : base(hostWindow)
        {
			// A failure here is logged, not thrown, so the steps after the failing one leave their
			// fields at default values.
			try 
			{
                this.mPluginInfo = new Classes.PluginInfo();
                this.mFirstSubrangeOnly = false;

                this.Vars = new Classes.Variables();

				// mPluginInfo has to exist before this line, because the data block is built from
				// it.
				this.CalibrationData = new PACE5000.Classes.CalibrationDataBlock(this.mPluginInfo, false);
				// Attaching these handlers makes every later Load or Save on the block fill in or
				// write out this instance's settings.
				this.CalibrationData.OnLoadData += 
                    new EventHandler<PACE5000.Classes.CalibrationDataBlockUpdateEventArgs>(mCalibrationData_Load);
				this.CalibrationData.OnSaveData += 
                    new EventHandler<PACE5000.Classes.CalibrationDataBlockUpdateEventArgs>(mCalibrationData_Save);

				// Set the device abilities
                this.mDeviceAbilities = GlobalEnums.DeviceAbilities.Controller | GlobalEnums.DeviceAbilities.Modbus;
                // Usually equal to false
                this.mExtendedProperties = false;
				// Left null so that the SetupPointValue getter throws until GotoNextPoint has run.
				this.mSetupPointValue = null;
				this.mReadyEnabled = true;
                this.mLastMeasuredId = GlobalEnums.Variable.PressureId;
                this.mPumpType = Classes.PumpType.Pump;
			} 
			catch(Exception Exc) 
			{ 
                GlobalDB.Logger.EventLogger.Instance.Log(Exc); 
			}
		}
        #endregion

        #region Интерфейс IHard
        [GlobalDB.LocalDisplayName(typeof(Properties.Resources), "SerialNumber")]
        public override string SerialNumber
        {
            // The serial number lives in the calibration block's device info, so it is loaded and
            // saved along with that block.
            get { return CalibrationData.DeviceInfoBlock.SerialNumber; }
            set { 
                CalibrationData.DeviceInfoBlock.SerialNumber = value;
                // Listeners are notified only after the new value has been stored in the block.
                CallSerialNumberChanged();
            }
        }

		protected override Control DataOperationControlCreate()
		{
			// The pressure methods below cast mDataDisplayControl to DataDisplayControl, the type
			// created here.
			return new ExternalControls.DataDisplayControl(this);
		}
        #endregion

        #region Интерфейс IHardDbUsing
        public GlobalEnums.DeviceDataBlock DeviceInfo
        {
            // Setting this replaces the block's whole device info, which includes the serial
            // number that SerialNumber reads.
            get { return this.CalibrationData.DeviceInfoBlock; }
            set { this.CalibrationData.DeviceInfoBlock = value; }
        }

        public GlobalEnums.XmlDataBlock DeviceSetupInfo
        {
            get { return this.CalibrationData.DeviceSetupBlock; }
            set { this.CalibrationData.DeviceSetupBlock = value; }
        }

        // Returns Success when CalibrationData exists and Save returns normally. A null block
        // shows an error box owned by the host window and returns Failed. An exception thrown by
        // Save is not caught here.
        public GlobalDB.DatabaseResult SaveDataBlock () 
        {
            var rslt = GlobalDB.DatabaseResult.With(GlobalDB.DatabaseResult.Codes.Failed);
            string errMsg = string.Empty;
            if (this.CalibrationData != null)
            {
                this.CalibrationData.Save ();
                rslt = GlobalDB.DatabaseResult.With(GlobalDB.DatabaseResult.Codes.Success);
            }
            else
            {
                errMsg = "Блок данных не определён (null)";
            }                
            if (!string.IsNullOrEmpty (errMsg))
            {
				MessageBox.Show (mHostWindow.Win,
					errMsg,
					string.Format ("Ошибка сохранения '{0}'", this.InstanceName),
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
            }
			return rslt;
		}
        #endregion
		#region Идентификаторы в базе данных (Использование только для оборудования)

        // Hands the node to the calibration block. Any exception is logged and turned into Failed,
        // so callers see only the result code.
        public GlobalDB.DatabaseResult ReadIds (System.Xml.XmlNode node) 
		{
            GlobalDB.DatabaseResult rslt = GlobalDB.DatabaseResult.With (GlobalDB.DatabaseResult.Codes.Failed);
			try
			{
                this.CalibrationData.ReadIds (node);
                rslt = GlobalDB.DatabaseResult.With(GlobalDB.DatabaseResult.Codes.Success);
			} 
			catch (Exception Exc) 
			{
				GlobalDB.Logger.EventLogger.Instance.Log(Exc);
                rslt = GlobalDB.DatabaseResult.With(GlobalDB.DatabaseResult.Codes.Failed);
			}
			return rslt;
		}

        // Same pattern as ReadIds, but writing the ids into the node.
        public GlobalDB.DatabaseResult WriteIds (System.Xml.XmlNode node) 
		{
            GlobalDB.DatabaseResult rslt = GlobalDB.DatabaseResult.With (GlobalDB.DatabaseResult.Codes.Failed);
			try
			{
                this.CalibrationData.WriteIds (node);
                rslt = GlobalDB.DatabaseResult.With(GlobalDB.DatabaseResult.Codes.Success);
			}
			catch(Exception Exc) 
			{
                rslt = GlobalDB.DatabaseResult.With(GlobalDB.DatabaseResult.Codes.Failed);
				GlobalDB.Logger.EventLogger.Instance.Log(Exc);
			}
			return rslt;
		}

		#endregion

        #region Интерфейс IHardCondition

        public Guid[] SupportedSignals 
        {
            get {
                // Only the Pstandard id is advertised, and GetVariable matches that same id.
                return new Guid[] { Vars.Pstandard.VarId };
            }
        }

        public GlobalEnums.Variable GetVariable (Guid varId)
        {
            // Any other id returns null.
            if (varId == this.Vars.Pstandard.VarId)
            {
                return this.Vars.Pstandard;
            }
            return null;
        }

        /// <summary>
        /// Функция начального запроса данных HART- прибором
        /// </summary>
        /// <param name="urv">Верхний поддиапазон</param>
        /// <param name="lrv">Нижний поддиапазон</param>
        /// <param name="value">Точка в диапазоне [LRV, URV] соответствующая давлению</param>
        /// <returns>Возможность запроса в диапазоне</returns>
        public bool SetValue(GlobalEnums.LoadPoint urv, GlobalEnums.LoadPoint lrv, GlobalEnums.LoadPoint value)
        {
            // Readiness is cleared before each request. Without a display control it stays false,
            // yet the method still returns true.
            mReady = false;
            if (this.mDataDisplayControl != null)
            {
                (this.mDataDisplayControl as ExternalControls.DataDisplayControl).QueryPressure(urv, lrv, value);
                // After the query, the control's Ready is copied into the cache. It may already be
                // true when the control accepts the point at once.
                mReady = (this.mDataDisplayControl as ExternalControls.DataDisplayControl).Ready;
            }
            return true;
        }

        /// <summary>
        /// Измерить показания устройства, когда устаканится измерить и разбить время установления
        /// Переключение если
        /// </summary>
        /// <param name="fromValue">Текущее значение</param>
        /// <param name="toValue">Задание на на следующем шаге</param>
        /// <param name="quickly">Режим, в котором разрешено переходить от 1- ого</param>
        /// <returns>истину, если в текущем состоянии ПГД можно установить уставку</returns>
        public bool ChangeValue(GlobalEnums.LoadPoint fromValue,  GlobalEnums.LoadPoint toValue, bool quickly)
        {
            // Same flow as SetValue, but it asks the control for a change from fromValue to
            // toValue in the given mode.
            mReady = false;
            if (this.mDataDisplayControl != null)
            {
                (this.mDataDisplayControl as ExternalControls.DataDisplayControl).QueryPressureChange(fromValue, toValue, quickly);
                mReady = (this.mDataDisplayControl as ExternalControls.DataDisplayControl).Ready;
            }
            return true;
        }

        public void Purge()
        {
        }

        // Polls the control on every call and then applies the gate. Example: control ready but
        // SetReady(false) was called, so the result is false. Without a control the cached flag is
        // reset to false.
        public bool GetReady()
        {
            if (this.mDataDisplayControl != null)
            {
                this.mReady = (this.mDataDisplayControl as ExternalControls.DataDisplayControl).Ready;
            }
            else
            {
                this.mReady =  false;
            }
            return this.mReadyEnabled && this.mReady;
        }


        public bool Ready
        {
            // Does not poll the control. It reports the value cached by the last SetValue,
            // ChangeValue or GetReady.
            get { return this.mReadyEnabled && this.mReady; }
        }

        public bool GetValue(Guid varId)
        {
            // Only the pressure id is accepted.
            if (varId == GlobalEnums.Variable.PressureId)
            {
                this.mLastMeasuredId = varId;
                // The reported Value is the commanded Point copied across, e.g. Point 2.5 gives
                // Value 2.5.
                this.Vars.Pstandard.SubValues["Value"].Value = this.Vars.Pstandard.SubValues["Point"].Value;
                return true;
            }
            return false;
        }

        public void InitializeEnumerator()
        {
            // FirstSubrangeOnly is read at this moment, so a later change to it applies only after
            // the next enumerator is created.
            this.mEnum = new GlobalEnums.RangesEnumerator(this.Vars.Pstandard, this.mFirstSubrangeOnly);
        }

        /// <summary>
        /// Установка выбранной точки
        /// </summary>
        /// <returns>результат SetValue</returns>
        public bool SetupNextPoint()
        {
            // Requires GotoNextPoint to have set mSetupPointValue first, otherwise this line
            // throws. All three points use the current variable's units.
            bool rslt =  this.SetValue(
                new GlobalEnums.LoadPoint(this.mSetupPointValue.SubValues["URV"].Value, this.mSetupPointValue.UsedUnits),
                new GlobalEnums.LoadPoint(this.mSetupPointValue.SubValues["LRV"].Value, this.mSetupPointValue.UsedUnits),
                new GlobalEnums.LoadPoint(this.mSetupPointValue.SubValues["Point"].Value, this.mSetupPointValue.UsedUnits) );

            // Установка стрелочки направления опроса
            if (this.mEnum != null && this.mDataDisplayControl != null)
            {
                (this.mDataDisplayControl as ExternalControls.DataDisplayControl).SetStroke(this.mEnum.ReverseMode);
            }
            return rslt;
        }
        /// <summary>
        /// Переменная перечисления всех возможных состояний устройства
        /// </summary>
        public GlobalEnums.Variable SetupPointValue
        {
            get
            {
                if (this.mSetupPointValue == null)
                {
                    // Enforces the call order: GotoNextPoint must run before this getter is read.
                    throw new Exception("Пере получением SetupPointValue должен быть вызван метод GotoNextPoint");
                }
                return this.mSetupPointValue;
            }
            set
            {
                this.mSetupPointValue = value;
            }
        }
        /// <summary>
        /// Функция смены нахождения точки в положительном направлении опроса
        /// </summary>
        /// <returns>true - если данная точка существует</returns>
        public bool GotoNextPoint()
        {
            if (this.mEnum == null)
            {
                // The first call builds the enumerator, so callers do not need to call
                // InitializeEnumerator beforehand.
                this.InitializeEnumerator();
            }
            bool rslt = this.mEnum.MoveNext();
            // Current is stored whatever MoveNext returned, so callers should check the result
            // before using SetupPointValue.
            this.mSetupPointValue = this.mEnum.Current as GlobalEnums.Variable;
            return rslt;
        }
        /// <summary>
        /// Функция установки диапазона измерений для прибора
        /// </summary>
        /// <param name="urv">Верхний предел</param>
        /// <param name="lrv">Нижний предел</param>
        /// <param name="units">Вид единиц</param>
        /// <returns>истину</returns>
        public bool SelectRange(double urv, double lrv, GlobalEnums.HartUnits units)
        {
            // The arguments are ignored and the device's range is not changed here.
            return true;
        }

		/// <summary>
		/// Прервать текущий запрос
		/// </summary>
		public void Abort()
		{
			// With no display control this does nothing.
			if (this.mDataDisplayControl != null)
			{
				(this.mDataDisplayControl as ExternalControls.DataDisplayControl).Abort();
			}
		}

        // The options are stored even when no control exists. Only the ManualControlHidden bit is
        // passed to the control, and only when this setter runs.
        private GlobalEnums.SignalControllerOptions mControllerOptions;
        public GlobalEnums.SignalControllerOptions ControllerOptions
        {
            get
            {
                return mControllerOptions;
            }
            set
            {
                mControllerOptions = value;
                if (this.mDataDisplayControl != null)
                {
                    (this.mDataDisplayControl as ExternalControls.DataDisplayControl).ManualControlHidden 
                        = (mControllerOptions & GlobalEnums.SignalControllerOptions.ManualControlHidden) == GlobalEnums.SignalControllerOptions.ManualControlHidden;
                }
            }
        }

        public event System.EventHandler<GlobalEnums.PointSelectedEventArgs> PointSelected
        {
            // Custom accessors that route subscriptions to the private PointSelectedEvent.
            add { this.PointSelectedEvent += value; }
            remove { this.PointSelectedEvent -= value; }
        }
        /// <summary>
        /// Разрешение готовности извне (проверкой); при isReadyKept = false готовность,
        /// подтверждённая оператором раньше, забывается до следующего GetReady.
        /// </summary>
        public void SetReady(bool isReadyEnabled)
        {
            // Keeps any readiness already cached and changes only the gate.
            this.SetReady(isReadyEnabled, true);
        }

        public void SetReady(bool isReadyEnabled, bool isReadyKept)
        {
            // With isReadyKept false the cache is also cleared, so Ready stays false until
            // GetReady or a new request reloads it from the control.
            this.mReadyEnabled = isReadyEnabled;
            if (!isReadyKept)
            {
                this.mReady = false;
            }
        }

        internal void CallPointSelected (GlobalEnums.PointSelectedSource source, bool reverse)
        {
            // With no subscribers the call does nothing.
            if (this.PointSelectedEvent != null)
            {
                this.PointSelectedEvent (this, new GlobalEnums.PointSelectedEventArgs (source, reverse));
            }
        }

        /// <summary>
        /// Установка диапазона измерений
        /// </summary>
        /// <param name="varId">Идентификатор канала для опроса</param>
        /// <param name="urv">Верхнее значение измерения</param>
        /// <param name="lrv">Нижнее значение измерения</param>
        /// <returns>истина</returns>
        public bool SetRange(Guid varId, GlobalEnums.LoadPoint urv, GlobalEnums.LoadPoint lrv)
        {
            // так как ПГД только для давления
            // то устройство всегда готово
            return true;
        }
        /// <summary>
        /// Получение всех интересующих меня точек. Параметры точек прибора 
        /// </summary>
        /// <returns></returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Returns a new enumerator on each call, separate from mEnum, so iterating it does not
            // move the position used by GotoNextPoint.
            return new GlobalEnums.RangesEnumerator(this.Vars.Pstandard, this.mFirstSubrangeOnly);
        }
        #endregion

        #region Свойства модуля
        [GlobalDB.LocalDisplayName(typeof(Properties.Resources), "FirstSubrangeOnly")]
        public bool FirstSubrangeOnly 
		{
			// Stored as firstSubrangeOnly. It takes effect the next time an enumerator is created.
			get { return this.mFirstSubrangeOnly; }
			set { this.mFirstSubrangeOnly = value; }
		}

        [GlobalDB.LocalDisplayName(typeof(Properties.Resources), "Pstandard")]
        [GlobalDB.LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public GlobalEnums.Variable Pstandard
        {
            get { return this.Vars.Pstandard; }
            // Replacing the variable also changes which id SupportedSignals reports and what the
            // save handler writes.
            set { this.Vars.Pstandard = value; }
        }

        public GlobalEnums.RangesEnumerator Enum
        {
            // Null until InitializeEnumerator or GotoNextPoint has run.
            get { return this.mEnum; }
        }
        #endregion

        #region Дополнительные опции

        /// <summary>
        /// Сохранение блока данных данных 
        /// </summary>
        /// <returns>истину, если файл сохранён</returns>
		public bool FlushDataBlock()
		{
            bool rslt = false;
            string errMsg = string.Empty;
            if (!string.IsNullOrEmpty (errMsg))
            {
				MessageBox.Show (mHostWindow.Win,
					errMsg,
					string.Format ("Ошибка сохранения '{0}'", this.InstanceName));
            }
            return rslt;
		}

        /// <summary>
        /// Установка давления при помощи двух круопов
        /// </summary>
        /// <param name="urv">Верхний поддиапазон</param>
        /// <param name="lrv">Нижний поддиапазон</param>
        /// <param name="value">Точка в диапазоне [LRV, URV] соответствующая давлению</param>
        /// <returns></returns>
        public bool SetPressure(GlobalEnums.LoadPoint urv, GlobalEnums.LoadPoint lrv, GlobalEnums.LoadPoint value)
        {
            // Without a display control this returns true at once.
            if (this.mDataDisplayControl != null)
            {
                (this.mDataDisplayControl as ExternalControls.DataDisplayControl).QueryPressure(urv, lrv, value);
                (this.mDataDisplayControl as ExternalControls.DataDisplayControl).WaitTempEvent.WaitOne(6 * 60 * 60 * 1000, true);
            }
            return true;
        }

        public void SelectRange(double[] range)
        {
            // The order of the array does not matter: {10, 0, 2.5} gives URV 10 and LRV 0.
            this.Vars.Pstandard.SubValues["URV"].Value = GlobalEnums.Arrays.Max(range);
            this.Vars.Pstandard.SubValues["LRV"].Value = GlobalEnums.Arrays.Min(range);
        }
        #endregion

        #region Деструктор класса
        // The base class is disposed first, then the device is disconnected, then the shared
        // Options container is saved.
        public override void Dispose()
        {
            // Выполнение родительского класса
			base.Dispose();
            // Закрывание порта
            this.Disconnect();
            // ...для всех и модулей из которых могут получиться "ЗОМБИ"
            GlobalDB.SavedContainer<Classes.Options>.Save();
        }
        #endregion

        #region Обработка событий применения и выгрузки данных из файла
        private void mCalibrationData_Load(object sender, PACE5000.Classes.CalibrationDataBlockUpdateEventArgs e)
        {
            var node = e.Node;
            // Any element missing from the XML leaves the current value unchanged, so partial data
            // keeps the defaults.
            var varNode = node [this.Vars.Pstandard.Name];
			if (varNode == null)
			{
				// Falls back to the element name "Pstandart" so data stored under that name still
				// loads.
				varNode = node["Pstandart"]; // конечно так называется - без учета грамматики
			}
            if (varNode !=  null)
            {
                this.Vars.Pstandard.LoadFromXmlNode(varNode);
            }

            var sub = node ["firstSubrangeOnly"];
            if (sub != null)
            {
                // Invariant culture parses "True" or "False" the same way in every locale. Text
                // that does not parse throws out of the handler.
                this.mFirstSubrangeOnly = Convert.ToBoolean(sub.InnerText, System.Globalization.CultureInfo.InvariantCulture);
            }

            var pumpNode = node ["pumpType"];
            if (pumpNode != null)
            {
                // Converted with the same enum converter the save handler uses, so the stored text
                // round-trips.
                this.mPumpType = (Classes.PumpType)GlobalEnums.GlobalEnumConverter.Conv(typeof(Classes.PumpType)).ConvertFromInvariantString(pumpNode.InnerText);
            }
        }

        private void mCalibrationData_Save(object sender, PACE5000.Classes.CalibrationDataBlockUpdateEventArgs e)
        {
            var node = e.Node;
            // XmlNode.RemoveAll drops every child and attribute first. The lookups below then find
            // nothing, so each element is rebuilt, and elements such as "Pstandart" are not kept.
            node.RemoveAll();

            XmlNode varNode = node[this.Vars.Pstandard.Name];
            if (varNode == null)
            {
                // The element is named after the variable's current Name, which is the name the
                // load handler looks up first.
                varNode = node.AppendChild(node.OwnerDocument.CreateElement(this.Vars.Pstandard.Name));
            }
            this.Vars.Pstandard.SaveToXmlNode (varNode);

            XmlNode sub = node ["firstSubrangeOnly"];
            if (sub == null)
            {
                sub = node.AppendChild (node.OwnerDocument.CreateElement ("firstSubrangeOnly"));
            }
            // Invariant culture writes "True" or "False", the form the load handler parses.
            sub.InnerText = Convert.ToString (mFirstSubrangeOnly, System.Globalization.CultureInfo.InvariantCulture);

            XmlNode pumpNode = node ["pumpType"];
            if (pumpNode == null)
            {
                pumpNode = node.AppendChild (node.OwnerDocument.CreateElement ("pumpType"));
            }
            pumpNode.InnerText = GlobalEnums.GlobalEnumConverter.Conv(typeof(Classes.PumpType)).ConvertToInvariantString(this.mPumpType);
        }
        #endregion

        /// <summary>
        /// Создание и инициализация основного управляющего контрола оюъекта
        /// </summary>
        protected override Control MainControlCreate()
        {
            // The main control gets the host window and this instance.
            return new InternalControls.MainLibInterface(mHostWindow, this);
        }
   }
}
