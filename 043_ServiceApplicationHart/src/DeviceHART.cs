/*
 * Models a device that measures one pressure variable through a HART communicator chosen by name
 * and a long address entered as hex text. Setting either of these properties calls
 * RefreshHartReady. It sets mHartReady only when a communicator is bound and the address falls in
 * the accepted range, and Connect, Disconnect and the HART flag in SignalType all depend on that
 * flag. GetValue sends a read-PV request to the stored address and copies the value and units code
 * into Pmeas, leaving the error flag set unless the reply succeeds.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Globalization;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Core;
using System.Windows.Forms;
using System.ComponentModel;

namespace ServiceApplication.Hart
{
    public class DeviceHART : DeviceBase
    {
        /// <summary>
        /// Set by GetValue just before the exchange is sent.
        /// </summary>
        Guid mLastMeasuredId;
        Variable mPmeas;
        protected IHartCommunicator devCommunicator;

        ulong mLongId;
        bool mHartReady;

		#region Constructors
		/// <summary>
		/// Конструктор HART-устройств. Инициализирует необходимые переменные.
		/// </summary>
		/// <param name="hostWindow">Окно для определения свойства Owner наследников и получения
		/// заголовка вкладки привязки</param>
		public DeviceHART(IHostWindow hostWindow)
			: base(hostWindow) {
			// Besides its default contents, the variable gets a "Point" sub-value, and GetValue
			// writes the same reading to both "Value" and "Point".
			mPmeas = new Variable(Variable.PressureId, "Pmeas", "Давление", UnitsConvertor.GetUnits(Variable.PressureId));
			mPmeas.AddSubValue("Point");
			devCommunicator = null;
			mLongId = 0;
			mHartReady = false;
		}
		#endregion //Constructors

		#region Properties
        public Variable Pmeas
		{
			get { return mPmeas; }
            private set { mPmeas = value; }
        }

        [
        System.ComponentModel.TypeConverter(typeof(DeviceListTypeConverter)),
        DeviceListFilter(LibraryTag = "use hart", SupportedVariableIdString = "{00000000-0000-0000-0000-000000000000}"),
        LocalDescription(typeof(ServiceApplication.Hart.Properties.Resources), "HARTCommunicatorDesc"),
        LocalDisplayName(typeof(ServiceApplication.Hart.Properties.Resources), "HARTCommunicator"),
        ]
        public string HartCommunicator {
            get {
                // Only communicators that implement ILibraryControl have a name to show; any other
                // communicator, or none, is shown as an empty string.
                if (devCommunicator is ILibraryControl) {
                    return (devCommunicator as ILibraryControl).InstanceName;
                }
                return String.Empty;
            }
            set {
                // The name is looked up in the shared container; an unknown name or an object that
                // is not an IHartCommunicator leaves the field null, which keeps HART off.
                devCommunicator = ObjectsContainer.Instance.GetByName(value) as IHartCommunicator;
                if (devCommunicator == null) {
                    value = String.Empty;
                }
                RefreshHartReady();
            }
        }

        [
        LocalDisplayName(typeof(ServiceApplication.Hart.Properties.Resources), "HARTId"),
        System.ComponentModel.Editor(typeof(HARTParametersEditor), typeof(UITypeEditor)),
        LocalDescription(typeof(ServiceApplication.Hart.Properties.Resources), "HARTIdDesc"),
        ]
        public string HartLongId {
            get {
                string result = string.Empty;
                // Returns empty for any address outside the accepted range, including the 0 set by
                // the constructor.
                if (IsIdValid(mLongId)) {
                    try {
                        result = mLongId.ToString("X");
                    } catch (Exception) {
                    }
                }
                return result;
            }
            set {
                UInt64 longId = 0;
                try {
                    // Null, empty, non-hex or overflowing text leaves longId at 0, which then
                    // fails IsIdValid.
                    longId = UInt64.Parse(value, NumberStyles.HexNumber);
                } catch (Exception) {
                }
                if (!IsIdValid(longId)) {
                    // The message box appears only for non-empty bad input, so clearing the field
                    // turns HART off without a warning.
                    if (!String.IsNullOrEmpty(value)) {
                        MessageBox.Show(mHostWindow.Win, "Ошибочно указан HART-адрес датчика (" + value + ") \r\nНайдите устройство и выберите его в окне настройки HART\r\nлибо оставьте поле адреса пустым для отключения HART", "Ошибка при подключении", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    value = String.Empty;
                }
                // Out-of-range values are still stored; for example "ABC" stores 0xABC, the getter
                // then returns an empty string and RefreshHartReady leaves HART off.
                mLongId = longId;
                RefreshHartReady();
            }
        }
		#endregion //Properties
		
		#region Methods
		/// <summary>
		/// Освобождение неуправляемых ресурсов (реализация интерфейса IDisposable)
		/// </summary>
		public override void Dispose() {
			base.Dispose();
			this.MainControlReturn();
		}

        public bool GetValue(Guid varId)
        {
            // The flag is set first so that every early return leaves the variable marked as
            // failed.
            Pmeas.ErrorState = true;
            if (varId != Variable.PressureId)
            {
                return false;
            }

            if (devCommunicator == null) {
                return false;
            }
            if (!devCommunicator.IsConnected) {
                return false;
            }
            mLastMeasuredId = Variable.PressureId;
            
            // The as-cast yields null for a reply of any other type, and the implicit bool
            // operator treats null, or a status other than Success, as false.
            HartAnswerGetPV m = devCommunicator.HartExchange(new HartRequestGetPV(mLongId)) as HartAnswerGetPV;
            if (m) {
                Pmeas.SubValues["Value"].Value = Pmeas.SubValues["Point"].Value = m.Value;
                // The raw units code from the reply is cast straight to HartUnits.
                Pmeas.UsedUnits = (HartUnits)m.UnitsCode;
                Pmeas.ErrorState = false;
                return true;
            }
            return false;
        }

        public bool GetLastValue()
        {
            return GetValue(Variable.PressureId);
        }

		public bool SetZero(Guid varId) {
            return true;
		}

		public bool SetUnits(HartUnits units) {
            return true;
		}
		
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            return true;
        }

        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            accuracy = 0;
            return true;
        }

		/// <summary>
		/// Вывод строки с информацией об устройстве и его текущем состоянии.
		/// </summary>
		/// <returns>Строка для вывода.</returns>
		public string GetDescription() {
            return "Format is empty";
		}

		private TransducerSignalType mSignalType;
		/// <summary>
		/// Получает или задает тип входного сигнала устройства
		/// Устройство может поддерживать HART сигнализацию на выходе дополнительно к обычной
		/// </summary>
		/// <remarks>В случае если выходной сигнал устройства не может иметь значений, входящих
		/// в TransducerSignalType.Single, то установка этого свойства не производится.</remarks>
		/// <value>TransducerSignalType</value>
		public TransducerSignalType SignalType {
			get {
				// Only Current or Voltage is ever stored, and the HART bit is added on read only
				// while the device is ready.
				return mHartReady ? mSignalType | TransducerSignalType.HART : mSignalType;
			}
			set {
				// Any value with the Current bit stores Current and anything else stores Voltage;
				// for example Current|HART stores Current.
				if ((value & TransducerSignalType.Current) == TransducerSignalType.Current) {
					mSignalType = TransducerSignalType.Current;
				}
				else {
					mSignalType = TransducerSignalType.Voltage;
				}
			}
		}

        /// <summary>
        /// Возвращает массив, содержащий идентификаторы измеряемых переменных
        /// </summary>
        public Guid[] SupportedSignals
        {
            get
            {
                return new Guid[]{Pmeas.VarId};
            }
        }



        /// <summary>
        /// Получает одну из переменных сигнализации устройства по идентификатору.
        /// </summary>
        /// <param name="varId">Идентификатор переменной</param>
        /// <returns>Переменная с указанным идентификатором или null, если
        /// переменной с заданным идентификатором нет</returns>
        public Variable GetVariable(Guid varId) {
            // Pressure is the only variable this device has, so every other id gives null.
            if (varId == Pmeas.VarId)
                return Pmeas;
            return null;
        }
        #endregion //Methods

        private bool IsIdValid(UInt64 longId) {
            // Accepts 0xFFFFFFFFF through 0xFFFFFFFFFF inclusive; for example 0x1234567890 passes,
            // while the nine-digit 0x123456789 is below the lower bound and fails.
            if (longId >= (UInt64)0xFFFFFFFFF && longId <= (UInt64)0xFFFFFFFFFF) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Readiness depends only on a valid address and a bound communicator, not on whether the
        /// communicator is connected.
        /// </summary>
        private void RefreshHartReady() {
            mHartReady = false;
            if (!IsIdValid(mLongId)) {
                return;
            }
            if (devCommunicator == null) {
                return;
            }
            mHartReady = true;
        }

        #region Реализация интерфейса IConnectable
        public bool IsOpen{
            get {
                // Unlike IsHartReady, this also needs the communicator to be connected at this
                // moment.
                return mHartReady && devCommunicator != null && devCommunicator.IsConnected;
            }
        }
        #endregion

        public bool IsHartReady {
            get {
                return mHartReady;
            }
        }
        /// <summary>
        /// When the device is not ready, it returns Success without touching the communicator.
        /// </summary>
        public override ExchangeResult Connect() {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Success);
            if (mHartReady) {
                devCommunicator.Connect();
                // Failed means the communicator connected but binding to the long address
                // failed.
                if (!devCommunicator.HartConnect(mLongId)) {
                    result = ExchangeResult.With(ExchangeResult.Codes.Failed);
                }
            }
            return result;
        }

        public override ExchangeResult Disconnect() {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Success);
            if (mHartReady) {
                // Only a ready device touches the communicator; otherwise Success is returned
                // without any call.
                devCommunicator.Disconnect();
            }
            return result;
        }

        /// <summary>
        /// Null, objects of other types and DeviceHART instances that are not open all give false.
        /// </summary>
        public static bool IsHart(object device) {
            DeviceHART hartObj = device as DeviceHART;
            if (hartObj != null && hartObj.IsOpen) {
                return true;
            }
            return false;
        }
    }
}
