/*
 * Edits the points of a manometer check as a table, using a DataTable bound to the grid. SetValue
 * reads the rows of an ArchiveCheckData through an ArchiveCheckDataManometer view into the table.
 * GetValue builds a new ArchiveCheckData from whatever the table holds and writes the rows through
 * the same kind of view.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
    [ToolboxItem(false)]
    public partial class ManometerPointsEditor : UserControl
    {
        public ManometerPointsEditor()
        {
            InitializeComponent();

            // Column names must match the designer's DataPropertyName values for binding, and
            // their order must match the positional Rows.Add call in SetValue.
            mTable = new DataTable();
            mTable.Columns.Add("point", typeof(float));
            mTable.Columns.Add("deviceValue", typeof(float));
            mTable.Columns.Add("standardPressure", typeof(float));
            mTable.Columns.Add("time", typeof(DateTime));
            mTable.Columns.Add("error", typeof(float));
            mTable.Columns.Add("variation", typeof(float));
            dgvPoints.DataSource = mTable;
        }

        private DataTable mTable;

        public void SetValue(ArchiveCheckData value)
        {
            ArchiveCheckDataManometer manometer = new ArchiveCheckDataManometer(value);
            mTable.Rows.Clear();
            // Exactly nine rows are read, at indices 0 to 8, regardless of what the data holds.
            for (int i = 0; i < 9; ++i)
            {
                ArchiveCheckDataManometerRow row = manometer[i];
                mTable.Rows.Add(
                        row.Point,
                        row.DeviceValue,
                        row.StandardPressure,
                        row.Time,
                        row.Error,
                        row.Variation);
            }
        }

        /// <summary>
        /// The grid forbids adding and deleting rows, so the table keeps the rows from the last
        /// SetValue; before any SetValue it is empty and no row is written. Rows go to the view by
        /// index, in table order.
        /// </summary>
        public ArchiveCheckData GetValue()
        {
            ArchiveCheckData value = new ArchiveCheckData();
            ArchiveCheckDataManometer manometer = new ArchiveCheckDataManometer(value);
            int index = 0;
            foreach (DataRow dataRow in mTable.Rows)
            {
                ArchiveCheckDataManometerRow row = new ArchiveCheckDataManometerRow();
                // An empty cell holds DBNull, which is read as zero; an empty time is read as
                // 1970-01-01, the zero of the stored seconds (DateTime.MinValue does not fit them).
                row.Point = Convert.ToSingle(CellValue(dataRow, "point"));
                row.DeviceValue = Convert.ToSingle(CellValue(dataRow, "deviceValue"));
                row.StandardPressure = Convert.ToSingle(CellValue(dataRow, "standardPressure"));
                row.Time = dataRow.IsNull("time") ? new DateTime(1970, 1, 1) : Convert.ToDateTime(dataRow["time"]);
                row.Error = Convert.ToSingle(CellValue(dataRow, "error"));
                row.Variation = Convert.ToSingle(CellValue(dataRow, "variation"));
                manometer[index++] = row;
            }

            return value;
        }

        /// <summary>
        /// DBNull becomes null because Convert.ToSingle throws on DBNull but returns 0 for null.
        /// </summary>
        private static object CellValue(DataRow dataRow, string columnName)
        {
            return dataRow.IsNull(columnName) ? null : dataRow[columnName];
        }
    }
}
