/*
 * Shows the check results for a radar device: a grid bound to the device's points table, with
 * columns built in code, and, when the loads data set has more than two points, a chart that
 * splits the error curve into forward and reverse stroke series. Column headers carry units taken
 * from the check data and from the signal type. The constructor does everything in order: designer
 * setup, columns, binding, then the chart.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Devices;
using System.ComponentModel;
using ServiceApplication.Hart;

namespace ServiceApplication.Devices.Radar
{
    [ToolboxItem(false)]
    public partial class CheckDetails : UserControl
    {
        /// <summary>
        /// Device object whose check data, points table and loads data set feed both the grid and
        /// the chart.
        /// </summary>
        private Radar mLibObject = null;

        public CheckDetails(Radar libObject)
        {
            InitializeComponent();

            mLibObject = libObject;

            Types.HartUnits siUnits = mLibObject.CheckData.CommonInfo.Units;
            // Units for the electric columns: milliamperes for a current signal, volts otherwise.
            Types.HartUnits cUnits = mLibObject.SignalType == TransducerSignalType.Current ? Types.HartUnits.milliamperes : Types.HartUnits.volts;

            #region Таблица поверочных точек

            // Columns are defined by hand, so the data source below only fills these bound
            // columns.
            dgvPoints.AutoGenerateColumns = false;
            // Hooked before any column is added, so each Add below raises this handler.
            dgvPoints.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;

            {
                // One template column is reconfigured and cloned for each grid column. Any
                // property it is not given again keeps the value from the previous step.
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                col.DataPropertyName = "id";
                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                col.HeaderText = "Id";
                col.Name = col.DataPropertyName;
                col.ReadOnly = true;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvPoints.Columns.Add((DataGridViewColumn)col.Clone());

                col.DataPropertyName = "point";
                col.HeaderText = "Поверочная точка, " + Types.GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(siUnits);
                col.Name = col.DataPropertyName;
                dgvPoints.Columns.Add((DataGridViewColumn)col.Clone());

                col.DataPropertyName = "standartValue";
                col.HeaderText = "Показания эталона, " + Types.GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(siUnits);
                col.Name = col.DataPropertyName;
                dgvPoints.Columns.Add((DataGridViewColumn)col.Clone());

                col.DataPropertyName = "electricSignal";
                // Uses the table column's "format" extended property when it has one. Otherwise
                // the format from the previous step stays on the template.
                if (mLibObject.TablePoints.Columns["electricSignal"].ExtendedProperties.Contains("format"))
                {
                    col.DefaultCellStyle.Format = Convert.ToString(mLibObject.TablePoints.Columns["electricSignal"].ExtendedProperties["format"]);
                }
                col.HeaderText = "Изм. вых. сигнал, " + Types.GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(cUnits);
                col.Name = col.DataPropertyName;
                // This ReadOnly value carries over to the later clones too, since nothing sets it
                // back.
                col.ReadOnly = false;
                dgvPoints.Columns.Add((DataGridViewColumn)col.Clone());

                col.DataPropertyName = "electricValue";
                if (mLibObject.TablePoints.Columns["electricValue"].ExtendedProperties.Contains("format"))
                {
                    col.DefaultCellStyle.Format = Convert.ToString(mLibObject.TablePoints.Columns["electricValue"].ExtendedProperties["format"]);
                }
                col.HeaderText = "Показания датчика, " + Types.GlobalEnumConverter.Conv(typeof(Types.HartUnits)).ConvertToString(cUnits);
                col.Name = col.DataPropertyName;
                dgvPoints.Columns.Add((DataGridViewColumn)col.Clone());

                col.DataPropertyName = "error";
                // Clears the format inherited from the electric columns so the error column shows
                // values unformatted.
                col.DefaultCellStyle.Format = string.Empty;
                col.HeaderText = "Погрешность, м";
                col.Name = col.DataPropertyName;
                dgvPoints.Columns.Add((DataGridViewColumn)col.Clone());
            }

            dgvPoints.DataSource = mLibObject.TablePoints;

            #endregion

            this.VisibleChanged += new EventHandler(CheckDetails_VisibleChanged);

            #region График

            // More than two rows guarantees that rows 0 and 1 exist for the direction test below.
            if (mLibObject.LoadsDataSet.Tables["points"].Rows.Count > 2)
            {
                MChart2.MChartControl2 chart = new MChart2.MChartControl2();
                scMain.Panel2.Controls.Add(chart);
                chart.Dock = DockStyle.Fill;
                chart.ShowLegend = true;
                chart.BackColor = Color.Transparent;

                MChart2.ChartSerie up = new MChart2.ChartSerie(Color.Blue, 2f);
                up.Legend = "Прямой ход";

                MChart2.ChartSerie down = new MChart2.ChartSerie(Color.Green, 2f);
                down.Legend = "Обратный ход";

                DataTable points = mLibObject.LoadsDataSet.Tables["points"];

                double x = 0;
                double lastX = 0;
                double y = 0;
                double lastY = 0;

                bool isUp = false;
                bool isDown = false;
                bool isStart = false;
                bool isUpTable = true;

                // The first two points set the table's direction. If either fails to parse, the
                // table is treated as ascending.
                if (
                    double.TryParse(Convert.ToString(points.Rows[0]["point"]), out lastX) &&
                    double.TryParse(Convert.ToString(points.Rows[1]["point"]), out x)
                    )
                {
                    isUpTable = lastX < x;
                }

                // The sentinel lets the first parsed point pass the forward-stroke test whatever
                // its value.
                if (isUpTable)
                {
                    lastX = double.MinValue;
                }
                else
                {
                    lastX = double.MaxValue;
                }

                // Rows whose point or error does not parse are skipped and leave lastX and lastY
                // unchanged.
                foreach (DataRow row in points.Rows)
                {
                    if (
                        double.TryParse(Convert.ToString(row["point"]), out x) &&
                        double.TryParse(Convert.ToString(row["error"]), out y)
                       )
                    {
                        // A point moving in the table's direction goes to the forward series. An
                        // equal x satisfies both tests and lands in both series.
                        if (
                            (x >= lastX && isUpTable != false) ||
                            (x <= lastX && !isUpTable)
                            )
                        {
                            isUp = true;
                            up.Add(x, y);
                        }
                        if (
                            (x <= lastX && isUpTable != false) ||
                            (x >= lastX && !isUpTable)
                            )
                        {
                            isDown = true;
                            down.Add(x, y);
                        }
                        // On the first turn the reverse series is restarted from the previous
                        // point. Example for ascending points 0, 5, 10, 5, 0: at 5 after 10, the
                        // reverse series becomes (10, y10), (5, y5), so the two curves join at the
                        // turning point.
                        if (isDown)
                        {
                            if (isUp && !isStart)
                            {
                                isStart = true;
                                down.Clear();
                                down.Add(lastX, lastY);
                                down.Add(x, y);
                            }
                        }

                        // Only parsed points move the comparison base.
                        lastX = x;
                        lastY = y;
                    }
                }

                // A series is added only when it has values, so a table with a single stroke shows
                // one curve.
                if (up.Values.Count > 0) chart.AddSerie(up);
                if (down.Values.Count > 0) chart.AddSerie(down);

            }

            #endregion
        }

        private void CheckDetails_VisibleChanged(object sender, EventArgs e)
        {
        }
    }
}
