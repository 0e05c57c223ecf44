using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MChart2;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Classes.Options;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.Generation
{
    /// <summary>
    /// Генерация тока 0..22 мА (IGen): задание, остановка и контроль выходного тока с графиком.
    /// Разрядность, демпфирование (усреднение) и окно графика берутся из GenerationOptions.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlGeneration : UserControl, ILibraryInterfacePart
    {
        private Selroren520 mLibObject;
        private ThreadWorker mWorker;
        private bool mGenerating;
        private ChartSerie mSerie;
        private Queue<float> mDamping;

        private NumericUpDown numValue;
        private NumericUpDown numDamping;
        private Button bSet;
        private Button bStop;
        private ScalableLabel labelValue;
        private Label labelStatus;
        private MChartControl2 chart;

        public ControlGeneration(Selroren520 libObject)
        {
            InitializeComponent();
            Text = GetDescriptor().Name;
            mLibObject = libObject;
            mDamping = new Queue<float>();

            GenerationOptions options = SavedContainer<Options>.Instance.Generation;
            // The input precision follows the saved DecimalDigits, which IdleReader also uses for
            // the display.
            numValue.DecimalPlaces = options.DecimalDigits;
            numDamping.AssignValue(options.Damping);
            // The chart window is ten times WindowSeconds. For example, 30 gives 300 s.
            mSerie = new ChartSerie(Color.Navy, 2F, TimeSpan.FromSeconds(options.WindowSeconds * 10));
            chart.AxisTypeX = AxisValueType.DateTime;
            chart.AxisTypeY = AxisValueType.Double;
            chart.AddSerie(mSerie);

            mWorker = new ThreadWorker();
            mWorker.IdleMethod = IdleReader;
        }

        private void InitializeComponent()
        {
            numValue = new NumericUpDown { Name = "numValue", Minimum = 0, Maximum = 22, Increment = 0.1M, Value = 4, Width = 90 };
            numDamping = new NumericUpDown { Name = "numDamping", Minimum = 1, Maximum = 100, Width = 60 };
            bSet = new Button { Name = "bSet", Text = "Генерировать", AutoSize = true };
            bStop = new Button { Name = "bStop", Text = "Остановить", AutoSize = true };
            labelValue = new ScalableLabel { Name = "labelValue", Dock = DockStyle.Top, Height = 80, Text = "---", TextAlign = ContentAlignment.MiddleCenter };
            labelStatus = new Label { Name = "labelStatus", Dock = DockStyle.Bottom, Height = 20 };
            chart = new MChartControl2 { Name = "chart", Dock = DockStyle.Fill };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            panel.Controls.AddRange(new Control[] {
                new Label { Text = "Ток, мА:", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, numValue, bSet, bStop,
                new Label { Text = "Демпфирование:", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, numDamping });
            bSet.Click += OnSet;
            bStop.Click += OnStop;
            numDamping.ValueChanged += (s, e) => { SavedContainer<Options>.Instance.Generation.Damping = Convert.ToInt32(numDamping.Value); };
            SuspendLayout();
            Controls.Add(chart);
            Controls.Add(labelValue);
            Controls.Add(panel);
            Controls.Add(labelStatus);
            Size = new Size(845, 481);
            ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mWorker.Dispose();
                // The stop request goes directly through the driver, since the worker has already
                // been disposed.
                if (mGenerating)
                    mLibObject.Driver.Exchange(new Driver520IGenRequestStopGen());
                // Save persists the Damping value changed through numDamping.
                SavedContainer<Options>.Save();
            }
            base.Dispose(disposing);
        }

        #region ILibraryInterfacePart
        public void PrepareControlBackFromStack() { }
        public void RevokeControlFromInterface() { }
        public void InitializeData() { }
        #endregion

        private void OnSet(object sender, EventArgs e)
        {
            float value = Convert.ToSingle(numValue.Value);
            mWorker.EnqueueAsyncMethod(() =>
            {
                var answer = mLibObject.Driver.Exchange(new Driver520IGenRequestSetGen(value));
                // A failed set request clears the flag even if generation was running before, and
                // this stops IdleReader polling.
                mGenerating = answer;
                string text = answer ? string.Format("Задан ток {0} мА", value) : string.Format("Ошибка задания тока: {0}", answer.Status);
                mWorker.EnqueueSyncMethod(() => { labelStatus.Text = text; });
            });
        }

        private void OnStop(object sender, EventArgs e)
        {
            mWorker.EnqueueAsyncMethod(() =>
            {
                var answer = mLibObject.Driver.Exchange(new Driver520IGenRequestStopGen());
                // A failed stop leaves the flag set, so polling continues.
                if (answer)
                    mGenerating = false;
                string text = answer ? "Генерация остановлена" : string.Format("Ошибка: {0}", answer.Status);
                mWorker.EnqueueSyncMethod(() => { labelStatus.Text = text; labelValue.Text = "---"; });
            });
        }

        /// <summary>
        /// Пока идёт генерация, опрашивает выходной ток (шаг регулирования IGen Iter) и усредняет
        /// по числу отсчётов демпфирования.
        /// </summary>
        private void IdleReader()
        {
            if (!mGenerating)
                return;
            var answer = mLibObject.Driver.Exchange(new Driver520IGenRequestIter()) as Driver520IGenAnswerIter;
            if (!answer)
                return;
            int damping = SavedContainer<Options>.Instance.Generation.Damping;
            mDamping.Enqueue(answer.Value);
            // This is a moving average over the last max(1, damping) samples. With damping 5, the
            // last five readings are averaged. Lowering damping trims the queue on the next
            // sample. The Max keeps at least one sample, so Average never runs on an empty queue.
            while (mDamping.Count > Math.Max(1, damping))
                mDamping.Dequeue();
            float value = mDamping.Average();
            DateTime time = DateTime.Now;
            int digits = SavedContainer<Options>.Instance.Generation.DecimalDigits;
            mWorker.EnqueueSyncMethod(() =>
            {
                labelValue.Text = string.Format("{0} мА", value.ToString("F" + digits));
                mSerie.Add(time, value);
                chart.Invalidate();
            });
        }

        public static ModeDescriptor GetDescriptor()
        {
            return new ModeDescriptor("Генерация", "Генерация тока 0...22 мА", Resources.icon_default, typeof(ControlGeneration));
        }
    }
}
