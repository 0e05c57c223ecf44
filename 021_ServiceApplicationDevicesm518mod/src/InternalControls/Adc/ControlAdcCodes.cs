/*
 * Shows the raw ADC pressure and temperature codes streamed from the device and lets the user
 * change the ADC gains of a chosen subrange. A MonitorWorker runs the exchange. Started connects,
 * selects the subrange and reads its gains. DoWork either writes a pending gain change that the
 * Set button flagged, or polls the ADC codes into the Pcode and Tcode sub-values of the library
 * object. The Sync handlers switch the buttons and the combo box. A 50 ms UI timer reads those
 * sub-values, converts them to voltages with the last gains read from the device, and shows them
 * in a label and on two charts.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ServiceApplication.Types;
using ServiceApplication.Core;
using ServiceApplication.Devices.m518module.Driver;
using ServiceApplication.Devices.m518module.Classes.Options;
using Options = ServiceApplication.Devices.m518module.Classes.Options.Options;
using ServiceApplication.Core.Logger;
// Графики https://code.google.com/p/mchart/

namespace ServiceApplication.Devices.m518module.InternalControls.Adc
{
    /// <summary>
    /// Keeps this control out of the designer toolbox. The constructor needs the library object.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ControlAdcCodes : UserControl
    {
        #region Закрытые поля класса
        /// <summary>
        /// Object of lib from lib listing
        /// </summary>
        private Selroren518Module mLibObject;
        /// <summary>
        /// Выбранный поддиапазон
        /// </summary>
        private int mRangeIndex;
        /// <summary>
        /// Мониторинг - серия значений данных - давление
        /// </summary>
        private MChart2.ChartSerie mSerieMonP;
        /// <summary>
        /// Мониторинг - серия значений данных - температура
        /// </summary>
        private MChart2.ChartSerie mSerieMonT;
        /// <summary>
        /// Объект мониторинг
        /// </summary>
        private MonitorWorker mMonitor;
        /// <summary>
        /// Старые коэффициенты
        /// </summary>
        private int mOldPcoeff,mOldTcoeff;
        /// <summary>
        /// Новые коэффициенты
        /// </summary>
        private int mNewPcoeff,mNewTcoeff;
        /// <summary>
        /// Устанавливать новые коэффициенты
        /// </summary>
        private bool mSetNewCoeffs;
        #endregion
        #region Предустановки
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="libObject">Object of lib from lib listing</param>
        public ControlAdcCodes(Selroren518Module libObject)
            : base()
        {
            // Инициализация элементов формы
            InitializeComponent();
            // Читаем переданное
            mLibObject = libObject;
            #region Мониторинг
            // Both series take the saved display interval in seconds as a TimeSpan; OnSetupChanged
            // later updates the same value through LimitTime.
            mSerieMonP = new MChart2.ChartSerie(System.Drawing.Color.Blue, 1, TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adc.TimeDisplay));
            mChartMonP.AddSerie(mSerieMonP);
            mChartMonP.AxisTypeX = MChart2.AxisValueType.DateTime;
            mChartMonP.AxisY.Format = "{0:F0}";
            mSerieMonT = new MChart2.ChartSerie(System.Drawing.Color.Blue, 1, TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adc.TimeDisplay));
            mChartMonT.AddSerie(mSerieMonT);
            mChartMonT.AxisTypeX = MChart2.AxisValueType.DateTime;
            mChartMonT.AxisY.Format = "{0:F0}";
            // This line must follow the creation of both series: ValueChanged is already hooked
            // here, and OnSetupChanged touches both series. A saved value under the numeric's
            // minimum of 10 makes NumericUpDown throw.
            numMonitoringTimeDisplay.Value = SavedContainer<Options>.Instance.Adc.TimeDisplay;
            // -1 means no subrange is chosen; StartedSync copies the combo selection here.
            mRangeIndex = -1;
            mOldPcoeff = 0;
            mOldTcoeff = 0;
            mNewPcoeff = 0;
            mNewTcoeff = 0;
            mSetNewCoeffs = false;
            // Lifecycle handlers: the Sync pair updates controls, and Started and DoWork talk to
            // the device.
            mMonitor = new MonitorWorker();
            mMonitor.StoppedSync += mMonitor_StoppedSync;
            mMonitor.Stopped += mMonitor_Stopped;
            mMonitor.DoWork += new EventHandler(mMonitor_DoWork);
            mMonitor.Started += mMonitor_Started;
            mMonitor.StartedSync += new EventHandler(mMonitor_StartedSync);
            #endregion
            // Запускаем режим
            SelectMode();
            // The timer runs for the whole life of the control; its handler returns at once unless
            // the monitor is in Run.
            timerMonitor.Start();
        }
        /// <summary>
        /// Перед сокрытием
        /// </summary>
        private void BeforeDisposing()
        {
            // Монитор
            mMonitor.Dispose();
        }
        #endregion
        #region Мониторинг
        /// <summary>
        /// Старт мониторинга синхронно
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mMonitor_StartedSync(object sender, EventArgs e)
        {
            numMonitoringTimeDisplay.Value = SavedContainer<Options>.Instance.Adc.TimeDisplay;
            // Выбранный поддиапазон
            mRangeIndex = cbMonitoringSubranges.SelectedIndex;
            // Активация
            bSetCoeffs.Enabled = true;
            bMonitoringStartStop.Text = "Остановить";
            cbMonitoringSubranges.Enabled = false;
        }
        /// <summary>
        /// Старт мониторинга
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mMonitor_Started(object sender, EventArgs e)
        {
            // Connects only when not already connected. If connecting fails, the monitor is
            // stopped and no gains are read.
            bool result = true;
            if (!mLibObject.IsConnected)
                result = mLibObject.Connect();
            // Если все ок
            if (result)
            {
                int pCoeff = 0;
                int tCoeff = 0;
                // Выставляем выбранный поддиапазон
                Statuses.Instance.Show(1, 3, "Выбор поддиапазона", mLibObject.StatusId);
                // Selects the subrange first and pauses 100 ms, then reads that subrange's gains.
                mLibObject.SelectPressureRangeVirtual(mRangeIndex);
                mLibObject.Sleep(100);
                // Считываем настройки усиления
                Statuses.Instance.Show(2, 3, "Получение текущих коэффициентов усиления АЦП", mLibObject.StatusId);
                mLibObject.GetGainsOfRange(mRangeIndex, out pCoeff, out tCoeff);
                // Сохраняем для повторного использования
                mOldPcoeff = pCoeff;
                // These become the gains that timerMonitor_Tick uses to convert codes to voltages.
                mOldTcoeff = tCoeff;
                // Выводим сообщение
                Statuses.Instance.Show(3, 3, "Мониторинг запущен", mLibObject.StatusId);
            }
            else mMonitor.Stop();
        }
        /// <summary>
        /// Работа мониторинга
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mMonitor_DoWork(object sender, EventArgs e)
        {
            try
            {
                // Нужно ли установить новые коэффициенты
                if (mSetNewCoeffs)
                {
                    // Выводим сообщение
                    Statuses.Instance.Show(1, 3, "Установка новых коэффициентов усиления АЦП", mLibObject.StatusId);
                    // Установка коэффициентов усиления
                    mLibObject.SetGainsForRange(mRangeIndex, mNewPcoeff, mNewTcoeff);
                    // Считываем вновь установленные коэффициенты обратно
                    mLibObject.GetGainsOfRange(mRangeIndex, out mOldPcoeff, out mOldTcoeff);
                    // The gains are read back right after writing, so the display uses what the
                    // device holds rather than what was typed.
                    Statuses.Instance.Show(2, 3, "Перезагрузка памяти", mLibObject.StatusId);
                    // Перезагружаем память
                    mLibObject.MemoryReload();
                    // Сообщение
                    Statuses.Instance.Show(3, 3, "Мониторинг запущен", mLibObject.StatusId);
                    // Сбрасываем сигнал
                    mSetNewCoeffs = false;
                }
                else
                {
                    // Монитор
                    Driver518AnswerGetAdcCodes getAdcCodesAnswer = mLibObject.Driver.Exchange(new Driver518RequestGetAdcCodes()) as Driver518AnswerGetAdcCodes;
                    // The test depends on the boolean conversion defined by the answer type; when
                    // it is false, the sub-values keep their last codes.
                    if (getAdcCodesAnswer)
                    {
                        // Формируем значения
                        mLibObject.Vars.Pmeas.SubValues["Pcode"].Value = getAdcCodesAnswer.PressureCode;
                        // These sub-values hand the codes from the worker to timerMonitor_Tick.
                        mLibObject.Vars.Pmeas.SubValues["Tcode"].Value = getAdcCodesAnswer.TemperatureCode;
                    }
                }
                // Ждем
                mLibObject.Sleep(10);
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
        }
        /// <summary>
        /// Останов мониторинга
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mMonitor_Stopped(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Останов мониторинга синхронно
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mMonitor_StoppedSync(object sender, EventArgs e)
        {
            // Returns the controls to the idle layout: Set is disabled and the subrange can be
            // chosen again.
            Statuses.Instance.Show(2, 2, "Мониторинг остановлен", mLibObject.StatusId);
            bSetCoeffs.Enabled = false;
            bMonitoringStartStop.Text = "Запустить";
            cbMonitoringSubranges.Enabled = true;
        }
        /// <summary>
        /// Останов пуск мониторинга
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnMonitorStartStopClick(object sender, EventArgs e)
        {
            // Если есть что стопить, то стопим
            if (mMonitor.State != MonitorWorker.States.Idle)
                mMonitor.Stop();
            // Если готов, можем запустить
            if (mMonitor.State == MonitorWorker.States.Idle)
            {
                // Сначала очищаем серии
                mSerieMonP.Clear();
                mSerieMonT.Clear();
                // Стартуем
                mMonitor.Start();
            }
        }
        #endregion
        #region Выбор режима и режимы
        /// <summary>
        /// Выбор режима работы и режимы
        /// </summary>
        private void SelectMode()
        {
            // Мониторинг
            cbMonitoringSubranges.Items.Clear();
            // Заполняем
            foreach (var item in mLibObject.Subranges)
                cbMonitoringSubranges.Items.Add(string.Format("{0}...{1} {2}", Math.Round(item.PressureLow, 5), Math.Round(item.PressureHigh, 5),
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(HartUnits.kilopascals)));
            // Если есть, то выбираем первый
            if (cbMonitoringSubranges.Items.Count > 0)
                cbMonitoringSubranges.SelectedIndex = 0;
        }
        #endregion
        #region События ввода данных мониторинга и установки данных в прибор
        /// <summary>
        /// При нажатии кнопок на форме или изменениях на нумерике
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnSetupChanged(object sender, EventArgs e)
        {
            // Интервал графика
            if (sender == numMonitoringTimeDisplay)
            {
                // Сохраняем
                SavedContainer<Options>.Instance.Adc.TimeDisplay = Convert.ToInt32(numMonitoringTimeDisplay.Value);
                // Both series get the new interval at once, so the charts rescale without a
                // restart.
                mSerieMonP.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adc.TimeDisplay);
                mSerieMonT.LimitTime = TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Adc.TimeDisplay);
            }
            // Keeps the pending gains in step with the numeric fields; OnClick reads the fields
            // again when Set is pressed.
            if (sender == numPcoeff) mNewPcoeff = Convert.ToInt32(numPcoeff.Value);
            if (sender == numTcoeff) mNewTcoeff = Convert.ToInt32(numTcoeff.Value);
        }
        #endregion
        #region Мониторинг
        /// <summary>
        /// Очистка лога выполнения мониторинга
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bMonLogClear_Click(object sender, EventArgs e)
        {
        }
        #endregion
        #region События нажатия кнопок
        /// <summary>
        /// Обработчики нажатий
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClick(object sender, EventArgs e)
        {
            // Set only raises a flag; the next DoWork pass writes the gains, reads them back and
            // clears the flag.
            if (sender == bSetCoeffs)
            {
                // Сохраняем новые коэффициенты
                mNewPcoeff = Convert.ToInt32(numPcoeff.Value);
                mNewTcoeff = Convert.ToInt32(numTcoeff.Value);
                // Выставляем их установку монитором
                mSetNewCoeffs = true;
            }
        }
        #endregion
        #region Обработчик таймера
        /// <summary>
        /// Обработка таймера
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerMonitor_Tick(object sender, EventArgs e)
        {
            // Ничего не делаем, если находимся вне мониторинга
            if (mMonitor.State != MonitorWorker.States.Run) return;
            // Если порт закрыт, останавливаем
            if (!mLibObject.Driver.IsOpen)
            {
                // After Stop the method goes on and refreshes the display once more from the last
                // stored codes.
                mMonitor.Stop();
            }
            // По последнему прочтенному
            string strMeasMonValues;
            // Коды: Три байта и возможна отрицательная
            int pCode = Convert.ToInt32(mLibObject.Vars.Pmeas.SubValues["Pcode"].Value);
            // The device codes are three bytes and may be negative, so both are read as int.
            int tCode = Convert.ToInt32(mLibObject.Vars.Pmeas.SubValues["Tcode"].Value);
            // Напряжения
            double pVol = GetVoltage(mOldPcoeff, pCode);
            // Uses the gains last read from the device, not the values in the numeric fields.
            double tVol = GetVoltage(mOldTcoeff, tCode);
            // Отображаемая информация
            strMeasMonValues = string.Format("Pcode x{2}: {0} ({0:X4}) [{4:F8}], Tcode x{3}: {1} ({1:X4}) [{5:F8}]",
                Convert.ToInt32(pCode),
                Convert.ToInt32(tCode),
                mOldPcoeff,
                mOldTcoeff,
                pVol,
                tVol);
            // Выводим
            lMeasMonValues.Text = strMeasMonValues;
            // Запись
            mSerieMonP.Add(DateTime.Now, pCode);
            // The charts plot raw codes, not voltages, against the wall-clock time of the tick.
            mSerieMonT.Add(DateTime.Now, tCode);
        }
        #endregion
        #region Преобразование кода в напряжение
        /// <summary>
        /// Converts a 24-bit offset code to volts: the 2.5 V span is divided by 2^gain, and the
        /// code is measured from mid-scale 8388608 (2^23). Example: gain 0 and code 12582912 give
        /// (12582912 - 8388608) * 2.5 / 8388608 = 1.25 V; gain 3 and code 0 give -0.3125 V.
        /// </summary>
        private double GetVoltage(int gain, int code)
        {
            // Начинаем с максимально возможного напряжения
            double ampl = 2.5;
            // Делим его на усиление
            double gainValue = Math.Pow(2, gain);
            ampl = ampl / gainValue;
            // Вычисляем вес единицы
            double weight = ampl / 8388608;
            // Находим преставление сотни
            double value = code - 8388608;
            // Умножаем его на вес
            double res = value * weight;
            // Возвращаем
            return res;
        }
        #endregion
        #region Автоматически сгенерированный код
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // Runs whatever the value of disposing, so the monitor is disposed on every call to
            // Dispose(bool), before the child controls.
            BeforeDisposing();
            #region Стандартная инструкция
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
            #endregion
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbMonSettings = new System.Windows.Forms.GroupBox();
            this.cbMonitoringSubranges = new System.Windows.Forms.ComboBox();
            this.bSetCoeffs = new System.Windows.Forms.Button();
            this.bMonitoringStartStop = new System.Windows.Forms.Button();
            this.numTcoeff = new System.Windows.Forms.NumericUpDown();
            this.numPcoeff = new System.Windows.Forms.NumericUpDown();
            this.numMonitoringTimeDisplay = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lMeasMonValues = new System.Windows.Forms.Label();
            this.mChartMonP = new MChart2.MChartControl2();
            this.timerMonitor = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.mChartMonT = new MChart2.MChartControl2();
            this.gbMonSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTcoeff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPcoeff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMonSettings
            // 
            this.gbMonSettings.Controls.Add(this.cbMonitoringSubranges);
            this.gbMonSettings.Controls.Add(this.bSetCoeffs);
            this.gbMonSettings.Controls.Add(this.bMonitoringStartStop);
            this.gbMonSettings.Controls.Add(this.numTcoeff);
            this.gbMonSettings.Controls.Add(this.numPcoeff);
            this.gbMonSettings.Controls.Add(this.numMonitoringTimeDisplay);
            this.gbMonSettings.Controls.Add(this.label3);
            this.gbMonSettings.Controls.Add(this.label1);
            this.gbMonSettings.Controls.Add(this.label4);
            this.gbMonSettings.Controls.Add(this.label2);
            this.gbMonSettings.Location = new System.Drawing.Point(3, 3);
            this.gbMonSettings.Name = "gbMonSettings";
            this.gbMonSettings.Size = new System.Drawing.Size(231, 200);
            this.gbMonSettings.TabIndex = 0;
            this.gbMonSettings.TabStop = false;
            this.gbMonSettings.Text = "Настройка";
            // 
            // cbMonitoringSubranges
            // 
            this.cbMonitoringSubranges.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMonitoringSubranges.FormattingEnabled = true;
            this.cbMonitoringSubranges.Location = new System.Drawing.Point(109, 19);
            this.cbMonitoringSubranges.Name = "cbMonitoringSubranges";
            this.cbMonitoringSubranges.Size = new System.Drawing.Size(116, 21);
            this.cbMonitoringSubranges.TabIndex = 1;
            // 
            // bSetCoeffs
            // 
            this.bSetCoeffs.BackColor = System.Drawing.Color.Transparent;
            this.bSetCoeffs.Cursor = System.Windows.Forms.Cursors.Default;
            this.bSetCoeffs.Enabled = false;
            this.bSetCoeffs.Location = new System.Drawing.Point(190, 89);
            this.bSetCoeffs.Name = "bSetCoeffs";
            this.bSetCoeffs.Size = new System.Drawing.Size(35, 46);
            this.bSetCoeffs.TabIndex = 8;
            this.bSetCoeffs.Text = "Set";
            this.bSetCoeffs.UseVisualStyleBackColor = true;
            this.bSetCoeffs.Click += new System.EventHandler(this.OnClick);
            // 
            // bMonitoringStartStop
            // 
            this.bMonitoringStartStop.BackColor = System.Drawing.Color.Transparent;
            this.bMonitoringStartStop.Cursor = System.Windows.Forms.Cursors.Default;
            this.bMonitoringStartStop.Location = new System.Drawing.Point(9, 141);
            this.bMonitoringStartStop.Name = "bMonitoringStartStop";
            this.bMonitoringStartStop.Size = new System.Drawing.Size(216, 23);
            this.bMonitoringStartStop.TabIndex = 9;
            this.bMonitoringStartStop.Text = "Запустить";
            this.bMonitoringStartStop.UseVisualStyleBackColor = true;
            this.bMonitoringStartStop.Click += new System.EventHandler(this.OnMonitorStartStopClick);
            // 
            // numTcoeff
            // 
            this.numTcoeff.Location = new System.Drawing.Point(109, 115);
            this.numTcoeff.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numTcoeff.Name = "numTcoeff";
            this.numTcoeff.Size = new System.Drawing.Size(75, 20);
            this.numTcoeff.TabIndex = 7;
            this.numTcoeff.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numTcoeff.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // numPcoeff
            // 
            this.numPcoeff.Location = new System.Drawing.Point(109, 89);
            this.numPcoeff.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numPcoeff.Name = "numPcoeff";
            this.numPcoeff.Size = new System.Drawing.Size(75, 20);
            this.numPcoeff.TabIndex = 5;
            this.numPcoeff.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.numPcoeff.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // numMonitoringTimeDisplay
            // 
            this.numMonitoringTimeDisplay.Location = new System.Drawing.Point(109, 63);
            this.numMonitoringTimeDisplay.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numMonitoringTimeDisplay.Name = "numMonitoringTimeDisplay";
            this.numMonitoringTimeDisplay.Size = new System.Drawing.Size(116, 20);
            this.numMonitoringTimeDisplay.TabIndex = 3;
            this.numMonitoringTimeDisplay.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numMonitoringTimeDisplay.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 117);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Tcoeff:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 91);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Pcoeff:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Поддиапазон:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Интер. графика, с:";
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
            // mChartMonP
            // 
            this.mChartMonP.AxisTypeX = MChart2.AxisValueType.Double;
            this.mChartMonP.AxisTypeY = MChart2.AxisValueType.Double;
            this.mChartMonP.BackColor = System.Drawing.Color.Transparent;
            this.mChartMonP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mChartMonP.Location = new System.Drawing.Point(0, 0);
            this.mChartMonP.Margin = new System.Windows.Forms.Padding(15);
            this.mChartMonP.Name = "mChartMonP";
            this.mChartMonP.Padding = new System.Windows.Forms.Padding(5);
            this.mChartMonP.ShowLegend = false;
            this.mChartMonP.Size = new System.Drawing.Size(448, 218);
            this.mChartMonP.TabIndex = 0;
            // 
            // timerMonitor
            // 
            this.timerMonitor.Interval = 50;
            this.timerMonitor.Tick += new System.EventHandler(this.timerMonitor_Tick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(240, 41);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.mChartMonP);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.mChartMonT);
            this.splitContainer1.Size = new System.Drawing.Size(448, 436);
            this.splitContainer1.SplitterDistance = 218;
            this.splitContainer1.TabIndex = 14;
            // 
            // mChartMonT
            // 
            this.mChartMonT.AxisTypeX = MChart2.AxisValueType.Double;
            this.mChartMonT.AxisTypeY = MChart2.AxisValueType.Double;
            this.mChartMonT.BackColor = System.Drawing.Color.Transparent;
            this.mChartMonT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mChartMonT.Location = new System.Drawing.Point(0, 0);
            this.mChartMonT.Margin = new System.Windows.Forms.Padding(15);
            this.mChartMonT.Name = "mChartMonT";
            this.mChartMonT.Padding = new System.Windows.Forms.Padding(5);
            this.mChartMonT.ShowLegend = false;
            this.mChartMonT.Size = new System.Drawing.Size(448, 214);
            this.mChartMonT.TabIndex = 0;
            // 
            // ControlAdcCodes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.gbMonSettings);
            this.Controls.Add(this.lMeasMonValues);
            this.Name = "ControlAdcCodes";
            this.Size = new System.Drawing.Size(691, 480);
            this.gbMonSettings.ResumeLayout(false);
            this.gbMonSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTcoeff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPcoeff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GroupBox gbMonSettings;
        private NumericUpDown numMonitoringTimeDisplay;
        private Button bMonitoringStartStop;
        private Label label2;
        /// <summary>
        /// Rewritten on every timer tick with the codes, their hex forms, the gains and the
        /// voltages.
        /// </summary>
        private Label lMeasMonValues;
        private MChart2.MChartControl2 mChartMonP;
        /// <summary>
        /// Ticks every 50 ms on the UI thread; the worker polls every 10 ms, so the display shows
        /// the latest of several reads.
        /// </summary>
        private Timer timerMonitor;
        private Button bSetCoeffs;
        private NumericUpDown numPcoeff;
        private Label label1;
        private NumericUpDown numTcoeff;
        private Label label3;
        private SplitContainer splitContainer1;
        private MChart2.MChartControl2 mChartMonT;
        /// <summary>
        /// SelectMode fills the items in the order of mLibObject.Subranges, so the selected index
        /// is passed straight to the device calls as the subrange number.
        /// </summary>
        private ComboBox cbMonitoringSubranges;
        private Label label4;
        #endregion
    }
}
