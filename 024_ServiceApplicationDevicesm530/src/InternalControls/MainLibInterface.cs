using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m518module.Classes;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m530.InternalControls
{
    /// <summary>
    /// Экран задатчика: подключение (порт, скорость), диагностика и поддиапазоны модулей,
    /// задание давления, GEN и вентиль, текущее давление и готовность.
    /// </summary>
    [ToolboxItem(false)]
    public class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        private IHostWindow mHostWindow;
        private Selroren530 mLibObject;
        private BackgroundWorker mWorker;

        public MainLibInterface(IHostWindow hostWindow, Selroren530 libObject)
        {
            InitializeComponent();
            Text = "Задатчик давления";
            mHostWindow = hostWindow;
            mLibObject = libObject;

            foreach (string portName in SerialPorts.GetSerialPortNames()) {
                cbPort.Items.Add(portName);
            }
            cbPort.Text = mLibObject.PortName;
            // Setting Value outside Minimum..Maximum throws, so the saved speed is clamped first.
            // For example, 300 becomes the minimum.
            numSpeed.Value = Math.Max(numSpeed.Minimum, Math.Min(numSpeed.Maximum, mLibObject.PortSpeed));

            mWorker = new BackgroundWorker();
            mWorker.DoWork += delegate(object sender, DoWorkEventArgs e) {
                // Runs off the UI thread and touches no controls. InitializeInformation is called
                // only if Connect succeeds.
                e.Result = (bool)mLibObject.Connect() && mLibObject.InitializeInformation();
            };
            mWorker.RunWorkerCompleted += mWorker_RunWorkerCompleted;
            UpdateState();
        }

        void bConnect_Click(object sender, EventArgs e)
        {
            if (mLibObject.IsConnected) {
                // Polling stops before the disconnect.
                timerMonitor.Stop();
                mLibObject.Disconnect();
                lInfo.Text = string.Empty;
                UpdateState();
                return;
            }
            // The settings are stored before the worker starts. The connection group is disabled
            // so a second click cannot start the busy worker again.
            mLibObject.PortName = cbPort.Text;
            mLibObject.PortSpeed = Convert.ToInt32(numSpeed.Value);
            gbConnection.Enabled = false;
            lInfo.Text = "Подключение...";
            mWorker.RunWorkerAsync();
        }

        void mWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-enabled whether the connection succeeded or failed.
            gbConnection.Enabled = true;
            // Error is checked first because reading Result throws when DoWork failed.
            if (e.Error == null && Convert.ToBoolean(e.Result)) {
                StringBuilder info = new StringBuilder();
                info.AppendFormat("EEPROM: {0}, АЛУ: {1}, M0: {2}, M1: {3}, M2: {4}\n",
                    Mark(mLibObject.TestEeprom), Mark(mLibObject.TestAlu), Mark(mLibObject.TestM0), Mark(mLibObject.TestM1), Mark(mLibObject.TestM2));
                info.Append("Модуль 1:");
                foreach (Subrange518 subrange in mLibObject.RangesM1) {
                    info.AppendFormat(" {0}...{1}", subrange.PressureLow, subrange.PressureHigh);
                }
                info.Append("\nМодуль 2:");
                foreach (Subrange518 subrange in mLibObject.RangesM2) {
                    info.AppendFormat(" {0}...{1}", subrange.PressureLow, subrange.PressureHigh);
                }
                lInfo.Text = info.ToString();
                // Polling starts only after a successful connection.
                timerMonitor.Start();
            } else {
                lInfo.Text = "Нет связи с задатчиком";
            }
            UpdateState();
        }

        static string Mark(bool ok)
        {
            return ok ? "норма" : "нет";
        }

        void UpdateState()
        {
            bool connected = mLibObject.IsConnected;
            bConnect.Text = connected ? "Отключить" : "Подключить";
            gbControl.Enabled = connected;
        }

        void OnClick(object sender, EventArgs e)
        {
            if (sender == bSet) {
                LoadPoint value = new LoadPoint(Convert.ToDouble(numTarget.Value), HartUnits.kilopascals);
                // Поддиапазон выбирается наименьший из охватывающих 0...заданное.
                LoadPoint zero = new LoadPoint(Math.Min(0, value.Value), HartUnits.kilopascals);
                LoadPoint urv = new LoadPoint(Math.Max(0, value.Value), HartUnits.kilopascals);
                if (!mLibObject.SetValue(urv, zero, value)) {
                    MessageBox.Show(mHostWindow.Win, "Давление не задано", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            if (sender == bAbort) {
                mLibObject.Abort();
            }
            // The check box is handled on Click, after its Checked state has already toggled, so
            // the new state is sent.
            if (sender == cbVent) {
                mLibObject.Vent(cbVent.Checked);
            }
        }

        void timerMonitor_Tick(object sender, EventArgs e)
        {
            // The tick does nothing while disconnected.
            if (!mLibObject.IsConnected) {
                return;
            }
            // GetPressure refreshes the stored value before it is read below.
            mLibObject.GetPressure();
            bool ready = mLibObject.GetReady();
            lPressure.Text = string.Format("{0:F3} кПа", mLibObject.Vars.Pstandard.SubValues["Value"].Value);
            lReady.Text = string.Format("{0}  {1}", ready ? "Готов" : "Не готов", mLibObject.RangeString);
            lReady.BackColor = ready ? Color.LightGreen : Color.Transparent;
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

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Stopped before disposal so that no tick polls the device afterwards.
            timerMonitor.Stop();
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel flpMain;
        private System.Windows.Forms.GroupBox gbConnection;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.NumericUpDown numSpeed;
        private System.Windows.Forms.Button bConnect;
        private System.Windows.Forms.Label lInfo;
        private System.Windows.Forms.GroupBox gbControl;
        private System.Windows.Forms.NumericUpDown numTarget;
        private System.Windows.Forms.Button bSet;
        private System.Windows.Forms.Button bAbort;
        private System.Windows.Forms.CheckBox cbVent;
        private System.Windows.Forms.Label lPressure;
        private System.Windows.Forms.Label lReady;
        private System.Windows.Forms.Timer timerMonitor;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flpMain = new System.Windows.Forms.FlowLayoutPanel();
            this.gbConnection = new System.Windows.Forms.GroupBox();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.numSpeed = new System.Windows.Forms.NumericUpDown();
            this.bConnect = new System.Windows.Forms.Button();
            this.lInfo = new System.Windows.Forms.Label();
            this.gbControl = new System.Windows.Forms.GroupBox();
            this.numTarget = new System.Windows.Forms.NumericUpDown();
            this.bSet = new System.Windows.Forms.Button();
            this.bAbort = new System.Windows.Forms.Button();
            this.cbVent = new System.Windows.Forms.CheckBox();
            this.lPressure = new System.Windows.Forms.Label();
            this.lReady = new System.Windows.Forms.Label();
            this.timerMonitor = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTarget)).BeginInit();
            this.SuspendLayout();
            //
            // flpMain
            //
            this.flpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMain.Name = "flpMain";
            this.flpMain.Controls.Add(this.gbConnection);
            this.flpMain.Controls.Add(this.lInfo);
            this.flpMain.SetFlowBreak(this.lInfo, true);
            this.flpMain.Controls.Add(this.gbControl);
            //
            // gbConnection
            //
            this.gbConnection.Controls.Add(this.cbPort);
            this.gbConnection.Controls.Add(this.numSpeed);
            this.gbConnection.Controls.Add(this.bConnect);
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.Size = new System.Drawing.Size(270, 110);
            this.gbConnection.Text = "Порт, скорость";
            this.cbPort.Location = new System.Drawing.Point(10, 20);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(250, 21);
            this.numSpeed.Location = new System.Drawing.Point(10, 48);
            this.numSpeed.Maximum = new decimal(new int[] { 921600, 0, 0, 0 });
            this.numSpeed.Minimum = new decimal(new int[] { 1200, 0, 0, 0 });
            this.numSpeed.Name = "numSpeed";
            this.numSpeed.Size = new System.Drawing.Size(100, 20);
            this.numSpeed.Value = new decimal(new int[] { 9600, 0, 0, 0 });
            this.bConnect.Location = new System.Drawing.Point(120, 76);
            this.bConnect.Name = "bConnect";
            this.bConnect.Size = new System.Drawing.Size(140, 25);
            this.bConnect.Click += new System.EventHandler(this.bConnect_Click);
            //
            // lInfo
            //
            this.lInfo.AutoSize = true;
            this.lInfo.Name = "lInfo";
            this.lInfo.Padding = new System.Windows.Forms.Padding(6);
            //
            // gbControl
            //
            this.gbControl.Controls.Add(this.numTarget);
            this.gbControl.Controls.Add(this.bSet);
            this.gbControl.Controls.Add(this.bAbort);
            this.gbControl.Controls.Add(this.cbVent);
            this.gbControl.Controls.Add(this.lPressure);
            this.gbControl.Controls.Add(this.lReady);
            this.gbControl.Name = "gbControl";
            this.gbControl.Size = new System.Drawing.Size(560, 130);
            this.gbControl.Text = "Задание давления, кПа";
            this.numTarget.DecimalPlaces = 3;
            this.numTarget.Location = new System.Drawing.Point(10, 22);
            this.numTarget.Maximum = new decimal(new int[] { 2500, 0, 0, 0 });
            this.numTarget.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.numTarget.Name = "numTarget";
            this.numTarget.Size = new System.Drawing.Size(100, 20);
            this.bSet.Location = new System.Drawing.Point(120, 20);
            this.bSet.Name = "bSet";
            this.bSet.Size = new System.Drawing.Size(100, 25);
            this.bSet.Text = "Задать (GEN)";
            this.bSet.Click += new System.EventHandler(this.OnClick);
            this.bAbort.Location = new System.Drawing.Point(230, 20);
            this.bAbort.Name = "bAbort";
            this.bAbort.Size = new System.Drawing.Size(100, 25);
            this.bAbort.Text = "Сброс";
            this.bAbort.Click += new System.EventHandler(this.OnClick);
            this.cbVent.Location = new System.Drawing.Point(340, 22);
            this.cbVent.Name = "cbVent";
            this.cbVent.Size = new System.Drawing.Size(150, 20);
            this.cbVent.Text = "Вентиль открыт";
            this.cbVent.Click += new System.EventHandler(this.OnClick);
            this.lPressure.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.lPressure.Location = new System.Drawing.Point(10, 55);
            this.lPressure.Name = "lPressure";
            this.lPressure.Size = new System.Drawing.Size(540, 30);
            this.lReady.Location = new System.Drawing.Point(10, 95);
            this.lReady.Name = "lReady";
            this.lReady.Size = new System.Drawing.Size(540, 20);
            //
            // timerMonitor
            //
            this.timerMonitor.Interval = 500;
            this.timerMonitor.Tick += new System.EventHandler(this.timerMonitor_Tick);
            //
            // MainLibInterface
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flpMain);
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(845, 481);
            ((System.ComponentModel.ISupportInitialize)(this.numSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTarget)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
