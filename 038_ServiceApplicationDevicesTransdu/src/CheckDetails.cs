/*
 * Shows a transducer check as a read-only grid of check points and, when there are more than two
 * points, a chart below it of error against point. The constructor does all the work. It builds
 * the grid columns from one reused template column and binds the grid to the object's TablePoints.
 * It then walks the rows of the "points" table in LoadsDataSet and splits them into a forward
 * sweep, a reverse sweep and a variation series. That split depends on row order: direction comes
 * from the first two rows, and each row is compared only with the last row whose point and error
 * both parsed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Types;
using ServiceApplication.Hart;

namespace ServiceApplication.Devices.Transducer
{
    /// <summary>
    /// A user control hidden from the designer toolbox; its only constructor takes a Transducer, so
    /// it cannot be created without one.
    /// </summary>
    [ToolboxItem(false)]
    public class CheckDetails : UserControl
    {
        private IContainer components;
        private DataGridView dgvPoints;
        private SplitContainer scMain;
        /// <summary>
        /// The transducer whose CheckData, SignalType, TablePoints, Pmeas and LoadsDataSet supply
        /// the headers, the grid rows and the chart.
        /// </summary>
        private Transducer mLibObject;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a horizontal split: the read-only grid fills the top panel, 263 pixels high,
        /// and the bottom panel stays empty for the chart the constructor may add.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.dgvPoints = new DataGridView();
            this.scMain = new SplitContainer();
            ((ISupportInitialize)this.dgvPoints).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.SuspendLayout();
            base.SuspendLayout();
            this.dgvPoints.AllowUserToAddRows = false;
            this.dgvPoints.AllowUserToDeleteRows = false;
            dataGridViewCellStyle.BackColor = Color.Beige;
            this.dgvPoints.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
            this.dgvPoints.BackgroundColor = SystemColors.Window;
            this.dgvPoints.BorderStyle = BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dgvPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvPoints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.dgvPoints.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvPoints.Dock = DockStyle.Fill;
            this.dgvPoints.Location = new Point(0, 0);
            this.dgvPoints.Name = "dgvPoints";
            this.dgvPoints.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            dataGridViewCellStyle4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.dgvPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvPoints.Size = new Size(710, 263);
            this.dgvPoints.TabIndex = 5;
            this.scMain.Dock = DockStyle.Fill;
            this.scMain.Location = new Point(0, 0);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = Orientation.Horizontal;
            this.scMain.Panel1.Controls.Add(this.dgvPoints);
            this.scMain.Size = new Size(710, 0x20f);
            this.scMain.SplitterDistance = 263;
            this.scMain.TabIndex = 8;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            base.Controls.Add(this.scMain);
            base.Name = "CheckDetails";
            base.Size = new Size(710, 0x20f);
            ((ISupportInitialize)this.dgvPoints).EndInit();
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public CheckDetails(Transducer libObject)
        {
            this.InitializeComponent();
            this.mLibObject = libObject;
            HartUnits vUnits = this.mLibObject.CheckData.CommonInfo.Units;
            // Bit 0 of SignalType chooses the unit of the signal columns: set gives milliamperes,
            // clear gives volts.
            HartUnits targetUnit = (((int)this.mLibObject.SignalType & 1) == 1) ? HartUnits.milliamperes : HartUnits.volts;
            this.dgvPoints.AutoGenerateColumns = false;
            // Subscribed before any column is added, so the handler runs for each of the seven
            // columns below.
            this.dgvPoints.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
            // One template column is edited and cloned for each grid column, and settings that are
            // not reset carry over to later columns. ReadOnly false, set for standartSignal, also
            // holds for electricValue, error and variation. A format read for standartSignal stays
            // on electricValue when that column has no format of its own.
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                DataPropertyName = "id",
                DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter },
                HeaderText = "Id",
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            column.Name = column.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());
            column.DataPropertyName = "point";
            column.HeaderText = "Поверочная точка, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(vUnits);
            column.Name = column.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());
            column.DataPropertyName = "standartValue";
            column.HeaderText = "Показания эталона, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(vUnits);
            column.Name = column.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());
            column.DataPropertyName = "standartSignal";
            if (mLibObject.TablePoints.Columns["standartSignal"].ExtendedProperties.Contains("format"))
            {
                column.DefaultCellStyle.Format = Convert.ToString(mLibObject.TablePoints.Columns["standartSignal"].ExtendedProperties["format"]);
            }
            column.HeaderText = "Расч. сигнал, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(targetUnit);
            column.Name = column.DataPropertyName;
            column.ReadOnly = false;
            this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());
            column.DataPropertyName = "electricValue";
            if (mLibObject.TablePoints.Columns["electricValue"].ExtendedProperties.Contains("format"))
            {
                column.DefaultCellStyle.Format = Convert.ToString(mLibObject.TablePoints.Columns["electricValue"].ExtendedProperties["format"]);
            }
            // With the HART flag, the measured column shows HART readings in the units reported by
            // Pmeas rather than in the signal unit.
            if ((this.mLibObject.SignalType & TransducerSignalType.HART) == TransducerSignalType.HART)
            {
                column.HeaderText = "Показания HART, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.Pmeas.UsedUnits);
            }
            else
            {
                column.HeaderText = "Изм. вых. сигнал, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(targetUnit);
            }
            column.Name = column.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());
            column.DataPropertyName = "error";
            // Clears the numeric format carried over from the signal columns, so error and
            // variation show unformatted.
            column.DefaultCellStyle.Format = string.Empty;
            column.HeaderText = "Погрешность, %";
            column.Name = column.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());
            column.DataPropertyName = "variation";
            column.HeaderText = "Вариация, %";
            column.Name = column.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());
            // Columns are declared by hand and AutoGenerateColumns is off, so only these seven
            // bound columns appear, even if TablePoints has more.
            this.dgvPoints.DataSource = mLibObject.TablePoints;

            this.VisibleChanged += new EventHandler(this.CheckDetails_VisibleChanged);
            // More than two rows are needed for a chart; this also guarantees that Rows[0] and
            // Rows[1] exist for the direction test.
            if (this.mLibObject.LoadsDataSet.Tables["points"].Rows.Count > 2)
            {
                MChart2.MChartControl2 chart = new MChart2.MChartControl2();
                this.scMain.Panel2.Controls.Add(chart);
                chart.Dock = DockStyle.Fill;
                chart.ShowLegend = true;
                chart.BackColor = Color.Transparent;

                MChart2.ChartSerie directSerie = new MChart2.ChartSerie(Color.Blue, 2f);
                directSerie.Legend = "Прямой ход";
                MChart2.ChartSerie reverseSerie = new MChart2.ChartSerie(Color.Green, 2f);
                reverseSerie.Legend = "Обратный ход";
                MChart2.ChartSerie variationSerie = new MChart2.ChartSerie(Color.Red, 1f);
                variationSerie.Legend = "Вариация";

                DataTable tablePoints = this.mLibObject.LoadsDataSet.Tables["points"];
                double d = double.NaN, d_prev = double.MinValue, e, e_prev = 0, v = 0;
                bool isDirected = false, isReverted = false, isDirectComplete = false;
                bool dirUp = true;

                // The first two points give the sweep direction; for example, 0 then 25 gives
                // upward. If either point fails to parse, the direction stays upward.
                if (double.TryParse(Convert.ToString(tablePoints.Rows[0]["point"]), out d_prev)
                    && double.TryParse(Convert.ToString(tablePoints.Rows[1]["point"]), out d))
                    dirUp = d_prev < d;
                // Reset so the first parsed row always falls into the sweep direction.
                d_prev = dirUp ? double.MinValue : double.MaxValue;

                foreach (DataRow row in tablePoints.Rows)
                {
                    // Rows whose point or error doesn't parse are skipped without updating d_prev
                    // or e_prev.
                    if (!double.TryParse(Convert.ToString(row["point"]), out d) ||
                        !double.TryParse(Convert.ToString(row["error"]), out e)) continue;

                    // A row counts as forward when it moves in the sweep direction and as reverse
                    // when it moves against it; a point equal to the previous one passes both
                    // tests and lands in both series.
                    if ((d >= d_prev && dirUp) ||
                        (d <= d_prev && !dirUp))
                    {
                        isDirected = true;
                        directSerie.Add(d, e);
                    }
                    if ((d <= d_prev && dirUp) ||
                        (d >= d_prev && !dirUp))
                    {
                        isReverted = true;
                        reverseSerie.Add(d, e);
                        // TryParse sets v to 0 on failure, so a row without a parsable variation
                        // adds nothing to the variation series but still gives 0 to the
                        // turning-point block below.
                        v = 0;
                        if (double.TryParse(Convert.ToString(row["variation"]), out v))
                            variationSerie.Add(d, v);
                    }
                    // The first parsed row is always forward, so this runs once, on the first
                    // reverse row. It restarts the reverse and variation series at the turning
                    // point so both lines join the forward line. Example: points 0, 50, 100, 50, 0
                    // give forward 0, 50, 100. At the second 50, reverse becomes (100, error at
                    // 100), (50, error at 50), and variation becomes (100, 0), (50, v).
                    if (isReverted && isDirected && !isDirectComplete)
                    {
                        isDirectComplete = true;
                        reverseSerie.Clear();
                        reverseSerie.Add(d_prev, e_prev);
                        reverseSerie.Add(d, e);

                        variationSerie.Clear();
                        variationSerie.Add(d_prev, 0);
                        variationSerie.Add(d, v);
                    }
                    d_prev = d;
                    e_prev = e;
                }

                chart.AddSerie(directSerie);
                chart.AddSerie(reverseSerie);
                chart.AddSerie(variationSerie);
            }
        }

        private void CheckDetails_VisibleChanged(object sender, EventArgs e)
        {
        }
    }
}
