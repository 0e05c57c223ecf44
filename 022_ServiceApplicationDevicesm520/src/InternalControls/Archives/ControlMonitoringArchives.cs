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
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.Archives
{
    /// <summary>
    /// Архивы мониторинга: кольцевой буфер записей по 256 байт (команды 0x0421-0x0423). Записи с
    /// одним номером образуют сеанс мониторинга (SequenceData); сеансы читаются от последней записи
    /// к первой и показываются таблицей и графиком двух каналов.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlMonitoringArchives : UserControl, ILibraryInterfacePart
    {
        private Selroren520 mLibObject;
        private ThreadWorker mWorker;
        private List<SequenceData> mSequences;

        private Button bRead;
        private Label labelStatus;
        private ListBox lbSequences;
        private DataGridView dgvLines;
        private MChartControl2 chart;
        private ChartSerie mSerie1;
        private ChartSerie mSerie2;

        public ControlMonitoringArchives(Selroren520 libObject)
        {
            InitializeComponent();
            Text = GetDescriptor().Name;
            mLibObject = libObject;
            mWorker = new ThreadWorker();
            mSequences = new List<SequenceData>();
            mSerie1 = new ChartSerie(Color.Navy, 2F);
            mSerie2 = new ChartSerie(Color.DarkRed, 2F);
            // archived points lie in the past: no trimming by the current time
            mSerie1.RegulateCount = false;
            mSerie2.RegulateCount = false;
            chart.AxisTypeX = AxisValueType.DateTime;
            chart.AxisTypeY = AxisValueType.Double;
            chart.AddSerie(mSerie1);
            chart.AddSerie(mSerie2);
        }

        private void InitializeComponent()
        {
            bRead = new Button { Name = "bRead", Text = "Считать архив", AutoSize = true };
            labelStatus = new Label { Name = "labelStatus", AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
            lbSequences = new ListBox { Name = "lbSequences", Dock = DockStyle.Left, Width = 260, IntegralHeight = false };
            dgvLines = new DataGridView { Name = "dgvLines", Dock = DockStyle.Top, Height = 200, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            dgvLines.Columns.Add("time", "Время");
            dgvLines.Columns.Add("value1", "Канал 1");
            dgvLines.Columns.Add("value2", "Канал 2");
            dgvLines.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            chart = new MChartControl2 { Name = "chart", Dock = DockStyle.Fill };
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            top.Controls.AddRange(new Control[] { bRead, labelStatus });
            var right = new Panel { Dock = DockStyle.Fill };
            right.Controls.Add(chart);
            right.Controls.Add(dgvLines);
            bRead.Click += OnRead;
            lbSequences.SelectedIndexChanged += OnSequenceSelected;
            SuspendLayout();
            Controls.Add(right);
            Controls.Add(lbSequences);
            Controls.Add(top);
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

        private void OnRead(object sender, EventArgs e)
        {
            // The button stays disabled until the result is applied on the UI thread, so a second
            // read is not queued meanwhile.
            bRead.Enabled = false;
            mWorker.EnqueueAsyncMethod(() =>
            {
                string text;
                var sequences = ReadSequences(out text);
                mWorker.EnqueueSyncMethod(() =>
                {
                    bRead.Enabled = true;
                    labelStatus.Text = text;
                    // The list is replaced only on the UI thread, together with the list box
                    // items. This keeps OnSequenceSelected indexing the same list the user sees.
                    mSequences = sequences;
                    lbSequences.Items.Clear();
                    foreach (var sequence in mSequences)
                    {
                        // A session with no lines shows DateTime.MinValue as its start.
                        DateTime start = sequence.Lines.Count > 0 ? sequence.Lines[0].TimeStamp : DateTime.MinValue;
                        lbSequences.Items.Add(string.Format("№ {0}: {1} / {2}, {3:dd.MM.yyyy HH:mm:ss}, точек {4}",
                            sequence.Id, sequence.Name1, sequence.Name2, start, sequence.Lines.Count));
                    }
                    // Selecting the first item fires OnSequenceSelected, which fills the table and
                    // the chart.
                    if (lbSequences.Items.Count > 0)
                        lbSequences.SelectedIndex = 0;
                });
            });
        }

        /// <summary>
        /// Чтение записей от последней к первой; подряд идущие записи с одним номером - один сеанс.
        /// </summary>
        private List<SequenceData> ReadSequences(out string text)
        {
            var result = new List<SequenceData>();
            var sequence = mLibObject.Driver.Exchange(new Driver520ArchivesRequestGetMonitoringSequence()) as Driver520ArchivesAnswerGetMonitoringSequence;
            var size = mLibObject.Driver.Exchange(new Driver520ArchivesRequestGetMonitoringSize()) as Driver520ArchivesAnswerGetMonitoringSize;
            // A zero RecordsTotal would make the modulo below divide by zero, so it counts as a
            // failed size read.
            if (!sequence || !size || size.RecordsTotal == 0)
            {
                text = "Не удалось прочитать размер архива";
                return result;
            }
            SequenceData current = null;
            // The pass never reads more records than the buffer holds, so no page is read twice.
            uint count = Math.Min(sequence.Max, size.RecordsTotal);
            for (uint k = 0; k < count; k++)
            {
                // This walks backwards from the record before End and wraps at the buffer start.
                // Adding RecordsTotal before subtracting keeps the unsigned value from going below
                // zero, because k < RecordsTotal. Example: RecordsTotal 100 and End 3 give pages
                // 2, 1, 0, 99, 98 and so on.
                uint page = (sequence.End + size.RecordsTotal - 1 - k) % size.RecordsTotal;
                Statuses.Instance.Show((int)k, (int)count, mLibObject.PluginInfo, string.Format("Чтение записи {0}", page));
                var answer = mLibObject.Driver.Exchange(new Driver520ArchivesRequestGetMonitoringPage(page)) as Driver520ArchivesAnswerGetMonitoringPage;
                // On a failed page the sessions collected so far are still returned and shown.
                // Only the status text reports the error.
                if (!answer)
                {
                    text = string.Format("Ошибка чтения записи {0}: {1}", page, answer.Status);
                    return result;
                }
                ArchiveMonitoringRecord record = answer.Record;
                // Only adjacent records with the same Id are merged, and a change of Id starts an
                // older session. Sessions therefore come out newest first. Two separate runs with
                // the same Id stay as two entries.
                if (current == null || current.Id != record.Id)
                {
                    current = new SequenceData(record);
                    result.Add(current);
                }
                var lines = new List<ArchiveMonitoringLine>();
                // There are 17 line slots of 12 bytes each, starting at byte 48. A slot whose
                // bytes 8..11 hold UInt32.MaxValue is skipped. The last slot checks bytes
                // 248..251, which lies inside the 256-byte record. A record can contribute no
                // lines at all.
                for (int i = 0; i < 17; i++)
                {
                    if (BitConverter.ToUInt32(record.Bytes, 48 + i * 12 + 8) != UInt32.MaxValue)
                        lines.Add(record.Lines[i]);
                }
                // записи читаются от новых к старым
                current.Lines.InsertRange(0, lines);
            }
            Statuses.Instance.Show((int)count, (int)count, mLibObject.PluginInfo, "Чтение архива завершено");
            text = string.Format("Записей: {0}, сеансов: {1}", count, result.Count);
            return result;
        }

        private void OnSequenceSelected(object sender, EventArgs e)
        {
            dgvLines.Rows.Clear();
            mSerie1.Clear();
            mSerie2.Clear();
            if (lbSequences.SelectedIndex < 0)
                return;
            SequenceData sequence = mSequences[lbSequences.SelectedIndex];
            var conv = GlobalEnumConverter.Conv(typeof(HartUnits));
            dgvLines.Columns["value1"].HeaderText = string.Format("{0}, {1}", sequence.Name1, conv.ConvertToString(Units520Converter.From520((uint)sequence.Units1)));
            dgvLines.Columns["value2"].HeaderText = string.Format("{0}, {1}", sequence.Name2, conv.ConvertToString(Units520Converter.From520((uint)sequence.Units2)));
            foreach (ArchiveMonitoringLine line in sequence.Lines)
            {
                dgvLines.Rows.Add(line.TimeStamp, line.Value1, line.Value2);
                mSerie1.Add(line.TimeStamp, line.Value1);
                mSerie2.Add(line.TimeStamp, line.Value2);
            }
            chart.Invalidate();
        }

        public static ModeDescriptor GetDescriptor()
        {
            return new ModeDescriptor("Архивы мониторинга", "Просмотр записанных калибратором сеансов мониторинга", Resources.icon_monitoring, typeof(ControlMonitoringArchives));
        }
    }
}
