using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using m510_lib = ServiceApplication.Devices.m510.MetrologyPart;

namespace ServiceApplication.Devices.m510
{
    /// <summary>
    /// Экран калибратора: выбор порта и подключение с кодом доступа, сведения о приборе и
    /// измерение тока, напряжения или сопротивления в выбранном поддиапазоне.
    /// </summary>
    [ToolboxItem(false)]
    public class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        IHostWindow mHostWindow;
        Selroren510PKMLib mLibObject;
        BackgroundWorker mWorker;
        /// <summary>
        /// This holds the current operation. It is read by both worker handlers and changed only
        /// while the worker is idle.
        /// </summary>
        string mWork;

        ComboBox cbPortName;
        Button bConnectDevice;
        Button bManageCodes;
        Label lDeviceInfo;
        ComboBox cbVariable;
        ComboBox cbSubrange;
        Button bMeasure;
        Label lValue;

        // Переменные в порядке cbVariable, поддиапазоны каждой из 018 и их единицы.
        static readonly Guid[] sVariables = { Variable.CurrentId, Variable.VoltageId, Variable.ResistanceId };
        static readonly Type[] sSubranges = { typeof(m510_lib.CurrentSubrangeTypes), typeof(m510_lib.VoltageSubrangeTypes), typeof(m510_lib.ResistanceSubrangeTypes) };
        /// <summary>
        /// All three arrays are indexed by cbVariable.SelectedIndex, so their order must match the
        /// items added to cbVariable.
        /// </summary>
        static readonly HartUnits[] sUnits = { HartUnits.milliamperes, HartUnits.volts, HartUnits.ohms };

        public MainLibInterface(IHostWindow hostWindow, Selroren510PKMLib libObject)
        {
            mHostWindow = hostWindow;
            mLibObject = libObject;
            Text = string.Format("Удалённое управление прибором {0}", mLibObject.PluginInfo.Name);

            FlowLayoutPanel flp = new FlowLayoutPanel();
            flp.Dock = DockStyle.Fill;
            flp.FlowDirection = FlowDirection.TopDown;
            flp.WrapContents = false;
            Controls.Add(flp);

            GroupBox gbConnect = new GroupBox();
            gbConnect.Text = "Подключение";
            gbConnect.Size = new Size(420, 100);
            cbPortName = new ComboBox();
            cbPortName.Location = new Point(10, 20);
            cbPortName.Width = 150;
            cbPortName.Items.AddRange(SerialPorts.GetSerialPortNames());
            // Библиотека калибратора знает порт по номеру "COMn"; имя можно ввести вручную.
            cbPortName.Text = mLibObject.PortName;
            bConnectDevice = new Button();
            bConnectDevice.Text = "Подключить";
            bConnectDevice.Location = new Point(170, 18);
            bConnectDevice.Width = 110;
            bConnectDevice.Click += new EventHandler(OnClick);
            bManageCodes = new Button();
            bManageCodes.Text = "Коды доступа";
            bManageCodes.Location = new Point(290, 18);
            bManageCodes.Width = 120;
            bManageCodes.Enabled = Plugins.Instance.GetByCustomInfo("serial keys").Length > 0;
            bManageCodes.Click += new EventHandler(OnClick);
            lDeviceInfo = new Label();
            lDeviceInfo.Location = new Point(10, 50);
            lDeviceInfo.AutoSize = true;
            gbConnect.Controls.AddRange(new Control[] { cbPortName, bConnectDevice, bManageCodes, lDeviceInfo });

            GroupBox gbMeasure = new GroupBox();
            gbMeasure.Text = "Измерение";
            gbMeasure.Size = new Size(420, 90);
            // Measurement stays disabled until a connect succeeds.
            gbMeasure.Enabled = false;
            cbVariable = new ComboBox();
            cbVariable.DropDownStyle = ComboBoxStyle.DropDownList;
            cbVariable.Location = new Point(10, 20);
            cbVariable.Width = 150;
            cbVariable.Items.AddRange(new object[] { "Ток, мА", "Напряжение, В", "Сопротивление, Ом" });
            cbVariable.SelectedIndexChanged += new EventHandler(cbVariable_SelectedIndexChanged);
            cbSubrange = new ComboBox();
            cbSubrange.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSubrange.Location = new Point(170, 20);
            cbSubrange.Width = 110;
            bMeasure = new Button();
            bMeasure.Text = "Измерить";
            bMeasure.Location = new Point(290, 18);
            bMeasure.Width = 120;
            bMeasure.Click += new EventHandler(OnClick);
            lValue = new Label();
            lValue.Location = new Point(10, 55);
            lValue.AutoSize = true;
            lValue.Font = new Font(Font.FontFamily, 14F);
            gbMeasure.Controls.AddRange(new Control[] { cbVariable, cbSubrange, bMeasure, lValue });

            flp.Controls.Add(gbConnect);
            flp.Controls.Add(gbMeasure);
            // Setting the index raises SelectedIndexChanged, which fills the subranges before the
            // screen is first shown.
            cbVariable.SelectedIndex = 0;

            mWorker = new BackgroundWorker();
            mWorker.DoWork += new DoWorkEventHandler(mWorkerFunction);
            mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mWorkCompleted);
        }

        void cbVariable_SelectedIndexChanged(object sender, EventArgs e)
        {
            cbSubrange.Items.Clear();
            // The subrange enum is chosen by variable index. Items are display strings that are
            // later parsed as numbers.
            foreach (object subrange in Enum.GetValues(sSubranges[cbVariable.SelectedIndex]))
                cbSubrange.Items.Add(m510_lib.MetrologyPartEnumConverter.ConvertToString(subrange));
            // Each subrange enum needs at least one value, or setting index 0 throws.
            cbSubrange.SelectedIndex = 0;
        }

        void OnClick(object sender, EventArgs e)
        {
            // Clicks during an exchange are ignored, so mWork cannot change while the worker runs.
            if (mWorker.IsBusy)
                return;
            if (sender == bConnectDevice)
            {
                mLibObject.PortName = cbPortName.Text;
                bConnectDevice.Enabled = false;
                cbPortName.Enabled = false;
                mWork = "connect";
                mWorker.RunWorkerAsync(mWork);
            }
            else if (sender == bMeasure)
            {
                // Поддиапазон выбирается библиотекой по верхнему пределу (SetRange), как при поверке.
                double urv = Convert.ToDouble(cbSubrange.Text);
                HartUnits units = sUnits[cbVariable.SelectedIndex];
                // The range is always 0 up to the subrange value: text "20" for current gives
                // 0...20 mA. The text must parse as a number in the current culture. This call
                // runs on the UI thread before the worker starts.
                mLibObject.SetRange(sVariables[cbVariable.SelectedIndex], new LoadPoint(urv, units), new LoadPoint(0.0, units));
                bMeasure.Enabled = false;
                mWork = "measure";
                mWorker.RunWorkerAsync(cbVariable.SelectedIndex);
            }
            else if (sender == bManageCodes)
            {
                IPluginInfo[] items = Plugins.Instance.GetByCustomInfo("serial keys");
                if (items != null && items.Length > 0)
                    mHostWindow.ShowLibrary(items[0]);
            }
        }

        void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            if (mWork == "connect")
            {
                e.Result = (bool)mLibObject.Connect();
            }
            else
            {
                int index = Convert.ToInt32(e.Argument);
                // The argument is the variable index passed from OnClick.
                e.Result = mLibObject.GetValue(sVariables[index]);
            }
        }

        void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception in the worker counts as failure, and then e.Result is never read.
            bool ok = e.Error == null && Convert.ToBoolean(e.Result);
            if (mWork == "connect")
            {
                // Подключение: при отказе порт и кнопка снова доступны.
                bConnectDevice.Enabled = !ok;
                cbPortName.Enabled = !ok;
                // bMeasure.Parent is the measurement group.
                bMeasure.Parent.Enabled = ok;
                lDeviceInfo.Text = ok ? mLibObject.InfoText : "Не подключён";
            }
            else
            {
                bMeasure.Enabled = true;
                int index = cbVariable.SelectedIndex;
                Variable variable = mLibObject.GetVariable(sVariables[index]);
                lValue.Text = ok
                    ? string.Format("{0} {1}", Math.Round(variable.SubValues[Selroren510PKMLib.VARIABLE_VALUE_KEY].Value,
                        Math.Max(0, mLibObject.GetMaxDigitsAfterPoint(sVariables[index]))),
                        GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(sUnits[index]))
                    : "Ошибка измерения";
                // A connection lost during measurement puts the screen back into the connect
                // state.
                if (!mLibObject.IsConnected)
                {
                    bMeasure.Parent.Enabled = false;
                    bConnectDevice.Enabled = true;
                    cbPortName.Enabled = true;
                    lDeviceInfo.Text = "Не подключён";
                }
            }
        }

        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
        }

        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Порт закрывается только после окончания обмена, начатого рабочим потоком.
            DateTime dtRequest = DateTime.Now.AddSeconds(5);
            // The wait lasts at most 5 s in 50 ms steps, then the port is closed anyway.
            while (mWorker.IsBusy && DateTime.Now < dtRequest)
                Thread.Sleep(50);
            mLibObject.Disconnect();
            base.Dispose(disposing);
        }
    }
}
