namespace ServiceApplication.PneumaticOutputCheck
{
	partial class FinalCheck
	{
		/// <summary>
		/// Контейнер компонентов
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary>
		/// Создание и размещение элементов управления
		/// </summary>
		private void InitializeComponent()
		{
			this.bStartPressurePoint = new System.Windows.Forms.Button();
			this.tlpCheckingDevices = new System.Windows.Forms.TableLayoutPanel();
			this.gbController = new System.Windows.Forms.GroupBox();
			this.pController = new System.Windows.Forms.Panel();
			this.bNext = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.gbController.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bStartPressurePoint
			// 
			this.bStartPressurePoint.AutoSize = true;
			this.bStartPressurePoint.BackColor = System.Drawing.Color.Transparent;
			this.bStartPressurePoint.Cursor = System.Windows.Forms.Cursors.Default;
			this.bStartPressurePoint.Location = new System.Drawing.Point(3, 3);
			this.bStartPressurePoint.Name = "bStartPressurePoint";
			this.bStartPressurePoint.Size = new System.Drawing.Size(75, 23);
			this.bStartPressurePoint.TabIndex = 0;
			this.bStartPressurePoint.Text = "Начать";
			this.bStartPressurePoint.UseVisualStyleBackColor = true;
			this.bStartPressurePoint.Click += new System.EventHandler(this.bStartPressurePoint_Click);
			// 
			// tlpCheckingDevices
			// 
			this.tlpCheckingDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tlpCheckingDevices.ColumnCount = 1;
			this.tlpCheckingDevices.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpCheckingDevices.Location = new System.Drawing.Point(216, 3);
			this.tlpCheckingDevices.Name = "tlpCheckingDevices";
			this.tlpCheckingDevices.RowCount = 2;
			this.tlpCheckingDevices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tlpCheckingDevices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpCheckingDevices.Size = new System.Drawing.Size(569, 428);
			this.tlpCheckingDevices.TabIndex = 0;
			// 
			// gbController
			// 
			this.gbController.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)));
			this.gbController.Controls.Add(this.tableLayoutPanel1);
			this.gbController.Location = new System.Drawing.Point(3, 3);
			this.gbController.Name = "gbController";
			this.gbController.Size = new System.Drawing.Size(207, 428);
			this.gbController.TabIndex = 0;
			this.gbController.TabStop = false;
			this.gbController.Text = "Контроль давления";
			// 
			// pController
			// 
			this.pController.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pController.Enabled = false;
			this.pController.Location = new System.Drawing.Point(3, 32);
			this.pController.Name = "pController";
			this.pController.Size = new System.Drawing.Size(195, 374);
			this.pController.TabIndex = 4;
			// 
			// bNext
			// 
			this.bNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bNext.BackColor = System.Drawing.Color.Transparent;
			this.bNext.Cursor = System.Windows.Forms.Cursors.Default;
			this.bNext.Enabled = false;
			this.bNext.Location = new System.Drawing.Point(710, 437);
			this.bNext.Name = "bNext";
			this.bNext.Size = new System.Drawing.Size(75, 23);
			this.bNext.TabIndex = 3;
			this.bNext.Text = "Далее";
			this.bNext.UseVisualStyleBackColor = true;
			this.bNext.Click += new System.EventHandler(this.bNext_Click);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(259, 442);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(445, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "После завершения поверки, для перехода к просмотру результатов, нажмите  Далее";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.bStartPressurePoint, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.pController, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(201, 409);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// FinalCheck
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.bNext);
			this.Controls.Add(this.gbController);
			this.Controls.Add(this.tlpCheckingDevices);
			this.Name = "FinalCheck";
			this.Size = new System.Drawing.Size(788, 463);
			this.gbController.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel tlpCheckingDevices;
		private System.Windows.Forms.Button bStartPressurePoint;
		private System.Windows.Forms.GroupBox gbController;
		private System.Windows.Forms.Panel pController;
		private System.Windows.Forms.Button bNext;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	}
}
