using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.NorviNo.Classes;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.NorviNo.InternalControls
{
    /// <summary>
    /// Экран задатчика: подключение на выбранном порту с опросом прибора (идентификатор, номер,
    /// версия, найденные датчики), показ давления и готовности, установка давления, сброс
    /// (вентиль) и прекращение команды. Обмен с прибором идёт в фоновом потоке.
    /// </summary>
    [ToolboxItem(false)]
    public class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        private IHostWindow mHostWindow;
        private Ppc3 mLibObject;
        private BackgroundWorker mWorker;

        private FlowLayoutPanel flpMain;
        private GroupBox gbConnect;
        private ComboBox cbPortName;
        private Button bConnect;
        private GroupBox gbInfo;
        private Label lInfo;
        private GroupBox gbControl;
        private NumericUpDown numPoint;
        private Label lUnits;
        private Button bSet;
        private Button bVent;
        private Button bAbort;
        private Label lPressure;
        private Timer timerPressure;
        private double mPoint;

        public MainLibInterface(IHostWindow hostWindow, Ppc3 libObject)
        {
            mHostWindow = hostWindow;
            mLibObject = libObject;
            InitializeComponent();
            Text = string.Format("Удалённое управление прибором {0}", mLibObject.PluginInfo.Name);

            cbPortName.Items.AddRange(SerialPorts.GetSerialPortNames());
            if (!string.IsNullOrEmpty(mLibObject.PortName) && !cbPortName.Items.Contains(mLibObject.PortName))
                cbPortName.Items.Add(mLibObject.PortName);
            cbPortName.SelectedItem = mLibObject.PortName;

            mWorker = new BackgroundWorker();
            mWorker.DoWork += mWorkerFunction;
            mWorker.RunWorkerCompleted += mWorkCompleted;

            ShowState();
        }

        private void InitializeComponent()
        {
            flpMain = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };

            gbConnect = new GroupBox { Text = "Подключение", Size = new Size(420, 80) };
            gbConnect.Controls.Add(new Label { Text = "Выберите коммуникационный порт:", Location = new Point(6, 16), AutoSize = true });
            cbPortName = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(6, 34), Size = new Size(300, 21) };
            cbPortName.SelectedIndexChanged += (s, e) => { if (cbPortName.SelectedItem != null) mLibObject.PortName = cbPortName.SelectedItem.ToString(); };
            bConnect = new Button { Text = "Подключить", Location = new Point(312, 33), Size = new Size(98, 23) };
            bConnect.Click += (s, e) => StartWork(mLibObject.IsConnected ? "disconnect" : "connect");
            gbConnect.Controls.AddRange(new Control[] { cbPortName, bConnect });

            gbInfo = new GroupBox { Text = "Задатчик давления", Size = new Size(420, 150) };
            lInfo = new Label { Location = new Point(76, 18), Size = new Size(336, 124) };
            gbInfo.Controls.Add(new PictureBox { Image = Properties.Resources.LANNOLOR64, Location = new Point(6, 18), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom });
            gbInfo.Controls.Add(lInfo);

            gbControl = new GroupBox { Text = "Управление", Size = new Size(420, 120) };
            numPoint = new NumericUpDown { Location = new Point(6, 20), Size = new Size(100, 20), DecimalPlaces = 3, Minimum = -100000, Maximum = 100000 };
            lUnits = new Label { Location = new Point(112, 22), Size = new Size(90, 20) };
            bSet = new Button { Text = "Задать", Location = new Point(206, 19), Size = new Size(64, 23) };
            bSet.Click += (s, e) => { mPoint = Convert.ToDouble(numPoint.Value); StartWork("set"); };
            bVent = new Button { Text = "Сброс", Location = new Point(276, 19), Size = new Size(64, 23) };
            bVent.Click += (s, e) => StartWork("vent");
            bAbort = new Button { Text = "Стоп", Location = new Point(346, 19), Size = new Size(64, 23) };
            bAbort.Click += (s, e) => StartWork("abort");
            lPressure = new Label { Text = "---", Location = new Point(6, 56), Size = new Size(400, 50), Font = new Font(Font.FontFamily, 18F) };
            gbControl.Controls.AddRange(new Control[] { numPoint, lUnits, bSet, bVent, bAbort, lPressure });

            timerPressure = new Timer { Interval = 1000 };
            timerPressure.Tick += (s, e) => StartWork("read");

            flpMain.Controls.AddRange(new Control[] { gbConnect, gbInfo, gbControl });
            Controls.Add(flpMain);
            Name = "MainLibInterface";
            Size = new Size(845, 481);
        }

        private void ShowState()
        {
            bool connected = mLibObject.IsConnected;
            bConnect.Text = connected ? "Отключить" : "Подключить";
            cbPortName.Enabled = !connected;
            gbControl.Enabled = connected;
            timerPressure.Enabled = connected;
            lUnits.Text = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mLibObject.Pstandard.UsedUnits);
            if (!connected)
            {
                lInfo.Text = string.Format("{0}\r\nНе подключён", mLibObject.PluginInfo.Name);
                return;
            }
            var info = new StringBuilder();
            info.AppendFormat("Идентификатор: {0}\r\nЗаводской номер: {1}\r\nВерсия: {2}\r\nДиапазон: {3}\r\n", mLibObject.ID, mLibObject.SerialNumber, mLibObject.Version, mLibObject.ARangeString);
            foreach (RPTInfo rpt in mLibObject.RPTsInfo)
                info.AppendLine(rpt.ToString());
            lInfo.Text = info.ToString();
        }

        private void StartWork(string thing)
        {
            // Пока предыдущий обмен не закончен, новый не начинается (опрос давления просто
            // пропускает тик).
            if (!mWorker.IsBusy)
            {
                bConnect.Enabled = false;
                mWorker.RunWorkerAsync(thing);
            }
        }

        private void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            Variable p = mLibObject.Pstandard;
            switch ((string)e.Argument)
            {
                case "connect":
                    if (mLibObject.Connect())
                        mLibObject.InitializeInformation();
                    break;
                case "disconnect":
                    mLibObject.Disconnect();
                    break;
                case "set":
                    // Диапазон точки - от нуля до неё (вверх или вниз).
                    mLibObject.SetValue(new LoadPoint(Math.Max(mPoint, 0), p.UsedUnits), new LoadPoint(Math.Min(mPoint, 0), p.UsedUnits), new LoadPoint(mPoint, p.UsedUnits));
                    break;
                case "vent":
                    mLibObject.Vent(true);
                    break;
                case "abort":
                    mLibObject.Abort();
                    break;
                case "read":
                    e.Result = mLibObject.GetPressure();
                    break;
            }
        }

        private void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (IsDisposed)
                return;
            bConnect.Enabled = true;
            if (e.Result is bool)
            {
                lPressure.Text = string.Format("{0:F4} {1}  {2}", mLibObject.Pstandard.SubValues["Value"].Value,
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mLibObject.Pstandard.UsedUnits),
                    mLibObject.Driver.Ready ? "готов" : "не готов");
                return;
            }
            ShowState();
        }

        public void InitializeData()
        {
        }

        public void PrepareControlBackFromStack()
        {
            ShowState();
        }

        public void RevokeControlFromInterface()
        {
            timerPressure.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            timerPressure.Stop();
            if (disposing)
                timerPressure.Dispose();
            base.Dispose(disposing);
        }
    }
}
