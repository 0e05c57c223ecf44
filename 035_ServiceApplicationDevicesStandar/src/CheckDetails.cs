/*
 * Shows the results of a manometer check: a read-only grid bound to the library object's point
 * table and, when there are enough measured points, a chart of error and variation below it. The
 * constructor builds the grid's eight columns by cloning one template column, changing only its
 * binding, header and name each time. It then reads the "points" table of the data set, splits its
 * rows into forward and reverse halves, and draws them as separate series in the lower panel of
 * the split container.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using MChart2;


namespace ServiceApplication.Devices.StandartManometer
{
    [ToolboxItem(false)]
	public partial class CheckDetails : UserControl
	{
		/// <summary>
		/// Library object supplied by the caller; it provides both the bound point table and the
		/// data set that the chart is drawn from.
		/// </summary>
		private StandartManometer mLibObject;

		public CheckDetails(StandartManometer libObject)
		{
			InitializeComponent();
			mLibObject = libObject;

			// Columns are declared by hand, so only the eight listed fields appear in the grid, in
			// this order.
			dgvPoints.AutoGenerateColumns = false;
			// The handler is attached before any column is added, so it runs for each of the eight
			// columns.
			dgvPoints.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;

			DataGridViewTextBoxColumn colTemplate = new DataGridViewTextBoxColumn();
			colTemplate.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			colTemplate.DataPropertyName = "id";
			colTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			colTemplate.HeaderText = "Id";
			colTemplate.Name = colTemplate.DataPropertyName;
			colTemplate.ReadOnly = true;
			colTemplate.SortMode = DataGridViewColumnSortMode.NotSortable;
			// Each clone copies the template's current settings, so every change made to the
			// template carries over to all the columns added after it.
			dgvPoints.Columns.Add((DataGridViewColumn)colTemplate.Clone());

			colTemplate.DataPropertyName = "point";
			colTemplate.HeaderText = "Поверочная точка";
			colTemplate.Name = colTemplate.DataPropertyName;
			dgvPoints.Columns.Add((DataGridViewColumn)colTemplate.Clone());

			colTemplate.DataPropertyName = "scaleValue";
			colTemplate.HeaderText = "Показания манометра";
			colTemplate.Name = colTemplate.DataPropertyName;
			// This change stays on the template, so the scaleValue column and every column after
			// it are cloned with ReadOnly false.
			colTemplate.ReadOnly = false;
			dgvPoints.Columns.Add((DataGridViewColumn)colTemplate.Clone());

			colTemplate.DataPropertyName = "scaleValueTemperatureCorrected";
			colTemplate.HeaderText = "Показания с температурной поправкой";
			colTemplate.Name = colTemplate.DataPropertyName;
			dgvPoints.Columns.Add((DataGridViewColumn)colTemplate.Clone());

			colTemplate.DataPropertyName = "standartValue";
			colTemplate.HeaderText = "Показания эталона";
			colTemplate.Name = colTemplate.DataPropertyName;
			dgvPoints.Columns.Add((DataGridViewColumn)colTemplate.Clone());

			colTemplate.DataPropertyName = "previousValue";
			colTemplate.HeaderText = "Градуировочное значение";
			colTemplate.Name = colTemplate.DataPropertyName;
			dgvPoints.Columns.Add((DataGridViewColumn)colTemplate.Clone());

			colTemplate.DataPropertyName = "error";
			colTemplate.HeaderText = "Погрешность, %";
			colTemplate.Name = colTemplate.DataPropertyName;
			dgvPoints.Columns.Add((DataGridViewColumn)colTemplate.Clone());

            colTemplate.DataPropertyName = "variation";
            colTemplate.HeaderText = "Вариация, %";
            colTemplate.Name = colTemplate.DataPropertyName;
            dgvPoints.Columns.Add((DataGridViewColumn)colTemplate.Clone());
            
            dgvPoints.DataSource = mLibObject.TablePoints;
			VisibleChanged += new EventHandler(CheckDetails_VisibleChanged);

            // Two points or fewer leave the lower panel empty and no chart is created.
            if (mLibObject.LoadsDataSet.Tables["points"].Rows.Count > 2 ) // Если для построения графиков достаточно точек, строим графики
            {
                MChartControl2 chartAccordance = new MChartControl2();
                scMain.Panel2.Controls.Add(chartAccordance);
                chartAccordance.Dock = DockStyle.Fill;
                chartAccordance.ShowLegend = true;
                chartAccordance.BackColor = Color.Transparent;

                // The two direction series are drawn with width 2 and the variation series with
                // width 1.
                ChartSerie serieErrorDirectionDependence = new ChartSerie(Color.Blue, 2);
                serieErrorDirectionDependence.Legend = "Прямой ход";
                ChartSerie serieErrorInverseDependence = new ChartSerie(Color.Green, 2);
                serieErrorInverseDependence.Legend = "Обратный ход";
                ChartSerie serieErrorVariation = new ChartSerie(Color.Red, 1);
                serieErrorVariation.Legend = "Вариация";

                DataTable points = mLibObject.LoadsDataSet.Tables["points"];
                double point = 0;
                double error = 0;
                double variation = 0;

                int point_num = 0; // Номер текущей точки, для обработки попавших в одну строку
                                   // прямых и обратных точек из-за ошибки пользователя на этапе ввода

                int middle_point_num = points.Rows.Count / 2; // Номер начала обратного хода


                foreach (DataRow row in points.Rows)
                {
                    // Rows whose point or error is empty or not a number are skipped and do not
                    // advance point_num, so the halves are counted among parsed rows only, while
                    // the middle index still counts every row.
                    if (double.TryParse(Convert.ToString(row["point"]), out point) &&
                        double.TryParse(Convert.ToString(row["error"]), out error))
                    {

                        if (point_num <= middle_point_num)
                        {
                            serieErrorDirectionDependence.Add(point, error);
                        }

                        if (point_num >= middle_point_num)
                        {
                            serieErrorInverseDependence.Add(point, error);
                            variation = 0;
                            // Variation is plotted only for the reverse half, and only when the
                            // cell parses.
                            if (double.TryParse(Convert.ToString(row["variation"]), out variation))
                            {
                                serieErrorVariation.Add(point, variation);
                            }
                        }
                        point_num++;
                    }
                }
                chartAccordance.AddSerie(serieErrorDirectionDependence);
                chartAccordance.AddSerie(serieErrorInverseDependence);
                chartAccordance.AddSerie(serieErrorVariation);
            }

        }

		private void CheckDetails_VisibleChanged(object sender, EventArgs e)
		{
		}
	}
}
