using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.HartModem.InternalControls.Menu;
using ServiceApplication.Hart;

namespace ServiceApplication.Devices.HartModem
{
    /// <summary>
    /// HART-модем на последовательном порту: страница управления датчиками и HART-коммуникатор
    /// для других библиотек (тег "use hart").
    /// </summary>
    public class HartModem : LibraryControlBase, IHartCommunicator
    {
        private DriverRS mDriver;

        public HartModem(IHostWindow hostWindow)
            : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
            mDriver = new DriverRS();
            // Порт, выбранный в прошлый раз, нужен и без страницы модема (окно настройки HART).
            PortName = SavedContainer<Options>.Instance.PortName;
        }

        /// <summary>
        /// Последовательный порт модема.
        /// </summary>
        public string PortName { get; set; }

        public override void Dispose()
        {
            base.Dispose();

            Disconnect();

            // Порт, выбранный на странице модема, сохраняется до следующего запуска.
            SavedContainer<Options>.Save();
        }

        protected override Control MainControlCreate()
        {
            return new DevicesListMenu(this);
        }

        #region Реализация интерфейса IHartCommunicator
        /// <summary>
        /// An open port is kept as it is: opening it again would take it from under the exchanges
        /// already using it.
        /// </summary>
        public ExchangeResult Connect()
        {
            if (mDriver.IsOpen)
                return ExchangeResult.With(ExchangeResult.Codes.Success);
            return mDriver.Open(PortName);
        }

        public ExchangeResult Disconnect()
        {
            return mDriver.Close();
        }

        public bool IsConnected
        {
            get { return mDriver.IsOpen; }
        }

        public HartAnswerBase HartExchange(HartRequestBase request)
        {
            return mDriver.Exchange(request);
        }

        public Control GetHartDiscoveryControl()
        {
            return new ControlHartDiscovery(this);
        }

        // True only when the port is open and the device answers command 0 at this long address.
        public bool HartConnect(ulong longID)
        {
            if (IsConnected)
            {
                var answer = mDriver.Exchange(new HartRequestGetUniqueId(longID)) as HartAnswerGetUniqueId;
                if (answer)
                    return true;
            }
            return false;
        }
        #endregion
    }
}
