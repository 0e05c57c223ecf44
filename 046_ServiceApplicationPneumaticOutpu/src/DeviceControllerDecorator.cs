using System;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Обёртка выбранного контроллера входного сигнала: поверка работает с контроллером через неё,
    /// всё передаётся контроллеру (в том числе запрет готовности SetReady, пока контроллер
    /// переходит к следующей точке).
    /// </summary>
    public class DeviceControllerDecorator : IDeviceController
    {
        /// <summary>
        /// Set once; every member forwards to it, so the wrapper keeps no state of its own.
        /// </summary>
        private readonly IDeviceController mController;

        /// <summary>
        /// The controller must not be null: every member dereferences it without a check.
        /// </summary>
        public DeviceControllerDecorator(IDeviceController controller)
        {
            mController = controller;
        }

        /// <summary>
        /// Обёрнутый контроллер
        /// </summary>
        public IDeviceController Controller
        {
            // The same instance that was passed to the constructor.
            get { return mController; }
        }

        #region IDeviceController

        public void SetReady(bool isReadyEnabled)
        {
            mController.SetReady(isReadyEnabled);
        }

        /// <summary>
        /// Both overloads pass straight through; the wrapper adds no ready logic of its own.
        /// </summary>
        public void SetReady(bool isReadyEnabled, bool isReadyKept)
        {
            mController.SetReady(isReadyEnabled, isReadyKept);
        }

        public bool GetReady()
        {
            return mController.GetReady();
        }

        public bool Ready
        {
            get { return mController.Ready; }
        }

        public bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value)
        {
            return mController.SetValue(urv, lrv, value);
        }

        public bool ChangeValue(LoadPoint fromValue, LoadPoint toValue, bool quickly)
        {
            return mController.ChangeValue(fromValue, toValue, quickly);
        }

        public void Purge()
        {
            mController.Purge();
        }

        public bool GetValue(Guid varId)
        {
            return mController.GetValue(varId);
        }

        /// <summary>
        /// Reading and writing here act on the wrapped controller's options directly.
        /// </summary>
        public SignalControllerOptions ControllerOptions
        {
            get { return mController.ControllerOptions; }
            set { mController.ControllerOptions = value; }
        }

        /// <summary>
        /// Point enumeration state (Enum, SetupPointValue) lives in the wrapped controller, not in
        /// the wrapper.
        /// </summary>
        public void InitializeEnumerator()
        {
            mController.InitializeEnumerator();
        }

        public bool SetupNextPoint()
        {
            return mController.SetupNextPoint();
        }

        public Variable SetupPointValue
        {
            get { return mController.SetupPointValue; }
        }

        public bool GotoNextPoint()
        {
            return mController.GotoNextPoint();
        }

        public void Abort()
        {
            mController.Abort();
        }

        public RangesEnumerator Enum
        {
            get { return mController.Enum; }
        }

        /// <summary>
        /// Handlers subscribe directly to the wrapped controller. The wrapper never raises events
        /// itself, and removing a handler through it removes it from the controller.
        /// </summary>
        public event EventHandler<PointSelectedEventArgs> PointSelected
        {
            add { mController.PointSelected += value; }
            remove { mController.PointSelected -= value; }
        }

        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            return mController.SetRange(varId, urv, lrv);
        }

        #endregion

        #region IDeviceVariabled

        public Guid[] SupportedSignals
        {
            get { return mController.SupportedSignals; }
        }

        public Variable GetVariable(Guid varId)
        {
            return mController.GetVariable(varId);
        }

        #endregion

        #region IDeviceCommon

        /// <summary>
        /// Connection state belongs to the controller, so connecting through the wrapper connects
        /// the shared instance.
        /// </summary>
        public ExchangeResult Connect()
        {
            return mController.Connect();
        }

        public ExchangeResult Disconnect()
        {
            return mController.Disconnect();
        }

        public bool IsConnected
        {
            get { return mController.IsConnected; }
        }

        public string SerialNumber
        {
            get { return mController.SerialNumber; }
            set { mController.SerialNumber = value; }
        }

        public Control GetDataOperationControl()
        {
            return mController.GetDataOperationControl();
        }

        public void ReturnDataOperationControl()
        {
            mController.ReturnDataOperationControl();
        }

        public event EventHandler<ConnectionLostEventArgs> ConnectionLost
        {
            add { mController.ConnectionLost += value; }
            remove { mController.ConnectionLost -= value; }
        }

        public bool InitializeInformation()
        {
            return mController.InitializeInformation();
        }

        public DeviceAbilities Abilities
        {
            get { return mController.Abilities; }
        }

        public event EventHandler SerialNumberChanged
        {
            add { mController.SerialNumberChanged += value; }
            remove { mController.SerialNumberChanged -= value; }
        }

        #endregion

        #region ILibraryControl

        public string InstanceName
        {
            get { return mController.InstanceName; }
            set { mController.InstanceName = value; }
        }

        public event EventHandler<StringChangedEventArgs> InstanceNameChanged
        {
            add { mController.InstanceNameChanged += value; }
            remove { mController.InstanceNameChanged -= value; }
        }

        public Control LibControl
        {
            get { return mController.LibControl; }
        }

        public IHostWindow HostWindow
        {
            get { return mController.HostWindow; }
        }

        public void MainControlReturn()
        {
            mController.MainControlReturn();
        }

        public IPluginInfo PluginInfo
        {
            get { return mController.PluginInfo; }
        }

        /// <summary>
        /// Контроллер принадлежит коллекции экземпляров поверки и освобождается ею, не обёрткой.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
