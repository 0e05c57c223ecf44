namespace ServiceApplication.Devices.Vozdukh.ExternalControls
{
	partial class DataDisplayControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.bSetPressure = new System.Windows.Forms.Button();
			this.timerGraphicUpdate = new System.Windows.Forms.Timer(this.components);
			this.ltv1 = new ServiceApplication.Types.LoadsTreeView();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.rbForw = new System.Windows.Forms.RadioButton();
			this.rbRev = new System.Windows.Forms.RadioButton();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bSetPressure
			// 
			this.bSetPressure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.SetColumnSpan(this.bSetPressure, 2);
			this.bSetPressure.Enabled = false;
			this.bSetPressure.Location = new System.Drawing.Point(3, 623);
			this.bSetPressure.Name = "bSetPressure";
			this.bSetPressure.Size = new System.Drawing.Size(472, 22);
			this.bSetPressure.TabIndex = 1;
			this.bSetPressure.Text = "Установите значение 0 Па";
			this.bSetPressure.UseVisualStyleBackColor = true;
			this.bSetPressure.Click += new System.EventHandler(this.bSetPressure_Click);
			// 
			// timerGraphicUpdate
			// 
			this.timerGraphicUpdate.Interval = 500;
			this.timerGraphicUpdate.Tick += new System.EventHandler(this.timerGraphicUpdate_Tick);
			// 
			// ltv1
			// 
			this.ltv1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.SetColumnSpan(this.ltv1, 2);
			this.ltv1.Location = new System.Drawing.Point(3, 26);
			this.ltv1.Name = "ltv1";
			this.ltv1.Size = new System.Drawing.Size(472, 591);
			this.ltv1.TabIndex = 2;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.ltv1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.bSetPressure, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.rbForw, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.rbRev, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(478, 648);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// rbForw
			// 
			this.rbForw.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.rbForw.AutoSize = true;
			this.rbForw.Checked = true;
			this.rbForw.Location = new System.Drawing.Point(77, 3);
			this.rbForw.Name = "rbForw";
			this.rbForw.Size = new System.Drawing.Size(85, 17);
			this.rbForw.TabIndex = 3;
			this.rbForw.TabStop = true;
			this.rbForw.Text = "Прямой ход";
			this.rbForw.UseVisualStyleBackColor = true;
			this.rbForw.CheckedChanged += new System.EventHandler(this.StrokeChanged);
			// 
			// rbRev
			// 
			this.rbRev.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.rbRev.AutoSize = true;
			this.rbRev.Location = new System.Drawing.Point(310, 3);
			this.rbRev.Name = "rbRev";
			this.rbRev.Size = new System.Drawing.Size(96, 17);
			this.rbRev.TabIndex = 4;
			this.rbRev.TabStop = true;
			this.rbRev.Text = "Обратный ход";
			this.rbRev.UseVisualStyleBackColor = true;
			// 
			// DataDisplayControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "DataDisplayControl";
			this.Size = new System.Drawing.Size(478, 648);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button bSetPressure;
		private System.Windows.Forms.Timer timerGraphicUpdate;
		private ServiceApplication.Types.LoadsTreeView ltv1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.RadioButton rbForw;
		private System.Windows.Forms.RadioButton rbRev;
	}
}
