/*
 * Plugin device for a pressure controller that serves as the reference in calibration,
 * implementing the measuring, controller and saved-data interfaces. The constructor restores
 * settings from SavedContainer<Options> and builds the driver, the calibration data block and the
 * background worker, then subscribes to their events. Driver exchanges are serialized through
 * mLockSem, a one-slot semaphore that is not reentrant, so code already holding it calls only
 * helpers that skip the lock, such as Gen. A calibration run calls GotoNextPoint to advance the
 * RangesEnumerator, then SetupNextPoint to drive that point through SetValue and SetPressure. It
 * then calls GetReady until the pressure has stayed within StabilityLimit for ReadyWaitSeconds.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using ServiceApplication.Types;
using ServiceApplication.Devices.m530.Classes;
using ServiceApplication.Devices.m530.Classes.Options;
using Options = ServiceApplication.Devices.m530.Classes.Options.Options;
using ServiceApplication.Devices.m530.Driver;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m530.InternalControls;
using ServiceApplication.Devices.m518module.Classes;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m530.Properties;
using ServiceApplication.Devices.m530.ExternalControls.Calibration;
using ServiceApplication.Devices.m518module;

namespace ServiceApplication.Devices.m530
{
	[TypeConverter(typeof(PropertyFilterConverter))]
	[PropertyVisibleList(new[]{
		"InstanceName", 

		"*DeviceSetupInfo",
		
		 "SerialNumber", 


		"*FirstSubrangeOnly2",
		
		"PortName",
		"PortSpeed",

		"*Pstandard",

		"ReadyWaitSeconds",
		"AccuracyPressure",
		"DescriptionFormat",

		"StabilityLimit", 
	})]
	public partial class Selroren530 : DeviceBase, IDeviceMeasuring, IDeviceController, IDeviceSaved
	{
        // Holds the device info and setup blocks; its load and save events are handled by this
        // class's calibration data handlers.
        internal CalibrationDataBlock CalibrationData;

        private Driver.PressureType mPressureType;

        /// <summary>
        /// Порт подключения
        /// </summary>
        private string mPortName;

        /// <summary>
        /// Скорость обмена по порту
        /// </summary>
        private int mPortSpeed;

        /// <summary>
        /// Если True, диапазонный перебор идёт только в пределах первого диапазона
        /// </summary>
        private bool mFirstSubrangeOnly;
        // Pstandard is the only variable this device reports or sets.
        public Vozdukh.Classes.Variables Vars { get; private set; }

        // Result of the last GetReady call that obtained a reading; Ready returns it without a
        // device exchange.
        private bool mReady;

        //---------------------
        #region Calibration
        //---------------------
        private RangesEnumerator mEnum;
        // Current enumerator point; while it is set, SetRangeIfNeed takes the range bounds from it
        // instead of from its arguments.
        private Types.Variable mSetupPointValue;
        // Seconds the reading must stay within StabilityLimit before GetReady reports ready.
        private int mReadyWaitSeconds;
        private SignalControllerOptions mControllerOptions;
        private BackgroundWorker mWorker;

        // Loaded from the saved options in the constructor and written back in Dispose.
        double mAccuracyPressure;
        string mDescriptionFormat;

        private string mRangeString;

        //----------------------
        #endregion
        //----------------------
        #region Сброс давления
        //----------------------
        private double mStabilityLimit;
        //----------------------
        #endregion
        //----------------------
        #region Диагностика
        //----------------------
        private bool mUseInternalModule;
        // Set by GetReady each time a reading is outside StabilityLimit.
        private DateTime mLastUnreadyTime;
        private bool mTestEeprom;
        private bool mTestAlu;
        private bool mTestM0;
        private bool mTestM1;
        private bool mTestM2;
        // Per-module subrange lists filled by Initialize.
        private List<Subrange518> mRangesM1;
        private List<Subrange518> mRangesM2;
        //----------------------
        #endregion
        //----------------------

        /// <summary>
        /// Device M530driver
        /// </summary>
        private M530driver mDevice;

        // Argument of the last StartWork call.
        private string mThing;

        /// <summary>
        /// Примитив синхронизации обменов с прибором
        /// </summary>
        private Semaphore mLockSem = new Semaphore(1,1);

        // Time of the last throttled read in GetDeviceValue; MinValue makes the first call go to
        // the device.
        private DateTime mGetDeviceValueTime = DateTime.MinValue;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="hostWindow"></param>
		public Selroren530(IHostWindow hostWindow)
			: base(hostWindow)
		{
			// The whole construction sits inside the try, so an exception is logged and the fields
			// not yet assigned keep their defaults.
			try
			{
				mPluginInfo = new Classes.PluginInfo();

                

				mPressureType = PressureType.GageAuto;
                mFirstSubrangeOnly = false;

                Vars = new Vozdukh.Classes.Variables();



                CalibrationData = new CalibrationDataBlock(mPluginInfo, false);
                // These handlers read and write the device settings in the block's XML node.
                CalibrationData.OnLoadData += new EventHandler<m518module.Classes.CalibrationDataBlockUpdateEventArgs>(mCalibrationData_Load);
                CalibrationData.OnSaveData += new EventHandler<m518module.Classes.CalibrationDataBlockUpdateEventArgs>(mCalibrationData_Save);

                mPortName = Core.SavedContainer<Options>.Instance.Connection.PortName;
                mPortSpeed = Core.SavedContainer<Options>.Instance.Connection.Speed;

                mDevice = new M530driver();
                mDevice.PressureMeasured += new EventHandler(mDevice_PressureMeasured);

				 

				mExtendedProperties = false;
				mReadyWaitSeconds = Core.SavedContainer<Options>.Instance.Device.ReadyWaitSeconds;
                // Connect copies this value again, so later changes to ReadyWaitSeconds take
                // effect on reconnect.
                mDevice.ReadyWaitSeconds = mReadyWaitSeconds;

                //--

                mWorker = new BackgroundWorker();
                mWorker.DoWork += new DoWorkEventHandler(mWorkerFunction);
                mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mWorkCompleted);
                //--
                mSetupPointValue = null;
                mControllerOptions = 0;
                mAccuracyPressure = Core.SavedContainer<Options>.Instance.Device.AccuracyPressure;
                mDescriptionFormat = Core.SavedContainer<Options>.Instance.DescriptionFormat;
				if(string.IsNullOrEmpty(mDescriptionFormat))
				{
					// For a plugin named "X" this gives "X № {0} КТ {1}"; the doubled braces
					// survive this Format call as placeholders for GetDescription.
					mDescriptionFormat = string.Format("{0} № {{0}} КТ {{1}}", mPluginInfo.Name);
				}

                mDeviceAbilities = DeviceAbilities.ComputerControlled;
                mStabilityLimit = Core.SavedContainer<Options>.Instance.Device.StabilityLimit;

                //---
                mTestEeprom = false;
                mTestAlu = false;
                mTestM0 = false;
                mTestM1 = false;
                mTestM2 = false;

                mRangesM1 = new List<Subrange518>();
                mRangesM2 = new List<Subrange518>();

                // Selects module 1 for all range operations; false would select module 2.
                mUseInternalModule = true;
			}
			catch(Exception e)
			{
				ServiceApplication.Core.Logger.EventLogger.Instance.Log(e);
			}
		}
        void mDevice_PressureMeasured(object sender, EventArgs e)
        {
            // The driver reports kilopascals, and the value is stored in the units of the point
            // last set.
            Vars.Pstandard.SubValues["Value"].Value = UnitsConvertor.Convert(mDevice.PressureValue, HartUnits.kilopascals, Vars.Pstandard.UsedUnits);
        }

		/// <summary>
		/// Подключение...
		/// </summary>
		/// <returns></returns>
		public override ExchangeResult Connect()
		{
			ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Failed);
			try
			{
				// An empty port name returns Failed without touching the driver.
				if(!string.IsNullOrEmpty(mPortName))
				{
					if (mLockSem.WaitOne())
					{
						try
						{
						//Попытка соединения с устройством M530
						Core.Statuses.Instance.SetMessage(string.Format("{0}: Подключение на порту {1}...", mInstanceName, mPortName));
						// The value is copied before each connect so that a changed
						// ReadyWaitSeconds reaches the driver.
						mDevice.ReadyWaitSeconds = mReadyWaitSeconds;
						if (mDevice.Connect(ServiceApplication.Types.SerialPorts.ExtractComPortName(mPortName), mPortSpeed))
						{
							exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
							Core.Statuses.Instance.SetMessage(string.Format("{0}: Подключение на порту {1} произведено", mInstanceName, mPortName));
						}
						else
						{
							exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Failed);
							Core.Statuses.Instance.SetMessage(string.Format("{0}: Подключение на порту {1} не удалось", mInstanceName, mPortName));
						}
						}
						finally
						{
						// Released even if Connect throws, so later WaitOne calls do not block.
						mLockSem.Release();
						}
					}
					else
					{
						MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
					}
				}
			}
			catch(Exception e)
			{
				Core.Logger.EventLogger.Instance.Log(e);
			}
			return exchangeResult;
		}

		/// <summary>
		/// Отключение от устройства M530
		/// </summary>
		/// <returns></returns>
		public override ExchangeResult Disconnect()
		{
			ExchangeResult exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Failed);
			try
			{
				// A port that is already closed counts as a successful disconnect.
				if(mDevice.IsConnected)//если компорт занят
				{
					if (mLockSem.WaitOne())
					{
						try
						{
						Core.Statuses.Instance.SetMessage(string.Format("{0}: Отключение порта", mInstanceName));
						mDevice.Disconnect();//приступаем к освобождению компорта
						exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);

						Core.Statuses.Instance.SetMessage(string.Format("{0}: Порт отключён", mInstanceName));
						}
						finally
						{
						mLockSem.Release();
						}
					}
					else
					{
						MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
					}
				}
				else
				{
					exchangeResult = ExchangeResult.With(ExchangeResult.Codes.Success);
				}
			}
			catch(Exception e)
			{
				Core.Logger.EventLogger.Instance.Log(e);
			}
			return exchangeResult;
		}

		/// <summary>
		/// Проверка порта на занятость
		/// </summary>
		public override bool IsConnected
		{
			get
			{
				return mDevice.IsConnected;
			}
		}

		/// <summary>
		/// Информация об устройстве
		/// </summary>
		public DeviceDataBlock DeviceInfo
		{
			get
			{
				return this.CalibrationData.DeviceInfoBlock;
			}
			set
			{
                this.CalibrationData.DeviceInfoBlock = value;
			}
		}

		/// <summary>
		/// Создать контрол, в котором будет сгенерирован процесс обмена данными
		/// </summary>
		/// <returns></returns>
		protected override System.Windows.Forms.Control DataOperationControlCreate()
		{
            return new DataDisplayControl(this);
		}

		/// <summary>
		/// Реализация IDeviceCommon.InitializeInformation
		/// </summary>
		/// <returns></returns>
		public override bool InitializeInformation()
		{
			return Initialize();
		}

		/// <summary>
		/// Публичный блок данных связанных с настройками
		/// </summary>
		[LocalDisplayName(typeof(Properties.Resources), "DeviceSetupInfo")]
		public Types.XmlDataBlock DeviceSetupInfo
		{
			get
			{
				return this.CalibrationData.DeviceSetupBlock;
			}
			set
			{
                this.CalibrationData.DeviceSetupBlock = value;
			}
		}

		/// <summary>
		/// Сохранение в таблицу БД XmlDataBlock'а. Который возвращается из функции GetDataBlock
		/// </summary>
		/// <returns></returns>
		public DatabaseResult SaveDataBlock()
		{
			DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);

			String errors = string.Empty;

            if (this.CalibrationData != null)
            {
                // Success is reported once Save returns; a null block shows an error box instead.
                this.CalibrationData.Save();
                result = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            else
            {
                errors = "Блок данных не определён (null)";
            }

			if (!string.IsNullOrEmpty(errors))
			{
				MessageBox.Show(mHostWindow.Win, errors, string.Format("Ошибка сохранения '{0}'", this.InstanceName), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return result;
		}
        /// <summary>
        /// Вычитать таблицу с идентификаторами
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public DatabaseResult ReadIds(XmlNode node)
        {
            DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                // Any exception is logged and reported as Failed; WriteIds follows the same rule.
                CalibrationData.ReadIds(node);
                
                result = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception e)
            {
                EventLogger.Instance.Log(e);
                result = DatabaseResult.With(DatabaseResult.Codes.Failed);
            }
            return result;
        }
        /// <summary>
        /// Записать таблицу с идентификаторами
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public DatabaseResult WriteIds(XmlNode node)
        {
            DatabaseResult result = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                CalibrationData.WriteIds(node);
                result = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception e)
            {
                result = DatabaseResult.With(DatabaseResult.Codes.Failed);
                EventLogger.Instance.Log(e);
            }
            return result;
        }

		#region IDeviceMeasuring Members

        public Guid[] SupportedSignals
        {
            // A new array is built on each call, holding only Pstandard's id.
            get { return new Guid[] { this.Vars.Pstandard.VarId }; }
        }

        public Variable GetVariable(Guid varId)
        {
            if (varId == this.Vars.Pstandard.VarId)
            {
                return this.Vars.Pstandard;
            }

            // Any other id gives null.
            return null;
        }

		/// <summary>
		/// Устанавливает точку измерения.
		/// Если требуется, то выполняется перенастройка диапазона и действие вентиля
		/// </summary>
		/// <param name="urv">ВПИ измерения</param>
		/// <param name="lrv">НПИ измерения</param>
		/// <param name="value">Точка устанавливаемая на указанном диапазоне</param>
		/// <returns></returns>
		public bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value)
		{
			bool res = false;

			// The point is shown only once the display control has been created.
			if(mDataDisplayControl != null)
			{
				(mDataDisplayControl as DataDisplayControl).ShowPoint(urv, lrv, value);
			}

			// The units are switched before the exchange, so readings converted in the meantime
			// already use them.
			Vars.Pstandard.UsedUnits = value.Units;

			// SetPressure takes the lower bound first, the reverse of this method's parameter
			// order.
			res = SetPressure(lrv, urv, value);

			return res;
		}

		/// <summary>
		/// Изменяет точку установленную, не сбрасывая Gen
		/// </summary>
		/// <param name="fromValue"></param>
		/// <param name="toValue"></param>
		/// <param name="quickly">Если true - изменяет давление немедленно</param>
		/// <returns></returns>
		public bool ChangeValue(LoadPoint fromValue, LoadPoint toValue, bool quickly)
		{
			// Returns false without any device exchange.
			return false;
		}

		/// <summary>
		/// Выполняет продувку (так как управляющего элемента не нашли то не понятно кто и как должен ее выполнять, примем за устройством)
		/// </summary>
		public void Purge()
		{
		}

        // Ready means |PressureTargetValue − reading| < StabilityLimit now and for the last
        // ReadyWaitSeconds: with limit 0.5, target 100 and reading 100.3 the check passes, but if
        // the last out-of-limit reading was 20 s ago and the wait is 30 s the result is still
        // false, and it becomes true 11 s later.
        public bool GetReady()
		{
			bool res = false;

			//============
			if(mLockSem.WaitOne(5000, false))
			{
				try
				{
				double deviation;
				CommandStatus result = mDevice.GetPressure(out deviation);
				// A lock timeout or a failed read returns false and leaves mReady and
				// mLastUnreadyTime unchanged.
				if(result == CommandStatus.Ok)
				{
					//Проверка на готовность
					res = Math.Abs(mDevice.PressureTargetValue - deviation) < mStabilityLimit;

					if(!res)
					{
						mLastUnreadyTime = DateTime.Now;
					}
					if(mLastUnreadyTime.AddSeconds(mReadyWaitSeconds) > DateTime.Now)
					{
						res = false;
					}
					mReady = res;
				}
				}
				finally
				{
				mLockSem.Release();
				}
			}

			// SetReady(false) forces false here even when the pressure has settled.
			return mReadyEnabled && res;
		}

        // Cached value from the last GetReady; no device exchange.
        public bool Ready{get{return mReadyEnabled && mReady;}}

        /// <summary>
        /// Основная процедура измерения
        /// </summary>
        /// <returns></returns>
        public bool GetValue(System.Guid varId)
        {
            // Unknown ids report true without measuring; only PressureId triggers a reading.
            bool res = true;

            //==измерение давления==
            if (varId == Types.Variable.PressureId)
            {
                res = GetPressure();
            }

            return res;
        }

        #endregion

        #region IDevice Members

        public void InitializeEnumerator()
		{
            // Replaces any existing enumerator, so enumeration restarts; FirstSubrangeOnly is read
            // only here.
            this.mEnum = new RangesEnumerator(this.Vars.Pstandard, mFirstSubrangeOnly);
		}

		public bool SetupNextPoint()
		{
			bool res = false;

			// mSetupPointValue must have been set by GotoNextPoint; if it is null, a
			// NullReferenceException is thrown here and not caught.
			res = SetValue(
				new LoadPoint(mSetupPointValue.SubValues["URV"].Value, mSetupPointValue.UsedUnits),
				new LoadPoint(mSetupPointValue.SubValues["LRV"].Value, mSetupPointValue.UsedUnits),
				new LoadPoint(mSetupPointValue.SubValues["Point"].Value, mSetupPointValue.UsedUnits));

			// The display stroke follows the enumerator's ReverseMode after the point is set.
			if(this.mEnum != null)
			{
				if(mDataDisplayControl != null)
				{
                    (mDataDisplayControl as DataDisplayControl).SetStroke(this.mEnum.ReverseMode);
				}
			}

			return res;
		}

		public Types.Variable SetupPointValue
		{
			get
			{
				if(this.mSetupPointValue == null)
				{
					throw new Exception("Пере получением SetupPointValue должен быть вызван метод GotoNextPoint");
				}
				return this.mSetupPointValue;
			}
			set
			{
				this.mSetupPointValue = value;
			}
		}

		public bool GotoNextPoint()
		{
			if(this.mEnum == null)
			{
				InitializeEnumerator();
			}

			// The enumerator is created lazily on first use; Current is taken even when MoveNext
			// returns false, and becomes null if it is not a Variable.
			bool res = this.mEnum.MoveNext();
			this.mSetupPointValue = (this.mEnum.Current as Types.Variable);

			return res;
		}

		public bool SelectRange(double urv, double lrv, Types.HartUnits units)
		{
			CommandStatus result = CommandStatus.CommonError;

			//блокируем процессы, так как есть циклические повторные вызовы функции измерения
			try
			{
				if (mLockSem.WaitOne())
				{
					try
					{
					List<double> userUpper, userLower;
					result = mDevice.GetRanges(mUseInternalModule, out userUpper, out userLower);

					if(result == CommandStatus.Ok)
					{
						List<Subrange518> subranges = new List<Subrange518>(); ;

						for(int i = 0; i < userUpper.Count; i++)
						{
							subranges.Add(new Subrange518(userUpper[i], userLower[i]));
						}

						// Bounds are converted to kilopascals to match the driver's subranges,
						// which the other range methods also compare in kilopascals; 2.5 bar
						// becomes 250.
						urv = UnitsConvertor.Convert(urv, units, HartUnits.kilopascals);
						lrv = UnitsConvertor.Convert(lrv, units, HartUnits.kilopascals);

						double narrowesUpper, narrowesLower;
						int rangeIndex = Ranges518.FindRangeFromList(subranges.ToArray(), urv, lrv, 0, out narrowesUpper, out narrowesLower);

						if(rangeIndex >= 0)
						{
							result = mDevice.SetRange(this.mUseInternalModule ? 1 : 2, rangeIndex);
						    if (result == CommandStatus.Ok)
						    {
						        // URV and LRV are stored in kilopascals, and only after SetRange
						        // succeeds.
						        Vars.Pstandard.SubValues["URV"].Value = urv;
						        Vars.Pstandard.SubValues["LRV"].Value = lrv;
						    }
						}
						else
						{
							// Here, the absence of a covering subrange counts as a failure, unlike
							// in SetRangeIfNeed.
							result = CommandStatus.CommandFailed;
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
					MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodBase.GetCurrentMethod().Name));
				}
			}
			catch(Exception e)
			{
				Core.Logger.EventLogger.Instance.Log(e);
			}

			return result == CommandStatus.Ok;
		}

		/// <summary>
		/// Сброс давления в ноль путем быстрого сброса Gen
		/// </summary>
		public void Abort()
		{
			// On a 5 s lock timeout the generator is left as it is and nothing is reported.
			if (mLockSem.WaitOne(5000, false))
			{
				try
				{
				Gen(false);
				}
				finally
				{
				mLockSem.Release();
				}
			}
		}

		/// <summary>
		/// Управление контроллером
		/// </summary>
		public SignalControllerOptions ControllerOptions
		{
			get
			{
				return mControllerOptions;
			}
			set
			{
				mControllerOptions = value;
				// The display control's manual controls follow the ManualControlHidden flag; if no
				// control has been created, only the field changes.
				if(mDataDisplayControl != null)
				{
					(mDataDisplayControl as DataDisplayControl).ManualControlHidden = (mControllerOptions & SignalControllerOptions.ManualControlHidden) == SignalControllerOptions.ManualControlHidden;
				}
			}
		}

		public RangesEnumerator Enum
		{
			get
			{
				return this.mEnum;
			}
		}

		// Backing delegate for PointSelected; CallPointSelected invokes it.
		private EventHandler<PointSelectedEventArgs> mPointSelectedEvent;
		/// <summary>
		/// Выбор точки из контрола
		/// </summary>
		public event EventHandler<PointSelectedEventArgs> PointSelected
		{
			add
			{
				mPointSelectedEvent += value;
			}
			remove
			{
				mPointSelectedEvent -= value;
			}
		}

		/// <summary>
		/// Выбор поинта из контрола
		/// </summary>
		/// <param name="pointSelectedSource"></param>
		/// <param name="reverseStroke"></param>
		internal void CallPointSelected(PointSelectedSource pointSelectedSource, bool reverseStroke)
		{
			// Raised only when a handler is attached; handlers run synchronously on the caller's
			// thread.
			if(mPointSelectedEvent != null)
			{
				mPointSelectedEvent(this, new PointSelectedEventArgs(pointSelectedSource, reverseStroke));
			}
		}

		/// <summary>
		/// Сменить диапазон
		/// </summary>
		/// <param name="varId"></param>
		/// <param name="urv"></param>
		/// <param name="lrv"></param>
		/// <returns></returns>
		public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
		{
			bool res = false;

            // Only Pstandard can be ranged; other ids, like a 5 s lock timeout, return false.
            if (varId == this.Vars.Pstandard.VarId)
            {
                //пререключаем давление
                if (mLockSem.WaitOne(5000, false))
                {
                    try
                    {
                    LoadPoint temp = UnitsConvertor.Convert(urv, lrv.Units);
                    // Both bounds go to kilopascals for the subrange search.
                    temp = UnitsConvertor.Convert(urv, HartUnits.kilopascals);
                    LoadPoint temp2 = UnitsConvertor.Convert(lrv, HartUnits.kilopascals);


                    List<double> userUpper, userLower;
                    CommandStatus result = mDevice.GetRanges(mUseInternalModule, out userUpper, out userLower);
                    int rangesNumber = -1;
                    if (result == CommandStatus.Ok)
                    {
                        List<Subrange518> subranges = new List<Subrange518>(); ;

                        for (int i = 0; i < userUpper.Count; i++)
                        {
                            subranges.Add(new Subrange518(userUpper[i], userLower[i]));
                        }

                   
                        double narrowesUpper, narrowesLower;
                        rangesNumber = Ranges518.FindRangeFromList(subranges.ToArray(), temp.Value, temp2.Value, 0, out narrowesUpper, out narrowesLower);
                    }
                    // If no subrange covers the bounds, the range is left unchanged and the method
                    // returns false.
                    bool diDetected = (rangesNumber >= 0);

                    if (diDetected)
                    {
                        result = mDevice.SetRange(mUseInternalModule ? 1 : 2, rangesNumber);

                        // After SetRange, the device is given 300 ms before the range is read
                        // back, and success depends on that read.
                        System.Threading.Thread.Sleep(300);

                        int module, subrange;
                        double upper, lower;
                        result = mDevice.GetRange(out module, out subrange, out lower, out upper);

                        mRangeString = string.Format("M{0},{1}: {2}...{3}", module, subrange, lower, upper);
                        
                        if (result == CommandStatus.Ok)
                        {
                            res = true;
                        }
                    }
                    }
                    finally
                    {
                    mLockSem.Release();
                    }
                }
            }
			return res;
		}

		public bool FirstSubrangeOnly
		{
			get
			{
				return this.mFirstSubrangeOnly;
			}
			set
			{
				// Takes effect when the enumerator is next created, because RangesEnumerator
				// receives the flag at construction.
				this.mFirstSubrangeOnly = value;
			}
		}

		#endregion

	}
}
