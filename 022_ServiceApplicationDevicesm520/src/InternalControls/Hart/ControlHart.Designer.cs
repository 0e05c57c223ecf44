namespace ServiceApplication.Devices.m520.InternalControls.Hart
{
  partial class ControlHart
  {
    private System.ComponentModel.IContainer components = null;

    #region Component Designer generated code

    private void InitializeComponent()
    {
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.bSetHartOne = new System.Windows.Forms.Button();
      this.bSetHartZero = new System.Windows.Forms.Button();
      this.bSetHartDisable = new System.Windows.Forms.Button();
      this.bFindDevices = new System.Windows.Forms.Button();
      this.dgvDevices = new System.Windows.Forms.DataGridView();
      this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.splitContainerDevices = new System.Windows.Forms.SplitContainer();
      ((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).BeginInit();
      this.splitContainerDevices.Panel1.SuspendLayout();
      this.splitContainerDevices.SuspendLayout();
      this.SuspendLayout();
      // 
      // bSetHartOne
      // 
      this.bSetHartOne.Location = new System.Drawing.Point(4, 4);
      this.bSetHartOne.Name = "bSetHartOne";
      this.bSetHartOne.Size = new System.Drawing.Size(75, 23);
      this.bSetHartOne.TabIndex = 0;
      this.bSetHartOne.Text = "Hart \"1\"";
      this.bSetHartOne.UseVisualStyleBackColor = true;
      this.bSetHartOne.Click += new System.EventHandler(this.OnSetHartTestSignal);
      // 
      // bSetHartZero
      // 
      this.bSetHartZero.Location = new System.Drawing.Point(85, 4);
      this.bSetHartZero.Name = "bSetHartZero";
      this.bSetHartZero.Size = new System.Drawing.Size(75, 23);
      this.bSetHartZero.TabIndex = 0;
      this.bSetHartZero.Text = "Hart \"0\"";
      this.bSetHartZero.UseVisualStyleBackColor = true;
      this.bSetHartZero.Click += new System.EventHandler(this.OnSetHartTestSignal);
      // 
      // bSetHartDisable
      // 
      this.bSetHartDisable.Location = new System.Drawing.Point(166, 4);
      this.bSetHartDisable.Name = "bSetHartDisable";
      this.bSetHartDisable.Size = new System.Drawing.Size(75, 23);
      this.bSetHartDisable.TabIndex = 0;
      this.bSetHartDisable.Text = "Disable";
      this.bSetHartDisable.UseVisualStyleBackColor = true;
      this.bSetHartDisable.Click += new System.EventHandler(this.OnSetHartTestSignal);
      // 
      // bFindDevices
      // 
      this.bFindDevices.Location = new System.Drawing.Point(4, 33);
      this.bFindDevices.Name = "bFindDevices";
      this.bFindDevices.Size = new System.Drawing.Size(75, 23);
      this.bFindDevices.TabIndex = 2;
      this.bFindDevices.Text = "Опросить линию...";
      this.bFindDevices.UseVisualStyleBackColor = true;
      this.bFindDevices.Click += new System.EventHandler(this.bFindDevices_Click);
      // 
      // dgvDevices
      // 
      this.dgvDevices.AllowUserToAddRows = false;
      this.dgvDevices.AllowUserToDeleteRows = false;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
      this.dgvDevices.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.dgvDevices.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.dgvDevices.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
      this.dgvDevices.BackgroundColor = System.Drawing.SystemColors.Window;
      this.dgvDevices.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dgvDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
      this.dgvDevices.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dgvDevices.Location = new System.Drawing.Point(0, 0);
      this.dgvDevices.Name = "dgvDevices";
      this.dgvDevices.RowHeadersVisible = false;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvDevices.RowsDefaultCellStyle = dataGridViewCellStyle2;
      this.dgvDevices.Size = new System.Drawing.Size(222, 431);
      this.dgvDevices.TabIndex = 3;
      this.dgvDevices.SelectionChanged += new System.EventHandler(this.OnHartDeviceSelect);
      // 
      // Column1
      // 
      this.Column1.DataPropertyName = "SummaryInfo";
      this.Column1.HeaderText = "Обнаруженные приборы";
      this.Column1.Name = "Column1";
      // 
      // splitContainerDevices
      // 
      this.splitContainerDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.splitContainerDevices.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainerDevices.Location = new System.Drawing.Point(3, 62);
      this.splitContainerDevices.Name = "splitContainerDevices";
      // 
      // splitContainerDevices.Panel1
      // 
      this.splitContainerDevices.Panel1.Controls.Add(this.dgvDevices);
      this.splitContainerDevices.Size = new System.Drawing.Size(651, 431);
      this.splitContainerDevices.SplitterDistance = 222;
      this.splitContainerDevices.TabIndex = 4;
      // 
      // ControlHart
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.splitContainerDevices);
      this.Controls.Add(this.bFindDevices);
      this.Controls.Add(this.bSetHartDisable);
      this.Controls.Add(this.bSetHartZero);
      this.Controls.Add(this.bSetHartOne);
      this.Name = "ControlHart";
      this.Size = new System.Drawing.Size(657, 496);
      ((System.ComponentModel.ISupportInitialize)(this.dgvDevices)).EndInit();
      this.splitContainerDevices.Panel1.ResumeLayout(false);
      this.splitContainerDevices.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.Button bSetHartOne;
    private System.Windows.Forms.Button bSetHartZero;
    private System.Windows.Forms.Button bSetHartDisable;
    private System.Windows.Forms.Button bFindDevices;
    private System.Windows.Forms.DataGridView dgvDevices;
    private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
    private System.Windows.Forms.SplitContainer splitContainerDevices;
  }
}
