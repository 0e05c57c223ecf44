using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MChart2;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Classes.Options;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;
using ServiceApplication.Types;
using Options = ServiceApplication.Devices.m520.Classes.Options.Options;

namespace ServiceApplication.Devices.m520.InternalControls.Measure
{
    /// <summary>
    /// Измерение: давление модуля (GetPV), ток (IMeas) или напряжение (UMeas) непрерывно, с графиком;
    /// обнуление и выбор диапазона модуля.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlMeasure : UserControl, ILibraryInterfacePart
    {
        private Selroren520 mLibObject;
        private ThreadWorker mWorker;
        private bool mStarted;
        private MeasureSource mSource;
        private int mRangeIndex;
        private ChartSerie mSerie;

        private ComboBox cbSource;
        private ComboBox cbRange;
        private Button bStart;
        private Button bZero;
        private Button bRange;
        private ScalableLabel labelValue;
        private Label labelStatus;
        private MChartControl2 chart;

        public ControlMeasure(Selroren520 libObject)
        {
            InitializeComponent();
            Text = GetDescriptor().Name;
            mLibObject = libObject;

            // The series must exist before SelectedIndex is set below, because OnSourceChanged
            // clears it.
            mSerie = new ChartSerie(Color.Navy, 2F, TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Monitoring.TimeDisplay));
            chart.AxisTypeX = AxisValueType.DateTime;
            chart.AxisTypeY = AxisValueType.Double;
            chart.AddSerie(mSerie);

            // Pressure entries come first, one per module, followed by Current and Voltage. Index
            // 0 is the first module, or Current when there are no modules.
            foreach (CollectedModuleInfo module in mLibObject.BlockInfo.Modules)
                cbSource.Items.Add(new MeasureSource(MeasureSource.SourceType.Pressure, module));
            cbSource.Items.Add(new MeasureSource(MeasureSource.SourceType.Current));
            cbSource.Items.Add(new MeasureSource(MeasureSource.SourceType.Voltage));
            cbSource.SelectedIndex = 0;

            // The worker is created last, so IdleReader never runs before mSource is set.
            mWorker = new ThreadWorker();
            mWorker.IdleMethod = IdleReader;
        }

        private void InitializeComponent()
        {
            cbSource = new ComboBox { Name = "cbSource", DropDownStyle = ComboBoxStyle.DropDownList, Width = 360 };
            cbRange = new ComboBox { Name = "cbRange", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            bStart = new Button { Name = "bStart", Text = "Запустить", AutoSize = true };
            bZero = new Button { Name = "bZero", Text = "Обнулить", AutoSize = true };
            bRange = new Button { Name = "bRange", Text = "Установить диапазон", AutoSize = true };
            labelValue = new ScalableLabel { Name = "labelValue", Dock = DockStyle.Top, Height = 80, Text = "---", TextAlign = ContentAlignment.MiddleCenter };
            labelStatus = new Label { Name = "labelStatus", Dock = DockStyle.Bottom, Height = 20 };
            chart = new MChartControl2 { Name = "chart", Dock = DockStyle.Fill };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
            panel.Controls.AddRange(new Control[] {
                new Label { Text = "Источник:", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, cbSource, bStart, bZero,
                new Label { Text = "Диапазон:", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, cbRange, bRange });
            cbSource.SelectedIndexChanged += OnSourceChanged;
            bStart.Click += OnStart;
            bZero.Click += OnZero;
            bRange.Click += OnRange;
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
                mWorker.Dispose();
            base.Dispose(disposing);
        }

        #region ILibraryInterfacePart
        public void PrepareControlBackFromStack() { }
        public void RevokeControlFromInterface() { }
        public void InitializeData() { }
        #endregion

        private void OnSourceChanged(object sender, EventArgs e)
        {
            mSource = cbSource.SelectedItem as MeasureSource;
            cbRange.Items.Clear();
            if (mSource.Type == MeasureSource.SourceType.Pressure)
            {
                var info = mSource.ModuleInfo.BasicInfo;
                HartUnits units = Units520Converter.From520(Convert.ToUInt16(info.ModuleUnits));
                // The list is bounded by both RangesCount and the Ranges array length, so a count
                // larger than the array is cut off.
                for (int i = 0; i < info.RangesCount && i < mSource.ModuleInfo.Ranges.Length; i++)
                    cbRange.Items.Add(string.Format("{0}: {1}...{2} {3}", i, mSource.ModuleInfo.Ranges[i].LRV, mSource.ModuleInfo.Ranges[i].URV,
                        GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units)));
                // If CurrentRange is outside the list, nothing is selected and SelectedIndex stays
                // -1.
                if (info.CurrentRange < cbRange.Items.Count)
                    cbRange.SelectedIndex = info.CurrentRange;
            }
            else if (mSource.Type == MeasureSource.SourceType.Voltage)
            {
                // The item order must match the UmeasRange values, because IdleReader casts the
                // list index to UmeasRange.
                cbRange.Items.Add(UmeasRange.UmeasAuto);
                cbRange.Items.Add(UmeasRange.Umeas5V);
                cbRange.Items.Add(UmeasRange.Umeas50V);
                cbRange.SelectedIndex = 0;
            }
            cbRange.Enabled = cbRange.Items.Count > 0;
            // Only pressure modules accept a range command. Zeroing applies to pressure and
            // current but not voltage.
            bRange.Enabled = mSource.Type == MeasureSource.SourceType.Pressure;
            bZero.Enabled = mSource.Type != MeasureSource.SourceType.Voltage;
            // The series is cleared so points of different sources and units are not drawn
            // together.
            mSerie.Clear();
        }

        private void OnStart(object sender, EventArgs e)
        {
            // The range index is captured only on start. Changing cbRange while running does not
            // affect the voltage range until the next start.
            mRangeIndex = cbRange.SelectedIndex;
            mStarted = !mStarted;
            bStart.Text = mStarted ? "Остановить" : "Запустить";
            // The source is locked while running, so mRangeIndex always belongs to the current
            // source.
            cbSource.Enabled = !mStarted;
        }

        /// <summary>
        /// Одно измерение выбранного источника; вызывается обработчиком задач, пока нет других задач.
        /// </summary>
        private void IdleReader()
        {
            if (!mStarted)
                return;
            MeasureSource source = mSource;
            bool ok = false;
            float value = 0;
            string units = string.Empty;
            switch (source.Type)
            {
                case MeasureSource.SourceType.Pressure:
                    {
                        var answer = mLibObject.Driver.Exchange(new Driver520ModulesRequestGetPressure(source.ModuleInfo.BasicInfo.ShortAddr)) as Driver520ModulesAnswerGetPressure;
                        ok = answer;
                        if (ok)
                        {
                            value = answer.Value;
                            units = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(Units520Converter.From520((uint)answer.Units));
                        }
                    }
                    break;
                case MeasureSource.SourceType.Current:
                    {
                        var answer = mLibObject.Driver.Exchange(new Driver520IMeasRequestMeas()) as Driver520IMeasAnswerMeas;
                        ok = answer;
                        if (ok)
                        {
                            value = answer.Value;
                            units = answer.Overload ? "мА (перегрузка)" : "мА";
                        }
                    }
                    break;
                case MeasureSource.SourceType.Voltage:
                    {
                        // Math.Max maps -1 (no selection) to the first item, UmeasAuto.
                        UmeasRange range = (UmeasRange)Math.Max(0, mRangeIndex);
                        var answer = mLibObject.Driver.Exchange(new Driver520UMeasRequestMeas(range)) as Driver520UMeasAnswerMeas;
                        ok = answer;
                        if (ok)
                        {
                            value = answer.Value;
                            units = answer.Overload ? "В (перегрузка)" : "В";
                        }
                    }
                    break;
            }
            DateTime time = DateTime.Now;
            // Digits are read on every cycle, so an option change applies while running.
            int digits = SavedContainer<Options>.Instance.Monitoring.DecimalDigits;
            mWorker.EnqueueSyncMethod(() =>
            {
                // On failure the last value and chart stay as they were, and only the status
                // changes.
                if (ok)
                {
                    labelValue.Text = string.Format("{0} {1}", value.ToString("F" + digits), units);
                    mSerie.Add(time, value);
                    chart.Invalidate();
                    labelStatus.Text = string.Empty;
                }
                else
                    labelStatus.Text = "Нет ответа от калибратора";
            });
        }

        private void OnZero(object sender, EventArgs e)
        {
            // The source is captured before queuing, so switching sources later does not redirect
            // the request.
            MeasureSource source = mSource;
            mWorker.EnqueueAsyncMethod(() =>
            {
                Driver520Answer answer;
                // Every non-pressure source sends the current-zero command. Voltage cannot reach
                // this point because bZero is disabled for it.
                if (source.Type == MeasureSource.SourceType.Pressure)
                    answer = mLibObject.Driver.Exchange(new Driver520ModulesRequestSetOffset(source.ModuleInfo.BasicInfo.ShortAddr, 0));
                else
                    answer = mLibObject.Driver.Exchange(new Driver520IMeasRequestSetZero(0));
                string text = answer ? "Ноль установлен" : string.Format("Ошибка обнуления: {0}", answer.Status);
                mWorker.EnqueueSyncMethod(() => { labelStatus.Text = text; });
            });
        }

        private void OnRange(object sender, EventArgs e)
        {
            MeasureSource source = mSource;
            int index = cbRange.SelectedIndex;
            // With no range selected nothing is sent.
            if (index < 0)
                return;
            mWorker.EnqueueAsyncMethod(() =>
            {
                var answer = mLibObject.Driver.Exchange(new Driver520ModulesRequestSetRange(source.ModuleInfo.BasicInfo.ShortAddr, index));
                // The cached CurrentRange changes only on success, so reselecting the source shows
                // the range that was set.
                if (answer)
                    source.ModuleInfo.BasicInfo.CurrentRange = index;
                string text = answer ? string.Format("Установлен диапазон {0}", index) : string.Format("Ошибка установки диапазона: {0}", answer.Status);
                mWorker.EnqueueSyncMethod(() => { labelStatus.Text = text; });
            });
        }

        public static ModeDescriptor GetDescriptor()
        {
            return new ModeDescriptor("Измерение", "Измерение давления, тока и напряжения", Resources.icon_monitoring, typeof(ControlMeasure));
        }
    }
}
