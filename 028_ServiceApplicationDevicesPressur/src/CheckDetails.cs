/*
 * Shows the two contact-point tables of a PressureRelay object, one per setpoint, in two grids
 * stacked in a split container. The constructor builds the same seven columns in both grids, then
 * binds each grid to its table. A panel whose table has no rows is collapsed. All of this runs
 * once, at construction.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ServiceApplication.Devices.PressureRelay {
    [ToolboxItem(false)]
    public partial class CheckDetails : UserControl
    {
        /// <summary>
        /// Relay whose TableContactPoints1 and TableContactPoints2 feed the two grids.
        /// </summary>
        PressureRelay mLibObject;

        public CheckDetails(PressureRelay libObject)
        {
            InitializeComponent();

            mLibObject = libObject;

            // With auto-generation off, only the columns added below appear, matched to table
            // fields by DataPropertyName. The ColumnAdded handlers are attached first so that they
            // run for each of those columns.
            dgvPresets1.AutoGenerateColumns = false;
            dgvPresets1.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
            dgvPresets2.AutoGenerateColumns = false;
            dgvPresets2.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;

            // One template column is reconfigured and cloned into each grid, because a column can
            // belong to only one grid. Settings carry over to later clones unless changed:
            // AllCells sizing and NotSortable apply to all seven columns.
            DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
            c.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            c.DataPropertyName = "id";
            c.HeaderText = "id";
            c.Name = c.DataPropertyName;
            c.ReadOnly = true;
            c.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvPresets1.Columns.Add((DataGridViewColumn)c.Clone());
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

            dgvPresets1.DataSource = mLibObject.TableContactPoints1;
            dgvPresets2.DataSource = mLibObject.TableContactPoints2;

            // Row counts are read only here, so rows added later do not reopen a panel.
            // SplitContainer allows only one collapsed panel, so if both tables are empty,
            // collapsing Panel2 reopens Panel1.
            if (mLibObject.TableContactPoints1.Rows.Count == 0) { splitContainerContacts.Panel1Collapsed = true; }
            if (mLibObject.TableContactPoints2.Rows.Count == 0) { splitContainerContacts.Panel2Collapsed = true; }
        }
    }
}
