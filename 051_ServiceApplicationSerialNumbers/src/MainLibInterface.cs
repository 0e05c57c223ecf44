using System;
using System.Data;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.SerialNumbers
{
	/// <summary>
	/// Главный интерфейс библиотеки
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public partial class MainLibInterface : UserControl
	{
    #region Private Vars
    private DataTable mTablePlugins;
		private IHostWindow mHostWindow;
		private IPluginInfo[] mDevicesInfo = null;
		private SerialNumbersList mSerials = null;
    #endregion

    #region Constructor
    public MainLibInterface(IHostWindow hostWindow)
		{
			InitializeComponent();
			Text = "Коды доступа к приборам";
			mHostWindow = hostWindow;
			mSerials = new SerialNumbersList(mHostWindow);
			mSerials.Load();

			// Only plugins carrying the "code protected" info become menu entries and combo items;
			// with none found, no "guid" column is added.
			mDevicesInfo = Plugins.Instance.GetByCustomInfo("code protected");
			cmsDeviceAddMenu.Items.Clear();
			if (mDevicesInfo.Length > 0)
			{
				mTablePlugins = new DataTable("plugins");
				mTablePlugins.Columns.Add("name", typeof(string));
				mTablePlugins.Columns.Add("guid", typeof(Guid));
				foreach (IPluginInfo info in mDevicesInfo)
				{
					mTablePlugins.Rows.Add(info.Name, info.Guid);
					ToolStripMenuItem item =
						new ToolStripMenuItem(info.Name, info.Icon, OnClick);
					item.Tag = info;
					cmsDeviceAddMenu.Items.Add(item);
				}

				dgvCodes.AutoGenerateColumns = false;
				DataGridViewComboBoxColumn cmbColumn = new DataGridViewComboBoxColumn();
				cmbColumn.FillWeight = 25;
				cmbColumn.DataPropertyName = "guid";
				// The combo column shows the plugin name but stores the Guid, so rows whose Guid
				// matches no loaded plugin show an empty model cell.
				cmbColumn.DataSource = mTablePlugins;
				cmbColumn.DisplayMember = "name";
				cmbColumn.HeaderText = "Модель прибора";
				cmbColumn.Name = cmbColumn.DataPropertyName;
				cmbColumn.ReadOnly = true;
				cmbColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
				cmbColumn.ValueMember = "guid";
				dgvCodes.Columns.Add(cmbColumn);
				dgvCodes.CellFormatting += dgvCodes_CellFormatting;
			}

			DataGridViewTextBoxColumn textColumn = new DataGridViewTextBoxColumn();
			textColumn.FillWeight = 25;
			textColumn.DataPropertyName = "date";
			textColumn.ReadOnly = true;
			textColumn.DefaultCellStyle.Format = "yyyy.MM.dd - HH:mm:ss";
			textColumn.HeaderText = "Последнее изменение";
			textColumn.Name = textColumn.DataPropertyName;
			dgvCodes.Columns.Add(textColumn);

			textColumn = new DataGridViewTextBoxColumn();
			textColumn.DataPropertyName = "number";
			textColumn.HeaderText = "№";
			textColumn.Name = textColumn.DataPropertyName;
			// A clone is added, so later changes to textColumn do not touch the column in the
			// grid.
			dgvCodes.Columns.Add((DataGridViewTextBoxColumn)textColumn.Clone());

			DataGridViewMaskedTextBoxColumn textMaskColumn =
				new DataGridViewMaskedTextBoxColumn();
			textMaskColumn.FillWeight = 50;
			textMaskColumn.DataPropertyName = "code";
			// Default mask of five five-digit groups; CellBeginEdit replaces it per row with the
			// model's own mask.
			textMaskColumn.Mask = "00000-00000-00000-00000-00000";
			textMaskColumn.HeaderText = "Код доступа";
			textMaskColumn.Name = textMaskColumn.DataPropertyName;
			dgvCodes.Columns.Add(textMaskColumn);

			// Binding is set last so that every column is in place before rows appear.
			dgvCodes.DataSource = mSerials.TableCodes;
    }
    #endregion

    private void BeforeDisposing()
		{
			if (mSerials != null)
				mSerials.Save();
		}

		private void SetupItemChanged(object sender, EventArgs e)
		{
		}

		private void dgvCodes_CellBeginEdit(object sender,
			DataGridViewCellCancelEventArgs e)
		{

			// A code cell is editable only once its row has a device model; a row with a DBNull
			// Guid cancels the edit.
			if (dgvCodes.Columns[e.ColumnIndex].Name == "code")
			{
				DataGridViewMaskedTextBoxCell mcell =
					dgvCodes[e.ColumnIndex, e.RowIndex] as DataGridViewMaskedTextBoxCell;
				if (mcell != null)
				{
					if (!(dgvCodes["guid", e.RowIndex].Value is DBNull))
					{
						Guid guid =
							new Guid(Convert.ToString(dgvCodes["guid", e.RowIndex].Value));
						IPluginInfo info = null;
						// Without a break the last plugin with a matching Guid wins.
						foreach (IPluginInfo i in mDevicesInfo)
						{
							if (i.Guid == guid)
								info = i;
						}
						if (info != null)
							mcell.Mask = (info as IAccessProtected).Mask;
					}
					else
						e.Cancel = true;
				}
			}
		}

		private void dgvCodes_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Mono's combo cell shows the stored Guid instead of the model name it stands for.
			if (dgvCodes.Columns[e.ColumnIndex].Name == "guid" && e.Value is Guid)
			{
				foreach (IPluginInfo info in mDevicesInfo)
				{
					if (info.Guid == (Guid)e.Value)
					{
						e.Value = info.Name;
						e.FormattingApplied = true;
					}
				}
			}
		}

		private void dgvCodes_DefaultValuesNeeded(object sender,
			DataGridViewRowEventArgs e)
		{
			// New rows get the current time as their last-change stamp.
			e.Row.Cells["date"].Value = DateTime.Now;
		}

		private void OnClick(object sender, EventArgs e)
		{
			if (sender == bAdd)
				cmsDeviceAddMenu.Show(bAdd, 0, bAdd.Height);

			if (sender is ToolStripMenuItem)
			{
				ToolStripMenuItem item = sender as ToolStripMenuItem;
				// Rows are added only when the menu was opened from the Add button, not from the
				// grid's context menu (Mono leaves SourceControl empty for the button's Show).
				if (cmsDeviceAddMenu.SourceControl != dgvCodes)
				{
					IPluginInfo info = item.Tag as IPluginInfo;
					if(info!=null)
						mSerials.TableCodes.Rows.Add(info.Name, info.Guid, DateTime.Now,
							string.Empty);
				}
			}
			if (sender == bDelete)
			{
				if (dgvCodes.SelectedRows.Count > 0)
				{
					int count = dgvCodes.SelectedRows.Count;
					// Rows are deleted from the last selected index down to the first.
					for (int i = count - 1; i >= 0; --i)
					{
						DataRowView view =
							dgvCodes.SelectedRows[i].DataBoundItem as DataRowView;
						view.Delete();
					}
				}
			}
		}

		private void MainLibInterface_Load(object sender, EventArgs e)
		{
			// "guid" is only present when at least one protected device plugin was found.
			if (dgvCodes.Columns.Contains("guid"))
				dgvCodes.Columns["guid"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dgvCodes.Columns["date"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dgvCodes.Columns["number"].AutoSizeMode =
				DataGridViewAutoSizeColumnMode.AllCells;
			dgvCodes.Columns["code"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
		}

		protected override void Dispose( bool disposing )
		{
			// The list is saved before the base disposal, so closing the page saves the codes on
			// every Dispose call.
			BeforeDisposing();
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
  } // class MainLibInterface.
} // namespace ServiceApplication.SerialNumbers.
