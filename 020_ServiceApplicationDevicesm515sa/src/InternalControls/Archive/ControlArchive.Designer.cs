namespace ServiceApplication.Devices.m515sa.InternalControls.Archive
{
	partial class ControlArchive
	{
		private System.ComponentModel.IContainer components;
		
		#region Windows Form Designer generated code
		
		protected override void Dispose(bool disposing) {
			BeforeDisposing();
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent() {
			this.bReadArchive = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.dgvPages = new System.Windows.Forms.DataGridView();
			this.dgvRecords = new System.Windows.Forms.DataGridView();
			this.columnUsed = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.columnPressure = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnCurrent = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnError = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnVariation = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.bSaveArchive = new System.Windows.Forms.Button();
			this.cbVariationCalcMethod = new System.Windows.Forms.ComboBox();
			this.columnNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnUnits = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.columnPmin = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnPmax = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnIrange = new System.Windows.Forms.DataGridViewTextBoxColumn();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvPages)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvRecords)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(98, 8);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(143, 13);
			label1.TabIndex = 3;
			label1.Text = "Расчёт вариации в архиве:";
			// 
			// bReadArchive
			// 
			this.bReadArchive.AutoSize = true;
			this.bReadArchive.BackColor = System.Drawing.Color.Transparent;
			this.bReadArchive.Cursor = System.Windows.Forms.Cursors.Default;
			this.bReadArchive.Location = new System.Drawing.Point(3, 3);
			this.bReadArchive.Name = "bReadArchive";
			this.bReadArchive.Size = new System.Drawing.Size(89, 23);
			this.bReadArchive.TabIndex = 0;
			this.bReadArchive.Text = "Считать архив";
			this.bReadArchive.UseVisualStyleBackColor = true;
			this.bReadArchive.Click += new System.EventHandler(this.OnClick);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.Location = new System.Drawing.Point(3, 32);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.dgvPages);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.dgvRecords);
			this.splitContainer1.Size = new System.Drawing.Size(685, 445);
			this.splitContainer1.SplitterDistance = 230;
			this.splitContainer1.TabIndex = 1;
			// 
			// dgvPages
			// 
			this.dgvPages.AllowUserToAddRows = false;
			this.dgvPages.AllowUserToDeleteRows = false;
			this.dgvPages.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvPages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvPages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvPages.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.columnNumber,
			this.columnUnits,
			this.columnPmin,
			this.columnPmax,
			this.columnIrange});
			this.dgvPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvPages.Location = new System.Drawing.Point(0, 0);
			this.dgvPages.Name = "dgvPages";
			this.dgvPages.ReadOnly = true;
			this.dgvPages.Size = new System.Drawing.Size(685, 230);
			this.dgvPages.TabIndex = 0;
			this.dgvPages.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvRecords_DataError);
			// 
			// dgvRecords
			// 
			this.dgvRecords.AllowUserToAddRows = false;
			this.dgvRecords.AllowUserToDeleteRows = false;
			this.dgvRecords.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvRecords.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvRecords.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvRecords.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.columnUsed,
			this.columnPressure,
			this.columnCurrent,
			this.columnTime,
			this.columnError,
			this.columnVariation});
			this.dgvRecords.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvRecords.Location = new System.Drawing.Point(0, 0);
			this.dgvRecords.Name = "dgvRecords";
			this.dgvRecords.ReadOnly = true;
			this.dgvRecords.Size = new System.Drawing.Size(685, 211);
			this.dgvRecords.TabIndex = 0;
			this.dgvRecords.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvRecords_DataError);
			// 
			// columnUsed
			// 
			this.columnUsed.DataPropertyName = "used";
			this.columnUsed.HeaderText = "used";
			this.columnUsed.Name = "columnUsed";
			this.columnUsed.ReadOnly = true;
			this.columnUsed.Visible = false;
			// 
			// columnPressure
			// 
			this.columnPressure.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnPressure.DataPropertyName = "p";
			this.columnPressure.HeaderText = "Давление";
			this.columnPressure.Name = "columnPressure";
			this.columnPressure.ReadOnly = true;
			this.columnPressure.Width = 83;
			// 
			// columnCurrent
			// 
			this.columnCurrent.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnCurrent.DataPropertyName = "i";
			this.columnCurrent.HeaderText = "Ток";
			this.columnCurrent.Name = "columnCurrent";
			this.columnCurrent.ReadOnly = true;
			this.columnCurrent.Width = 51;
			// 
			// columnTime
			// 
			this.columnTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnTime.DataPropertyName = "time";
			this.columnTime.HeaderText = "Время";
			this.columnTime.Name = "columnTime";
			this.columnTime.ReadOnly = true;
			this.columnTime.Width = 65;
			// 
			// columnError
			// 
			this.columnError.DataPropertyName = "error";
			this.columnError.HeaderText = "Погрешность";
			this.columnError.Name = "columnError";
			this.columnError.ReadOnly = true;
			// 
			// columnVariation
			// 
			this.columnVariation.DataPropertyName = "variation";
			this.columnVariation.HeaderText = "Вариация";
			this.columnVariation.Name = "columnVariation";
			this.columnVariation.ReadOnly = true;
			// 
			// bSaveArchive
			// 
			this.bSaveArchive.AutoSize = true;
			this.bSaveArchive.BackColor = System.Drawing.Color.Transparent;
			this.bSaveArchive.Cursor = System.Windows.Forms.Cursors.Default;
			this.bSaveArchive.Location = new System.Drawing.Point(474, 3);
			this.bSaveArchive.Name = "bSaveArchive";
			this.bSaveArchive.Size = new System.Drawing.Size(111, 23);
			this.bSaveArchive.TabIndex = 0;
			this.bSaveArchive.Text = "Сохранить архив...";
			this.bSaveArchive.UseVisualStyleBackColor = true;
			this.bSaveArchive.Click += new System.EventHandler(this.OnClick);
			// 
			// cbVariationCalcMethod
			// 
			this.cbVariationCalcMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbVariationCalcMethod.FormattingEnabled = true;
			this.cbVariationCalcMethod.Location = new System.Drawing.Point(247, 5);
			this.cbVariationCalcMethod.Name = "cbVariationCalcMethod";
			this.cbVariationCalcMethod.Size = new System.Drawing.Size(221, 21);
			this.cbVariationCalcMethod.TabIndex = 2;
			// 
			// columnNumber
			// 
			this.columnNumber.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnNumber.DataPropertyName = "number";
			this.columnNumber.HeaderText = "Номер";
			this.columnNumber.Name = "columnNumber";
			this.columnNumber.ReadOnly = true;
			this.columnNumber.Width = 66;
			// 
			// columnUnits
			// 
			this.columnUnits.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnUnits.DataPropertyName = "units";
			this.columnUnits.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
			this.columnUnits.HeaderText = "Ед.измерения";
			this.columnUnits.Name = "columnUnits";
			this.columnUnits.ReadOnly = true;
			this.columnUnits.Width = 85;
			// 
			// columnPmin
			// 
			this.columnPmin.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnPmin.DataPropertyName = "pmin";
			this.columnPmin.HeaderText = "НПИ";
			this.columnPmin.Name = "columnPmin";
			this.columnPmin.ReadOnly = true;
			this.columnPmin.Width = 56;
			// 
			// columnPmax
			// 
			this.columnPmax.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.columnPmax.DataPropertyName = "pmax";
			this.columnPmax.HeaderText = "ВПИ";
			this.columnPmax.Name = "columnPmax";
			this.columnPmax.ReadOnly = true;
			this.columnPmax.Width = 55;
			// 
			// columnIrange
			// 
			this.columnIrange.DataPropertyName = "irange";
			this.columnIrange.HeaderText = "Диапазон вых. сигнала, мА";
			this.columnIrange.Name = "columnIrange";
			this.columnIrange.ReadOnly = true;
			this.columnIrange.Width = 200;
			// 
			// ControlArchive
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(label1);
			this.Controls.Add(this.cbVariationCalcMethod);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.bSaveArchive);
			this.Controls.Add(this.bReadArchive);
			this.Name = "ControlArchive";
			this.Size = new System.Drawing.Size(691, 480);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvPages)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvRecords)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.ComboBox cbVariationCalcMethod;
		private System.Windows.Forms.Button bSaveArchive;
		private System.Windows.Forms.DataGridViewCheckBoxColumn columnUsed;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnPressure;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnCurrent;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnError;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnVariation;
		private System.Windows.Forms.DataGridView dgvRecords;
		private System.Windows.Forms.DataGridView dgvPages;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Button bReadArchive;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnNumber;
		private System.Windows.Forms.DataGridViewComboBoxColumn columnUnits;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnPmin;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnPmax;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnIrange;
		#endregion
	}
}
