namespace ServiceApplication.SerialNumbers
{
	partial class MainLibInterface
	{
		/// <summary> 
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Требуемый метод для поддержки конструктора - не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      this.dgvCodes = new System.Windows.Forms.DataGridView();
      this.cmsDeviceAddMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.bAdd = new System.Windows.Forms.Button();
      this.bDelete = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.dgvCodes)).BeginInit();
      this.SuspendLayout();
      // 
      // dgvCodes
      // 
      this.dgvCodes.AllowUserToAddRows = false;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
      this.dgvCodes.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.dgvCodes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
      this.dgvCodes.BackgroundColor = System.Drawing.SystemColors.Window;
      this.dgvCodes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dgvCodes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvCodes.ContextMenuStrip = this.cmsDeviceAddMenu;
      this.dgvCodes.Location = new System.Drawing.Point(3, 33);
      this.dgvCodes.Name = "dgvCodes";
      this.dgvCodes.Size = new System.Drawing.Size(641, 299);
      this.dgvCodes.TabIndex = 0;
      this.dgvCodes.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvCodes_CellBeginEdit);
      this.dgvCodes.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgvCodes_DefaultValuesNeeded);
      // 
      // cmsDeviceAddMenu
      // 
      this.cmsDeviceAddMenu.Name = "cmsDeviceAddMenu";
      this.cmsDeviceAddMenu.Size = new System.Drawing.Size(61, 4);
      // 
      // bAdd
      // 
      this.bAdd.BackColor = System.Drawing.Color.Transparent;
      this.bAdd.Cursor = System.Windows.Forms.Cursors.Default;
      this.bAdd.Location = new System.Drawing.Point(4, 4);
      this.bAdd.Name = "bAdd";
      this.bAdd.Size = new System.Drawing.Size(75, 23);
      this.bAdd.TabIndex = 1;
      this.bAdd.Text = "Добавить";
      this.bAdd.UseVisualStyleBackColor = true;
      this.bAdd.Click += new System.EventHandler(this.OnClick);
      // 
      // bDelete
      // 
      this.bDelete.BackColor = System.Drawing.Color.Transparent;
      this.bDelete.Cursor = System.Windows.Forms.Cursors.Default;
      this.bDelete.Location = new System.Drawing.Point(85, 4);
      this.bDelete.Name = "bDelete";
      this.bDelete.Size = new System.Drawing.Size(75, 23);
      this.bDelete.TabIndex = 1;
      this.bDelete.Text = "Удалить";
      this.bDelete.UseVisualStyleBackColor = true;
      this.bDelete.Click += new System.EventHandler(this.OnClick);
      // 
      // MainLibInterface
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.bDelete);
      this.Controls.Add(this.bAdd);
      this.Controls.Add(this.dgvCodes);
      this.Name = "MainLibInterface";
      this.Size = new System.Drawing.Size(647, 335);
      this.Load += new System.EventHandler(this.MainLibInterface_Load);
      ((System.ComponentModel.ISupportInitialize)(this.dgvCodes)).EndInit();
      this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.DataGridView dgvCodes;
    private System.Windows.Forms.Button bAdd;
    private System.Windows.Forms.Button bDelete;
    private System.Windows.Forms.ContextMenuStrip cmsDeviceAddMenu;
  }
}
