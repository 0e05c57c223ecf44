using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.Agilent34401A
{
    /// <summary>
    /// Экран прибора: выбор порта и подключение, идентификация (*IDN?), измерение постоянного
    /// напряжения и тока в выбранных диапазоне и разрешении, разово или непрерывно.
    /// Обмен с прибором идёт в фоновом потоке.
    /// </summary>
    [ToolboxItem(false)]
    public class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        private IHostWindow mHostWindow;
        private Agilent34401A mLibObject;
        private BackgroundWorker mWorker;

        private FlowLayoutPanel flpMain;
        private GroupBox gbConnect;
        private ComboBox cbPortName;
        private Button bConnect;
        private GroupBox gbInfo;
        private PictureBox pbDevice;
        private Label lInfo;
        private GroupBox gbMeasure;
        private ComboBox cbRange;
        private ComboBox cbResolution;
        private Button bVoltage;
        private Button bCurrent;
        private CheckBox cbContinuous;
        private Label lValue;
        private Timer timerMeasure;

        private Guid mMeasureId = Variable.VoltageId;

        public MainLibInterface(IHostWindow hostWindow, Agilent34401A libObject)
        {
            mHostWindow = hostWindow;
            mLibObject = libObject;
            InitializeComponent();
            Text = string.Format("Удалённое управление прибором {0}", mLibObject.PluginInfo.Name);

            cbPortName.Items.AddRange(SerialPorts.GetSerialPortNames());
            if (!string.IsNullOrEmpty(mLibObject.PortName) && !cbPortName.Items.Contains(mLibObject.PortName))
                cbPortName.Items.Add(mLibObject.PortName);
            cbPortName.SelectedItem = mLibObject.PortName;

            foreach (Range range in Enum.GetValues(typeof(Range))) cbRange.Items.Add(range);
            foreach (Resolution resolution in Enum.GetValues(typeof(Resolution))) cbResolution.Items.Add(resolution);
            cbRange.SelectedItem = mLibObject.Range;
            cbResolution.SelectedItem = mLibObject.Resolution;

            mWorker = new BackgroundWorker();
            mWorker.DoWork += mWorkerFunction;
            mWorker.RunWorkerCompleted += mWorkCompleted;

            ShowState(null);
        }

        private void InitializeComponent()
        {
            flpMain = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };

            gbConnect = new GroupBox { Text = "Подключение", Size = new Size(368, 80) };
            gbConnect.Controls.Add(new Label { Text = "Выберите коммуникационный порт:", Location = new Point(6, 16), AutoSize = true });
            cbPortName = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(6, 34), Size = new Size(250, 21) };
            cbPortName.SelectedIndexChanged += (s, e) => { if (cbPortName.SelectedItem != null) mLibObject.PortName = cbPortName.SelectedItem.ToString(); };
            bConnect = new Button { Text = "Подключить", Location = new Point(262, 33), Size = new Size(98, 23) };
            bConnect.Click += bConnect_Click;
            gbConnect.Controls.Add(cbPortName);
            gbConnect.Controls.Add(bConnect);

            gbInfo = new GroupBox { Text = "Мультиметр", Size = new Size(368, 80) };
            pbDevice = new PictureBox { Image = Properties.Resources.agilent, Location = new Point(6, 18), Size = new Size(48, 48), SizeMode = PictureBoxSizeMode.Zoom };
            lInfo = new Label { Location = new Point(60, 18), Size = new Size(300, 56) };
            gbInfo.Controls.Add(pbDevice);
            gbInfo.Controls.Add(lInfo);

            gbMeasure = new GroupBox { Text = "Измерение", Size = new Size(368, 140) };
            gbMeasure.Controls.Add(new Label { Text = "Диапазон:", Location = new Point(6, 22), AutoSize = true });
            cbRange = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 19), Size = new Size(80, 21) };
            cbRange.SelectedIndexChanged += (s, e) => mLibObject.Range = (Range)cbRange.SelectedItem;
            gbMeasure.Controls.Add(new Label { Text = "Разрешение:", Location = new Point(180, 22), AutoSize = true });
            cbResolution = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(270, 19), Size = new Size(80, 21) };
            cbResolution.SelectedIndexChanged += (s, e) => mLibObject.Resolution = (Resolution)cbResolution.SelectedItem;
            bVoltage = new Button { Text = "Напряжение", Location = new Point(6, 50), Size = new Size(110, 23) };
            bVoltage.Click += bMeasure_Click;
            bCurrent = new Button { Text = "Ток", Location = new Point(122, 50), Size = new Size(110, 23) };
            bCurrent.Click += bMeasure_Click;
            cbContinuous = new CheckBox { Text = "Непрерывно", Location = new Point(240, 52), AutoSize = true };
            cbContinuous.CheckedChanged += (s, e) => timerMeasure.Enabled = cbContinuous.Checked;
            lValue = new Label { Text = "---", Location = new Point(6, 84), Size = new Size(350, 40), Font = new Font(Font.FontFamily, 18F) };
            gbMeasure.Controls.AddRange(new Control[] { cbRange, cbResolution, bVoltage, bCurrent, cbContinuous, lValue });

            timerMeasure = new Timer { Interval = 1000 };
            timerMeasure.Tick += (s, e) => StartWork("measure");

            flpMain.Controls.AddRange(new Control[] { gbConnect, gbInfo, gbMeasure });
            Controls.Add(flpMain);
            Name = "MainLibInterface";
            Size = new Size(845, 481);
        }

        private void ShowState(string info)
        {
            bool connected = mLibObject.IsConnected;
            bConnect.Text = connected ? "Отключить" : "Подключить";
            cbPortName.Enabled = !connected;
            gbMeasure.Enabled = connected;
            if (info != null)
                lInfo.Text = info;
            if (!connected)
            {
                cbContinuous.Checked = false;
                lInfo.Text = string.Format("{0}\r\nНе подключён", mLibObject.PluginInfo.Name);
            }
        }

        private void StartWork(string thing)
        {
            // Пока предыдущий обмен не закончен, новый не начинается (непрерывное измерение
            // просто пропускает тик).
            if (!mWorker.IsBusy)
            {
                bConnect.Enabled = false;
                mWorker.RunWorkerAsync(thing);
            }
        }

        private void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            switch ((string)e.Argument)
            {
                case "connect":
                    string idn = null;
                    if (mLibObject.Connect())
                        mLibObject.Driver.IDN_Get(out idn);
                    e.Result = idn;
                    break;
                case "disconnect":
                    mLibObject.Disconnect();
                    break;
                case "measure":
                    e.Result = mLibObject.GetValue(mMeasureId);
                    break;
            }
        }

        private void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (IsDisposed)
                return;
            bConnect.Enabled = true;
            if (e.Error != null)
            {
                lValue.Text = e.Error.Message;
                return;
            }
            if (e.Result is string)
            {
                ShowState(string.Format("{0}\r\n{1}", mLibObject.PluginInfo.Name, e.Result));
            }
            else if (e.Result is bool)
            {
                Variable var = mLibObject.GetVariable(mMeasureId);
                lValue.Text = (bool)e.Result
                    ? string.Format("{0}: {1:G7} {2}", var.NameLocal, var.SubValues["Value"].Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(var.UsedUnits))
                    : "Ошибка измерения";
            }
            else
            {
                ShowState(null);
            }
        }

        private void bConnect_Click(object sender, EventArgs e)
        {
            StartWork(mLibObject.IsConnected ? "disconnect" : "connect");
        }

        private void bMeasure_Click(object sender, EventArgs e)
        {
            mMeasureId = sender == bCurrent ? Variable.CurrentId : Variable.VoltageId;
            StartWork("measure");
        }

        public void InitializeData()
        {
        }

        public void PrepareControlBackFromStack()
        {
            ShowState(null);
        }

        public void RevokeControlFromInterface()
        {
            timerMeasure.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            timerMeasure.Stop();
            if (disposing)
                timerMeasure.Dispose();
            base.Dispose(disposing);
        }
    }
}
