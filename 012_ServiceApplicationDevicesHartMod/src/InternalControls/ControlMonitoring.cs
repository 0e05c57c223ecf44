/*
 * Polls a device for its primary measurement in a loop on a BackgroundWorker and shows each
 * reading as text and as a point on a time chart. On the worker thread the loop calls GetMeasures
 * and hands the returned status to ReportProgress. The progress handler then reads MeasureResult
 * from the exchanger, updates two labels and the chart series, and passes the status to a
 * ControlStatus below the graph. Two flags shared between the threads steer the loop.
 * pauseMeasure, toggled by the button, idles it, and stopMeasure, set when the control is
 * disposed, ends it.
 */
using MChart2;
using ServiceApplication.Core;
using ServiceApplication.Devices.HartModem.InternalControls.Menu;
using ServiceApplication.Hart;
using ServiceApplication.Types;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ServiceApplication.Devices.HartModem.InternalControls
{
    public class ControlMonitoring : UserControl
    {
        #region fields
        HartExchanger mExchanger;
        ControlStatus mStatusControl;
        /// <summary>
        /// This worker is started once, at the end of the constructor, and its loop returns when it
        /// sees stopMeasure.
        /// </summary>
        BackgroundWorker mWorker;

        bool stopMeasure;
        bool pauseMeasure; // для приостановки мониторинга
        ChartSerie mSerieMon;
        #endregion
        #region constructors
        public ControlMonitoring(HartExchanger exchanger)
        {
            InitializeComponent();

            // подписка на изменение Dispose
            this.Disposed += OnDispose;

            mExchanger = exchanger;

            mWorker = new BackgroundWorker();
            // Progress reporting must be on, because each successful reading reaches the UI
            // through ReportProgress. ProgressChanged runs on the thread that called
            // RunWorkerAsync, here the constructor's thread.
            mWorker.WorkerReportsProgress = true;
            mWorker.DoWork += GetPVFunction;
            mWorker.ProgressChanged += GetPVProgress;

            stopMeasure = false;
            pauseMeasure = false;

            // задание серии графика мониторинга
            mSerieMon = new ChartSerie(Color.Blue, 1.0f, TimeSpan.FromSeconds(15));
            mChartMon.AddSerie(mSerieMon);
            // This overrides the Double axis set in InitializeComponent, because points are added
            // with DateTime.Now as X.
            mChartMon.AxisTypeX = AxisValueType.DateTime;

            // создание элемента статуса
            mStatusControl = new ControlStatus();
            // gbGraph at (122, 3) with size 528x389 places the status box at Top 392, Left 122 and
            // Width 528.
            mStatusControl.SetTopAndWidth(gbGraph);
            this.Controls.Add(mStatusControl);

            // The worker is started last, so the series, labels and status box exist before the
            // first progress report arrives.
            mWorker.RunWorkerAsync();
        }
        #endregion
        // функция для запуска в отдельном потоке (для мониторинга)
        private void GetPVFunction(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                // Stop is checked before pause on every pass, so a stop while paused still ends
                // the loop. A paused pass sleeps 250 ms and skips the poll.
                if (stopMeasure) { return; }
                if (pauseMeasure) { Thread.Sleep(250); continue; }

                HartAnswerStatus status = mExchanger.GetMeasures();
                // Only the status travels as UserState. The measurement itself is read from the
                // exchanger later, in GetPVProgress.
                if (status != null) (sender as BackgroundWorker).ReportProgress(0, status);
                else Statuses.Instance.Show(0, "Нет ответа от датчика");

                // пауза
                Thread.Sleep(50);
            }
        }

        private void GetPVProgress(object sender, ProgressChangedEventArgs e)
        {
            // A report queued before disposal can still arrive afterwards, and this check makes it
            // skip the labels and chart.
            if (stopMeasure) return;
            Statuses.Instance.Show(0, "Получение измерений давления и тока");
            // Units are turned into text through the HartUnits converter, and Value is printed
            // with four decimals, so 12.5 becomes 12.5000 followed by the unit.
            lPV.Text = string.Format("{0:F4} {1}", mExchanger.MeasureResult.Value, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mExchanger.MeasureResult.Units));
            lIPercents.Text = string.Format("{0:F4}мА, {1:F4}% диапазона", mExchanger.MeasureResult.Current, mExchanger.MeasureResult.Percents);
            // Each report adds one point, with the local time as X and the measured value as Y.
            mSerieMon.Add(DateTime.Now, mExchanger.MeasureResult.Value);

            HartAnswerStatus status = e.UserState as HartAnswerStatus;
            // UserState is cast with as, so a missing or foreign object yields null and the status
            // box is not touched.
            if (status != null) mStatusControl.SetStatusMessages(status);
        }

        #region events
        // остановка мониторинга при переходе на другой режим
        public void OnDispose(object sender, EventArgs e)
        {
            // Setting the stop flag ends the worker loop, so no further requests go to the device.
            stopMeasure = true;
        }
        private void OnClick(object sender, EventArgs e)
        {
            if (sender == bStartStop)
            {
                // The button text names the next action. It starts as stop because pauseMeasure
                // starts false, and each click flips both the flag and the text.
                if (pauseMeasure)
                {
                    pauseMeasure = false;
                    bStartStop.Text = "Остановить";
                }
                else
                {
                    pauseMeasure = true;
                    bStartStop.Text = "Запустить";
                }
            }
        }
        #endregion
        #region public
        // получить описатель режима
        public static ModeDescriptor GetDescriptor()
        {
            ModeDescriptor descriptor = new ModeDescriptor("Мониторинг",
                "Просмотр первичной величины датчика и ее зависимости от времени",
                null, typeof(ControlMonitoring));
            return descriptor;
        }
        #endregion

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose raises the Disposed event, so OnDispose sets stopMeasure as part of
            // this call.
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbGraph = new System.Windows.Forms.GroupBox();
            this.lIPercents = new System.Windows.Forms.Label();
            this.lPV = new System.Windows.Forms.Label();
            this.mChartMon = new MChart2.MChartControl2();
            this.gbSettings = new System.Windows.Forms.GroupBox();
            this.bStartStop = new System.Windows.Forms.Button();
            this.gbGraph.SuspendLayout();
            this.gbSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbGraph
            // 
            this.gbGraph.Controls.Add(this.lIPercents);
            this.gbGraph.Controls.Add(this.lPV);
            this.gbGraph.Controls.Add(this.mChartMon);
            this.gbGraph.Location = new System.Drawing.Point(122, 3);
            this.gbGraph.Name = "gbGraph";
            this.gbGraph.Size = new System.Drawing.Size(528, 389);
            this.gbGraph.TabIndex = 2;
            this.gbGraph.TabStop = false;
            this.gbGraph.Text = "Мониторинг первичной величины";
            // 
            // lIPercents
            // 
            this.lIPercents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lIPercents.AutoSize = true;
            this.lIPercents.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lIPercents.Location = new System.Drawing.Point(10, 349);
            this.lIPercents.Name = "lIPercents";
            this.lIPercents.Size = new System.Drawing.Size(209, 20);
            this.lIPercents.TabIndex = 18;
            this.lIPercents.Text = "0.0 мА, 0.0% диапазона";
            // 
            // lPV
            // 
            this.lPV.AutoSize = true;
            this.lPV.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lPV.Location = new System.Drawing.Point(10, 22);
            this.lPV.Name = "lPV";
            this.lPV.Size = new System.Drawing.Size(71, 20);
            this.lPV.TabIndex = 16;
            this.lPV.Text = "0.0 кПа";
            // 
            // mChartMon
            // 
            this.mChartMon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.mChartMon.AxisTypeX = MChart2.AxisValueType.Double;
            this.mChartMon.AxisTypeY = MChart2.AxisValueType.Double;
            this.mChartMon.BackColor = System.Drawing.Color.Transparent;
            this.mChartMon.Location = new System.Drawing.Point(0, 40);
            this.mChartMon.Margin = new System.Windows.Forms.Padding(15);
            this.mChartMon.Name = "mChartMon";
            this.mChartMon.Padding = new System.Windows.Forms.Padding(5);
            this.mChartMon.ShowLegend = false;
            this.mChartMon.Size = new System.Drawing.Size(528, 304);
            this.mChartMon.TabIndex = 1;
            // 
            // gbSettings
            // 
            this.gbSettings.Controls.Add(this.bStartStop);
            this.gbSettings.Location = new System.Drawing.Point(0, 0);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new System.Drawing.Size(116, 392);
            this.gbSettings.TabIndex = 3;
            this.gbSettings.TabStop = false;
            this.gbSettings.Text = "Настройки";
            // 
            // bStartStop
            // 
            this.bStartStop.Location = new System.Drawing.Point(7, 20);
            this.bStartStop.Name = "bStartStop";
            this.bStartStop.Size = new System.Drawing.Size(103, 23);
            this.bStartStop.TabIndex = 0;
            this.bStartStop.Text = "Остановить";
            this.bStartStop.UseVisualStyleBackColor = true;
            this.bStartStop.Click += new System.EventHandler(this.OnClick);
            // 
            // ControlMonitoring
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbSettings);
            this.Controls.Add(this.gbGraph);
            this.Name = "ControlMonitoring";
            this.Size = new System.Drawing.Size(668, 506);
            this.gbGraph.ResumeLayout(false);
            this.gbGraph.PerformLayout();
            this.gbSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbGraph;
        private System.Windows.Forms.Label lIPercents;
        private System.Windows.Forms.Label lPV;
        private MChart2.MChartControl2 mChartMon;
        private System.Windows.Forms.GroupBox gbSettings;
        private System.Windows.Forms.Button bStartStop;
    }
}
