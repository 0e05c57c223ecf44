using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.IBTM_7M.MetrologyPart;
using ServiceApplication.Types;
using ServiceApplication.Types.Classes;

namespace ServiceApplication.Devices.IBTM_7M
{
    /// <summary>
    /// Библиотека измерителя ИВТМ-7 М: температура, влажность и атмосферное давление через драйвер
    /// IBTM_7M7_01. Драйвер сам открывает и закрывает порт на каждое измерение, поэтому
    /// "подключение" - это успешная проверка связи на выбранном порту.
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList("InstanceName", "PortName", "Temperature", "Humidity", "Pressure")]
    public class IBTM_7MLib : DeviceBase, IDeviceMeasuring
    {
        private IBTM_7M7_01 mDevice;
        private string mPortName;
        private bool mConnected;
        private Guid mLastMeasuredId;
        private BackgroundWorker mConnectWorker;

        private Variable mTemperature;
        private Variable mHumidity;
        private Variable mPressure;

        /// <summary>
        /// Результат асинхронного подключения (ConnectAsync), вызывается в потоке интерфейса.
        /// </summary>
        public event EventHandler<ParametrizedEventArgs<ExchangeResult>> ConnectAsyncTrial;

        public IBTM_7MLib(IHostWindow hostWindow)
            : base(hostWindow)
        {
            try
            {
                mPluginInfo = new PluginInfo();
                mDevice = new IBTM_7M7_01();

                mTemperature = new Variable(Variable.TemperatureId, "Temperature", "Температура", new[] { HartUnits.Celsius });
                mHumidity = new Variable(Variable.HumidityId, "Humidity", "Влажность", new[] { HartUnits.percent });
                // Атмосферное давление прибор отдаёт целым числом в мм рт. ст.
                mPressure = new Variable(Variable.PressureId, "Pressure", "Атмосферное давление", new[] { HartUnits.millimeters_of_mercury_per_0_degress_C });

                mPortName = SavedContainer<Options>.Instance.PortName;
                mLastMeasuredId = Variable.TemperatureId;

                mConnectWorker = new BackgroundWorker();
                mConnectWorker.DoWork += (sender, e) => e.Result = Connect();
                mConnectWorker.RunWorkerCompleted += mConnectWorker_RunWorkerCompleted;
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
        }

        #region Параметры

        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortName")]
        [TypeConverter(typeof(PortListTypeConverter))]
        public string PortName
        {
            get { return mPortName; }
            set
            {
                // Смена порта требует новой проверки связи.
                mPortName = value;
                mConnected = false;
                SavedContainer<Options>.Instance.PortName = mPortName;
            }
        }

        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable Temperature { get { return mTemperature; } }

        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable Humidity { get { return mHumidity; } }

        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable Pressure { get { return mPressure; } }

        /// <summary>
        /// Сведения о приборе для экрана меню.
        /// </summary>
        public string InfoText
        {
            get
            {
                return string.Format("Название: {0}\r\nИзмеритель влажности и температуры\r\nПорт: {1}\r\nНапряжение питания: {2:F2} В",
                    mPluginInfo.Name, mPortName, mDevice.PuwerSupplyVoltage);
            }
        }

        #endregion

        #region IDeviceCommon

        public override ExchangeResult Connect()
        {
            var result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            try
            {
                mConnected = false;
                if (!string.IsNullOrEmpty(mPortName))
                {
                    Statuses.Instance.SetMessage(string.Format("{0}: Подключение на порту {1}", mInstanceName, mPortName));
                    mDevice.PortName = SerialPorts.ExtractComPortName(mPortName);
                    if (mDevice.CheckConnection(3))
                    {
                        mConnected = true;
                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                    }
                    else
                    {
                        Statuses.Instance.SetMessage(string.Format("{0}: прибор не отвечает на порту {1}", mInstanceName, mPortName));
                    }
                }
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
            return result;
        }

        public override ExchangeResult Disconnect()
        {
            mConnected = false;
            return ExchangeResult.With(ExchangeResult.Codes.Success);
        }

        public override bool IsConnected
        {
            get { return mConnected; }
        }

        /// <summary>
        /// Подключение в фоновом потоке; результат приходит событием ConnectAsyncTrial.
        /// </summary>
        public void ConnectAsync()
        {
            if (!mConnectWorker.IsBusy)
                mConnectWorker.RunWorkerAsync();
        }

        private void mConnectWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var result = e.Result as ExchangeResult ?? ExchangeResult.With(ExchangeResult.Codes.Failed);
            if (ConnectAsyncTrial != null)
                ConnectAsyncTrial(this, new ParametrizedEventArgs<ExchangeResult>(result));
        }

        protected override Control MainControlCreate()
        {
            return new MainLibInterface(mHostWindow, this);
        }

        public override void Dispose()
        {
            base.Dispose();
            mDevice.Dispose();
            SavedContainer<Options>.Save();
        }

        #endregion

        #region IDeviceVariabled

        public Guid[] SupportedSignals
        {
            get { return new Guid[] { mTemperature.VarId, mHumidity.VarId, mPressure.VarId }; }
        }

        public Variable GetVariable(Guid varId)
        {
            if (varId == mTemperature.VarId) return mTemperature;
            if (varId == mHumidity.VarId) return mHumidity;
            if (varId == mPressure.VarId) return mPressure;
            return null;
        }

        #endregion

        #region IDeviceMeasuring

        /// <summary>
        /// Одно измерение прибора обновляет все три величины.
        /// </summary>
        public bool GetValue(Guid varId)
        {
            if (GetVariable(varId) == null)
                return false;
            mLastMeasuredId = varId;
            if (!mDevice.DoMeasure(3))
                return false;
            mTemperature.SubValues["Value"].Value = mDevice.Temperature;
            mHumidity.SubValues["Value"].Value = mDevice.Humidity;
            mPressure.SubValues["Value"].Value = mDevice.Pressure;
            return true;
        }

        public bool SetZero(Guid varId)
        {
            throw new Exception("Method not implemented");
        }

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
            return true;
        }

        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            accuracy = 0;
            descriptions.Add(string.Format("{0} № {1}", mPluginInfo.Name, SerialNumber));
            return GetVariable(varId) != null;
        }

        public string GetDescription()
        {
            return string.Format("{0} № {1}", mPluginInfo.Name, SerialNumber);
        }

        #endregion
    }
}
