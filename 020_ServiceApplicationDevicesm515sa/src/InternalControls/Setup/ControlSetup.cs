/*
 * Runs a pressure monitoring session for the device and shows it as a live number and a chart.
 * Starting the worker captures the mode, units and subrange from the controls, then reads that
 * subrange's upper limit and selects it on the module. While the worker runs, each pass measures
 * pressure under the driver lock and then carries out any zero, scale or reset request queued by
 * the buttons. A 200 ms UI timer reads the last measured value, converts and formats it, and
 * appends it to the chart. The worker and UI share plain fields: the last reading, the range limit
 * and three request flags that the UI sets and the worker clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ServiceApplication.Types;
using MChart2;
using ServiceApplication.Devices.m515sa.Classes.Options;
using Options = ServiceApplication.Devices.m515sa.Classes.Options.Options;
using ServiceApplication.Devices.m515sa.Driver;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Devices.m515sa.InternalControls.Setup
{
	[ToolboxItem(false)]
	public partial class ControlSetup : System.Windows.Forms.UserControl
	{
		private Selroren515 mLibObject;

		/// <summary>
		/// Background loop whose events are handled below; it is disposed in BeforeDisposing.
		/// </summary>
		private MonitorWorker mMonitor;
		/// <summary>
		/// Request flags set by OnClick after the user confirms, and cleared by mMonitor_DoWork
		/// only after the device call returns, so a throwing call leaves its flag set for the next
		/// pass.
		/// </summary>
		private bool mSetZero;
		private bool mSetScale;
		private bool mResetScale;
		private DeviceMode mMonitoringMode;
		/// <summary>
		/// Last pressure written by the worker; the timer reads it in mMonitorReadedUnits.
		/// </summary>
		private double mMonitorReadedValue;
		private double mRange;
		private double mZeroValue;
		private double mScaleValue;
		/// <summary>
		/// Index into ModuleSubrangesUrv, which matches the combo index because mPRanges is built
		/// from that list in the same order.
		/// </summary>
		private int mRangeIndex;
		/// <summary>
		/// Filled by GetModuleSubrangeVPI at start and passed to every MeasurePressure call.
		/// </summary>
		private double mRangeUrv;
		private HartUnits mMonitorReadedUnits;
		/// <summary>
		/// Units the user wants on screen and for reference values entered for zero and scale.
		/// </summary>
		private HartUnits mMonitorWantedUnits;
		private ChartSerie mSerieMon;
		/// <summary>
		/// Text form of each subrange upper limit, bound to the subrange combo.
		/// </summary>
		private List<string> mPRanges;

		public ControlSetup(Selroren515 libObject)
		{
			InitializeComponent();

			mLibObject = libObject;

			// настройка окна
			this.Text = "Настройка модуля давления";

			// инициализация графика
			mSerieMon = new MChart2.ChartSerie(Color.Blue, 1, TimeSpan.FromSeconds(30));
			// The 30 s limit given to the series is replaced at once by the saved display time.
			mChartMon.AddSerie(mSerieMon);
			mChartMon.AxisTypeX = AxisValueType.DateTime;
			mSerieMon.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Setup.TimeDisplay);

			// установка значений из конфигурации
			numMonitoringTimeDisplay.Value = SavedContainer<Options>.Instance.Setup.TimeDisplay;
			// NumericUpDown throws if the saved value lies outside its designer range (display
			// time from 10, digits 0 to 7, damping 1 to 9). These assignments also raise
			// OnSetupChanged when the value changes, which writes the same value back.
			numDigits.Value = SavedContainer<Options>.Instance.Setup.DecimalDigits;

			// установка в прибор
			mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.Setup.Damping;
			// Damping goes to the device variable first; the control assignment repeats it through
			// OnSetupChanged only if the value differs.
			numDamping.Value = SavedContainer<Options>.Instance.Setup.Damping;

			// единицы измерения
			mMonitorWantedUnits = HartUnits.kilopascals;
			mMonitorReadedUnits = HartUnits.kilopascals;

			// интервал регистрации
			dtpMonitoringInterval.Value = DateTime.Now.Date.AddSeconds(SavedContainer<Options>.Instance.Setup.TimeInterval);
			dtpMonitoringInterval.MinDate = DateTime.Now.Date;
			dtpMonitoringInterval.MaxDate = DateTime.Now.Date.AddDays(1.0);

			// создаем поток обработки событий
			mMonitor = new MonitorWorker();
			SelectMode();
			mMonitor.StoppedSync += new EventHandler(mMonitor_StoppedSync);
			mMonitor.Stopped += new EventHandler(mMonitor_Stopped);
			mMonitor.DoWork += new EventHandler(mMonitor_DoWork);
			mMonitor.Started += new EventHandler(mMonitor_Started);
			mMonitor.StartedSync += new EventHandler(mMonitor_StartedSync);

			// запускаем таймер
			timerMonitor.Start();

			// формируем коллекции
			mPRanges = new List<string>();
			foreach (double val in mLibObject.ModuleSubrangesUrv)
			{
				var urv = Convert.ToDouble(val);
				mPRanges.Add(string.Format("{0}", urv));
			}

			// привязываем значения
			cbMonitoringSubranges.DataSource = mPRanges;

			// выбранный поддиапазон
			mRange = 0.0;

			// заполняем ед.измерения
			cbMonitoringMeasPUnits.Items.Clear();

			// добавляем единицы
			foreach (HartUnits unit in UnitsConvertor.GetUnits(Variable.PressureId))
				cbMonitoringMeasPUnits.Items.Add(unit);

			// выбранные ед.измерения
			cbMonitoringMeasPUnits.SelectedItem = HartUnits.kilopascals;

			// Idle state: subrange and unit choice enabled, zero, scale and reset disabled until
			// monitoring starts.
			EnableControls(DeviceMode.Pmeas, false);
		}

		/// <summary>
		/// Перед освобождением ресурсов
		/// </summary>
		void BeforeDisposing()
		{
			// Called from Dispose before the designer components are released.
			mMonitor.Dispose();
		}

		/// <summary>
		/// Старт потока в синхронном режиме
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void mMonitor_StartedSync(object sender, EventArgs e)
		{
			mSerieMon.RegulateCount = true;
			this.mMonitoringMode = DeviceMode.Pmeas;
			this.mMonitorReadedUnits = HartUnits.kilopascals;
			// Captured once per run; EnableControls disables this combo while running, so the
			// choice stays fixed.
			this.mMonitorWantedUnits = (HartUnits)cbMonitoringMeasPUnits.SelectedItem;
			this.mRangeIndex = cbMonitoringSubranges.SelectedIndex;
			EnableControls(mMonitoringMode, true);
			Statuses.Instance.Show(2, 2, "Мониторинг включён", mLibObject.PluginInfo.Guid);
			bMonitoringStartStop.Text = "Остановить";
		}

		/// <summary>
		/// Старт потока обработки событий
		/// </summary>
		/// <param name="sender">Источник события</param>
		/// <param name="e">Аргументы события</param>
		void mMonitor_Started(object sender, EventArgs e)
		{
			// получим ВПИ выбранного поддиапазона
			if (mMonitoringMode == DeviceMode.Pmeas)
			{
				// On failure the worker is stopped and mRangeUrv is not used; on success the
				// module is switched to the range 0 to that limit in kilopascals.
				PKDE result = mLibObject.Driver.GetModuleSubrangeVPI(mRangeIndex, out mRangeUrv);
				if (result != PKDE.Success)
				{
					MessageBox.Show(mLibObject.HostWindow.Win,
						"Не удалось получить ВПИ выбранного поддиапазона, возможно нет связи с устройством",
						mLibObject.InstanceName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					mMonitor.Stop();
				}

				// выберем поддиапазон на входе модуля (давление всегда идет именно сюда)
				else
				{
					if (!mLibObject.SetRange(Variable.PressureId, new LoadPoint(mRangeUrv, HartUnits.kilopascals),
						new LoadPoint(0.0, HartUnits.kilopascals)))
					{
						MessageBox.Show(mLibObject.HostWindow.Win,
							"Не удалось выбрать поддиапазон, возможно нет связи с устройством",
							mLibObject.InstanceName, MessageBoxButtons.OK, MessageBoxIcon.Error);
						mMonitor.Stop();
					}
					else
						mRange = mRangeUrv;
				}
			}

			// подключение AV-метра и установка режимов

			// режим "Ток"
			if (mMonitoringMode == DeviceMode.Imeas)
			{
				// установка единиц измерения
				mMonitorReadedUnits = HartUnits.milliamperes;
				mMonitorWantedUnits = HartUnits.milliamperes;
				// подключение AV-метра
				bool connected;
				// A message and stop happen only when the query succeeded and then connecting
				// failed; a failed query alone does neither.
				PKDE resultGetAV = mLibObject.Driver.IsAVMeterConnected(out connected);
				if (resultGetAV == PKDE.Success)
				{
					if (!connected)
						resultGetAV = mLibObject.Driver.ConnectAVMeter();
					if (resultGetAV != PKDE.Success)
					{
						MessageBox.Show(mLibObject.HostWindow.Win,
							"Не удалось подключить AV-метр", mLibObject.InstanceName,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						mMonitor.Stop();
					}
				}
			}

			// режим "Напряжение"
			if (mMonitoringMode == DeviceMode.Umeas)
			{
				// установка единиц измерения
				mMonitorReadedUnits = HartUnits.volts;
				mMonitorWantedUnits = HartUnits.volts;
				// подключение AV-метра
				bool connected;
				PKDE resultGetAV = mLibObject.Driver.IsAVMeterConnected(out connected);
				if (resultGetAV == PKDE.Success)
				{
					if (!connected)
						resultGetAV = mLibObject.Driver.ConnectAVMeter();
					if (resultGetAV != PKDE.Success)
					{
						MessageBox.Show(mLibObject.HostWindow.Win,
							"Не удалось подключить AV-метр", mLibObject.InstanceName,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						mMonitor.Stop();
					}
				}
			}
		}

		/// <summary>
		/// Cобытие выполнения потока обработки, в котором должна
		/// быть размещена вся вычислительная работа
		/// </summary>
		/// <param name="sender">Источник события</param>
		/// <param name="e">Аргументы события</param>
		private void mMonitor_DoWork(object sender, EventArgs e)
		{
			// Starts as a non-success code so it reads Success only after a measurement succeeds.
			PKDE resultMeasure = PKDE.InvalidHandle;

			try
			{
				// читаем значение
				if (mLibObject.Driver.Wait(50000, mLibObject.InstanceName))
				{
					try
					{
					if (mMonitoringMode == DeviceMode.Pmeas)
					{
						double val;
						resultMeasure = mLibObject.Driver.MeasurePressure(mRangeUrv, out val);
						if (resultMeasure == PKDE.Success)
						{
							// сохраним результат в переменных
							mLibObject.Vars.Pmeas.SubValues["Value"].Value = val;
							// The value is stored in the device variables first and read back from
							// there as the displayed reading.
							mMonitorReadedValue = mLibObject.Vars.Pmeas.SubValues["Value"].Value;
						}
					}
					}
					finally
					{
						mLibObject.Driver.Release();
					}
				}

				// уснём
				mLibObject.Sleep(50);

				// Queued requests run after the measurement in the order zero, scale, reset, each
				// within the same pass.
				if (mSetZero)
				{
					Statuses.Instance.Show(1, 2, "Обнуление...", mLibObject.PluginInfo.Guid);
					// The entered reference is converted from the displayed units to kilopascals,
					// e.g. 1 bar becomes 100 kPa.
					mLibObject.SetZero(UnitsConvertor.Convert(mZeroValue, mMonitorWantedUnits, HartUnits.kilopascals));
					mLibObject.Sleep(100);
					Statuses.Instance.Show(2, 2, "Обнуление завершено", mLibObject.PluginInfo.Guid);
					mSetZero = false;
				}
				if (mSetScale)
				{
					Statuses.Instance.Show(1, 2, "Калибровка...", mLibObject.PluginInfo.Guid);
					// Calibration pairs the last reading, still in kilopascals as read from the
					// device, with the reference value the user entered in the shown units, brought
					// to kilopascals.
					mLibObject.SetScale(mMonitorReadedValue, UnitsConvertor.Convert(mScaleValue, mMonitorWantedUnits, HartUnits.kilopascals));
					mLibObject.Sleep(100);
					Statuses.Instance.Show(2, 2, "Калибровка завершена", mLibObject.PluginInfo.Guid);
					mSetScale = false;
				}
				if (mResetScale)
				{
					Statuses.Instance.Show(1, 2, "Сброс корректировки...", mLibObject.PluginInfo.Guid);
					// Returns the scale correction to its initial state; the user confirmed this
					// in OnClick.
					mLibObject.ResetScale();
					mLibObject.Sleep(100);
					Statuses.Instance.Show(2, 2, "Сброс завершён", mLibObject.PluginInfo.Guid);
					mResetScale = false;
				}
			}
			catch (System.Exception ex)
			{
				// Any failure in the pass is logged and swallowed, so the worker keeps running.
				EventLogger.Instance.Log(ex);
			}
		}

		/// <summary>
		/// Останов потока
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void mMonitor_Stopped(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Останов в синхронном режиме
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void mMonitor_StoppedSync(object sender, EventArgs e)
		{
			Statuses.Instance.Show(2, 2, "Мониторинг остановлен", mLibObject.PluginInfo.Guid);
			// Re-enables the selection combos and disables the zero, scale and reset buttons.
			EnableControls(this.mMonitoringMode, false);
			bMonitoringStartStop.Text = "Запустить";
		}

		/// <summary>
		/// The second check runs after the first, so the click starts a run only if the worker is
		/// idle by then; whether a running worker restarts on the same click depends on whether
		/// Stop leaves it Idle on return.
		/// </summary>
		private void OnMonitorStartStopClick(object sender, EventArgs e)
		{
			// остановка потока мониторирования
			if (mMonitor.State != ServiceApplication.Types.MonitorWorker.States.Idle)
				mMonitor.Stop();

			// старт потока мониторирования
			if (mMonitor.State == ServiceApplication.Types.MonitorWorker.States.Idle)
			{
				// The chart is emptied so a new run does not join points from the previous one.
				mSerieMon.Clear();
				mMonitor.Start();
			}
		}

		/// <summary>
		/// Выбор режим  
		/// </summary>
		private void SelectMode()
		{
		}

		/// <summary>
		/// Изменение интервала между измерениями
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void OnSetupChanged(object sender, EventArgs e)
		{
			// Each control writes only its own setting to the saved options; the display time also
			// resets the chart's time window.
			if (sender == numMonitoringTimeDisplay)
			{
				SavedContainer<Options>.Instance.Setup.TimeDisplay = Convert.ToInt32(numMonitoringTimeDisplay.Value);
				mSerieMon.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Setup.TimeDisplay);
			}

			if (sender == numDigits)
				SavedContainer<Options>.Instance.Setup.DecimalDigits = Convert.ToInt32(numDigits.Value);

			if (sender == numDamping)
			{
				SavedContainer<Options>.Instance.Setup.Damping = Convert.ToInt32(numDamping.Value);
				mLibObject.Vars.Pmeas.Damping = SavedContainer<Options>.Instance.Setup.Damping;
			}

			// Only the time of day counts, e.g. 01:02:03 gives 3 + 120 + 3600 = 3723 seconds.
			if (sender == dtpMonitoringInterval)
				SavedContainer<Options>.Instance.Setup.TimeInterval =
					dtpMonitoringInterval.Value.Second + dtpMonitoringInterval.Value.Minute * 60 +
					dtpMonitoringInterval.Value.Hour * 3600;
		}

		private void bMonLogClear_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Buttons act only in pressure mode; zero and scale store the reference value and set a
		/// flag, which the worker picks up on its next pass.
		/// </summary>
		private void OnClick(object sender, EventArgs e)
		{
			// обнуление
			if (sender == bZero && mMonitoringMode == DeviceMode.Pmeas)
			{
				using (FormQuery query = 
					new FormQuery("Обнуление", "Введите эталонное значение текущего давления", 0.0, -100.0, 1e6))
				{
					if (query.ShowDialog() == DialogResult.OK)
					{
						mZeroValue = query.Value;
						mSetZero = true;
					}
				}
			}

			// калибровка
			if (sender == bScale && mMonitoringMode == DeviceMode.Pmeas)
			{
				using (FormQuery query =
					new FormQuery("Калибровка", "Введите эталонное значение текущего давления", 0.0, -100.0, 1e6))
				{
					if (query.ShowDialog() == DialogResult.OK)
					{
						mScaleValue = query.Value;
						mSetScale = true;
					}
				}
			}

			// сброс
			if (sender == bReset && mMonitoringMode == DeviceMode.Pmeas)
			{
				// Cancel is the default button, so pressing Enter does not reset the calibration.
				if (MessageBox.Show(mLibObject.HostWindow.Win,
					"Сброс калибровочной информации в исходное состояние может \nпривести к изменению метрологически характеристик.\n" +
					"Продолжить?", "Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
					== DialogResult.OK)
				{
					mResetScale = true;
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread every 200 ms; nothing is shown unless the worker is in the Run
		/// state.
		/// </summary>
		private void timerMonitor_Tick(object sender, EventArgs e)
		{
			//  если мониторинг запущен, то отобразим значения
			if (mMonitor.State == MonitorWorker.States.Run)
			{
				// если выбран режим Pmeas, то производим переформатирование полученного давления
				// согласно выбранным ед.измерения
				string valueStr;
				// Only pressure is converted to the wanted units; other modes show the value in
				// the units it was read in.
				LoadPoint lp = new LoadPoint(mMonitorReadedValue, mMonitorReadedUnits);
				if (mMonitoringMode == DeviceMode.Pmeas)
					lp = UnitsConvertor.Convert(lp, mMonitorWantedUnits);

				// The format is built from the saved digits, e.g. 3 digits gives "{0:F3} {1}", so
				// 101.32549 shows as 101.325 followed by the units text.
				valueStr = string.Format("{0:F" + SavedContainer<Options>.Instance.Setup.DecimalDigits.ToString() + "} {1}",
					Math.Round(lp.Value, SavedContainer<Options>.Instance.Setup.DecimalDigits),
					GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(lp.Units));

				// отображаем значение
				lMeasMonValues.Text = valueStr;

				// добавляем на график
				mSerieMon.Add(DateTime.Now, lp.Value);
			}
		}

		/// <summary>
		/// Установка доступности элементов управления, согласно выбранному режиму
		/// </summary>
		/// <param name="mode">режим прибора</param>
		/// <param name="start">вызывается при запуске мониторирования</param>
		private void EnableControls(DeviceMode mode, bool start)
		{
			// Only pressure mode changes control states; the current and voltage modes leave them
			// as they are.
			switch (mode)
			{
				// измерение давления
				case DeviceMode.Pmeas:
					cbMonitoringSubranges.Enabled = !start;
					cbMonitoringMeasPUnits.Enabled = !start;
					bZero.Enabled = start;
					bScale.Enabled = start;
					bReset.Enabled = start;
					break;

				// подключение дополнительного AV-метра
				case DeviceMode.Imeas:
				case DeviceMode.Umeas:
					break;
			}
		}

		private void mChartMon_Load(object sender, EventArgs e)
		{
		}
	}
}
