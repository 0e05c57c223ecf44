using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.ExternalControls.Calibration
{
    /// <summary>
    /// Таблица данных калибровки модуля: столбцы из узла columns (видимые), строки из узла rowset
    /// блока DeviceRowset, который заполняет Selroren518Module.ReadValues.
    /// </summary>
    [ToolboxItem(false)]
    public class DataDisplayControl : UserControl
    {
        XmlDataBlock mRowsetBlock;
        Selroren518Module mLibObject;
        DataGridView dgvRows;

        /// <summary>
        /// Only the block reference is kept. Later changes made by ReadValues show up on the next
        /// UpdateRows.
        /// </summary>
        public DataDisplayControl(ref XmlDataBlock rowsetBlock, Selroren518Module libObject)
        {
            mRowsetBlock = rowsetBlock;
            mLibObject = libObject;
            dgvRows = new DataGridView();
            dgvRows.Dock = DockStyle.Fill;
            dgvRows.ReadOnly = true;
            dgvRows.AllowUserToAddRows = false;
            dgvRows.AllowUserToDeleteRows = false;
            dgvRows.RowHeadersVisible = false;
            Controls.Add(dgvRows);
            Text = libObject.InstanceName;
            UpdateRows();
        }

        /// <summary>
        /// Перестраивает таблицу по текущему содержимому блока; из фонового потока - через Invoke.
        /// </summary>
        public void UpdateRows()
        {
            if (InvokeRequired) {
                // BeginInvoke does not wait, so the caller returns before the table is rebuilt on
                // the UI thread.
                BeginInvoke(new MethodInvoker(UpdateRows));
                return;
            }
            DataTable table = new DataTable("rows");
            XmlNode root = mRowsetBlock.XmlData;
            XmlNode columns = root == null ? null : root["columns"];
            XmlNode rowset = root == null ? null : root["rowset"];
            // Without a columns node the grid is bound to an empty table, which clears it.
            if (columns != null) {
                foreach (XmlNode column in columns.ChildNodes) {
                    table.Columns.Add(column.Name, typeof(string));
                }
                if (rowset != null) {
                    foreach (XmlNode row in rowset.ChildNodes) {
                        DataRow dataRow = table.NewRow();
                        // Attributes with no matching column are dropped. Columns a row lacks stay
                        // DBNull.
                        foreach (XmlAttribute attr in row.Attributes) {
                            if (table.Columns.Contains(attr.Name)) {
                                dataRow[attr.Name] = attr.Value;
                            }
                        }
                        table.Rows.Add(dataRow);
                    }
                }
            }
            dgvRows.DataSource = table;
            // Visibility is applied after binding because the grid creates its columns from the
            // DataSource. Only "true"/"false" parse; other text throws FormatException.
            if (columns != null) {
                foreach (XmlNode column in columns.ChildNodes) {
                    XmlAttribute visible = column.Attributes["visible"];
                    if (visible != null && dgvRows.Columns.Contains(column.Name)) {
                        dgvRows.Columns[column.Name].Visible = Convert.ToBoolean(visible.Value, CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
}
