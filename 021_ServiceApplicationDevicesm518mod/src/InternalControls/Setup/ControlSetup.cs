/*
 * Runs a pressure module's setup page: a background worker polls the pressure, and a 200 ms UI
 * timer shows the last reading as text and on a chart. Buttons queue zero, zero-all, scale and
 * reset operations, which the worker carries out. On start, the StartedSync handler locks the
 * chosen subrange, finds its memory range block and enables the buttons; Started then connects and
 * selects the range, and stops the worker if either step fails. The UI side and the worker share
 * state only through fields: click handlers set request flags and values, DoWork consumes one flag
 * per pass and refreshes the cached zero, scale and time that the timer prints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Types;
using ServiceApplication.Types.Classes;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m518module.Classes;
using ServiceApplication.Devices.m518module.Driver;
using ServiceApplication.Devices.m518module.Classes.Options;
using Options = ServiceApplication.Devices.m518module.Classes.Options.Options;

namespace ServiceApplication.Devices.m518module.InternalControls.Setup {
    /// <summary>
    /// Kept out of the designer toolbox; it is built in code with the module object it edits, which
    /// the constructor requires.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlSetup : UserControl {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbMonSettings;
        private System.Windows.Forms.NumericUpDown numMonitoringTimeDisplay;
        private System.Windows.Forms.Button bMonitoringStartStop;
        private System.Windows.Forms.ComboBox cbSubrange;
        private System.Windows.Forms.Label lMonitoringSubranges;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lMeasMonValues;
        private MChart2.MChartControl2 mChartMon;
        private System.Windows.Forms.Timer timerMonitor;
        private System.Windows.Forms.NumericUpDown numDigits;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numDamping;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button bSetZeroAll;
        private System.Windows.Forms.Button bSetZero;
        private System.Windows.Forms.Button bSetScale;
        private System.Windows.Forms.Button bResetZeroAndScale;
        private System.Windows.Forms.Label lZeroScaleInfo;
        /// <summary>
        /// Module being set up; it supplies the subranges, memory blocks, driver and connection
        /// state used throughout.
        /// </summary>
        private Selroren518Module mLibObject;
        /// <summary>
        /// Request flags set by OnClick and cleared by mMonitor_DoWork when the operation finishes;
        /// mSetZero, mSetZeroAll, mSetScale and mResetZeroAndScale are checked in that order, so
        /// one pass carries out at most one of them.
        /// </summary>
        private bool mSetZero;
        private bool mSetZeroAll;
        private bool mSetScale;
        /// <summary>
        /// Last pressure read back from the Pmeas "Value" sub-value by the worker; the timer
        /// converts it from mMonitorReadedUnits to mMonitorWantedUnits for display.
        /// </summary>
        private double mMonitorReadedValue;

        double mRangeUrv;
        double mRangeLrv;
        /// <summary>
        /// Reference values typed in the query dialogs; mScaleValue goes into the scale request,
        /// mZeroValue into SetZero.
        /// </summary>
        private double mScaleValue;
        private double mZeroValue;
        private bool mResetZeroAndScale;
        private bool mResetZeroAndScaleCompleted;
        /// <summary>
        /// mRangeIndex is the combo position and goes to SelectPressureRangeVirtual;
        /// mRangeIndexReal is the block index returned by FindRangeFromEeprom and picks the memory
        /// block for reads, writes and SelectPressureRange.
        /// </summary>
        int mRangeIndex;
        int mRangeIndexReal;
        HartUnits mMonitorReadedUnits;
        HartUnits mMonitorWantedUnits;

        MChart2.ChartSerie mSerieMon;


        #region Непосредственный опрос
        private MonitorWorker mMonitor = null;
        #endregion Непосредственный опрос

        /// <summary>
        /// Copies of the current block's zero, scale and time stamp shown under the settings box;
        /// refreshed when monitoring starts and after each memory operation.
        /// </summary>
        double mScaleMemoryData;
        double mZeroMemoryData;
        DateTime mTimeMemoryData;
        /// <summary>
        /// Memory block for the running range; null when no block index from 0 to 4 was found,
        /// which makes Started stop the monitor.
        /// </summary>
        Classes.Range mRangeMemory;

        /// <summary>
        /// BeforeDisposing runs on every call, whether or not disposing is true, and the worker is
        /// disposed before the designer components.
        /// </summary>
        protected override void Dispose(bool disposing) {
            BeforeDisposing();
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The four operation buttons start disabled and share OnClick, the three
        /// numeric boxes share OnSetupChanged, and the timer ticks every 200 ms.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.gbMonSettings = new System.Windows.Forms.GroupBox();
            this.bSetZeroAll = new System.Windows.Forms.Button();
            this.bResetZeroAndScale = new System.Windows.Forms.Button();
            this.bSetScale = new System.Windows.Forms.Button();
            this.bSetZero = new System.Windows.Forms.Button();
            this.bMonitoringStartStop = new System.Windows.Forms.Button();
            this.numDamping = new System.Windows.Forms.NumericUpDown();
            this.numDigits = new System.Windows.Forms.NumericUpDown();
            this.numMonitoringTimeDisplay = new System.Windows.Forms.NumericUpDown();
            this.cbSubrange = new System.Windows.Forms.ComboBox();
            this.lMonitoringSubranges = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lZeroScaleInfo = new System.Windows.Forms.Label();
            this.lMeasMonValues = new System.Windows.Forms.Label();
            this.mChartMon = new MChart2.MChartControl2();
            this.timerMonitor = new System.Windows.Forms.Timer(this.components);
            this.gbMonSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDamping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDigits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // gbMonSettings
            // 
            this.gbMonSettings.Controls.Add(this.bSetZeroAll);
            this.gbMonSettings.Controls.Add(this.bResetZeroAndScale);
            this.gbMonSettings.Controls.Add(this.bSetScale);
            this.gbMonSettings.Controls.Add(this.bSetZero);
            this.gbMonSettings.Controls.Add(this.bMonitoringStartStop);
            this.gbMonSettings.Controls.Add(this.numDamping);
            this.gbMonSettings.Controls.Add(this.numDigits);
            this.gbMonSettings.Controls.Add(this.numMonitoringTimeDisplay);
            this.gbMonSettings.Controls.Add(this.cbSubrange);
            this.gbMonSettings.Controls.Add(this.lMonitoringSubranges);
            this.gbMonSettings.Controls.Add(this.label5);
            this.gbMonSettings.Controls.Add(this.label1);
            this.gbMonSettings.Controls.Add(this.label2);
            this.gbMonSettings.Location = new System.Drawing.Point(3, 3);
            this.gbMonSettings.Name = "gbMonSettings";
            this.gbMonSettings.Size = new System.Drawing.Size(231, 214);
            this.gbMonSettings.TabIndex = 0;
            this.gbMonSettings.TabStop = false;
            this.gbMonSettings.Text = "Настройка";
            // 
            // bSetZeroAll
            // 
            this.bSetZeroAll.BackColor = System.Drawing.Color.Transparent;
            this.bSetZeroAll.Cursor = System.Windows.Forms.Cursors.Default;
            this.bSetZeroAll.Enabled = false;
            this.bSetZeroAll.Location = new System.Drawing.Point(121, 150);
            this.bSetZeroAll.Name = "bSetZeroAll";
            this.bSetZeroAll.Size = new System.Drawing.Size(104, 23);
            this.bSetZeroAll.TabIndex = 10;
            this.bSetZeroAll.Text = "Обнулить все...";
            this.bSetZeroAll.UseVisualStyleBackColor = true;
            this.bSetZeroAll.Click += new System.EventHandler(this.OnClick);
            // 
            // bResetZeroAndScale
            // 
            this.bResetZeroAndScale.BackColor = System.Drawing.Color.Transparent;
            this.bResetZeroAndScale.Cursor = System.Windows.Forms.Cursors.Default;
            this.bResetZeroAndScale.Enabled = false;
            this.bResetZeroAndScale.Location = new System.Drawing.Point(120, 179);
            this.bResetZeroAndScale.Name = "bResetZeroAndScale";
            this.bResetZeroAndScale.Size = new System.Drawing.Size(104, 23);
            this.bResetZeroAndScale.TabIndex = 12;
            this.bResetZeroAndScale.Text = "Восстановить";
            this.bResetZeroAndScale.UseVisualStyleBackColor = true;
            this.bResetZeroAndScale.Click += new System.EventHandler(this.OnClick);
            // 
            // bSetScale
            // 
            this.bSetScale.BackColor = System.Drawing.Color.Transparent;
            this.bSetScale.Cursor = System.Windows.Forms.Cursors.Default;
            this.bSetScale.Enabled = false;
            this.bSetScale.Location = new System.Drawing.Point(10, 179);
            this.bSetScale.Name = "bSetScale";
            this.bSetScale.Size = new System.Drawing.Size(104, 23);
            this.bSetScale.TabIndex = 11;
            this.bSetScale.Text = "Калибровать...";
            this.bSetScale.UseVisualStyleBackColor = true;
            this.bSetScale.Click += new System.EventHandler(this.OnClick);
            // 
            // bSetZero
            // 
            this.bSetZero.BackColor = System.Drawing.Color.Transparent;
            this.bSetZero.Cursor = System.Windows.Forms.Cursors.Default;
            this.bSetZero.Enabled = false;
            this.bSetZero.Location = new System.Drawing.Point(10, 150);
            this.bSetZero.Name = "bSetZero";
            this.bSetZero.Size = new System.Drawing.Size(104, 23);
            this.bSetZero.TabIndex = 9;
            this.bSetZero.Text = "Обнулить...";
            this.bSetZero.UseVisualStyleBackColor = true;
            this.bSetZero.Click += new System.EventHandler(this.OnClick);
            // 
            // bMonitoringStartStop
            // 
            this.bMonitoringStartStop.BackColor = System.Drawing.Color.Transparent;
            this.bMonitoringStartStop.Cursor = System.Windows.Forms.Cursors.Default;
            this.bMonitoringStartStop.Location = new System.Drawing.Point(9, 121);
            this.bMonitoringStartStop.Name = "bMonitoringStartStop";
            this.bMonitoringStartStop.Size = new System.Drawing.Size(216, 23);
            this.bMonitoringStartStop.TabIndex = 8;
            this.bMonitoringStartStop.Text = "Запустить";
            this.bMonitoringStartStop.UseVisualStyleBackColor = true;
            this.bMonitoringStartStop.Click += new System.EventHandler(this.OnMonitorStartStopClick);
            // 
            // numDamping
            // 
            this.numDamping.Location = new System.Drawing.Point(121, 95);
            this.numDamping.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numDamping.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDamping.Name = "numDamping";
            this.numDamping.Size = new System.Drawing.Size(104, 20);
            this.numDamping.TabIndex = 7;
            this.numDamping.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDamping.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // numDigits
            // 
            this.numDigits.Location = new System.Drawing.Point(121, 69);
            this.numDigits.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numDigits.Name = "numDigits";
            this.numDigits.Size = new System.Drawing.Size(104, 20);
            this.numDigits.TabIndex = 5;
            this.numDigits.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numDigits.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // numMonitoringTimeDisplay
            // 
            this.numMonitoringTimeDisplay.Location = new System.Drawing.Point(121, 43);
            this.numMonitoringTimeDisplay.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numMonitoringTimeDisplay.Name = "numMonitoringTimeDisplay";
            this.numMonitoringTimeDisplay.Size = new System.Drawing.Size(104, 20);
            this.numMonitoringTimeDisplay.TabIndex = 3;
            this.numMonitoringTimeDisplay.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numMonitoringTimeDisplay.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // cbSubrange
            // 
            this.cbSubrange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubrange.FormattingEnabled = true;
            this.cbSubrange.Location = new System.Drawing.Point(121, 16);
            this.cbSubrange.Name = "cbSubrange";
            this.cbSubrange.Size = new System.Drawing.Size(104, 21);
            this.cbSubrange.TabIndex = 1;
            // 
            // lMonitoringSubranges
            // 
            this.lMonitoringSubranges.AutoSize = true;
            this.lMonitoringSubranges.Location = new System.Drawing.Point(6, 19);
            this.lMonitoringSubranges.Name = "lMonitoringSubranges";
            this.lMonitoringSubranges.Size = new System.Drawing.Size(61, 13);
            this.lMonitoringSubranges.TabIndex = 0;
            this.lMonitoringSubranges.Text = "Диапазон:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 97);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Демпфирование:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Разрядность:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Интервал графика, с:";
            // 
            // lZeroScaleInfo
            // 
            this.lZeroScaleInfo.AutoSize = true;
            this.lZeroScaleInfo.Location = new System.Drawing.Point(3, 220);
            this.lZeroScaleInfo.Name = "lZeroScaleInfo";
            this.lZeroScaleInfo.Size = new System.Drawing.Size(35, 13);
            this.lZeroScaleInfo.TabIndex = 13;
            this.lZeroScaleInfo.Text = "label3";
            // 
            // lMeasMonValues
            // 
            this.lMeasMonValues.AutoSize = true;
            this.lMeasMonValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lMeasMonValues.Location = new System.Drawing.Point(240, 14);
            this.lMeasMonValues.Name = "lMeasMonValues";
            this.lMeasMonValues.Size = new System.Drawing.Size(38, 24);
            this.lMeasMonValues.TabIndex = 1;
            this.lMeasMonValues.Text = "0.0";
            // 
            // mChartMon
            // 
            this.mChartMon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mChartMon.AxisTypeX = MChart2.AxisValueType.Double;
            this.mChartMon.AxisTypeY = MChart2.AxisValueType.Double;
            this.mChartMon.BackColor = System.Drawing.Color.Transparent;
            this.mChartMon.Location = new System.Drawing.Point(240, 50);
            this.mChartMon.Margin = new System.Windows.Forms.Padding(15);
            this.mChartMon.Name = "mChartMon";
            this.mChartMon.Padding = new System.Windows.Forms.Padding(5);
            this.mChartMon.ShowLegend = false;
            this.mChartMon.Size = new System.Drawing.Size(436, 207);
            this.mChartMon.TabIndex = 2;
            // 
            // timerMonitor
            // 
            this.timerMonitor.Interval = 200;
            this.timerMonitor.Tick += new System.EventHandler(this.timerMonitor_Tick);
            // 
            // ControlSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lZeroScaleInfo);
            this.Controls.Add(this.gbMonSettings);
            this.Controls.Add(this.lMeasMonValues);
            this.Controls.Add(this.mChartMon);
            this.Name = "ControlSetup";
            this.Size = new System.Drawing.Size(691, 480);
            this.gbMonSettings.ResumeLayout(false);
            this.gbMonSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDamping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDigits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ControlSetup(Selroren518Module libObject) {
            InitializeComponent();
            mLibObject = libObject;

            // The initial 30 s window is replaced a few lines below by the saved display time.
            mSerieMon = new MChart2.ChartSerie(Color.Blue, 1, TimeSpan.FromSeconds(30));
            this.mChartMon.AddSerie(mSerieMon);
            this.mChartMon.AxisTypeX = MChart2.AxisValueType.DateTime;

            mSerieMon.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Setup.TimeDisplay);
            // Setting these Values raises ValueChanged, so OnSetupChanged writes the same numbers
            // back to the options; saved values outside the box ranges (time 10 to 100, digits 0
            // to 7, damping 1 to 9) make the assignment throw.
            numMonitoringTimeDisplay.Value = SavedContainer<Options>.Instance.Setup.TimeDisplay;
            numDigits.Value = SavedContainer<Options>.Instance.Setup.DecimalDigits;
            // Damping is pushed to the measured variable directly because the ValueChanged path
            // fires only when the box value actually changes, e.g. not when the saved damping
            // equals the default 1.
            mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.Setup.Damping;
            numDamping.Value = SavedContainer<Options>.Instance.Setup.Damping;

            mMonitorWantedUnits = HartUnits.kilopascals;
            mMonitorReadedUnits = HartUnits.kilopascals;
            mResetZeroAndScale = false;
            mResetZeroAndScaleCompleted = false;


            #region Непосредственный опрос
            // Worker events: the Sync handlers change controls, Started and DoWork talk to the
            // device, and Stopped only posts a status.
            this.mMonitor = new Types.MonitorWorker();

            // добавление обработчиков событий непосредственного потока
            mMonitor.StoppedSync += mMonitor_StoppedSync;
            mMonitor.Stopped += mMonitor_Stopped;
            mMonitor.DoWork += mMonitor_DoWork;
            mMonitor.Started += mMonitor_Started;
            mMonitor.StartedSync += mMonitor_StartedSync;
            #endregion Непосредственный опрос

            mZeroMemoryData = 0;
            mScaleMemoryData = 0;
            mTimeMemoryData = DateTime.Now;
            mRangeMemory = null;

            // Fills the subrange list before the timer starts, so a subrange is already selected,
            // when any exist, the first time monitoring is started.
            SelectMode();
            // The timer runs for the life of the control, also while idle, so the zero and scale
            // info label is refreshed on every tick.
            this.timerMonitor.Start();
        }

        #region События
        private void BeforeDisposing() {
            mMonitor.Dispose();
        }


        /// <summary>
        /// Runs on start before Started: locks the chosen subrange, maps its pressure limits to a
        /// memory range block, caches that block's zero, scale and time, and enables the operation
        /// buttons.
        /// </summary>
        private void mMonitor_StartedSync(object sender, EventArgs e) {
            mMonitorReadedUnits = HartUnits.kilopascals;

            // Indexes Subranges by the combo position, relying on SelectMode having added the
            // items in Subranges order.
            mRangeIndex = cbSubrange.SelectedIndex;
            mRangeUrv = mLibObject.Subranges[cbSubrange.SelectedIndex].PressureHigh;
            mRangeLrv = mLibObject.Subranges[cbSubrange.SelectedIndex].PressureLow;

            double urv, lrv;
            // Passes the subrange's limits, the five memory blocks and the module info to
            // FindRangeFromEeprom; its result picks the block below and can differ from
            // mRangeIndex.
            mRangeIndexReal = Ranges518.FindRangeFromEeprom(mRangeUrv, mRangeLrv,
                0,
                mLibObject.Memory.Range0, mLibObject.Memory.Range1,
                mLibObject.Memory.Range2, mLibObject.Memory.Range3, mLibObject.Memory.Range4, mLibObject.Memory.ModuleInfo, out urv, out lrv);

            // Only indices 0 to 4 assign a range block; any other result clears it and monitoring
            // is stopped on start.
            switch(mRangeIndexReal) {
                case 0:
                    mRangeMemory = mLibObject.Memory.Range0;
                    break;
                case 1:
                    mRangeMemory = mLibObject.Memory.Range1;
                    break;
                case 2:
                    mRangeMemory = mLibObject.Memory.Range2;
                    break;
                case 3:
                    mRangeMemory = mLibObject.Memory.Range3;
                    break;
                case 4:
                    mRangeMemory = mLibObject.Memory.Range4;
                    break;
                default:
                    mRangeMemory = null;
                    break;
            }

            if(mRangeMemory != null) {
                mZeroMemoryData = mRangeMemory.Zero;
                mScaleMemoryData = mRangeMemory.Scale;
                mTimeMemoryData = mRangeMemory.TimeDate;
            }


            cbSubrange.Enabled = false;
            bSetZero.Enabled = true;

            // Zero-all is offered only for device types other than NotDeformational.
            if((Classes.DeviceType)mLibObject.Memory.ModuleInfo.DeviceType != Classes.DeviceType.NotDeformational) {
                bSetZeroAll.Enabled = true;
            }

            bSetScale.Enabled = true;
            bResetZeroAndScale.Enabled = true;
            bMonitoringStartStop.Text = "Остановить";
        }

        /// <summary>
        /// A null block fails at once without connecting. Otherwise the module is connected if
        /// needed and, except for NotDeformational devices, the subrange is selected by its combo
        /// position. Any failure stops the monitor; e.g. a deformational device whose
        /// SelectPressureRangeVirtual returns false gets the "subrange not set" status and a Stop.
        /// </summary>
        private void mMonitor_Started(object sender, EventArgs e) {
            bool ok = mRangeMemory != null;
            if(ok && !mLibObject.IsConnected) {
                ok = (bool)mLibObject.Connect();
            }

            if(ok) {
                if((Classes.DeviceType)mLibObject.Memory.ModuleInfo.DeviceType == Classes.DeviceType.NotDeformational) {
                    ok = true;
                }
                else {
                    ok = mLibObject.SelectPressureRangeVirtual(mRangeIndex);
                }
                if(ok) {
                    Statuses.Instance.SetMessage("Мониторинг включён", mLibObject.StatusId);
                }
                else {
                    Statuses.Instance.SetMessage("Поддиапазон не установлен", mLibObject.StatusId);
                }
            }

            if(!ok) {
                mMonitor.Stop();
            }

            // Falls back to kilopascals if the read units were cleared to None.
            if(mMonitorReadedUnits == HartUnits.None) {
                mMonitorReadedUnits = HartUnits.kilopascals;
            }
        }

        /// <summary>
        /// One worker pass reads the pressure, pauses 50 ms, then carries out at most one pending
        /// request. Exceptions are logged and swallowed, so a request whose flag was not yet
        /// cleared when the exception was raised stays set.
        /// </summary>
        private void mMonitor_DoWork(object sender, EventArgs e) {
            try {
                Driver518AnswerGetPressure answerPressureAndTemperature = mLibObject.Driver.Exchange(new Driver518RequestGetPressure()) as Driver518AnswerGetPressure;
                // Only an answer that tests true updates the reading; otherwise the previous value
                // stays on screen.
                if(answerPressureAndTemperature) {
                    mLibObject.Vars.Pmeas.SubValues["Value"].Value = answerPressureAndTemperature.Value;
                    // Read back through the sub-value rather than taken from the answer, so the
                    // display shows what Pmeas holds after its setter.
                    mMonitorReadedValue = mLibObject.Vars.Pmeas.SubValues["Value"].Value;
                }

                mLibObject.Sleep(50);

                if(mSetZero) {
                    Statuses.Instance.Show(1, 3, "Обнуление...", mLibObject.StatusId);

                    // Zeroes only the current range with the typed reference; clearing both flags
                    // also drops a zero-all queued in the meantime.
                    mLibObject.SetZero(mZeroValue);

                    mLibObject.Sleep(100);
                    Statuses.Instance.Show(2, 3, "Обновление данных", mLibObject.StatusId);

                    mLibObject.Sleep(100);
                    // Re-reads 23 positions from offset 120 of the block, so the cached zero
                    // matches the module.
                    mLibObject.MemoryRead(mRangeMemory, mRangeIndexReal, 120, 23);
                    mZeroMemoryData = mRangeMemory.Zero;

                    Statuses.Instance.Show(3, 3, "Обнуление завершено", mLibObject.StatusId);
                    mSetZero = false;
                    mSetZeroAll = false;
                }
                else if(mSetZeroAll) {
                    // Progress counts one step per range plus three; e.g. 5 ranges gives 8 steps,
                    // with the return to the original range shown as step 7.
                    Statuses.Instance.Show(0, mLibObject.Memory.ModuleInfo.RangesCount + 3, "Обнуление...", mLibObject.StatusId);

                    for (int i = 0; i < mLibObject.Memory.ModuleInfo.RangesCount; i++) {
                        Statuses.Instance.Show(1 + i, mLibObject.Memory.ModuleInfo.RangesCount, string.Format("Установка диапазона {0}...", i), mLibObject.StatusId);
                        // Each range is selected in turn, left 1 s to settle, then read 10 times
                        // before SetZero applies the same reference to that range.
                        mLibObject.SelectPressureRange(i);
                        mLibObject.Sleep(1000);

                        Statuses.Instance.Show(i, mLibObject.Memory.ModuleInfo.RangesCount, string.Format("Измерение...", i), mLibObject.StatusId);
                        for (int j = 0; j < 10; j++) {
                            answerPressureAndTemperature = mLibObject.Driver.Exchange(new Driver518RequestGetPressure()) as Driver518AnswerGetPressure;
                            if (answerPressureAndTemperature) {
                                mLibObject.Vars.Pmeas.SubValues["Value"].Value = (answerPressureAndTemperature.Value);
                                mMonitorReadedValue = mLibObject.Vars.Pmeas.SubValues["Value"].Value;
                            }
                        }

                        mLibObject.SetZero(mZeroValue);
                        mLibObject.Sleep(100);
                    }

                    Statuses.Instance.Show(2 + mLibObject.Memory.ModuleInfo.RangesCount, mLibObject.Memory.ModuleInfo.RangesCount + 3, "Возврат на прежний диапазон...", mLibObject.StatusId);
                    // Restores the range that was active when monitoring started, by its block
                    // index.
                    mLibObject.SelectPressureRange(mRangeIndexReal);
                    mLibObject.Sleep(1000);


                    mLibObject.Sleep(100);
                    mLibObject.MemoryRead(mRangeMemory, mRangeIndexReal, 120, 23);
                    mZeroMemoryData = mRangeMemory.Zero;

                    Statuses.Instance.Show(2, 2, "Обнуление завершено", mLibObject.StatusId);
                    mSetZero = false;
                    mSetZeroAll = false;
                }
                else if(mSetScale) {
                    Statuses.Instance.Show(1, 4, "Установка масштаба...", mLibObject.StatusId);

                    // The reference is narrowed to float for the request; e.g. 101.325 becomes the
                    // nearest single value.
                    mLibObject.Driver.Exchange(new Driver518RequestSetScale(Convert.ToSingle(mScaleValue)));

                    Statuses.Instance.Show(2, 4, "Запись метки времени", mLibObject.StatusId);
                    mLibObject.Sleep(100);
                    // The time stamp is written separately at offset 134 over 6 positions; the
                    // re-read from 120 over 23 positions covers it.
                    mRangeMemory.TimeDate = DateTime.Now;
                    mLibObject.MemoryWrite(mRangeMemory, mRangeIndexReal, 134, 6);

                    Statuses.Instance.Show(3, 4, "Обновление данных", mLibObject.StatusId);

                    mLibObject.Sleep(100);
                    mLibObject.MemoryRead(mRangeMemory, mRangeIndexReal, 120, 23);

                    mScaleMemoryData = mRangeMemory.Scale;
                    mTimeMemoryData = mRangeMemory.TimeDate;

                    Statuses.Instance.Show(4, 4, "Установка завершена", mLibObject.StatusId);
                    mSetScale = false;
                }
                else if(mResetZeroAndScale) {
                    Statuses.Instance.Show(1, 3, "Сброс...", mLibObject.StatusId);
                    // Reset sets the block's time stamp back to the module's calibration date and
                    // its zero to 0.
                    mRangeMemory.TimeDate = mLibObject.Memory.ModuleInfo.CalibrationDateTime;
                    mRangeMemory.Zero = 0;
                    // The reserve scale is restored only if it is a finite number strictly between
                    // 0.5 and 1.5; e.g. 1.02 is kept, while NaN, 0.4 or 1.6 give a scale of 1.
                    if((!Single.IsNaN(mRangeMemory.ScaleReserve)) && (!Single.IsInfinity(mRangeMemory.ScaleReserve)) && (mRangeMemory.ScaleReserve > 0.5f) && (mRangeMemory.ScaleReserve < 1.5f)) {
                        mRangeMemory.Scale = mRangeMemory.ScaleReserve;
                    }
                    else {
                        mRangeMemory.Scale = 1;
                    }
                    // Zero and scale go at offset 120 over 8 positions and the time stamp at 134
                    // over 6; the read afterwards spans both, and MemoryReload is then called.
                    mLibObject.MemoryWrite(mRangeMemory, mRangeIndexReal, 120, 8);
                    mLibObject.Sleep(100);
                    mLibObject.MemoryWrite(mRangeMemory, mRangeIndexReal, 134, 6);

                    Statuses.Instance.Show(2, 3, "Обновление данных", mLibObject.StatusId);
                    mLibObject.Sleep(100);
                    mLibObject.MemoryRead(mRangeMemory, mRangeIndexReal, 120, 23);
                    mLibObject.Sleep(100);
                    mScaleMemoryData = mRangeMemory.Scale;
                    mZeroMemoryData = mRangeMemory.Zero;
                    mLibObject.MemoryReload();

                    Statuses.Instance.Show(3, 3, "Установка завершена", mLibObject.StatusId);
                    mResetZeroAndScale = false;
                    mResetZeroAndScaleCompleted = true;
                }
                

            }
            catch(Exception ex) {
                EventLogger.Instance.Log(ex);
            }
        }

        private void mMonitor_Stopped(object sender, EventArgs e) {
            Statuses.Instance.Show(2, 2, "Мониторинг остановлен", mLibObject.StatusId);
        }

        /// <summary>
        /// Returns the controls to the idle layout: subrange choice unlocked, operation buttons
        /// disabled.
        /// </summary>
        private void mMonitor_StoppedSync(object sender, EventArgs e) {
            cbSubrange.Enabled = true;
            bSetZero.Enabled = false;
            bSetZeroAll.Enabled = false;
            bSetScale.Enabled = false;
            bResetZeroAndScale.Enabled = false;
            bMonitoringStartStop.Text = "Запустить";
        }

        /// <summary>
        /// A worker in any state other than Idle is asked to stop; the chart is cleared and a new
        /// run started only if the state reads Idle at the second check.
        /// </summary>
        private void OnMonitorStartStopClick(object sender, EventArgs e) {
            if(mMonitor.State != MonitorWorker.States.Idle) {
                mMonitor.Stop();
            }

            if(mMonitor.State == MonitorWorker.States.Idle) {
                mSerieMon.Clear();
                mMonitor.Start();
            }
        }
        #endregion События

        /// <summary>
        /// Adds one combo item per subrange, in the same order, as low...high with kilopascal
        /// units, rounded to the saved digit count; e.g. limits 0 and 250 give "0...250 " plus the
        /// unit name. The first item is selected when any exist.
        /// </summary>
        private void SelectMode() {
            cbSubrange.Items.Clear();

            foreach(var range in mLibObject.Subranges) {
                cbSubrange.Items.Add(string.Format("{0}...{1} {2}",
                    Math.Round(range.PressureLow, SavedContainer<Options>.Instance.Setup.DecimalDigits),
                    Math.Round(range.PressureHigh, SavedContainer<Options>.Instance.Setup.DecimalDigits),
                    Types.GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(HartUnits.kilopascals)));
            }

            if(cbSubrange.Items.Count > 0) {
                cbSubrange.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Each box saves its own option. Display time also resizes the chart window at once, and
        /// damping is also applied to Pmeas; digits are read again on each timer tick.
        /// </summary>
        private void OnSetupChanged(object sender, EventArgs e) {
            if(sender == numMonitoringTimeDisplay) {
                SavedContainer<Options>.Instance.Setup.TimeDisplay = Convert.ToInt32(numMonitoringTimeDisplay.Value);
                mSerieMon.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Setup.TimeDisplay);
            }
            if(sender == numDigits) {
                SavedContainer<Options>.Instance.Setup.DecimalDigits = Convert.ToInt32(numDigits.Value);
            }
            if(sender == numDamping) {
                SavedContainer<Options>.Instance.Setup.Damping = Convert.ToInt32(numDamping.Value);
                mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.Setup.Damping;
            }
        }

        /// <summary>
        /// Zero and zero-all ask for a reference between -100 and 1000000 (default 0); scale and
        /// reset first need a warning to be confirmed. Each request is only queued here by a flag
        /// and run by the worker's next pass; the buttons are enabled only between StartedSync and
        /// StoppedSync.
        /// </summary>
        private void OnClick(object sender, EventArgs e) {
            if(sender == bSetZero) {
                using(var form = new FormQuery("Обнуление", "Введите эталонное значение текущего давления", 0d, -100d, 1000000d)) {
                    if(form.ShowDialog() == DialogResult.OK) {
                        mZeroValue = form.Value;
                        mSetZero = true;
                    }
                }
            }
            if(sender == bSetZeroAll) {
                using(var form = new FormQuery("Обнуление", "Введите эталонное значение текущего давления", 0d, -100d, 1000000d)) {
                    if(form.ShowDialog() == DialogResult.OK) {
                        mZeroValue = form.Value;
                        mSetZeroAll = true;
                    }
                }
            }
            if(sender == bSetScale) {
                if(MessageBox.Show(mLibObject.HostWindow.Win, "Данная операция может привести к изменению метрологических\n характеристик модуля давления. Продолжить?",
                                   "Калибровка", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK) {
                    using(var form = new FormQuery("Калибровка", "Введите эталонное значение давления", 0d, -100d, 1000000d)) {
                        if(form.ShowDialog() == DialogResult.OK) {
                            mScaleValue = form.Value;
                            mSetScale = true;
                        }
                    }
                }
            }
            if(sender == bResetZeroAndScale) {
                if(MessageBox.Show(mLibObject.HostWindow.Win, "Данная операция может привести к изменению метрологических\n характеристик модуля давления. Продолжить?",
                                   "Сброс", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK) {
                    mResetZeroAndScale = true;
                }
            }
        }

        /// <summary>
        /// While the worker runs, the tick stops it if the driver has closed, then shows the latest
        /// reading.
        /// </summary>
        private void timerMonitor_Tick(object sender, EventArgs e) {
            if(mMonitor.State == Types.MonitorWorker.States.Run) {
                if(!mLibObject.Driver.IsOpen) {
                    mMonitor.Stop();
                }

                var value = UnitsConvertor.Convert(mMonitorReadedValue, mMonitorReadedUnits, mMonitorWantedUnits);
                // The format follows the saved digits; e.g. 3 digits builds "{0:F3} {1}", so
                // 12.34567 is shown as 12.346 followed by the unit name.
                string s = string.Format("{0:F" + SavedContainer<Options>.Instance.Setup.DecimalDigits.ToString() + "} {1}", Math.Round(value, SavedContainer<Options>.Instance.Setup.DecimalDigits), GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mMonitorWantedUnits));
                lMeasMonValues.Text = s;

                // Adds one chart point per tick, so at 200 ms a 10 s window holds about 50 points.
                mSerieMon.Add(DateTime.Now, value);
            }

            if(mResetZeroAndScaleCompleted) {
                mResetZeroAndScaleCompleted = false;
            }

            // Shows the cached zero and scale with six decimals and the block's time stamp as the
            // last change.
            lZeroScaleInfo.Text = string.Format("Смещение 0: {0:F6}\nМасштаб: {1:F6}\nИзменение: {2}", mZeroMemoryData, mScaleMemoryData, mTimeMemoryData);
        }
    }
}
