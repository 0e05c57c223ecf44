namespace ServiceApplication.Devices.IndustrialManometer
{
    partial class CheckDetails
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvPoints = new System.Windows.Forms.DataGridView();
            this.splitContainerContacts = new System.Windows.Forms.SplitContainer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dgvPresets1 = new System.Windows.Forms.DataGridView();
            this.lState1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgvPresets2 = new System.Windows.Forms.DataGridView();
            this.lState2 = new System.Windows.Forms.Label();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.scTableGraphics = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
            this.splitContainerContacts.Panel1.SuspendLayout();
            this.splitContainerContacts.Panel2.SuspendLayout();
            this.splitContainerContacts.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPresets1)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPresets2)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.scTableGraphics.Panel1.SuspendLayout();
            this.scTableGraphics.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvPoints
            // 
            this.dgvPoints.AllowUserToAddRows = false;
            this.dgvPoints.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
            this.dgvPoints.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvPoints.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPoints.Location = new System.Drawing.Point(0, 0);
            this.dgvPoints.Name = "dgvPoints";
            this.dgvPoints.ReadOnly = true;
            this.dgvPoints.Size = new System.Drawing.Size(807, 129);
            this.dgvPoints.TabIndex = 0;
            // 
            // splitContainerContacts
            // 
            this.splitContainerContacts.BackColor = System.Drawing.Color.Transparent;
            this.splitContainerContacts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerContacts.Location = new System.Drawing.Point(0, 0);
            this.splitContainerContacts.Name = "splitContainerContacts";
            this.splitContainerContacts.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerContacts.Panel1
            // 
            this.splitContainerContacts.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainerContacts.Panel2
            // 
            this.splitContainerContacts.Panel2.Controls.Add(this.groupBox2);
            this.splitContainerContacts.Size = new System.Drawing.Size(807, 267);
            this.splitContainerContacts.SplitterDistance = 132;
            this.splitContainerContacts.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgvPresets1);
            this.groupBox1.Controls.Add(this.lState1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(807, 132);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Уставка №1";
            // 
            // dgvPresets1
            // 
            this.dgvPresets1.AllowUserToAddRows = false;
            this.dgvPresets1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Beige;
            this.dgvPresets1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvPresets1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPresets1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvPresets1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPresets1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPresets1.Location = new System.Drawing.Point(3, 29);
            this.dgvPresets1.Name = "dgvPresets1";
            this.dgvPresets1.ReadOnly = true;
            this.dgvPresets1.Size = new System.Drawing.Size(801, 100);
            this.dgvPresets1.TabIndex = 0;
            // 
            // lState1
            // 
            this.lState1.AutoSize = true;
            this.lState1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lState1.Location = new System.Drawing.Point(3, 16);
            this.lState1.Name = "lState1";
            this.lState1.Size = new System.Drawing.Size(70, 13);
            this.lState1.TabIndex = 1;
            this.lState1.Text = "Состояние 1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dgvPresets2);
            this.groupBox2.Controls.Add(this.lState2);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(807, 131);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Уставка №2";
            // 
            // dgvPresets2
            // 
            this.dgvPresets2.AllowUserToAddRows = false;
            this.dgvPresets2.AllowUserToDeleteRows = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Beige;
            this.dgvPresets2.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvPresets2.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPresets2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvPresets2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPresets2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPresets2.Location = new System.Drawing.Point(3, 29);
            this.dgvPresets2.Name = "dgvPresets2";
            this.dgvPresets2.ReadOnly = true;
            this.dgvPresets2.Size = new System.Drawing.Size(801, 99);
            this.dgvPresets2.TabIndex = 0;
            // 
            // lState2
            // 
            this.lState2.AutoSize = true;
            this.lState2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lState2.Location = new System.Drawing.Point(3, 16);
            this.lState2.Name = "lState2";
            this.lState2.Size = new System.Drawing.Size(70, 13);
            this.lState2.TabIndex = 1;
            this.lState2.Text = "Состояние 2";
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.scTableGraphics);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerContacts);
            this.splitContainerMain.Size = new System.Drawing.Size(807, 539);
            this.splitContainerMain.SplitterDistance = 268;
            this.splitContainerMain.TabIndex = 3;
            // 
            // scTableGraphics
            // 
            this.scTableGraphics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scTableGraphics.Location = new System.Drawing.Point(0, 0);
            this.scTableGraphics.Name = "scTableGraphics";
            this.scTableGraphics.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scTableGraphics.Panel1
            // 
            this.scTableGraphics.Panel1.Controls.Add(this.dgvPoints);
            this.scTableGraphics.Size = new System.Drawing.Size(807, 268);
            this.scTableGraphics.SplitterDistance = 129;
            this.scTableGraphics.TabIndex = 2;
            // 
            // CheckDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.splitContainerMain);
            this.Name = "CheckDetails";
            this.Size = new System.Drawing.Size(807, 539);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
            this.splitContainerContacts.Panel1.ResumeLayout(false);
            this.splitContainerContacts.Panel2.ResumeLayout(false);
            this.splitContainerContacts.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPresets1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPresets2)).EndInit();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.scTableGraphics.Panel1.ResumeLayout(false);
            this.scTableGraphics.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgvPoints;
        private System.Windows.Forms.SplitContainer splitContainerContacts;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dgvPresets1;
        private System.Windows.Forms.Label lState1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dgvPresets2;
        private System.Windows.Forms.Label lState2;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.SplitContainer scTableGraphics;
    }
}
