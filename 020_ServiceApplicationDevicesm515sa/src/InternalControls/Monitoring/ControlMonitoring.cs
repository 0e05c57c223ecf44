using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MChart2;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m515sa.Driver;
using ServiceApplication.Types;
using Options = ServiceApplication.Devices.m515sa.Classes.Options.Options;

namespace ServiceApplication.Devices.m515sa.InternalControls.Monitoring
{
    /// <summary>
    /// Мониторинг давления модулем в выбранном поддиапазоне: показание в выбранных единицах,
    /// график и журнал с интервалом регистрации; журнал сохраняется в XML или CSV.
    /// Настройки - SavedContainer&lt;Options&gt;.Monitoring.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlMonitoring : UserControl
    {
        private Selroren515 mLibObject;
        private MonitorWorker mMonitor;
        private ChartSerie mSerieMon;
        private DataTable mLog;
        private double mRangeUrv;
        private int mRangeIndex;
        private double mReadedValue;
        private bool mReaded;
        private DateTime mLastLogTime;

        private ComboBox cbSubranges;
        private ComboBox cbUnits;
        private NumericUpDown numInterval;
        private NumericUpDown numDigits;
        private NumericUpDown numDamping;
        private Button bStartStop;
        private Button bSaveLog;
        private Button bClearLog;
        private Label lValue;
        private MChartControl2 mChartMon;
        private DataGridView dgvLog;
        private Timer timerMonitor;

        public ControlMonitoring(Selroren515 libObject)
        {
            mLibObject = libObject;
            Text = "Мониторинг/Измерение";
            InitializeComponent();

            // The chart time span is read from TimeDisplay, in seconds, once at construction.
            mSerieMon = new ChartSerie(Color.Blue, 1, TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Monitoring.TimeDisplay));
            mChartMon.AddSerie(mSerieMon);
            mChartMon.AxisTypeX = AxisValueType.DateTime;

            foreach (double urv in mLibObject.ModuleSubrangesUrv)
                cbSubranges.Items.Add(urv);
            if (cbSubranges.Items.Count > 0)
                cbSubranges.SelectedIndex = 0;
            foreach (HartUnits unit in UnitsConvertor.GetUnits(Variable.PressureId))
                cbUnits.Items.Add(unit);
            // Readings arrive in kPa; the tick converts them to the selected unit.
            cbUnits.SelectedItem = HartUnits.kilopascals;

            // Saved values must lie within 1...3600, 0...8 and 1...9, or NumericUpDown.Value
            // throws. Each assignment raises OnSetupChanged, which writes the same value back.
            numInterval.Value = SavedContainer<Options>.Instance.Monitoring.TimeInterval;
            numDigits.Value = SavedContainer<Options>.Instance.Monitoring.DecimalDigits;
            numDamping.Value = SavedContainer<Options>.Instance.Monitoring.Damping;
            // Damping is applied to the device variable at once, not only on start.
            mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.Monitoring.Damping;

            // Units are stored as text in each row, so rows logged in different units stay
            // distinct.
            mLog = new DataTable("log");
            mLog.Columns.Add("time", typeof(DateTime));
            mLog.Columns.Add("value", typeof(double));
            mLog.Columns.Add("units", typeof(string));
            dgvLog.DataSource = mLog;

            mMonitor = new MonitorWorker();
            mMonitor.StartedSync += new EventHandler(mMonitor_StartedSync);
            mMonitor.Started += new EventHandler(mMonitor_Started);
            mMonitor.DoWork += new EventHandler(mMonitor_DoWork);
            mMonitor.StoppedSync += new EventHandler(mMonitor_StoppedSync);
            timerMonitor.Start();
        }

        private void InitializeComponent()
        {
            FlowLayoutPanel top = new FlowLayoutPanel();
            top.Dock = DockStyle.Top;
            top.Height = 64;
            cbSubranges = new ComboBox();
            cbSubranges.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSubranges.Width = 90;
            cbUnits = new ComboBox();
            cbUnits.DropDownStyle = ComboBoxStyle.DropDownList;
            cbUnits.Width = 110;
            cbUnits.FormattingEnabled = true;
            cbUnits.Format += (s, e) => { e.Value = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(e.ListItem); };
            numInterval = new NumericUpDown();
            numInterval.Minimum = 1;
            numInterval.Maximum = 3600;
            numInterval.Width = 60;
            numDigits = new NumericUpDown();
            numDigits.Maximum = 8;
            numDigits.Width = 45;
            numDamping = new NumericUpDown();
            numDamping.Minimum = 1;
            numDamping.Maximum = 9;
            numDamping.Width = 45;
            numInterval.ValueChanged += new EventHandler(OnSetupChanged);
            numDigits.ValueChanged += new EventHandler(OnSetupChanged);
            numDamping.ValueChanged += new EventHandler(OnSetupChanged);
            bStartStop = new Button();
            bStartStop.Text = "Запустить";
            bStartStop.Click += new EventHandler(OnClick);
            bSaveLog = new Button();
            bSaveLog.Text = "Сохранить...";
            bSaveLog.Click += new EventHandler(OnClick);
            bClearLog = new Button();
            bClearLog.Text = "Очистить";
            bClearLog.Click += new EventHandler(OnClick);
            top.Controls.AddRange(new Control[] {
                Caption("Поддиапазон, кПа:"), cbSubranges, Caption("Ед. изм.:"), cbUnits, Caption("Интервал, с:"), numInterval,
                Caption("Разрядов:"), numDigits, Caption("Демпфирование:"), numDamping, bStartStop, bSaveLog, bClearLog });

            lValue = new Label();
            lValue.Dock = DockStyle.Top;
            lValue.Height = 36;
            lValue.Font = new Font(Font.FontFamily, 16F);
            mChartMon = new MChartControl2();
            mChartMon.Dock = DockStyle.Fill;
            dgvLog = new DataGridView();
            dgvLog.Dock = DockStyle.Right;
            dgvLog.Width = 320;
            dgvLog.ReadOnly = true;
            dgvLog.AllowUserToAddRows = false;
            timerMonitor = new Timer();
            timerMonitor.Interval = 200;
            timerMonitor.Tick += new EventHandler(timerMonitor_Tick);

            Controls.Add(mChartMon);
            Controls.Add(dgvLog);
            Controls.Add(lValue);
            Controls.Add(top);
        }

        private static Label Caption(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.Margin = new Padding(3, 6, 0, 0);
            return label;
        }

        private void mMonitor_StartedSync(object sender, EventArgs e)
        {
            mRangeIndex = cbSubranges.SelectedIndex;
            // With MinValue, the first tick after a start writes a log row at once.
            mReaded = false;
            mLastLogTime = DateTime.MinValue;
            cbSubranges.Enabled = false;
            bStartStop.Text = "Остановить";
            Statuses.Instance.Show(2, 2, "Мониторинг включён", mLibObject.PluginInfo.Guid);
        }

        private void mMonitor_Started(object sender, EventArgs e)
        {
            // mRangeUrv is fetched once per start and used for every reading of the run.
            if (mLibObject.Driver.GetModuleSubrangeVPI(mRangeIndex, out mRangeUrv) != PKDE.Success)
            {
                MessageBox.Show(mLibObject.HostWindow.Win,
                    "Не удалось получить ВПИ выбранного поддиапазона, возможно нет связи с устройством",
                    mLibObject.InstanceName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                mMonitor.Stop();
            }
        }

        private void mMonitor_DoWork(object sender, EventArgs e)
        {
            try
            {
                // Release in finally runs only when Wait got the device.
                if (mLibObject.Driver.Wait(50000, mLibObject.InstanceName))
                {
                    try
                    {
                    double val;
                    if (mLibObject.Driver.MeasurePressure(mRangeUrv, out val) == PKDE.Success)
                    {
                        mLibObject.Vars.Pmeas.SubValues["Value"].Value = val;
                        // The value is read back from Pmeas rather than taken from val, so
                        // whatever Pmeas does on assignment is what gets shown.
                        mReadedValue = mLibObject.Vars.Pmeas.SubValues["Value"].Value;
                        mReaded = true;
                    }
                    }
                    finally
                    {
                    mLibObject.Driver.Release();
                    }
                }
                // 50 ms pause after the device is released.
                mLibObject.Sleep(50);
            }
            catch (Exception ex)
            {
                // An exception ends only this pass; it is logged and not shown to the user.
                EventLogger.Instance.Log(ex);
            }
        }

        private void mMonitor_StoppedSync(object sender, EventArgs e)
        {
            cbSubranges.Enabled = true;
            bStartStop.Text = "Запустить";
            Statuses.Instance.Show(2, 2, "Мониторинг остановлен", mLibObject.PluginInfo.Guid);
        }

        /// <summary>
        /// Показание (из кПа в выбранные единицы) - на экран и график; в журнал - не чаще
        /// интервала регистрации.
        /// </summary>
        private void timerMonitor_Tick(object sender, EventArgs e)
        {
            // mReaded is not reset on stop, but nothing is updated while the monitor is not
            // running.
            if (mMonitor.State != MonitorWorker.States.Run || !mReaded)
                return;
            int digits = SavedContainer<Options>.Instance.Monitoring.DecimalDigits;
            // The unit is taken from the combo box on every tick, so a change applies to the next
            // chart point and log row.
            LoadPoint lp = UnitsConvertor.Convert(new LoadPoint(mReadedValue, HartUnits.kilopascals), (HartUnits)cbUnits.SelectedItem);
            string units = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(lp.Units);
            lValue.Text = string.Format("{0:F" + digits + "} {1}", Math.Round(lp.Value, digits), units);
            mSerieMon.Add(DateTime.Now, lp.Value);
            // Rows are at least TimeInterval apart. With 200 ms ticks and a 5 s interval, that is
            // about one row per 25 ticks, each up to 200 ms late.
            if ((DateTime.Now - mLastLogTime).TotalSeconds >= SavedContainer<Options>.Instance.Monitoring.TimeInterval)
            {
                mLastLogTime = DateTime.Now;
                // The logged value is rounded to the displayed digits.
                mLog.Rows.Add(mLastLogTime, Math.Round(lp.Value, digits), units);
            }
        }

        private void OnSetupChanged(object sender, EventArgs e)
        {
            if (sender == numInterval)
                SavedContainer<Options>.Instance.Monitoring.TimeInterval = Convert.ToInt32(numInterval.Value);
            if (sender == numDigits)
                SavedContainer<Options>.Instance.Monitoring.DecimalDigits = Convert.ToInt32(numDigits.Value);
            if (sender == numDamping)
            {
                SavedContainer<Options>.Instance.Monitoring.Damping = Convert.ToInt32(numDamping.Value);
                mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.Monitoring.Damping;
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (sender == bStartStop)
            {
                if (mMonitor.State != MonitorWorker.States.Idle)
                {
                    mMonitor.Stop();
                }
                else if (cbSubranges.SelectedIndex >= 0)
                {
                    // A new start clears only the chart; the log is kept until "Очистить".
                    mSerieMon.Clear();
                    mMonitor.Start();
                }
            }
            if (sender == bClearLog)
            {
                mLog.Rows.Clear();
            }
            if (sender == bSaveLog)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.Filter = "XML files (*.xml)|*.xml|CSV files (*.csv)|*.csv";
                    // FilterIndex is 1-based: 1 is XML and 2 is CSV. The index and file name are
                    // kept for the next save.
                    dialog.FilterIndex = SavedContainer<Options>.Instance.Monitoring.FileFilterIndex;
                    dialog.FileName = SavedContainer<Options>.Instance.Monitoring.LogFileName;
                    dialog.OverwritePrompt = true;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        SavedContainer<Options>.Instance.Monitoring.LogFileName = dialog.FileName;
                        SavedContainer<Options>.Instance.Monitoring.FileFilterIndex = dialog.FilterIndex;
                        // The format follows the chosen filter, not the file extension.
                        SaveLog(dialog.FileName, dialog.FilterIndex == 2);
                    }
                }
            }
        }

        /// <summary>
        /// Журнал в XML (со схемой) или CSV с разделителем ';'.
        /// </summary>
        public void SaveLog(string fileName, bool csv)
        {
            if (!csv)
            {
                // The schema keeps the column types, so the file reads back as DateTime, double
                // and string.
                mLog.WriteXml(fileName, XmlWriteMode.WriteSchema);
                return;
            }
            StringBuilder text = new StringBuilder();
            foreach (DataRow row in mLog.Rows)
            {
                // No header row. The value uses the current culture, so the decimal separator may
                // be a comma.
                text.AppendFormat("{0:yyyy.MM.dd HH:mm:ss};{1};{2}\r\n", row["time"], row["value"], row["units"]);
            }
            // Overwrites any existing file; Encoding.UTF8 writes a byte order mark.
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is stopped before the monitor is disposed, so no tick reads a disposed
            // monitor.
            timerMonitor.Stop();
            mMonitor.Dispose();
            base.Dispose(disposing);
        }
    }
}
