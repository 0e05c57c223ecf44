/*
 * Runs the leak (hermeticity) test and records the visual inspection for the checking devices in
 * the current check. A Tasker drives two task-creating methods. One reads pressure through the
 * HermeticalTester. The other plots that pressure on the chart and copies the tester's messages
 * and progress into labels under the tester's StateChangeLocker. The start/stop button's caption
 * is the only record of whether a test is running. Settings controls write straight into
 * SavedContainer<CheckConfiguration>. The inspection boxes write into ExaminationInfo, and Next
 * stops monitoring and hands over to FinalCheck through the ControlViewer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MChart2;
using ServiceApplication.Check.Common;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.PneumaticOutputCheck.Data;
using ServiceApplication.Types;
using ServiceApplication.Types.Classes;
using VocabularyItemTypes = ServiceApplication.Core.DB.Database.VocabularyItemTypes;


namespace ServiceApplication.PneumaticOutputCheck
{
	/// <summary>
	/// Класс пользовательского элемента, используемого для выполнения герметичности.
	/// </summary>
	[ToolboxItem(false)]
	public partial class HermeticTest : UserControl, ILibraryInterfacePart
	{
		#region Variables

		/// <summary>
		/// Класс дочернего элемента управления.
		/// </summary>
		private ControlViewer mControlViewer;

		/// <summary>
		/// Класс для выполнения проверки герметичности.
		/// </summary>
		private HermeticalTester mHermeticalTester;

		/// <summary>
		/// Класс библиотеки PneumaticOutputCheck.
		/// </summary>
		private LibCheck mLibObject;

		/// <summary>
		/// Класс отображения выбора устройств поверки.
		/// </summary>
		private CheckDeviceSelector mDeviceSelector;

		/// <summary>
		/// Класс отобаржения элемента управления входным сигналом.
		/// </summary>
		private Control mInputSignalControllerDisplay;

		/// <summary>
		/// Класс планировщика задач.
		/// </summary>
		private Tasker mTasker;

		#endregion

		/// <summary>
		/// Конструктор класса.
		/// </summary>
		/// <param name="libObject">Класс библиотеки.</param>
		public HermeticTest(LibCheck libObject)
		{
			// The order of the calls below matters. The tester must exist before the device
			// selector and the combo box, because their handlers use mHermeticalTester. The
			// selector must exist before InitVocabularyBoxes, which reads its selected device. The
			// Tasker is created last, so handlers fired during construction see mTasker as null
			// and skip the monitoring calls.
			InitializeComponent();
			this.mLibObject = libObject;
			this.InitHermeticalTester();
			this.InitDeviceSelector();
			this.labelCurrent.ResetText();
			this.labelResult.ResetText();
			this.Text = "Проверка герметичности и осмотр";
			this.mControlViewer = new ControlViewer(libObject);
			this.InitView();
			this.InitChartMon();
			this.InitInputSignalControllerDisplay();
			this.InitComboBoxHermChecker();
			// dtpTestInterval_ValueChanged saves the interval as "00:mm:ss", so a saved "00:05:30"
			// parses to today at 00:05:30 and the picker shows 05:30. Setting Value here raises
			// the ValueChanged handlers, which write the same values back to the configuration.
			this.dtpTestInterval.Value = DateTime.Parse(SavedContainer<CheckConfiguration>.Instance.HermTestInterval);
			this.numHermLimit.Value =	Convert.ToDecimal(SavedContainer<CheckConfiguration>.Instance.HermTestLimit);
			// numDigits allows 0 to 7 (designer Maximum), so the saved DigitsAfterPoint must lie
			// in that range or NumericUpDown throws ArgumentOutOfRangeException.
			this.numDigits.Value = SavedContainer<CheckConfiguration>.Instance.DigitsAfterPoint;
			// This is set explicitly because when the saved value equals the designer default of
			// 7, ValueChanged does not fire. For example, 3 gives "{0:F3}".
			this.mChartMon.AxisY.Format = "{0:F" + this.numDigits.Value + "}";
			this.InitVocabularyBoxes();
		    this.InitTasker();
		}

		#region Control Initialization

		/// <summary>
		/// Инициализирует вид в соответствии с профаилом поверки.
		/// </summary>
		private void InitView()
		{
			// When the check profile has no hermetic test, only the test controls are hidden. The
			// third main column, where the input-signal display is placed later, gets zero width,
			// and the caption switches to the inspection-only title.
			if (!this.mLibObject.CheckSchema.SecondaryDeviceTitles.IsHermeticTestAwailable)
			{
				this.labelHermetical.Hide(); 
				this.labelTestInterval.Hide();
				this.dtpTestInterval.Hide();
				this.lLimit.Hide();
				this.numHermLimit.Hide();
				this.buttonStartStop.Hide();
				this.pbTest.Hide();
				this.vbHermetical2.Hide();
				this.tlpMain.ColumnStyles[2].Width = 0;
                this.Text = "Осмотр";
			}
		}

        /// <summary>
        /// Инициализирует класс по выполнению герметичности.
        /// </summary>
        private void InitHermeticalTester()
        {
            // Start and Stop from the tester drive the device states and the end-of-test
            // inspection value handled below.
            this.mHermeticalTester = new HermeticalTester(this.mLibObject);
            this.mHermeticalTester.Start += this.hermeticalTester_Start;
            this.mHermeticalTester.Stop += this.hermeticalTester_Stop;
        }

        /// <summary>
        /// Инициализирует задачи постоянными методами.
        /// </summary>
	    private void InitTasker()
	    {
            // Both methods are registered here and later looked up by the same delegate through
            // GetTaskSender in StartMonitoring and StopMonitoring.
            this.mTasker = new Tasker(this);
            this.mTasker.Add(this.monitoringMeasuring_TaskCreatingMethod);
            this.mTasker.Add(this.monitoringViewInformation_TaskCreatingMethod);
		}

        private void InitComboBoxHermChecker()
        {
            // The first item is always the input signal measurer's device. Checking devices are
            // offered as further sources only when the schema has an output signal measurer.
            this.cbHermchecker.Items.Add(((ILibraryControl)this.mLibObject.CheckSchema.InputSignalMeasurer.Device).InstanceName);
            if (this.mLibObject.CheckSchema.OutputSignalMeasurer != null)
            {
                foreach (var checkingDevice in this.mLibObject.CheckSchema.CheckingDeviceList)
                {
                    this.cbHermchecker.Items.Add((checkingDevice as ILibraryControl).InstanceName);
                }
            }

            // Selecting index 0 raises cbHermchecker_SelectedIndexChanged, which binds the
            // tester's TestSignalMeasurer to the instance whose InstanceName matches the item
            // text.
            this.cbHermchecker.SelectedIndex = 0;
        }

        /// <summary>
        /// Инициализирует CheckDeviceSelector.
        /// </summary>
        private void InitDeviceSelector()
        {
            this.mDeviceSelector = new CheckDeviceSelector(this.mLibObject);
            this.mDeviceSelector.SelectedDeviceChanged += this.mDeviceSelector_SelectedDeviceChanged;
            // Row 3 is the main table's 100% row, so the selector takes the free height across all
            // three columns.
            this.tlpMain.Controls.Add(this.mDeviceSelector, 0, 3);
            this.tlpMain.SetColumnSpan(this.mDeviceSelector, 3);
            this.mDeviceSelector.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Re-selecting the current device applies the selector's initial choice.
            this.mDeviceSelector.SelectDevice(this.mDeviceSelector.SelectedCheckingDevice);
        }

        /// <summary>
        /// Инициализирует MChart2.MChartControl2.
        /// </summary>
        private void InitChartMon()
        {
            // The chart holds exactly one series, and the Serie property reads Series[0], so
            // monitoring depends on this call.
            this.mChartMon.AddSerie(new ChartSerie(Color.Navy, 1F, TimeSpan.FromMinutes(1)));
            this.mChartMon.AxisTypeX = AxisValueType.DateTime;
            this.mChartMon.ShowLegend = false;
        }

        /// <summary>
        /// Инициализирует отображение InputSignalController.
        /// </summary>
        private void InitInputSignalControllerDisplay()
        {
            // The control obtained from the device is handed back with ReturnDataOperationControl
            // in BeforeDisposing.
            this.mInputSignalControllerDisplay = this.mLibObject.CheckSchema.InputSignalController.Device.GetDataOperationControl();
            this.tlpMain.Controls.Add(this.mInputSignalControllerDisplay, 2, 0);
            this.mInputSignalControllerDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        }

        /// <summary>
        /// Инициализирует отображение полей внешнего осмотра.
        /// </summary>
        private void InitVocabularyBoxes()
        {
            // The hermetical box is reset rather than loaded from device data; the other three
            // start from the selected device's stored inspection ids.
            this.vbHermetical2.UsingVocabularyItemType = VocabularyItemTypes.Hermetical;
            this.vbHermetical2.TextGuid = Guid.Empty;
            this.vbOperability2.UsingVocabularyItemType = VocabularyItemTypes.Operability;
            this.vbOperability2.TextGuid = this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.OperabilityId;
            this.vbRevision2.UsingVocabularyItemType = VocabularyItemTypes.Revision;
            this.vbRevision2.TextGuid = this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.RevisionId;
            this.vbZero2.UsingVocabularyItemType = VocabularyItemTypes.Zero;
            this.vbZero2.TextGuid = this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.ZeroId;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs on every Dispose call, including disposing == false and the case where
            // components is null.
            this.BeforeDisposing();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Метод выполняемый перед удалением класса.
        /// </summary>
        private void BeforeDisposing()
        {
            // The tasker is disposed before the tester, so no measuring or view task is left to
            // reach a disposed tester.
            this.mTasker.Dispose();
            this.mHermeticalTester.Dispose();
            this.mLibObject.CheckSchema.InputSignalController.Device.ReturnDataOperationControl();
            foreach (var device in this.mLibObject.CheckSchema.CheckingDeviceList)
            {
                // This undoes the HermTest state that hermeticalTester_Start sets on every
                // checking device.
                device.State = CurrentCheckState.NotStarted;
            }
            this.mControlViewer.Dispose();
        }


        /// <summary>
        /// Очищает график.
        /// </summary>
        private void ClearSerie()
        {
            // Both guards are needed because the combo box handler can reach here during
            // construction, before the tasker exists.
            if ((this.mTasker != null) && (this.Serie != null))
            {
                // The receiver stops accepting tasks while the series is cleared, so no view task
                // adds a point mid-clear. Adding is re-enabled afterwards.
                this.mTasker.TaskReceiver.PrepareToStop();
                this.Serie.Clear();
                this.mTasker.TaskReceiver.IsTaskAddingEnadled = true;
            }
        }

        /// <summary>
        /// Метод, который выполняется при ResetControl.
        /// </summary>
        public void PrepareControlBackFromStack()
        {
            // This runs when the control returns from the stack after buttonNext_Click. It
            // disposes the FinalCheck viewer, restarts the monitoring that Next stopped, and
            // re-adds the input-signal display to column 2, row 0.
            this.mLibObject.CheckSchema.InputSignalController.Device.ControllerOptions = SignalControllerOptions.None;
            this.mControlViewer.Dispose();
            this.StartMonitoring();
            this.tlpMain.Controls.Add(this.mInputSignalControllerDisplay, 2, 0);
        }

        /// <summary>
        /// Метод, который выполняется при RelocationControl.
        /// </summary>
        [Obsolete("Не реализован")]
        public void RevokeControlFromInterface()
        {
        }

        /// <summary>
        /// Метод, который выполняется при создании класса. Нужен для инициализации класса, т.к. он сделан сразу несколькок элементов интерфейса.
        /// </summary>
        [Obsolete("Не реализован")]
        public void InitializeData()
        {
        }

        /// <summary>
        /// Сменяет вид при нажатии Start| кнопки Stop при герметичности.
        /// </summary>
        private void ViewReflectOnStartStopClick()
        {
            // The caption is read before it flips. If no test is running, the stop caption is set,
            // so IsHermTestStarted becomes true after this call.
            if (!this.IsHermTestStarted)
            {
                this.buttonStartStop.Text = "Остановить проверку герметичности";
            }
            else
            {
                this.buttonStartStop.Text = "Начать проверку герметичности";
            }

            // While a test runs, neither the signal source nor the checking device can be changed.
            this.cbHermchecker.Enabled = !this.IsHermTestStarted;
            this.mDeviceSelector.Enabled = !this.IsHermTestStarted;
        }

        /// <summary>
        /// Запускает формирование заданий на измерение и обновление отображения.
        /// </summary>
        private void StartMonitoring()
        {
            // Only the creation flags are toggled. The registrations made in InitTasker stay in
            // place.
            this.mTasker.GetTaskSender(this.monitoringViewInformation_TaskCreatingMethod).IsTaskCreatingEnabled = true;
            this.mTasker.GetTaskSender(this.monitoringMeasuring_TaskCreatingMethod).IsTaskCreatingEnabled = true;
        }

        /// <summary>
        /// Останавливает формирование заданий на измерение и обновление отображения.
        /// </summary>
        private void StopMonitoring()
        {
            this.mTasker.GetTaskSender(this.monitoringViewInformation_TaskCreatingMethod).IsTaskCreatingEnabled = false;
            this.mTasker.GetTaskSender(this.monitoringMeasuring_TaskCreatingMethod).IsTaskCreatingEnabled = false;
        }

        #region Склепки для Tasker
        /// <summary>
        /// Загрузка фоновых измерений при простом мониторинге позиционеров.
        /// </summary>
	    private Task monitoringMeasuring_TaskCreatingMethod()
	    {
	        // The pressure read happens synchronously when the Tasker calls this method. Returning
	        // null queues no task, and the reading is left in CurrentPressure for the view task.
	        this.mHermeticalTester.GetCurrentPressure();

            return null;
	    }

	    private Task monitoringViewInformation_TaskCreatingMethod()
	    {
		    // The returned Task appends a point stamped with DateTime.Now whenever the tester
		    // holds a reading.
		    return new Task((executer) =>
            {
                if (this.mHermeticalTester.CurrentPressure != null)
                {
                    this.Serie.Add(DateTime.Now, mHermeticalTester.CurrentPressure.Value);

                    // Live pressure text appears only while no test is running; during a test the
                    // label is fed by CurrentMessage below. For example, 1.23456 with 3 digits
                    // after the point shows as 1.235 followed by the converted HART unit name.
                    if (this.mHermeticalTester.State != HermeticTestState.Running)
                    {
                        this.labelCurrent.Text = $"Результат измерения: {Math.Round(mHermeticalTester.CurrentPressure.Value, SavedContainer<CheckConfiguration>.Instance.DigitsAfterPoint)} {GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mHermeticalTester.CurrentPressure.Units)}";
                    }
                }

                // Messages and progress are read under the tester's lock so they come from one
                // consistent state. An empty message leaves the label's previous text in place.
                lock (this.mHermeticalTester.StateChangeLocker)
                {
                    if (this.mHermeticalTester.CurrentMessage != string.Empty)
                    {
                        this.labelCurrent.Text = mHermeticalTester.CurrentMessage;
                    }

                    if (this.mHermeticalTester.ResultMessage != string.Empty)
                    {
                        this.labelResult.Text = mHermeticalTester.ResultMessage;
                    }

                    this.pbTest.Maximum = 100;
                    // Progress comes from the tester with the elapsed seconds shifted by one, on a
                    // fixed 0–100 scale.
                    this.pbTest.Value = mHermeticalTester.ComputeProgress(this.mHermeticalTester.SecondsTotal, this.mHermeticalTester.SecondsPass + 1d);
                }
            });
	    }

        #endregion Склепки для Tasker

        /// <summary>
        /// Обработчик события выбора устройства поверки.
        /// </summary>
        private void mDeviceSelector_SelectedDeviceChanged(object sender, EventArgs e)
        {
            // The tester is pointed at the newly selected device, and the three per-device boxes
            // reload its stored ids. The hermetical box is not reloaded because its handler writes
            // to every device.
            this.mHermeticalTester.TestCheckingDevice = this.mDeviceSelector.SelectedCheckingDevice;
            this.vbOperability2.TextGuid = this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.OperabilityId;
            this.vbRevision2.TextGuid = this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.RevisionId;
            this.vbZero2.TextGuid = this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.ZeroId;
        }

        #region Обработчики событий интерфейса

        /// <summary>
        /// Обработчик события выбора проверочного устройства.
        /// </summary>
        private void cbHermchecker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Monitoring is stopped, and pending tasks are run before the measurer is swapped, so
            // no queued task mixes the old source with the new one.
            if (this.mTasker != null)
            {
                this.StopMonitoring();
                this.mTasker.TaskReceiver.InvokeTasks();
            }

            lock (mHermeticalTester.StateChangeLocker)
            {
                if (this.cbHermchecker.SelectedItem != null)
                {
                    // Each library instance whose InstanceName equals the selected text is bound.
                    // An instance that is not an IDeviceMeasuring binds null.
                    this.mLibObject.ObjectInstanceCollection.DoAction(
                        libraryControl =>
                        {
                            this.mHermeticalTester.TestSignalMeasurer = libraryControl as IDeviceMeasuring;
                        },
                        libraryControl => libraryControl.InstanceName == this.cbHermchecker.SelectedItem.ToString());
                }

                // The chart is cleared so points from the previous source are not drawn alongside
                // the new source.
                this.ClearSerie();
            }

            if (this.mTasker != null)
            {
                this.StartMonitoring();
            }
        }

        /// <summary>
        /// Обработчик нажатия кнопки STart/Stop.	
        /// </summary>
        private void buttonStartStop_Click(object sender, EventArgs e)
        {
            // The library object is locked first and the tester's state lock second.
            lock (this.mLibObject)
            {
                lock (this.mHermeticalTester.StateChangeLocker)
                {
                    // The state is read before the caption flips. Stopping a running test
                    // re-enables Next, and starting one disables it.
                    this.bNext.Enabled = this.IsHermTestStarted;
                    this.ViewReflectOnStartStopClick();
                    // After ViewReflectOnStartStopClick the state has flipped, so true here means
                    // the user has just started a test.
                    if (this.IsHermTestStarted)
                    {
                        this.labelCurrent.ResetText();
                        this.labelResult.ResetText();
                        // The first argument is the fixed 120-second pressure-controller phase;
                        // the second is the picker interval converted to seconds.
                        this.mHermeticalTester.StartAsync(this.PressureControllerTestSecondsTotal, this.CurrentHermeticalTestSecondsTotal);
                    }
                    else
                    {
                        this.mHermeticalTester.StopAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Обработчик события запуска класса проверки герметичности.
        /// </summary>
        private void hermeticalTester_Start(object sender, EventArgs e)
        {
            foreach (var checkingDevice in this.mLibObject.CheckSchema.CheckingDeviceList)
            {
                // Every checking device is marked as under hermetic test, not just the selected
                // one.
                checkingDevice.State = CurrentCheckState.HermTest;
            }
        }

        /// <summary>
        /// Обработчик события останова класса проверки герметичности.
        /// </summary>
        private void hermeticalTester_Stop(object sender, EventArgs e)
        {
            #region Установка значений в полях внешнего осмотра

            // A Completed test resets the hermetical box. Any other ending sets the not-hermetic
            // text instead.
            if (this.mHermeticalTester.State == HermeticTestState.Completed)
            {
                this.vbHermetical2.TextGuid = Guid.Empty;
            }
            else
            {
                this.vbHermetical2.TextValue = "Система негерметична";
                // If the box did not accept the text, it is added to the vocabulary under a new
                // Guid, and the value is set again.
                if (this.vbHermetical2.TextValue != "Система негерметична")
                {
                    this.vbHermetical2.AddVocabularyItem(Guid.NewGuid(), "Система негерметична");
                    this.vbHermetical2.TextValue = "Система негерметична";
                }
            }

            #endregion

            // If the caption still shows a running test, the tester stopped on its own. The
            // simulated click flips the UI back and calls StopAsync. After a user Stop the caption
            // has already flipped, so no second click happens.
            if (this.IsHermTestStarted)
            {
                this.buttonStartStop.PerformClick();
            }
        }

        #region Поля внешнего осмотра

        /// <summary>
        /// Обработчик события изменения герметичности.
        /// </summary>
        private void vbHermetical2_ValueChanged(object sender, EventArgs e)
        {
            // The hermetical result applies to all checking devices; the other three inspection
            // fields apply only to the selected device.
            foreach (var checkingDevice in this.mLibObject.CheckSchema.CheckingDeviceList)
            {
                checkingDevice.CheckData.ExaminationInfo.HermeticalId = this.vbHermetical2.TextGuid;
                checkingDevice.CheckData.ExaminationInfo.HermeticalValue = this.vbHermetical2.TextValue;
            }
        }
        /// <summary>
        /// Обработчик события ввода работоспособности.
        /// </summary>
        private void vbOperability2_ValueChanged(object sender, EventArgs e)
        {
            this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.OperabilityId = this.vbOperability2.TextGuid;
            this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.OperabilityValue = this.vbOperability2.TextValue;
        }
        /// <summary>
        /// Обработчик события ввода комплекта.
        /// </summary>
        private void vbRevision2_ValueChanged(object sender, EventArgs e)
        {
            this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.RevisionId = vbRevision2.TextGuid;
            this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.RevisionValue = vbRevision2.TextValue;
        }
        /// <summary>
        /// Обработчик события ввода наличия кнопки ноль соответствует.
        /// </summary>
        private void vbZero2_ValueChanged(object sender, EventArgs e)
        {
            this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.ZeroId = vbZero2.TextGuid;
            this.mDeviceSelector.SelectedCheckingDevice.CheckData.ExaminationInfo.ZeroValue = vbZero2.TextValue;
        }

        #endregion

        #region Обработчики события изменения настроек

        /// <summary>
        /// Обработчик события изменения настроек количества знаков после разделителя на числовой панели.
        /// </summary>
        private void numDigits_ValueChanged(object sender, EventArgs e)
        {
            // The saved setting and the chart's Y-axis format change together, for example 2 gives
            // "{0:F2}".
            SavedContainer<CheckConfiguration>.Instance.DigitsAfterPoint = Convert.ToInt32(this.numDigits.Value);
            this.mChartMon.AxisY.Format = "{0:F" + this.numDigits.Value + "}";
        }

        /// <summary>
        /// Обработчик события изменения настроек интервала герметичности.
        /// </summary>
        private void dtpTestInterval_ValueChanged(object sender, EventArgs e)
        {
            // Only minutes and seconds are stored, with hours fixed at 00. For example, 12:30 is
            // saved as "00:12:30".
            SavedContainer<CheckConfiguration>.Instance.HermTestInterval = string.Format("00:{0:mm:ss}", this.dtpTestInterval.Value);
        }

        /// <summary>
        /// Обработчик события изменения настроек порога герметичности.
        /// </summary>
        private void numHermLimit_ValueChanged(object sender, EventArgs e)
        {
            // The limit is stored as a double; the designer default 15 with scale 2 is 0.15.
            SavedContainer<CheckConfiguration>.Instance.HermTestLimit = (double)this.numHermLimit.Value;
        }
        #endregion 

        #endregion Обработчики событий интерфейса

        #region Отображения переходов

        /// <summary>
        /// Обработчик 'нажатия' кнопки Next.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Monitoring stops before FinalCheck is shown. On an exception it is only logged
                // and this control stays in place, so monitoring stays off until it is restarted.
                this.StopMonitoring();
                // Assigning Control makes the viewer show FinalCheck. PrepareControlBackFromStack
                // later disposes the viewer and restarts monitoring.
                this.mControlViewer.Control = new FinalCheck(this.mLibObject);
            }
            catch (Exception exc)
            {
                EventLogger.Instance.Log(exc);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Значение, сколько времени выполнялся бы герметичности, если бы в данный момент была бы запущен сам процесс герметичности.
        /// </summary>
        private int CurrentHermeticalTestSecondsTotal
        {
            get
            {
                var from = DateTime.Now;

                // Only the picker's Minute and Second are used; for example, 05:30 gives a span of
                // 330 seconds.
                var hermeticalTestTimeSpan = DateTime.Now.AddMinutes(this.dtpTestInterval.Value.Minute)
                    .AddSeconds(this.dtpTestInterval.Value.Second);

                LinearRange<DateTime> test = new LinearRange<DateTime>(from, hermeticalTestTimeSpan);

                // DateTime.Now is read twice, and the cast to int truncates, so a few ticks
                // between the reads still give 330.
                return (int)(test.EndBorder - test.StartBorder).TotalSeconds;
            }
        }

        /// <summary>
        /// Длительность проверки регулятора давления в секундах.
        /// </summary>
        private int PressureControllerTestSecondsTotal => 120;

        /// <summary>
        /// Серия точек для графика.
        /// </summary>
        private ChartSerie Serie => this.mChartMon.Series[0];

        /// <summary>
        /// Параметр герметичности
        /// true - процесс запущенн
        /// false - процесс не запушен.
        /// </summary>
        private bool IsHermTestStarted => buttonStartStop.Text == "Остановить проверку герметичности";

        #endregion
    }
}
