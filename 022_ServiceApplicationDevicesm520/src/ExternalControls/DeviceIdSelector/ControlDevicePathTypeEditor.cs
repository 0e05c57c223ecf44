/*
 * A drop-down editor control that lists the devices found by Selroren520List in a read-only grid
 * and lets the user pick one device id. The second constructor builds a DataSet with a "devices"
 * table, fills it from list.Devices and binds the grid to it. The Load handler then moves the
 * current cell to the row whose id equals the id passed in. OK copies the id of the current row
 * into Id and sets Success, while Cancel changes neither. Both buttons close the drop-down through
 * the editor service, and the caller reads Id and Success after that.
 */
using System;
using System.Data;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.ExternalControls.DeviceIdSelector
{
  [System.ComponentModel.ToolboxItem(false)]
  public partial class ControlDevicePathTypeEditor : UserControl
  {
    #region Инициализация

    private DataSet mDataset;
    private System.Windows.Forms.Design.IWindowsFormsEditorService mService;

    

    public ControlDevicePathTypeEditor()
    {
      InitializeComponent();
      // The designer size becomes the minimum, so the drop-down host cannot shrink the grid and
      // buttons below their laid-out size.
      this.MinimumSize = this.Size;

      // With auto-generation off, only the two columns added below are shown. Their
      // DataPropertyName values must match the table columns "id" and "serialNumber" created in
      // the other constructor.
      dgvList.AutoGenerateColumns = false;

      DataGridViewTextBoxColumn c;

      c = new DataGridViewTextBoxColumn();
      c.DataPropertyName = "id";
      c.Name = c.DataPropertyName;
      c.HeaderText = "Id";
      dgvList.Columns.Add(c);

      c = new DataGridViewTextBoxColumn();
      c.DataPropertyName = "serialNumber";
      c.Name = c.DataPropertyName;
      c.HeaderText = "Заводской номер";
      dgvList.Columns.Add(c);
            
      // Only the OK handler sets Success to true, so closing the drop-down any other way reports
      // no choice.
      Success = false;
    }


    public ControlDevicePathTypeEditor(string id, System.Windows.Forms.Design.IWindowsFormsEditorService service)
      : this()
    {
      // Id is seeded with the current value so that Load can preselect its row. If the user does
      // not confirm with OK on a selected row, the caller gets this value back unchanged.
      this.Id = id;
      mService = service;

      mDataset = new DataSet("data");
      DataTable t = mDataset.Tables.Add("devices");
      t.Columns.Add("id", typeof(string));
      t.Columns.Add("serialNumber", typeof(string));

      dgvList.DataSource = mDataset;
      dgvList.DataMember = "devices";

      Selroren520List list = new Selroren520List();
      list.CollectData();
      DataRow row;
      foreach (Selroren520Info item in list.Devices)
      {
        row = t.NewRow();
        row["id"] = item.DeviceId;
        row["serialNumber"] = item.DeviceSerialNumber;
        t.Rows.Add(row);
      }
      // The grid binds to the table through its default view, so rows are shown ordered by serial
      // number text rather than in the order the list returned them.
      t.DefaultView.Sort = "serialNumber";
    }


    /// <summary>
    /// Перед закрытием контрола при помощи его диспозитива.
    /// </summary>
    private void BeforeDisposing()
    {
    }


    protected override void Dispose(bool disposing)
    {
      BeforeDisposing();

      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion


    #region Поля

    /// <summary>
    /// Был ли удачный выход из диалога.
    /// </summary>
    public bool Success
    {
      get;
      private set;
    }


    /// <summary>
    /// Выбранный идентификатор устройства.
    /// </summary>
    public string Id
    {
      get;
      private set;
    }
    #endregion


    private void ControlDevicePathTypeEditor_Load(object sender, EventArgs e)
    {

      foreach (DataGridViewRow row in dgvList.Rows)
      {
        if (!row.IsNewRow)
        {
          DataRow dataRow = (row.DataBoundItem as DataRowView).Row;
          string id = Convert.ToString(dataRow["id"]);
          // This is an ordinal string comparison. If no row matches, the loop ends and the grid's
          // current cell is left as it was.
          if (id == Id)
          {
            // Setting CurrentCell also makes this row the CurrentRow that OnClick reads when OK is
            // pressed.
            dgvList.CurrentCell = row.Cells[0];
            break;
          }
        }
      }

      // The id column fits its contents, and the serial number column takes the remaining width.
      dgvList.Columns["id"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
      dgvList.Columns["serialNumber"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      dgvList.Focus();
    }


    private void OnClick(object sender, EventArgs e)
    {
      if (sender == bOk)
      {
        // When there is no current row, for example with an empty list, OK still closes the
        // drop-down but leaves Id and Success unchanged.
        if (dgvList.CurrentRow != null)
        {
          DataRow dataRow = (dgvList.CurrentRow.DataBoundItem as DataRowView).Row;
          Id = Convert.ToString(dataRow["id"]);
          Success = true;
        }

        mService.CloseDropDown();
      }
      if (sender == bCancel)
      {
        mService.CloseDropDown();
      }
    }
  }
}
