/*
 * Polls a device for three axis codes and a correction value and shows them as text and as two
 * rolling time charts. A MonitorWorker runs the polling: on start it connects if needed and reads
 * CustomInfo from device memory, then each DoWork stores the latest answer in the module's Pangle
 * sub-values. A 200 ms UI timer reads those sub-values while the worker is in Run, derives an
 * angle from Zcode and CustomInfo's ZMax/ZMin, and appends points to the charts. The chart time
 * window is kept in saved options and can be changed from the settings box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MChart2;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m518module.Driver;
using ServiceApplication.Types;
using ServiceApplication.Devices.m518module.Classes.Options;
using Options = ServiceApplication.Devices.m518module.Classes.Options.Options;


namespace ServiceApplication.Devices.m518module.InternalControls.Adxl
{
    [ToolboxItem(false)]
    public partial class ControlAdxlCodes : UserControl
    {
        #region Constructors (1) 

        public ControlAdxlCodes(Selroren518Module libObject)
            : base()
        {
            InitializeComponent();

            this.mLibObject = libObject;

            // Each series starts with a 30 s window, which is replaced below by the saved
            // TimeDisplay.
            this.mSerieMonX = new ChartSerie(Color.Red, 1, TimeSpan.FromSeconds(30));
            this.mSerieMonX.Legend = "Xcode";
            this.mSerieMonY = new ChartSerie(Color.Green, 1, TimeSpan.FromSeconds(30));
            this.mSerieMonY.Legend = "Ycode";
            this.mSerieMonZ = new ChartSerie(Color.Blue, 1, TimeSpan.FromSeconds(30));
            this.mSerieMonZ.Legend = "Zcode";
            this.mChartMonXYZ.AddSerie(this.mSerieMonX);
            this.mChartMonXYZ.AddSerie(this.mSerieMonY);
            this.mChartMonXYZ.AddSerie(this.mSerieMonZ);
            this.mChartMonXYZ.ShowLegend = true;
            this.mChartMonXYZ.AxisTypeX = AxisValueType.DateTime;
            this.mChartMonXYZ.AxisY.Format = "{0:F1}";

            this.mSerieMonCorrection = new ChartSerie(Color.Blue, 1.0f, TimeSpan.FromSeconds(30));
            this.mSerieMonCorrection.Legend = "Correction";
            this.mChartMonCorrection.AddSerie(this.mSerieMonCorrection);
            this.mChartMonCorrection.ShowLegend = true;
            this.mChartMonCorrection.AxisTypeX = AxisValueType.DateTime;

            this.mSerieMonX.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adxl.TimeDisplay);
            this.mSerieMonY.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adxl.TimeDisplay);
            this.mSerieMonZ.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adxl.TimeDisplay);
            this.mSerieMonCorrection.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adxl.TimeDisplay);

            // The series must exist before this line, because setting Value raises ValueChanged
            // and OnSetupChanged writes LimitTime on all four series. The designer sets a minimum
            // of 10 on this control, and a saved value outside the control's range makes the
            // assignment throw.
            this.numMonitoringTimeDisplay.Value = SavedContainer<Options>.Instance.Adxl.TimeDisplay;

            // monitor
            this.mMonitor = new MonitorWorker();
            this.mMonitor.StoppedSync += new EventHandler(mMonitor_StoppedSync);
            this.mMonitor.Stopped += new EventHandler(mMonitor_Stopped);
            this.mMonitor.DoWork += new EventHandler(mMonitor_DoWork);
            this.mMonitor.Started += new EventHandler(this.mMonitor_Started);
            this.mMonitor.StartedSync += new EventHandler(this.mMonitor_StartedSync);

            // The timer runs for the control's whole life; timerMonitor_Tick does nothing unless
            // the worker is in Run.
            this.timerMonitor.Start();
        }

        private void mMonitor_StartedSync(object sender, EventArgs e)
        {
            this.bMonitoringStartStop.Text = "Остановить";
        }

        /// <summary>
        /// Connects only when not already connected; if that fails the worker is stopped. On
        /// success it reads CustomInfo, whose ZMax and ZMin timerMonitor_Tick uses to scale Zcode.
        /// </summary>
        private void mMonitor_Started(object sender, EventArgs e)
        {
            bool ret = true;
            if (!this.mLibObject.IsConnected)
            {
                var res = this.mLibObject.Connect();
                ret = res;
            }
            if (ret == true)
            {
                this.mLibObject.MemoryRead(this.mLibObject.Memory.CustomInfo, 5, 32, 8);
                Statuses.Instance.SetMessage("Мониторинг запущен", this.mLibObject.StatusId);
            }
            else
            {
                this.mMonitor.Stop();
            }
        }

        /// <summary>
        /// Only stores values; drawing happens in timerMonitor_Tick, which reads the same Pangle
        /// sub-values. Exceptions are logged and swallowed, so one failed exchange leaves the
        /// previous values in place and polling goes on.
        /// </summary>
        private void mMonitor_DoWork(object sender, EventArgs e)
        {
            try
            {
                var driverAnswer = this.mLibObject.Driver.Exchange(new Driver518RequestGetAdxlCodes()) as Driver518AnswerGetAdxlCodes;
                if (driverAnswer)
                {
                    this.mLibObject.Vars.Pangle.SubValues["Xcode"].Value = (double)driverAnswer.Xcode;
                    this.mLibObject.Vars.Pangle.SubValues["Ycode"].Value = (double)driverAnswer.Ycode;
                    this.mLibObject.Vars.Pangle.SubValues["Zcode"].Value = (double)driverAnswer.Zcode;
                    this.mLibObject.Vars.Pangle.SubValues["Value"].Value = (double)driverAnswer.Correction;
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        private void mMonitor_Stopped(object sender, EventArgs e)
        {
            Statuses.Instance.SetMessage("Мониторинг остановлен", this.mLibObject.StatusId);
        }

        private void mMonitor_StoppedSync(object sender, EventArgs e)
        {
            this.bMonitoringStartStop.Text = "Запустить";
        } 

        #endregion Constructors 

        #region Methods (4) 

        /// <summary>
        /// Called from Dispose before the designer components are disposed, whatever the disposing
        /// flag.
        /// </summary>
        private void BeforeDisposing()
        {
            this.mMonitor.Dispose();
        } 

        /// <summary>
        /// State is read again after Stop, so a start happens only if the worker is Idle at that
        /// moment; all four series are cleared first so old points are not joined to new ones.
        /// </summary>
        private void OnMonitorStartStopClick(object sender, EventArgs e)
        {
            if (this.mMonitor.State != MonitorWorker.States.Idle)
            {
                this.mMonitor.Stop();
            }
            if 
            (
                this.mMonitor.State == MonitorWorker.States.Idle
            )
            {
                this.mSerieMonCorrection.Clear();
                this.mSerieMonX.Clear();
                this.mSerieMonY.Clear();
                this.mSerieMonZ.Clear();
                this.mMonitor.Start();
            }
        }

        private void OnSetupChanged(object sender, EventArgs e)
        {
            if (sender == this.numMonitoringTimeDisplay)
            {
                // The saved option is updated first and each series' LimitTime is then taken from
                // it, so the option and the charts stay in step.
                SavedContainer<Options>.Instance.Adxl.TimeDisplay = Convert.ToInt32(this.numMonitoringTimeDisplay.Value);
                this.mSerieMonX.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adxl.TimeDisplay);
                this.mSerieMonY.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adxl.TimeDisplay);
                this.mSerieMonZ.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adxl.TimeDisplay);
                this.mSerieMonCorrection.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adxl.TimeDisplay);
            }
        }

        private void timerMonitor_Tick(object sender, EventArgs e)
        {
            if (this.mMonitor.State == MonitorWorker.States.Run)
            {
                // t is the midpoint of the Z range and ZMax - t its half-width, so normZcode maps
                // ZMin..ZMax onto -1..1. Example: ZMax 1000, ZMin -1000 gives t 0; Zcode 500 gives
                // 0.5 and an angle of Acos(-0.5) = 120 degrees, Zcode -1000 gives 0 degrees. If
                // ZMax equals ZMin the divisor is zero and normZcode becomes infinite or NaN.
                double t = (mLibObject.Memory.CustomInfo.ZMax + mLibObject.Memory.CustomInfo.ZMin) / 2f;
                var normZcode = (this.mLibObject.Vars.Pangle.SubValues["Zcode"].Value - t) / (this.mLibObject.Memory.CustomInfo.ZMax - t);
                var outsideLimits = false;
                // Values beyond the range are clamped so Acos gets a valid argument, and
                // outsideLimits adds a "#" before the angle. Example: Zcode 1200 with the range
                // above gives 1.2, clamped to 1, shown as "#180".
                if (normZcode > 1)
                {
                    normZcode = 1;
                    outsideLimits = true;
                }
                if (normZcode < -1)
                {
                    normZcode = -1;
                    outsideLimits = true;
                }
                var currValues = string.Format(  "Xcode: {0:F3}, Ycode: {1:F2}, Zcode: {2:F3}, Correction: {3:F3}, Angle: {4}{5:F0}", 
                    this.mLibObject.Vars.Pangle.SubValues["Xcode"].Value,
                    this.mLibObject.Vars.Pangle.SubValues["Ycode"].Value,
                    this.mLibObject.Vars.Pangle.SubValues["Zcode"].Value,
                    this.mLibObject.Vars.Pangle.SubValues["Value"].Value,
                    (outsideLimits == true) ? "#" : "", 
                    Math.Acos(-normZcode) * 180/Math.PI);

                this.lMeasMonValues.Text = currValues.ToString();

                this.mSerieMonX.Add(DateTime.Now, this.mLibObject.Vars.Pangle.SubValues["Xcode"].Value);
                this.mSerieMonY.Add(DateTime.Now, this.mLibObject.Vars.Pangle.SubValues["Ycode"].Value);
                this.mSerieMonZ.Add(DateTime.Now, this.mLibObject.Vars.Pangle.SubValues["Zcode"].Value);
                // X, Y and Z are always plotted, but the correction point is skipped when it is
                // NaN or infinite, so the correction chart only gets finite values.
                if (!double.IsNaN(this.mLibObject.Vars.Pangle.SubValues["Value"].Value) && !double.IsInfinity(this.mLibObject.Vars.Pangle.SubValues["Value"].Value))
                {
                    this.mSerieMonCorrection.Add(DateTime.Now, this.mLibObject.Vars.Pangle.SubValues["Value"].Value);
                }
            }
        } 

        #endregion Methods 
    }
}
