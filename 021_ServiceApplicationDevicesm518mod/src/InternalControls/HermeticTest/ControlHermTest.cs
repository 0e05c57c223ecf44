/*
 * Runs a pressure leak test for the device: a MonitorWorker drives start, stop and polling, and a
 * 200 ms UI timer turns the polled readings into a verdict. Each DoWork call asks the driver for
 * one pressure reading. The first reading after a start becomes the baseline, and later readings
 * become the current value. On every tick while the worker runs, the timer computes the rate of
 * change per minute, compares it with the saved limit, updates the labels and chart, and reports
 * progress. The settings are read from and written to SavedContainer<Options>.Instance.HermTest,
 * which is shared with the rest of the application.
 */
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m518module.Classes.Options;
using Options = ServiceApplication.Devices.m518module.Classes.Options.Options;
using ServiceApplication.Devices.m518module.Driver;
using ServiceApplication.Types;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ServiceApplication.Devices.m518module.InternalControls.HermeticTest
{
	[ToolboxItem(false)]
	public class ControlHermTest : UserControl
	{
		#region private fields collection
		/// <summary>
		/// Библиотека
		/// </summary>
		Selroren518Module mLibObject;
		/// <summary>
		/// Класс отвечающий за измерение выбранного параметра модуля
		/// </summary>
		private MonitorWorker mMonitor;
		/// <summary>
		/// Прочитанное значение измеряемой величины
		/// </summary>
		private double mMonitorReadedValue;
		/// <summary>
		/// Перменная хранит единицу измерения прочитанного значения
		/// </summary>
		private HartUnits mMonitorReadedUnits;
		/// <summary>
		/// Верхний придел прибора
		/// </summary>
		private double mRangeUrv;
		/// <summary>
		/// Нижний придел прибора
		/// </summary>
		private double mRangeLrv;
		/// <summary>
		/// Исходное значение измеренного давления
		/// </summary>
		private double mPressureStartValue;
		/// <summary>
		/// Текущее значение измеренного давления
		/// </summary>
		private double mPressureCurrentValue;
		/// <summary>
		/// График текущих измеренных значений
		/// </summary>
		private MChart2.ChartSerie mSerieMon;
		/// <summary>
		/// Выбранный поддиапазон
		/// </summary>
		private int mRangeIndex;

		/// <summary>
		/// Joined and cleared in mMonitor_StoppedSync when it is set.
		/// </summary>
		private System.Threading.Thread mThreadMonitor;
		#endregion

		#region controls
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
		private System.Windows.Forms.DateTimePicker dtpTestInterval;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numHermLimit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lResult;
		#endregion

		/// <summary>
		/// InitializeComponent must run first because every control is used below. Assigning the
		/// numeric controls fires OnSetupChanged, which writes the same saved values back. The
		/// saved values must fit the designer ranges (time display at least 10, digits 0..7,
		/// damping 1..9, limit 0..10), or NumericUpDown throws ArgumentOutOfRangeException.
		/// </summary>
		public ControlHermTest(Selroren518Module libObject)
		{
			InitializeComponent();
			mLibObject = libObject;
			mSerieMon = new MChart2.ChartSerie(System.Drawing.Color.Blue, 1, new TimeSpan(0, 0, 30));
			mChartMon.AddSerie(mSerieMon);
			mChartMon.AxisTypeX = MChart2.AxisValueType.DateTime;
			// Replaces the 30 s window given to the serie above; for example, a saved value of 60
			// keeps one minute of points on the chart.
			mSerieMon.LimitTime = new TimeSpan(0, 0, SavedContainer<Options>.Instance.HermTest.TimeDisplay);
			numMonitoringTimeDisplay.Value = SavedContainer<Options>.Instance.HermTest.TimeDisplay;
			numDigits.Value = SavedContainer<Options>.Instance.HermTest.DecimalDigits;
			mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.HermTest.Damping;
			numDamping.Value = SavedContainer<Options>.Instance.HermTest.Damping;
			numHermLimit.DecimalPlaces = SavedContainer<Options>.Instance.HermTest.DecimalDigits;
			numHermLimit.Value = Convert.ToDecimal(SavedContainer<Options>.Instance.HermTest.Limit);
			mMonitorReadedUnits = HartUnits.kilopascals;
			mMonitor = new MonitorWorker();
			mMonitor.DoWork += new EventHandler(mMonitor_DoWork);
			mMonitor.Started += new EventHandler(mMonitor_Started);
			mMonitor.Stopped += new EventHandler(mMonitor_Stopped);
			mMonitor.StartedSync += new EventHandler(mMonitor_StartedSync);
			mMonitor.StoppedSync += new EventHandler(mMonitor_StoppedSync);
			// The worker starts in Manual mode; mMonitor_Started switches it to Timer and
			// mMonitor_Stopped switches it back.
			mMonitor.StartMode = MonitorWorker.Modes.Manual;
			FillRangesList();
			// The timer runs for the whole life of the control, but timerMonitor_Tick does real
			// work only while the worker is in Run.
			timerMonitor.Start();

			// The test length is stored in seconds and shown as a time of day after today's
			// midnight; for example, 600 shows as 00:10:00. Value is set before the Min/Max
			// bounds, while it still fits the picker's default range.
			dtpTestInterval.Value = DateTime.Now.Date.AddSeconds(SavedContainer<Options>.Instance.HermTest.TestLength);
			dtpTestInterval.MinDate = DateTime.Now.Date;
			dtpTestInterval.MaxDate = DateTime.Now.Date.AddDays(1);
		}
		/// <summary>
		/// Вызывается перед Dispose, для освобождения монитора
		/// </summary>
		private void BeforeDisposing()
		{
			// Called from Dispose whether or not disposing is true.
			mMonitor.Dispose();
		}
		/// <summary>
		/// Заполняет список диапазонов
		/// </summary>
		private void FillRangesList()
		{
			// Items are labelled "low...high unit", rounded to the saved digits; a subrange from 0
			// to 2.5 with 1 digit gives "0...2.5" followed by the kPa unit text. With no subranges
			// nothing is selected, so SelectedIndex stays -1.
			cbSubrange.Items.Clear();
			foreach (var item in mLibObject.Subranges)
			{
				cbSubrange.Items.Add(string.Format("{0}...{1} {2}",
					Math.Round(item.PressureLow, SavedContainer<Options>.Instance.HermTest.DecimalDigits),
					Math.Round(item.PressureHigh, SavedContainer<Options>.Instance.HermTest.DecimalDigits),
					GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(HartUnits.kilopascals)));
			}
			if (cbSubrange.Items.Count > 0)
			{
				cbSubrange.SelectedIndex = 0;
			}
		}
		/// <summary>
		/// Обработчик событий всех контролов, предназначенных для выбора разрядности и обновления графиков, уровня демпфирования и т.д.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSetupChanged(object sender, EventArgs e)
		{
			// Мониторинг
			if (sender == numMonitoringTimeDisplay)
			{
				// Each branch first stores the new value in the saved options and then applies it.
				// The limit branch only stores its value, because timerMonitor_Tick rereads the
				// limit on every tick.
				SavedContainer<Options>.Instance.HermTest.TimeDisplay = Convert.ToInt32(numMonitoringTimeDisplay.Value);
				mSerieMon.LimitTime = new TimeSpan(0, 0, SavedContainer<Options>.Instance.HermTest.TimeDisplay);
			}
			// Разрядность
			if (sender == numDigits)
			{
				SavedContainer<Options>.Instance.HermTest.DecimalDigits = Convert.ToInt32(numDigits.Value);
				numHermLimit.DecimalPlaces = SavedContainer<Options>.Instance.HermTest.DecimalDigits;
			}
			// Демпфирование
			if (sender == numDamping)
			{
				SavedContainer<Options>.Instance.HermTest.Damping = Convert.ToInt32(numDamping.Value);
				mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.HermTest.Damping;
			}
			if (sender == numHermLimit)
			{
				// Предел
				SavedContainer<Options>.Instance.HermTest.Limit = Convert.ToDouble(numHermLimit.Value);
			}
		}
		/// <summary>
		/// Показывает текущие прочитанные значения
		/// </summary>
		private void timerMonitor_Tick(object sender, EventArgs e)
		{
			if (mMonitor.State == MonitorWorker.States.Run)
			{
				bMonitoringStartStop.Text = "Остановить";
				TimeSpan tsRemain = mMonitor.TimeEnd - DateTime.Now;
				TimeSpan tsLagged = DateTime.Now - mMonitor.TimeStart;
				TimeSpan tsAll = mMonitor.TimeEnd - mMonitor.TimeStart;

				// dPv is the pressure change per minute since the start. For example, a start of
				// 100.0 and a current value of 100.3 after 90 s give 60*0.3/90 = 0.2; with a limit
				// of 0.5 the system reads as tight. Before the first reading the start value is
				// NaN, so dPv is NaN, the comparison below is false, and the red branch is shown.
				double dP = mPressureCurrentValue - mPressureStartValue;
				double dPv = 60 * dP / tsLagged.TotalSeconds;

				// The digit count is spliced into the format specifier, so 3 gives {0:F3}.
				var digits = SavedContainer<Options>.Instance.HermTest.DecimalDigits.ToString();

				if (Math.Abs(dPv) < Math.Abs(SavedContainer<Options>.Instance.HermTest.Limit))
				{
					lResult.Text = string.Format("Система герметична: {0:F" + digits + "} < {1:F" + digits + "}",
						Math.Round(dPv, SavedContainer<Options>.Instance.HermTest.DecimalDigits),
						Math.Round(SavedContainer<Options>.Instance.HermTest.Limit, SavedContainer<Options>.Instance.HermTest.DecimalDigits));
					lResult.BackColor = System.Drawing.Color.Transparent;
				}
				else
				{
					lResult.Text = string.Format("Система негерметична: {0:F" + digits + "} > {1:F" + digits + "}",
						Math.Round(dPv, SavedContainer<Options>.Instance.HermTest.DecimalDigits),
						Math.Round(SavedContainer<Options>.Instance.HermTest.Limit, SavedContainer<Options>.Instance.HermTest.DecimalDigits));
					lResult.BackColor = System.Drawing.Color.Red;
				}

				// Placeholder {0} is the unit text; {1}..{3} are the hours, minutes and seconds
				// left.
				var strInfo = string.Format("Оставшееся время: {1:D2}:{2:D2}:{3:D2}\nИсходное давление: {4:F" + digits + "} {0}\nТекущее давление: {5:F" + digits + "} {0}\nСкорость изменения: {6:F" + digits + "} {0}/мин.",
					   GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(HartUnits.kilopascals),
					   tsRemain.Hours, tsRemain.Minutes, tsRemain.Seconds,
					   Math.Round(mPressureStartValue, SavedContainer<Options>.Instance.HermTest.DecimalDigits),
					   Math.Round(mPressureCurrentValue, SavedContainer<Options>.Instance.HermTest.DecimalDigits), Math.Round(dPv, SavedContainer<Options>.Instance.HermTest.DecimalDigits));

				lMeasMonValues.Text = strInfo;
				// The serie drops points older than its LimitTime, set from
				// numMonitoringTimeDisplay.
				mSerieMon.Add(DateTime.Now, mPressureCurrentValue);

				// Clamped to 0..allTime so the progress value never leaves the bar's range, even
				// after the end time has passed.
				int elapsedTime = Convert.ToInt32(tsLagged.TotalSeconds);
				int allTime = Convert.ToInt32(tsAll.TotalSeconds);

				if (elapsedTime < 0)
				{
					elapsedTime = 0;
				}

				if (elapsedTime > allTime)
				{
					elapsedTime = allTime;
				}
				// Progress is reported under the library's StatusId, so it shows on that device's
				// status entry.
				Statuses.Instance.SetProgress(elapsedTime, allTime, mLibObject.StatusId);
			}
			else
			{
				bMonitoringStartStop.Text = "Запустить";
			}
		}
		private void mMonitor_Stopped(object sender, EventArgs e)
		{
			mMonitor.StartMode = MonitorWorker.Modes.Manual;
		}
		private void mMonitor_Started(object sender, EventArgs e)
		{
			mMonitor.TimeStart = DateTime.Now;
			// The end time is now plus the picker's hour, minute and second; for example, 00:05:30
			// ends the run 5 min 30 s after the start.
			mMonitor.TimeEnd = DateTime.Now.AddSeconds(dtpTestInterval.Value.Second).AddMinutes(dtpTestInterval.Value.Minute).AddHours(dtpTestInterval.Value.Hour);
			mMonitor.StartMode = MonitorWorker.Modes.Timer;
		}
		private void mMonitor_DoWork(object sender, EventArgs e)
		{
			try
			{
				if (mMonitorReadedUnits == HartUnits.None)
					mMonitorReadedUnits = HartUnits.kilopascals;

				// One request per DoWork call; the as-cast gives null if the reply is a different
				// answer type.
				var Answ = mLibObject.Driver.Exchange(new Driver518RequestGetPressure()) as Driver518AnswerGetPressure;

				// Only a reply that passes this test updates the stored values; otherwise the call
				// just sleeps.
				if (Answ)
				{
					mMonitorReadedValue = Answ.Value;

					// Mirrors the reading into the library's Pmeas variable, which the damping
					// setting also targets.
					mLibObject.Vars.Pmeas.SubValues["Value"].Value = mMonitorReadedValue;

					// mPressureStartValue is reset to NaN in mMonitor_StartedSync, so the first
					// good reading of each run becomes the baseline.
					if (double.IsNaN(mPressureStartValue))
					{
						mPressureStartValue = mMonitorReadedValue;
					}
					else
					{
						mPressureCurrentValue = mMonitorReadedValue;
					}
				}
				// Paces the polling at a 50 ms pause per call.
				mLibObject.Sleep(50);
			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed, so a failed exchange does not escape the
				// handler.
				ServiceApplication.Core.Logger.EventLogger.Instance.Log(ex);
			}
		}
		private void mMonitor_StoppedSync(object sender, EventArgs e)
		{
			bMonitoringStartStop.Text = "Начать тест";
			// Any thread is waited on before the controls are unlocked and the field is cleared.
			if (mThreadMonitor != null)
			{
				mThreadMonitor.Join();
			}
			Statuses.Instance.SetMessage("Тест остановлен", mLibObject.StatusId);

			mThreadMonitor = null;
			// Re-enables the controls that mMonitor_StartedSync locked.
			cbSubrange.Enabled = true;
			numMonitoringTimeDisplay.Enabled = true;
			numDigits.Enabled = true;
			numDamping.Enabled = true;
			dtpTestInterval.Enabled = true;
		}
		private void mMonitor_StartedSync(object sender, EventArgs e)
		{
			bMonitoringStartStop.Text = "Остановить";
			mMonitorReadedUnits = HartUnits.kilopascals;
			// Pushes the saved digits and display time back into the controls before the run.
			numDigits.Value = SavedContainer<Options>.Instance.HermTest.DecimalDigits;
			numMonitoringTimeDisplay.Value = SavedContainer<Options>.Instance.HermTest.TimeDisplay;
			bool result = true;

			if (mLibObject.IsConnected == false)
			{
				// If the connection fails, the rest is skipped: no subrange is selected, no status
				// is set and the controls stay enabled.
				result = mLibObject.Connect();
			}

			if (result)
			{
				mRangeIndex = cbSubrange.SelectedIndex;
				// A rejected subrange shows a message and returns before the baseline is reset and
				// before the controls are locked.
				result = mLibObject.SelectPressureRangeVirtual(mRangeIndex);
				if (!result)
				{
					MessageBox.Show(mLibObject.HostWindow.Win, "Поддиапазон не установлен");
					return;
				}
				Statuses.Instance.SetMessage("Тест запущен", mLibObject.StatusId);

				mRangeUrv = mLibObject.Subranges[mRangeIndex].PressureHigh;
				mRangeLrv = mLibObject.Subranges[mRangeIndex].PressureLow;
				// NaN marks the baseline as not yet read; see mMonitor_DoWork.
				mPressureStartValue = double.NaN;

				// Locks the settings that must not change during a run. The limit field stays
				// editable.
				cbSubrange.Enabled = false;
				numMonitoringTimeDisplay.Enabled = false;
				numDigits.Enabled = false;
				numDamping.Enabled = false;
				dtpTestInterval.Enabled = false;
			}
		}
		/// <summary>
		/// Обработчик события нажатия на кнопку старт/стоп мониторинга
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMonitorStartStopClick(object sender, EventArgs e)
		{
			// If Stop leaves the worker Idle at once, the same click clears the chart and starts a
			// new run; otherwise the click only stops the run.
			if (mMonitor.State != MonitorWorker.States.Idle)
			{
				mMonitor.Stop();
			}

			if (mMonitor.State == MonitorWorker.States.Idle)
			{
				mSerieMon.Clear();
				mMonitor.Start();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The monitor is released before the designer components and the base control.
			BeforeDisposing();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Sets the control ranges that the saved options must fit, and the 200 ms timer interval.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.gbMonSettings = new System.Windows.Forms.GroupBox();
			this.dtpTestInterval = new System.Windows.Forms.DateTimePicker();
			this.bMonitoringStartStop = new System.Windows.Forms.Button();
			this.numDamping = new System.Windows.Forms.NumericUpDown();
			this.numHermLimit = new System.Windows.Forms.NumericUpDown();
			this.numDigits = new System.Windows.Forms.NumericUpDown();
			this.numMonitoringTimeDisplay = new System.Windows.Forms.NumericUpDown();
			this.cbSubrange = new System.Windows.Forms.ComboBox();
			this.lMonitoringSubranges = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lMeasMonValues = new System.Windows.Forms.Label();
			this.mChartMon = new MChart2.MChartControl2();
			this.timerMonitor = new System.Windows.Forms.Timer(this.components);
			this.lResult = new System.Windows.Forms.Label();
			this.gbMonSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDamping)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHermLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDigits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).BeginInit();
			this.SuspendLayout();
			// 
			// gbMonSettings
			// 
			this.gbMonSettings.Controls.Add(this.dtpTestInterval);
			this.gbMonSettings.Controls.Add(this.bMonitoringStartStop);
			this.gbMonSettings.Controls.Add(this.numDamping);
			this.gbMonSettings.Controls.Add(this.numHermLimit);
			this.gbMonSettings.Controls.Add(this.numDigits);
			this.gbMonSettings.Controls.Add(this.numMonitoringTimeDisplay);
			this.gbMonSettings.Controls.Add(this.cbSubrange);
			this.gbMonSettings.Controls.Add(this.lMonitoringSubranges);
			this.gbMonSettings.Controls.Add(this.label3);
			this.gbMonSettings.Controls.Add(this.label4);
			this.gbMonSettings.Controls.Add(this.label5);
			this.gbMonSettings.Controls.Add(this.label1);
			this.gbMonSettings.Controls.Add(this.label2);
			this.gbMonSettings.Location = new System.Drawing.Point(3, 3);
			this.gbMonSettings.Name = "gbMonSettings";
			this.gbMonSettings.Size = new System.Drawing.Size(231, 219);
			this.gbMonSettings.TabIndex = 0;
			this.gbMonSettings.TabStop = false;
			this.gbMonSettings.Text = "Настройка";
			// 
			// dtpTestInterval
			// 
			this.dtpTestInterval.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpTestInterval.Location = new System.Drawing.Point(126, 121);
			this.dtpTestInterval.Name = "dtpTestInterval";
			this.dtpTestInterval.ShowUpDown = true;
			this.dtpTestInterval.Size = new System.Drawing.Size(99, 20);
			this.dtpTestInterval.TabIndex = 9;
			// 
			// bMonitoringStartStop
			// 
			this.bMonitoringStartStop.BackColor = System.Drawing.Color.Transparent;
			this.bMonitoringStartStop.Cursor = System.Windows.Forms.Cursors.Default;
			this.bMonitoringStartStop.Location = new System.Drawing.Point(9, 190);
			this.bMonitoringStartStop.Name = "bMonitoringStartStop";
			this.bMonitoringStartStop.Size = new System.Drawing.Size(216, 23);
			this.bMonitoringStartStop.TabIndex = 12;
			this.bMonitoringStartStop.Text = "Начать тест";
			this.bMonitoringStartStop.UseVisualStyleBackColor = true;
			this.bMonitoringStartStop.Click += new System.EventHandler(this.OnMonitorStartStopClick);
			// 
			// numDamping
			// 
			this.numDamping.Location = new System.Drawing.Point(126, 95);
			this.numDamping.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
			this.numDamping.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numDamping.Name = "numDamping";
			this.numDamping.Size = new System.Drawing.Size(99, 20);
			this.numDamping.TabIndex = 7;
			this.numDamping.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numDamping.ValueChanged += new System.EventHandler(this.OnSetupChanged);
			// 
			// numHermLimit
			// 
			this.numHermLimit.Location = new System.Drawing.Point(126, 147);
			this.numHermLimit.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
			this.numHermLimit.Name = "numHermLimit";
			this.numHermLimit.Size = new System.Drawing.Size(99, 20);
			this.numHermLimit.TabIndex = 11;
			this.numHermLimit.Value = new decimal(new int[] { 1, 0, 0, 262144 });
			this.numHermLimit.ValueChanged += new System.EventHandler(this.OnSetupChanged);
			// 
			// numDigits
			// 
			this.numDigits.Location = new System.Drawing.Point(126, 69);
			this.numDigits.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
			this.numDigits.Name = "numDigits";
			this.numDigits.Size = new System.Drawing.Size(99, 20);
			this.numDigits.TabIndex = 5;
			this.numDigits.Value = new decimal(new int[] { 7, 0, 0, 0 });
			this.numDigits.ValueChanged += new System.EventHandler(this.OnSetupChanged);
			// 
			// numMonitoringTimeDisplay
			// 
			this.numMonitoringTimeDisplay.Location = new System.Drawing.Point(126, 43);
			this.numMonitoringTimeDisplay.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.numMonitoringTimeDisplay.Name = "numMonitoringTimeDisplay";
			this.numMonitoringTimeDisplay.Size = new System.Drawing.Size(99, 20);
			this.numMonitoringTimeDisplay.TabIndex = 3;
			this.numMonitoringTimeDisplay.Value = new decimal(new int[] { 10, 0, 0, 0 });
			this.numMonitoringTimeDisplay.ValueChanged += new System.EventHandler(this.OnSetupChanged);
			// 
			// cbSubrange
			// 
			this.cbSubrange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSubrange.FormattingEnabled = true;
			this.cbSubrange.Location = new System.Drawing.Point(126, 16);
			this.cbSubrange.Name = "cbSubrange";
			this.cbSubrange.Size = new System.Drawing.Size(99, 21);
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
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 125);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(114, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Длительность теста:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(7, 149);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(99, 13);
			this.label4.TabIndex = 10;
			this.label4.Text = "Предел, кПа/мин:";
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
			// lMeasMonValues
			// 
			this.lMeasMonValues.AutoSize = true;
			this.lMeasMonValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lMeasMonValues.Location = new System.Drawing.Point(3, 252);
			this.lMeasMonValues.Name = "lMeasMonValues";
			this.lMeasMonValues.Size = new System.Drawing.Size(34, 20);
			this.lMeasMonValues.TabIndex = 3;
			this.lMeasMonValues.Text = "0.0";
			// 
			// mChartMon
			// 
			this.mChartMon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.mChartMon.AxisTypeX = MChart2.AxisValueType.Double;
			this.mChartMon.AxisTypeY = MChart2.AxisValueType.Double;
			this.mChartMon.BackColor = System.Drawing.Color.Transparent;
			this.mChartMon.Location = new System.Drawing.Point(240, 15);
			this.mChartMon.Margin = new System.Windows.Forms.Padding(15);
			this.mChartMon.Name = "mChartMon";
			this.mChartMon.Padding = new System.Windows.Forms.Padding(5);
			this.mChartMon.ShowLegend = false;
			this.mChartMon.Size = new System.Drawing.Size(436, 207);
			this.mChartMon.TabIndex = 1;
			// 
			// timerMonitor
			// 
			this.timerMonitor.Interval = 200;
			this.timerMonitor.Tick += new System.EventHandler(this.timerMonitor_Tick);
			// 
			// lResult
			// 
			this.lResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lResult.Location = new System.Drawing.Point(236, 225);
			this.lResult.Name = "lResult";
			this.lResult.Size = new System.Drawing.Size(440, 24);
			this.lResult.TabIndex = 2;
			this.lResult.Text = "Результат";
			this.lResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ControlHermTest
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.gbMonSettings);
			this.Controls.Add(this.lResult);
			this.Controls.Add(this.lMeasMonValues);
			this.Controls.Add(this.mChartMon);
			this.Name = "ControlHermTest";
			this.Size = new System.Drawing.Size(691, 480);
			this.gbMonSettings.ResumeLayout(false);
			this.gbMonSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDamping)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHermLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDigits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
