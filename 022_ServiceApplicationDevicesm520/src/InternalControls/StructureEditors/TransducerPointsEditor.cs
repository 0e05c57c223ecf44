/*
 * Shows one transducer check record as an editable grid of points and turns the edited grid back
 * into a record. SetValue unpacks the record through an ArchiveCheckDataTransducer wrapper into a
 * DataTable bound to the grid. GetValue builds a new record and writes each table row back through
 * a wrapper made over it. Before SetValue runs, the table has no rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
    [ToolboxItem(false)]
    public partial class TransducerPointsEditor : UserControl
    {
        public TransducerPointsEditor()
        {
            InitializeComponent();
            // These column names must match the DataPropertyName of the designer's grid columns,
            // or the bound grid will not fill those columns.
            mTable = new DataTable();
            mTable.Columns.Add("point", typeof(float));
            mTable.Columns.Add("deviceValue", typeof(float));
            mTable.Columns.Add("standardPressure", typeof(float));
            mTable.Columns.Add("deviceOutput", typeof(float));
            mTable.Columns.Add("time", typeof(DateTime));
            mTable.Columns.Add("error", typeof(float));
            mTable.Columns.Add("variation", typeof(float));
            dgvPoints.DataSource = mTable;
        }

        #region Public Method
        public void SetValue(ArchiveCheckData value)
        {
            ArchiveCheckDataTransducer obj = new ArchiveCheckDataTransducer(value);
            mTable.Rows.Clear();
            // Reads indexes 0 through 8. The grid forbids adding or deleting rows, so GetValue
            // later sees these same nine rows in this order.
            for (int i = 0; i < 9; ++i)
            {
                ArchiveCheckDataTransducerRow row = obj[i];
                mTable.Rows.Add(new object[] { row.Point, row.DeviceValue, row.StandardPressure, row.DeviceOutput, row.Time, row.Error, row.Variation });
            }
        }

        public ArchiveCheckData GetValue()
        {
            ArchiveCheckData res = new ArchiveCheckData();
            ArchiveCheckDataTransducer obj = new ArchiveCheckDataTransducer(res);
            int i = 0;
            foreach (DataRow row in mTable.Rows)
            {
                ArchiveCheckDataTransducerRow tmp = new ArchiveCheckDataTransducerRow();
                // An emptied cell holds DBNull, which is read as zero; an empty time is read as
                // 1970-01-01, the zero of the stored seconds (DateTime.MinValue does not fit them).
                tmp.Point = Convert.ToSingle(CellValue(row, "point"));
                tmp.DeviceValue = Convert.ToSingle(CellValue(row, "deviceValue"));
                tmp.StandardPressure = Convert.ToSingle(CellValue(row, "standardPressure"));
                tmp.DeviceOutput = Convert.ToSingle(CellValue(row, "deviceOutput"));
                tmp.Time = row.IsNull("time") ? new DateTime(1970, 1, 1) : Convert.ToDateTime(row["time"]);
                tmp.Error = Convert.ToSingle(CellValue(row, "error"));
                tmp.Variation = Convert.ToSingle(CellValue(row, "variation"));
                // Table row order sets the index, so the first row goes to index 0.
                obj[i++] = tmp;
            }
            return res;
        }
        #endregion

        private static object CellValue(DataRow row, string columnName)
        {
            // Convert.ToSingle throws on DBNull but returns 0 for null, so this swap turns an
            // emptied cell into zero instead of an exception.
            return row.IsNull(columnName) ? null : row[columnName];
        }
    }
}
