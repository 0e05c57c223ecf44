using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m514mmp.InternalControls.Measuring;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m514mmp.InternalControls
{
    /// <summary>
    /// Экран прибора: подключение на выбранном порту и восьмиканальный монитор. Каждый канал -
    /// своя панель ControlMeasChannel (вид сигнала, его настройки, график и журнал); пока прибор
    /// подключён, фоновый поток по кругу опрашивает каналы (Process) и сводит показания в таблицу.
    /// </summary>
    [ToolboxItem(false)]
    public class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        private IHostWindow mHostWindow;
        private LibM514MMP mLibObject;
        private BackgroundWorker mWorker;
        private ControlMeasChannel[] mChannels;
        private Label[] mSummary;

        private GroupBox gbConnect;
        private ComboBox cbPortName;
        private Button bConnect;
        private Label lState;
        private TableLayoutPanel tlpSummary;
        private TabControl tcChannels;

        public MainLibInterface(IHostWindow hostWindow, LibM514MMP libObject)
        {
            mHostWindow = hostWindow;
            mLibObject = libObject;
            InitializeComponent();
            Text = string.Format("Удалённое управление прибором {0}", mLibObject.PluginInfo.Name);

            // The saved port is added if it is not currently listed, so the selection below can
            // still show it.
            cbPortName.Items.AddRange(SerialPorts.GetSerialPortNames());
            if (!string.IsNullOrEmpty(mLibObject.PortName) && !cbPortName.Items.Contains(mLibObject.PortName))
                cbPortName.Items.Add(mLibObject.PortName);
            cbPortName.SelectedItem = mLibObject.PortName;

            mWorker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            mWorker.DoWork += mWorkerFunction;
            mWorker.ProgressChanged += mWorker_ProgressChanged;
            mWorker.RunWorkerCompleted += mWorkCompleted;
        }

        private void InitializeComponent()
        {
            gbConnect = new GroupBox { Text = "Подключение", Dock = DockStyle.Top, Height = 56 };
            cbPortName = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(6, 20), Size = new Size(250, 21) };
            cbPortName.SelectedIndexChanged += (s, e) => { if (cbPortName.SelectedItem != null) mLibObject.PortName = cbPortName.SelectedItem.ToString(); };
            bConnect = new Button { Text = "Подключить", Location = new Point(262, 19), Size = new Size(98, 23) };
            bConnect.Click += bConnect_Click;
            lState = new Label { Text = "Не подключён", Location = new Point(370, 23), AutoSize = true };
            gbConnect.Controls.AddRange(new Control[] { cbPortName, bConnect, lState });

            tlpSummary = new TableLayoutPanel { Dock = DockStyle.Top, Height = 44, ColumnCount = 4, RowCount = 2 };
            mSummary = new Label[8];
            for (int i = 0; i < 8; i++)
            {
                tlpSummary.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
                mSummary[i] = new Label { Text = string.Format("{0}: ---", i + 1), Dock = DockStyle.Fill, AutoEllipsis = true };
                tlpSummary.Controls.Add(mSummary[i], i % 4, i / 4);
            }

            tcChannels = new TabControl { Dock = DockStyle.Fill };
            mChannels = new ControlMeasChannel[8];
            for (int i = 0; i < 8; i++)
            {
                var page = new TabPage(string.Format("Канал {0}", i + 1));
                mChannels[i] = new ControlMeasChannel(mLibObject, i) { Dock = DockStyle.Fill };
                page.Controls.Add(mChannels[i]);
                tcChannels.TabPages.Add(page);
            }

            Controls.Add(tcChannels);
            Controls.Add(tlpSummary);
            Controls.Add(gbConnect);
            Name = "MainLibInterface";
            Size = new Size(900, 620);
        }

        private void bConnect_Click(object sender, EventArgs e)
        {
            // While the worker runs, this button disconnects. It stays disabled until
            // mWorkCompleted, so a second run cannot start before the first one has disconnected.
            if (mWorker.IsBusy)
            {
                mWorker.CancelAsync();
                bConnect.Enabled = false;
            }
            else
            {
                cbPortName.Enabled = false;
                bConnect.Text = "Отключить";
                lState.Text = "Подключение...";
                mWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Подключается и, пока не отменён, по кругу опрашивает все восемь каналов; затем
        /// отключается.
        /// </summary>
        private void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            if (!mLibObject.Connect())
            {
                e.Result = false;
                return;
            }
            // Progress -1 means connected; values 0...7 are channel indexes into mSummary.
            mWorker.ReportProgress(-1);
            while (!mWorker.CancellationPending)
            {
                // Cancellation is checked before each channel, so a stop does not wait for the
                // whole round.
                for (int i = 0; i < mChannels.Length && !mWorker.CancellationPending; i++)
                {
                    string info;
                    double value;
                    mChannels[i].Process(out info, out value);
                    mWorker.ReportProgress(i, string.Format("{0}: {1} = {2:G6}", i + 1, info, value));
                }
                // Pause of 200 ms after each full round of eight channels.
                Thread.Sleep(200);
            }
            // Disconnect is reached only after a successful Connect and a cancelled loop.
            mLibObject.Disconnect();
            e.Result = true;
        }

        private void mWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage < 0)
                lState.Text = "Подключён, опрос каналов";
            else
                mSummary[e.ProgressPercentage].Text = (string)e.UserState;
        }

        private void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Dispose cancels the worker, and completion can arrive after the control is gone, so
            // its controls are not touched then.
            if (IsDisposed)
                return;
            bConnect.Enabled = true;
            bConnect.Text = "Подключить";
            cbPortName.Enabled = true;
            // Result is false only when Connect failed.
            lState.Text = (e.Result is bool && !(bool)e.Result) ? "Прибор не отвечает" : "Не подключён";
        }

        public void InitializeData()
        {
        }

        public void PrepareControlBackFromStack()
        {
        }

        public void RevokeControlFromInterface()
        {
            // Leaving the screen only requests a stop; the worker disconnects by itself.
            mWorker.CancelAsync();
        }

        protected override void Dispose(bool disposing)
        {
            mWorker.CancelAsync();
            base.Dispose(disposing);
        }
    }
}
