/*
 * A drop-down editor control that lists the stored XML data blocks sharing the edited block's
 * parent. The user can pick, rename, clone or delete a block, and on Ok the table is written back
 * and the edited block is pointed at the chosen row. The two-argument constructor builds an
 * in-memory table shaped like the database table and fills it through Database.Instance with the
 * parent's rows, oldest first. If none come back it adds a placeholder row, and only then does it
 * bind the grid. Load moves the grid cursor to the row matching the block's current Id, and grid
 * events keep the Ok button's state current through CheckData.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms.Design;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.DB;

namespace ServiceApplication.Types
{
    [ToolboxItem(false)]
    public class ControlXmlDataBlockSelector : UserControl
    {
        private IContainer components;
        private DataGridView dgvList;
        private Button bCancel;
        private Button bOk;
        private Button bClone;

        /// <summary>
        /// The edited block: its TableName, column names and ParentId shape the local table and the
        /// query, and its Id is overwritten after a successful Ok.
        /// </summary>
        private XmlDataBlock mXmlDataBlock;
        private DataSet mDataset;
        /// <summary>
        /// Adapter handed back by GetTable when the rows are loaded, reused by UpdateTable on Ok to
        /// write every pending insert, edit and deletion.
        /// </summary>
        private DataAdapter mdaDatablocks;
        /// <summary>
        /// True between a cell's CellBeginEdit and CellEndEdit; while set, CheckData keeps Ok
        /// disabled.
        /// </summary>
        private Boolean mEditingMode;
        /// <summary>
        /// Set to true only after Ok has written the table and copied the selected id into the
        /// block.
        /// </summary>
        private Boolean mSuccess;
        /// <summary>
        /// Set only by the two-argument constructor; Ok and Cancel both call CloseDropDown on it.
        /// </summary>
        private IWindowsFormsEditorService mService;

        protected override void Dispose(Boolean disposing)
        {
            // Unhooks the TableNewRow handler before the designer components and the base control
            // are released.
            this.BeforeDisposing();
            if (disposing && (this.components != null))
            {
                this.components.Dispose(); 
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgvList = new DataGridView();
            this.bCancel = new Button();
            this.bOk = new Button();
            this.bClone = new Button();
            ((ISupportInitialize)this.dgvList).BeginInit();
            this.SuspendLayout();
            // 
            // dgvList
            // 
            this.dgvList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvList.BorderStyle = BorderStyle.None;
            this.dgvList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvList.ColumnHeadersVisible = false;
            this.dgvList.Location = new System.Drawing.Point(3, 0);
            this.dgvList.MultiSelect = false;
            this.dgvList.Name = "dgvList";
            this.dgvList.Size = new System.Drawing.Size(385, 84);
            this.dgvList.StandardTab = true;
            this.dgvList.TabIndex = 0;
            this.dgvList.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.dgvList_UserDeletingRow);
            this.dgvList.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dgvList_CellBeginEdit);
            this.dgvList.CellEndEdit += new DataGridViewCellEventHandler(this.dgvList_CellEndEdit);
            this.dgvList.SelectionChanged += new EventHandler(this.onDataChanged);
            // 
            // bCancel
            // 
            this.bCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bCancel.BackColor = System.Drawing.Color.Transparent;
            this.bCancel.Cursor = Cursors.Default;
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(313, 90);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 3;
            this.bCancel.Text = "Отмена";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new EventHandler(this.OnClick);
            // 
            // bOk
            // 
            this.bOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bOk.BackColor = System.Drawing.Color.Transparent;
            this.bOk.Cursor = Cursors.Default;
            this.bOk.DialogResult = DialogResult.OK;
            this.bOk.Location = new System.Drawing.Point(232, 90);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 23);
            this.bOk.TabIndex = 2;
            this.bOk.Text = "Ok";
            this.bOk.UseVisualStyleBackColor = true;
            this.bOk.Click += new EventHandler(this.OnClick);
            // 
            // bClone
            // 
            this.bClone.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bClone.BackColor = System.Drawing.Color.Transparent;
            this.bClone.Cursor = Cursors.Default;
            this.bClone.Location = new System.Drawing.Point(3, 90);
            this.bClone.Name = "bClone";
            this.bClone.Size = new System.Drawing.Size(75, 23);
            this.bClone.TabIndex = 1;
            this.bClone.Text = "Клонировать";
            this.bClone.UseVisualStyleBackColor = true;
            this.bClone.Click += new EventHandler(this.OnClick);
            // 
            // ControlXmlDataBlockSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.dgvList);
            this.Controls.Add(this.bClone);
            this.Controls.Add(this.bOk);
            this.Controls.Add(this.bCancel);
            this.Name = "ControlXmlDataBlockSelector";
            this.Size = new System.Drawing.Size(391, 116);
            this.Load += new EventHandler(this.FormDataBlockSelector_Load);
            ((ISupportInitialize)this.dgvList).EndInit();
            this.ResumeLayout(false);
        }

        public ControlXmlDataBlockSelector()
            : base()
        {
            InitializeComponent();
            // The designed size becomes the minimum, so the host cannot shrink the grid and
            // buttons below their layout.
            this.MinimumSize = this.Size;
            // Columns are added by hand so only creation time and comment are shown; the id,
            // parent and xmldata columns stay in the bound table but hidden.
            this.dgvList.AutoGenerateColumns = false;
            DataGridViewTextBoxColumn col = null;
            col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = "whencreated";
            col.Name = col.DataPropertyName;
            col.HeaderText = "Добавлено";
            col.DefaultCellStyle.Format = "yyyy-MM-dd HH:mm:ss";
            this.dgvList.Columns.Add(col);
            col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = "comment";
            col.Name = col.DataPropertyName;
            col.HeaderText = "Комментарий";
            this.dgvList.Columns.Add(col);
            this.mEditingMode = false;
            this.mSuccess = false;
        }

        public ControlXmlDataBlockSelector(XmlDataBlock dataBlock, IWindowsFormsEditorService service) : this()
        {
            this.mXmlDataBlock = dataBlock;
            this.mService = service;

            // The local schema mirrors the database columns so GetTable fills typed Guid and
            // DateTime values; the key on the id column lets rows be matched by id.
            this.mDataset = new DataSet("data");
            this.mDataset.Tables.Add(dataBlock.TableName);
            this.mDataset.Tables[dataBlock.TableName].Columns.Add(this.mXmlDataBlock.ColumnId, typeof(Guid));
            this.mDataset.Tables[dataBlock.TableName].Columns.Add(this.mXmlDataBlock.ColumnParentId, typeof(Guid));
            this.mDataset.Tables[dataBlock.TableName].Columns.Add("whencreated", typeof(DateTime));
            this.mDataset.Tables[dataBlock.TableName].Columns.Add("comment", typeof(String));
            this.mDataset.Tables[dataBlock.TableName].Columns.Add("xmldata", typeof(String));
            this.mDataset.Tables[dataBlock.TableName].PrimaryKey = new DataColumn[] { this.mDataset.Tables[dataBlock.TableName].Columns[this.mXmlDataBlock.ColumnId] };

            // New rows take the edited block's ParentId and a well-formed empty document by
            // default, so a row typed into the grid's blank line belongs to the same parent.
            this.mDataset.Tables[dataBlock.TableName].Columns[this.mXmlDataBlock.ColumnParentId].DefaultValue = this.mXmlDataBlock.ParentId;
            this.mDataset.Tables[dataBlock.TableName].Columns["xmldata"].DefaultValue = "<?xml version=\"1.0\" encoding=\"utf-8\"?><xmldata/>";

            // Open and Close are paired around the fill with this control as the argument; Close
            // runs in finally even if the fill throws.
            DatabaseResult result = Database.Instance.Open(this);
            try
            {
                if (result)
                {
                    // Only rows of this parent are read, oldest first; the adapter comes back
                    // through the out parameter for the later save.
                    result = Database.Instance.GetTable(
                        String.Format("select * from {0} where {1} = '{2}' order by whencreated;",
                            this.mXmlDataBlock.TableName, this.mXmlDataBlock.ColumnParentId, this.mXmlDataBlock.ParentId),
                        this.mDataset,
                        dataBlock.TableName,
                        out this.mdaDatablocks);

                    // Hooked after the fill, so rows created from here on, including the
                    // placeholder below and the grid's new rows, get a fresh id and creation time.
                    this.mDataset.Tables[dataBlock.TableName].TableNewRow += new DataTableNewRowEventHandler(ControlXmlDataBlockSelector_TableNewRow);

                    // With no stored rows, a placeholder is added so there is always a selectable
                    // row; it exists only in memory until Ok saves the table.
                    if (this.mDataset.Tables[dataBlock.TableName].Rows.Count == 0)
                    {
                        DataRow row = this.mDataset.Tables[dataBlock.TableName].NewRow();
                        row["whencreated"] = DateTime.Now;
                        row["comment"] = "autogenerated row";
                        this.mDataset.Tables[dataBlock.TableName].Rows.Add(row);
                    }
                }
            }
            catch { }
            finally
            {
                result = Database.Instance.Close(this);
            }

            // Bound once the rows are loaded: Mono's grid bound to a table still being filled
            // shows some rows twice.
            this.dgvList.DataSource = this.mDataset;
            this.dgvList.DataMember = dataBlock.TableName;
            // Sets the initial Ok state once the grid is bound and has a current row.
            this.CheckData();
        }

        private void BeforeDisposing()
        {
            // Both fields stay null when only the parameterless constructor ran, so there is no
            // table to unhook from.
            if ((this.mDataset != null) && (this.mXmlDataBlock != null))
            {
                // Removing a new delegate for the same method and target drops the earlier
                // subscription, because delegates compare equal by method and target.
                this.mDataset.Tables[this.mXmlDataBlock.TableName].TableNewRow -= new DataTableNewRowEventHandler(ControlXmlDataBlockSelector_TableNewRow);
            }
        }

        private void ControlXmlDataBlockSelector_TableNewRow(Object sender, DataTableNewRowEventArgs e)
        {
            // Only a row whose id is still empty is filled in; parent and xmldata already hold
            // their column defaults once NewRow returns.
            if (e.Row[mXmlDataBlock.ColumnId] is DBNull)
            {
                e.Row[mXmlDataBlock.ColumnId] = Guid.NewGuid();
                e.Row["whencreated"] = DateTime.Now;
            }
        }
        
        public XmlDataBlock XmlDataBlock
        {
            get { return this.mXmlDataBlock; }
        }

        /// <summary>
        /// False after Cancel, after Ok with no current row, and after Ok whose update failed.
        /// </summary>
        public Boolean Success
        {
            get { return this.mSuccess; }
        }

        private void dgvList_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The prompt names the row by its comment; answering Cancel stops the deletion,
            // otherwise the grid removes the row from the bound table and the next Ok deletes it
            // in the database.
            String msg = String.Format("Вы действительно хотите удалить блок данных '{0}'?", e.Row.Cells["comment"].Value);
            if (MessageBox.Show(msg, "Удаление", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        private void onDataChanged(object sender, EventArgs e)
        {
            this.CheckData();
        }

        /// <summary>
        /// Ok is enabled only when a block is set, a current row exists, that row is not the grid's
        /// blank entry line, and no cell is being edited.
        /// </summary>
        private void CheckData()
        {
            Boolean enableOkButton = true;

            if (this.mXmlDataBlock == null)
            {
                enableOkButton = false;
            }
            else if (this.dgvList.CurrentRow == null)
            {
                enableOkButton = false;
            }
            else if (this.dgvList.CurrentRow.IsNewRow)
            {
                enableOkButton = false;
            }
            else if (this.mEditingMode)
            {
                enableOkButton = false;
            }

            this.bOk.Enabled = enableOkButton;
        }

        private void FormDataBlockSelector_Load(object sender, EventArgs e)
        {
            // Finds the row whose id equals the block's current Id; if none matches, the grid
            // keeps its default current cell.
            foreach (DataGridViewRow row in this.dgvList.Rows)
            {
                if (!row.IsNewRow)
                {
                    DataRow dr = (row.DataBoundItem as DataRowView).Row;
                    Guid id = new Guid(Convert.ToString(dr[this.mXmlDataBlock.ColumnId]));
                    if (id == this.mXmlDataBlock.Id)
                    {
                        // Moving the current cell fires SelectionChanged, which re-runs CheckData
                        // for the newly selected row.
                        this.dgvList.CurrentCell = row.Cells[0];
                        break;
                    }
                }
            }

            // Column sizing is set on Load: creation time fits its content and comment takes the
            // remaining width.
            this.dgvList.Columns["whencreated"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvList.Columns["comment"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgvList.Focus();
        }

        private void dgvList_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            this.mEditingMode = true;
            this.CheckData();
        }

        private void dgvList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.mEditingMode = false;
            this.CheckData();
        }

        /// <summary>
        /// Shared by all three buttons and told apart by sender.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            if (sender == this.bOk)
            {
                // Without a current row nothing is written and Success stays false, but the
                // drop-down is still closed below.
                if (this.dgvList.CurrentRow != null)
                {
                    DatabaseResult result = Database.Instance.Open(this);
                    try
                    {
                        if (result)
                        {
                            // One call writes every pending change through the stored adapter;
                            // only if it succeeds is the selected id copied into the block.
                            result = Database.Instance.UpdateTable(this.mDataset, this.mXmlDataBlock.TableName, this.mdaDatablocks);
                            if (result)
                            {
                                DataRow dr = (this.dgvList.CurrentRow.DataBoundItem as DataRowView).Row;
                                // Setting Id raises the block's IdChanged event.
                                this.mXmlDataBlock.Id = new Guid(Convert.ToString(dr[this.mXmlDataBlock.ColumnId]));
                                this.mSuccess = true;
                            }
                        }
                    }
                    catch { }
                    finally
                    {
                        result = Database.Instance.Close(this);
                    }
                }

                // Ok closes the drop-down whether or not the save succeeded.
                this.mService.CloseDropDown();
            }

            if (sender == this.bCancel)
            {
                // Cancel closes without writing, so grid edits, deletions and clones stay only in
                // the discarded dataset.
                this.mService.CloseDropDown();
            }

            if ((sender == this.bClone) && (this.dgvList.CurrentRow != null))
            {
                DataRowView drview = this.dgvList.CurrentRow.DataBoundItem as DataRowView;
                if (drview != null)
                {
                    // NewRow fires TableNewRow, which assigns an id and time first; the explicit
                    // values below then overwrite them. The copy is stored only when Ok saves.
                    DataRow dr = this.mDataset.Tables[mXmlDataBlock.TableName].NewRow();
                    dr[this.mXmlDataBlock.ColumnId] = Guid.NewGuid();
                    dr[this.mXmlDataBlock.ColumnParentId] = drview[this.mXmlDataBlock.ColumnParentId];
                    dr["whencreated"] = DateTime.Now;
                    dr["comment"] = String.Format("Копия '{0}'", drview["comment"]);
                    dr["xmldata"] = drview["xmldata"];
                    this.mDataset.Tables[mXmlDataBlock.TableName].Rows.Add(dr);
                }
            }
        }

    }
}
