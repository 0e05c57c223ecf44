namespace ServiceApplication.Devices.m520.ExternalControls.DeviceIdSelector
{
  partial class ControlDevicePathTypeEditor
  {
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.dgvList = new System.Windows.Forms.DataGridView();
      this.bCancel = new System.Windows.Forms.Button();
      this.bOk = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.dgvList)).BeginInit();
      this.SuspendLayout();
      // 
      // dgvList
      // 
      this.dgvList.AllowUserToAddRows = false;
      this.dgvList.AllowUserToDeleteRows = false;
      this.dgvList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.dgvList.BackgroundColor = System.Drawing.SystemColors.Window;
      this.dgvList.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.dgvList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvList.Location = new System.Drawing.Point(3, 0);
      this.dgvList.MultiSelect = false;
      this.dgvList.Name = "dgvList";
      this.dgvList.ReadOnly = true;
      this.dgvList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dgvList.Size = new System.Drawing.Size(385, 84);
      this.dgvList.StandardTab = true;
      this.dgvList.TabIndex = 0;
      // 
      // bCancel
      // 
      this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.bCancel.BackColor = System.Drawing.Color.Transparent;
      this.bCancel.Cursor = System.Windows.Forms.Cursors.Default;
      this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.bCancel.Location = new System.Drawing.Point(313, 90);
      this.bCancel.Name = "bCancel";
      this.bCancel.Size = new System.Drawing.Size(75, 23);
      this.bCancel.TabIndex = 3;
      this.bCancel.Text = "Отмена";
      this.bCancel.UseVisualStyleBackColor = true;
      this.bCancel.Click += new System.EventHandler(this.OnClick);
      // 
      // bOk
      // 
      this.bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.bOk.BackColor = System.Drawing.Color.Transparent;
      this.bOk.Cursor = System.Windows.Forms.Cursors.Default;
      this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.bOk.Location = new System.Drawing.Point(232, 90);
      this.bOk.Name = "bOk";
      this.bOk.Size = new System.Drawing.Size(75, 23);
      this.bOk.TabIndex = 2;
      this.bOk.Text = "Ok";
      this.bOk.UseVisualStyleBackColor = true;
      this.bOk.Click += new System.EventHandler(this.OnClick);
      // 
      // ControlDevicePathTypeEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.dgvList);
      this.Controls.Add(this.bOk);
      this.Controls.Add(this.bCancel);
      this.Name = "ControlDevicePathTypeEditor";
      this.Size = new System.Drawing.Size(391, 116);
      this.Load += new System.EventHandler(this.ControlDevicePathTypeEditor_Load);
      ((System.ComponentModel.ISupportInitialize)(this.dgvList)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.DataGridView dgvList;
    private System.Windows.Forms.Button bCancel;
    private System.Windows.Forms.Button bOk;
  }
}
