using System.Drawing;
using MChart2;

namespace ServiceApplication.Devices.StandartManometer
{
	public partial class CheckDetails
	{
		private System.ComponentModel.IContainer components;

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
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dgvPoints = new System.Windows.Forms.DataGridView();
			this.scMain = new System.Windows.Forms.SplitContainer();
			((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
			this.scMain.Panel1.SuspendLayout();
			this.scMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvPoints
			// 
			this.dgvPoints.AllowUserToAddRows = false;
			this.dgvPoints.AllowUserToDeleteRows = false;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.Beige;
			this.dgvPoints.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
			this.dgvPoints.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvPoints.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvPoints.Location = new System.Drawing.Point(0, 0);
			this.dgvPoints.Name = "dgvPoints";
			this.dgvPoints.ReadOnly = true;
			this.dgvPoints.Size = new System.Drawing.Size(600, 246);
			this.dgvPoints.TabIndex = 5;
			// 
			// scMain
			// 
			this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scMain.Location = new System.Drawing.Point(0, 0);
			this.scMain.Name = "scMain";
			this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// scMain.Panel1
			// 
			this.scMain.Panel1.Controls.Add(this.dgvPoints);
			this.scMain.Size = new System.Drawing.Size(600, 492);
			this.scMain.SplitterDistance = 246;
			this.scMain.TabIndex = 7;
			// 
			// CheckDetails
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.scMain);
			this.Name = "CheckDetails";
			this.Size = new System.Drawing.Size(600, 492);
			((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
			this.scMain.Panel1.ResumeLayout(false);
			this.scMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
        private System.Windows.Forms.DataGridView dgvPoints;
        private System.Windows.Forms.SplitContainer scMain;

	}
}
