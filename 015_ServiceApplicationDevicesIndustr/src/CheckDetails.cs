/*
 * Builds a read-only view of one check's results, taking all data from the IndustrialManometer
 * object passed to the constructor. The constructor creates the grid columns by hand, binds the
 * calibration point table and two contact setpoint tables, and collapses the panels whose tables
 * are empty. When the points table has more than two rows, it also adds a chart to the lower panel
 * of scTableGraphics, with a forward curve, a reverse curve and a variation curve.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ServiceApplication.Types;
using MChart2;
using System.Drawing;

namespace ServiceApplication.Devices.IndustrialManometer
{
    /// <summary>
    /// Внутренний контрол отображения подробных результатов поверки в табличном и графическом видах
    /// </summary>
    [ToolboxItem(false)]
    public partial class CheckDetails : UserControl
    {
        /// <summary>
        /// Библиотечный объект, которому принадлежит контрол
        /// </summary>
        IndustrialManometer mLibObject;

        /// <summary>
        /// Конструктор
        /// </summary>
        public CheckDetails(IndustrialManometer libObject) :
            base()
        {
            // Must run first, because every grid and splitter used below is created here.
            InitializeComponent();

            mLibObject = libObject;

            // Данные по контрольным точкам
            var u = mLibObject.CheckData.CommonInfo.Units;
            // The check's pressure unit is converted to display text once and appended to the
            // headers of the pressure columns, while the error and variation headers use percent
            // instead.
            string unit = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(u);

            // Столбцы с точками поверки
            dgvPoints.AutoGenerateColumns = false;
            // Subscribed before any column is added, so the handler runs for every column added
            // below.
            dgvPoints.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;

            // One template column is edited and cloned for each grid column, so each property
            // carries over to later columns until it is changed again. Only the first column gets
            // ReadOnly true.
            DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
            c.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            c.DataPropertyName = "id";
            c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            c.HeaderText = "Id";
            // The column Name equals DataPropertyName, so the bound table must contain columns
            // with exactly these names or the cells stay empty.
            c.Name = c.DataPropertyName;
            c.ReadOnly = true;
            c.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvPoints.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "point";
            c.HeaderText = "Поверочная точка, " + unit;
            c.Name = c.DataPropertyName;
            dgvPoints.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "scaleValue";
            c.HeaderText = "Показания манометра, " + unit;
            c.Name = c.DataPropertyName;
            // From here on the cloned columns are not ReadOnly, but the designer sets ReadOnly on
            // the whole grid, so its cells still cannot be edited.
            c.ReadOnly = false;
            dgvPoints.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "standartValue";
            c.HeaderText = "Показания эталона, " + unit;
            c.Name = c.DataPropertyName;
            dgvPoints.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "error";
            c.HeaderText = "Погрешность, %";
            c.Name = c.DataPropertyName;
            dgvPoints.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "variation";
            c.HeaderText = "Вариация, %";
            c.Name = c.DataPropertyName;
            dgvPoints.Columns.Add((DataGridViewColumn)c.Clone());

            // Bound only after the columns exist; with AutoGenerateColumns off, the table's other
            // columns are not shown.
            dgvPoints.DataSource = mLibObject.TablePoints;



            // Данные по контактным поверочным точкам

            // Уставка 1
            dgvPresets1.AutoGenerateColumns = false;
            dgvPresets1.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
            dgvPresets2.AutoGenerateColumns = false;
            dgvPresets2.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;

            c = new DataGridViewTextBoxColumn();
            c.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            c.DataPropertyName = "id";
            c.HeaderText = "id";
            c.Name = c.DataPropertyName;
            c.ReadOnly = true;
            c.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvPresets1.Columns.Add((DataGridViewColumn)c.Clone());
            // Each grid gets its own clone, because a DataGridView throws if it is given a column
            // that already belongs to another grid.
            dgvPresets2.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "preset";
            c.HeaderText = "Уставка";
            c.Name = c.DataPropertyName;
            c.ReadOnly = false;
            dgvPresets1.Columns.Add((DataGridViewColumn)c.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "pressureUp";
            c.HeaderText = "Давление на прямом ходе";
            c.Name = c.DataPropertyName;
            dgvPresets1.Columns.Add((DataGridViewColumn)c.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "pressureDown";
            c.HeaderText = "Давление на обратном ходе";
            c.Name = c.DataPropertyName;
            dgvPresets1.Columns.Add((DataGridViewColumn)c.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "errorUp";
            c.HeaderText = "Погрешность на прямом ходе, %";
            c.Name = c.DataPropertyName;
            dgvPresets1.Columns.Add((DataGridViewColumn)c.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "errorDown";
            c.HeaderText = "Погрешность на обратном ходе, %";
            c.Name = c.DataPropertyName;
            dgvPresets1.Columns.Add((DataGridViewColumn)c.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)c.Clone());

            c.DataPropertyName = "variation";
            c.HeaderText = "Вариация, %";
            c.Name = c.DataPropertyName;
            dgvPresets1.Columns.Add((DataGridViewColumn)c.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)c.Clone());


            // Both setpoint grids share the same column layout but bind to separate tables.
            dgvPresets1.DataSource = mLibObject.TableContactPoints1;
            dgvPresets2.DataSource = mLibObject.TableContactPoints2;

            // Если во всех таблицах ни одной записи
            if (mLibObject.TableContactPoints1.Rows.Count == 0 && mLibObject.TableContactPoints2.Rows.Count == 0)
            {
                // With both setpoint tables empty, the whole lower half is hidden and the points
                // area fills the control.
                splitContainerMain.Panel2Collapsed = true;
            }
            else // если есть
            {
                // With only one table empty, only that setpoint group is hidden and the other one
                // fills the contacts area.
                if (mLibObject.TableContactPoints1.Rows.Count == 0)
                {
                    splitContainerContacts.Panel1Collapsed = true;
                }

                if (mLibObject.TableContactPoints2.Rows.Count == 0)
                {
                    splitContainerContacts.Panel2Collapsed = true;
                }
            }

            // График
            this.VisibleChanged += new EventHandler(CheckDetails_VisibleChanged);

            // Только если есть точки, тогда создаем график
            if (mLibObject.LoadsDataSet.Tables["points"].Rows.Count > 2)
            {
                // Параметры графика
                MChartControl2 chart = new MChartControl2();
                // The chart fills the second panel of scTableGraphics, which stays empty when this
                // branch is skipped.
                scTableGraphics.Panel2.Controls.Add(chart);
                chart.Dock = DockStyle.Fill;
                chart.ShowLegend = true;
                chart.BackColor = Color.Transparent;

                // прямой ход, синяя
                ChartSerie s1 = new ChartSerie(Color.Blue, 2f);
                s1.Legend = "Прямой ход";

                // обратный ход, зеленая
                ChartSerie s2 = new ChartSerie(Color.Green, 2f);
                s2.Legend = "Обратный ход";

                // вариация, красная
                ChartSerie s3 = new ChartSerie(Color.Red, 1f);
                s3.Legend = "Вариация";

                // The table is treated as a forward run followed by a reverse run, split at its
                // middle row.
                DataTable t = mLibObject.LoadsDataSet.Tables["points"];

                // добавляем данные
                double x = 0;
                double y = 0;
                double variation = 0;
                int counter = 0;
                // midRow counts every row, but counter only counts rows whose point and error both
                // parse, so unparsable rows move the split later. Example: with 7 good rows,
                // midRow is 3, so counters 0 to 3 go to the forward curve and 3 to 6 go to the
                // reverse curve.
                int midRow = t.Rows.Count / 2;
                foreach (DataRow row in t.Rows)
                {
                    // A row is skipped entirely unless both point and error parse as double with
                    // the current culture.
                    if (double.TryParse(Convert.ToString(row["point"]), out x))
                        if (double.TryParse(Convert.ToString(row["error"]), out y))
                        {
                            // The middle row goes into both curves, so the forward and reverse
                            // lines share an end point.
                            if (counter <= midRow)
                            {
                                s1.Add(x, y);
                            }

                            if (counter >= midRow)
                            {
                                s2.Add(x, y);
                                variation = 0;

                                // Variation is plotted only on the reverse half, and only for rows
                                // where it parses, so this curve can have fewer points than the
                                // reverse curve.
                                if (double.TryParse(Convert.ToString(row["variation"]), out variation))
                                    s3.Add(x, variation);
                            }

                            counter++;
                        }
                }

                // добавляем серии в график
                chart.AddSerie(s1);
                // The series are added in this order: forward, reverse, variation.
                chart.AddSerie(s2);
                chart.AddSerie(s3);
            }
        }

        void CheckDetails_VisibleChanged(object sender, EventArgs e)
        {
        }
    }
}
