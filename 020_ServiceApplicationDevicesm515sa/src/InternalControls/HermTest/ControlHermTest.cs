using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MChart2;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m515sa.Driver;
using ServiceApplication.Types;
using Options = ServiceApplication.Devices.m515sa.Classes.Options.Options;

namespace ServiceApplication.Devices.m515sa.InternalControls.HermTest
{
    /// <summary>
    /// Тест герметичности: давление модулем в выбранном поддиапазоне в течение заданного времени;
    /// скорость изменения от первого показания, кПа/мин, сравнивается по модулю с пределом.
    /// Настройки - SavedContainer&lt;Options&gt;.HermTest (TimeInterval - длительность теста, с).
    /// </summary>
    [ToolboxItem(false)]
    public class ControlHermTest : UserControl
    {
        private Selroren515 mLibObject;
        private MonitorWorker mMonitor;
        private ChartSerie mSerieMon;
        private double mRangeUrv;
        private int mRangeIndex;
        private double mPressureStartValue;
        private double mPressureCurrentValue;
        private bool mStarted;
        private DateTime mTestStart;
        private DateTime mCurrentTime;

        private ComboBox cbSubrange;
        private NumericUpDown numTestTime;
        private NumericUpDown numLimit;
        private NumericUpDown numDigits;
        private NumericUpDown numDamping;
        private Button bStartStop;
        private Label lMeasMonValues;
        private Label lResult;
        private MChartControl2 mChartMon;
        private Timer timerMonitor;

        public ControlHermTest(Selroren515 libObject)
        {
            mLibObject = libObject;
            Text = "Тест герметичности";
            InitializeComponent();

            // The chart time span is read from TimeDisplay, in seconds, once at construction.
            mSerieMon = new ChartSerie(Color.Blue, 1, TimeSpan.FromSeconds(SavedContainer<Options>.Instance.HermTest.TimeDisplay));
            mChartMon.AddSerie(mSerieMon);
            mChartMon.AxisTypeX = AxisValueType.DateTime;

            foreach (double urv in mLibObject.ModuleSubrangesUrv)
                cbSubrange.Items.Add(urv);
            if (cbSubrange.Items.Count > 0)
                cbSubrange.SelectedIndex = 0;
            // numTestTime.Minimum is 1, and a saved value outside Minimum...Maximum would make
            // NumericUpDown.Value throw; the other saved values are not clamped.
            numTestTime.Value = Math.Max(1, SavedContainer<Options>.Instance.HermTest.TimeInterval);
            numDigits.Value = SavedContainer<Options>.Instance.HermTest.DecimalDigits;
            // The limit shows as many decimals as the readings.
            numLimit.DecimalPlaces = SavedContainer<Options>.Instance.HermTest.DecimalDigits;
            // numLimit accepts 0...1000.
            numLimit.Value = Convert.ToDecimal(SavedContainer<Options>.Instance.HermTest.Limit);
            numDamping.Value = SavedContainer<Options>.Instance.HermTest.Damping;
            // Damping is applied to the device variable at once, not only when a test starts.
            mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.HermTest.Damping;

            mMonitor = new MonitorWorker();
            mMonitor.StartedSync += new EventHandler(mMonitor_StartedSync);
            mMonitor.Started += new EventHandler(mMonitor_Started);
            mMonitor.DoWork += new EventHandler(mMonitor_DoWork);
            mMonitor.StoppedSync += new EventHandler(mMonitor_StoppedSync);
            // The timer runs for the control's whole life; a tick does nothing until the monitor
            // runs and a first reading exists.
            timerMonitor.Start();
        }

        private void InitializeComponent()
        {
            FlowLayoutPanel top = new FlowLayoutPanel();
            top.Dock = DockStyle.Top;
            top.Height = 64;
            cbSubrange = new ComboBox();
            cbSubrange.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSubrange.Width = 90;
            numTestTime = new NumericUpDown();
            numTestTime.Minimum = 1;
            numTestTime.Maximum = 86400;
            numTestTime.Width = 70;
            numLimit = new NumericUpDown();
            numLimit.Maximum = 1000;
            numLimit.Width = 80;
            numDigits = new NumericUpDown();
            numDigits.Maximum = 8;
            numDigits.Width = 45;
            numDamping = new NumericUpDown();
            numDamping.Minimum = 1;
            numDamping.Maximum = 9;
            numDamping.Width = 45;
            numTestTime.ValueChanged += new EventHandler(OnSetupChanged);
            numLimit.ValueChanged += new EventHandler(OnSetupChanged);
            numDigits.ValueChanged += new EventHandler(OnSetupChanged);
            numDamping.ValueChanged += new EventHandler(OnSetupChanged);
            bStartStop = new Button();
            bStartStop.Text = "Запустить";
            bStartStop.Click += new EventHandler(OnClick);
            top.Controls.AddRange(new Control[] {
                Caption("Поддиапазон, кПа:"), cbSubrange, Caption("Время теста, с:"), numTestTime, Caption("Предел, кПа/мин:"), numLimit,
                Caption("Разрядов:"), numDigits, Caption("Демпфирование:"), numDamping, bStartStop });

            lMeasMonValues = new Label();
            lMeasMonValues.Dock = DockStyle.Top;
            lMeasMonValues.Height = 64;
            lResult = new Label();
            lResult.Dock = DockStyle.Top;
            lResult.Height = 28;
            lResult.Font = new Font(Font.FontFamily, 12F);
            mChartMon = new MChartControl2();
            mChartMon.Dock = DockStyle.Fill;
            timerMonitor = new Timer();
            timerMonitor.Interval = 200;
            timerMonitor.Tick += new EventHandler(timerMonitor_Tick);

            Controls.Add(mChartMon);
            Controls.Add(lResult);
            Controls.Add(lMeasMonValues);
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
            // The subrange is fixed for the run, and the box is disabled. Resetting mStarted makes
            // the run's first reading the starting point.
            mRangeIndex = cbSubrange.SelectedIndex;
            mStarted = false;
            mSerieMon.Clear();
            cbSubrange.Enabled = false;
            numTestTime.Enabled = false;
            bStartStop.Text = "Остановить";
            Statuses.Instance.Show(1, 2, "Тест герметичности...", mLibObject.PluginInfo.Guid);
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

        /// <summary>
        /// Первое показание - исходное давление; по окончании времени теста процесс останавливается.
        /// </summary>
        private void mMonitor_DoWork(object sender, EventArgs e)
        {
            try
            {
                // Release in finally runs only when Wait got the device. A pass without a reading
                // still reaches the time check below.
                if (mLibObject.Driver.Wait(50000, mLibObject.InstanceName))
                {
                    try
                    {
                    double val;
                    if (mLibObject.Driver.MeasurePressure(mRangeUrv, out val) == PKDE.Success)
                    {
                        mLibObject.Vars.Pmeas.SubValues["Value"].Value = val;
                        // The value is read back from Pmeas rather than taken from val, so
                        // whatever Pmeas does on assignment is reflected in the test.
                        mPressureCurrentValue = mLibObject.Vars.Pmeas.SubValues["Value"].Value;
                        mCurrentTime = DateTime.Now;
                        // Only the first successful reading of a run sets the start time and start
                        // pressure.
                        if (!mStarted)
                        {
                            mTestStart = mCurrentTime;
                            mPressureStartValue = mPressureCurrentValue;
                            mStarted = true;
                        }
                    }
                    }
                    finally
                    {
                    mLibObject.Driver.Release();
                    }
                }
                // Duration counts from the first reading, not from pressing Start. numTestTime is
                // disabled while running, so TimeInterval stays fixed.
                if (mStarted && (mCurrentTime - mTestStart).TotalSeconds >= SavedContainer<Options>.Instance.HermTest.TimeInterval)
                {
                    mMonitor.Stop();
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
            cbSubrange.Enabled = true;
            numTestTime.Enabled = true;
            bStartStop.Text = "Запустить";
            ShowResult();
            Statuses.Instance.Show(2, 2, "Тест герметичности завершён", mLibObject.PluginInfo.Guid);
        }

        /// <summary>
        /// Скорость изменения давления от первого показания до последнего, кПа/мин.
        /// </summary>
        public double PressureRate
        {
            get
            {
                double seconds = (mCurrentTime - mTestStart).TotalSeconds;
                // Example: a fall from 101.3 to 100.1 kPa over 30 s gives 60 * (-1.2) / 30 = -2.4
                // kPa/min. The rate is 0 when no time has passed, e.g. after one reading.
                return seconds > 0 ? 60 * (mPressureCurrentValue - mPressureStartValue) / seconds : 0;
            }
        }

        private void ShowResult()
        {
            // Nothing is shown if the run produced no reading.
            if (!mStarted)
                return;
            int digits = SavedContainer<Options>.Instance.HermTest.DecimalDigits;
            double limit = SavedContainer<Options>.Instance.HermTest.Limit;
            double rate = PressureRate;
            // Builds the tail of "{0:F3}" for digits = 3; digits is 0...8 from numDigits.
            string format = ":F" + digits + "}";
            lMeasMonValues.Text = string.Format("Исходное давление: {0" + format + " кПа\nТекущее давление: {1" + format + " кПа\nСкорость изменения: {2" + format + " кПа/мин",
                Math.Round(mPressureStartValue, digits), Math.Round(mPressureCurrentValue, digits), Math.Round(rate, digits));
            // A rise and a fall of the same size count the same.
            bool tight = Math.Abs(rate) < Math.Abs(limit);
            // A rate equal to the limit takes the "негерметична" branch.
            lResult.Text = string.Format((tight ? "Система герметична: {0" + format + " < " : "Система негерметична: {0" + format + " > ") + "{1" + format,
                Math.Round(rate, digits), Math.Round(limit, digits));
            lResult.BackColor = tight ? Color.Transparent : Color.Red;
        }

        private void timerMonitor_Tick(object sender, EventArgs e)
        {
            if (mMonitor.State == MonitorWorker.States.Run && mStarted)
            {
                ShowResult();
                // The chart point gets the tick time, not the time of the reading.
                mSerieMon.Add(DateTime.Now, mPressureCurrentValue);
            }
        }

        /// <summary>
        /// Settings are saved at once. ShowResult rereads Limit and DecimalDigits on every call, so
        /// changing them affects a running test.
        /// </summary>
        private void OnSetupChanged(object sender, EventArgs e)
        {
            if (sender == numTestTime)
                SavedContainer<Options>.Instance.HermTest.TimeInterval = Convert.ToInt32(numTestTime.Value);
            if (sender == numLimit)
                SavedContainer<Options>.Instance.HermTest.Limit = Convert.ToDouble(numLimit.Value);
            if (sender == numDigits)
            {
                SavedContainer<Options>.Instance.HermTest.DecimalDigits = Convert.ToInt32(numDigits.Value);
                numLimit.DecimalPlaces = SavedContainer<Options>.Instance.HermTest.DecimalDigits;
            }
            if (sender == numDamping)
            {
                SavedContainer<Options>.Instance.HermTest.Damping = Convert.ToInt32(numDamping.Value);
                mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.HermTest.Damping;
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            // Any state other than Idle means stop; a start needs a selected subrange.
            if (mMonitor.State != MonitorWorker.States.Idle)
            {
                mMonitor.Stop();
            }
            else if (cbSubrange.SelectedIndex >= 0)
            {
                mMonitor.Start();
            }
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
