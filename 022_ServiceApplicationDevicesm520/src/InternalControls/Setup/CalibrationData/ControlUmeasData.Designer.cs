namespace ServiceApplication.Devices.m520.InternalControls.Setup.CalibrationData
{
	partial class ControlUmeasData
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			BeforeDisposing();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.dgvCoeffs = new System.Windows.Forms.DataGridView();
			this.panel1 = new System.Windows.Forms.Panel();
			this.bWriteCoeffs = new System.Windows.Forms.Button();
			this.bDefaultCoeffs = new System.Windows.Forms.Button();
			this.bReadCoeffs = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labelOverloadDate = new System.Windows.Forms.Label();
			this.labelOverloadValue = new System.Windows.Forms.Label();
			this.buttonOverloadReset = new System.Windows.Forms.Button();
			this.labelValue = new System.Windows.Forms.Label();
			this.numZero = new System.Windows.Forms.NumericUpDown();
			this.numScale = new System.Windows.Forms.NumericUpDown();
			this.buttonSetZero = new System.Windows.Forms.Button();
			this.buttonSetScale = new System.Windows.Forms.Button();
			System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvCoeffs)).BeginInit();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numZero)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numScale)).BeginInit();
			this.SuspendLayout();
			// 
			// label10
			// 
			label10.Anchor = System.Windows.Forms.AnchorStyles.Left;
			label10.AutoSize = true;
			label10.BackColor = System.Drawing.Color.Transparent;
			label10.Location = new System.Drawing.Point(3, 0);
			label10.Name = "label10";
			label10.Padding = new System.Windows.Forms.Padding(3);
			label10.Size = new System.Drawing.Size(103, 19);
			label10.TabIndex = 20;
			label10.Text = "Дата перегрузки:";
			// 
			// label1
			// 
			label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			label1.AutoSize = true;
			label1.BackColor = System.Drawing.Color.Transparent;
			label1.Location = new System.Drawing.Point(3, 19);
			label1.Name = "label1";
			label1.Padding = new System.Windows.Forms.Padding(3);
			label1.Size = new System.Drawing.Size(125, 19);
			label1.TabIndex = 20;
			label1.Text = "Величина перегрузки:";
			// 
			// label2
			// 
			label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			label2.AutoSize = true;
			label2.BackColor = System.Drawing.Color.Transparent;
			label2.Location = new System.Drawing.Point(3, 67);
			label2.Name = "label2";
			label2.Padding = new System.Windows.Forms.Padding(3);
			label2.Size = new System.Drawing.Size(118, 19);
			label2.TabIndex = 20;
			label2.Text = "Текущие показания:";
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.dgvCoeffs);
			this.groupBox2.Controls.Add(this.panel1);
			this.groupBox2.Location = new System.Drawing.Point(286, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(537, 496);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Калибровочные данные поддиапазонов";
			// 
			// dgvCoeffs
			// 
			this.dgvCoeffs.AllowUserToAddRows = false;
			this.dgvCoeffs.AllowUserToDeleteRows = false;
			this.dgvCoeffs.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvCoeffs.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgvCoeffs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvCoeffs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvCoeffs.Location = new System.Drawing.Point(3, 16);
			this.dgvCoeffs.Name = "dgvCoeffs";
			this.dgvCoeffs.Size = new System.Drawing.Size(531, 448);
			this.dgvCoeffs.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.Controls.Add(this.bWriteCoeffs);
			this.panel1.Controls.Add(this.bDefaultCoeffs);
			this.panel1.Controls.Add(this.bReadCoeffs);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(3, 464);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(531, 29);
			this.panel1.TabIndex = 1;
			// 
			// bWriteCoeffs
			// 
			this.bWriteCoeffs.BackColor = System.Drawing.Color.Transparent;
			this.bWriteCoeffs.Cursor = System.Windows.Forms.Cursors.Default;
			this.bWriteCoeffs.Location = new System.Drawing.Point(165, 3);
			this.bWriteCoeffs.Name = "bWriteCoeffs";
			this.bWriteCoeffs.Size = new System.Drawing.Size(75, 23);
			this.bWriteCoeffs.TabIndex = 2;
			this.bWriteCoeffs.Text = "Записать";
			this.bWriteCoeffs.UseVisualStyleBackColor = true;
			this.bWriteCoeffs.Click += new System.EventHandler(this.bWriteCoeffs_Click);
			// 
			// bDefaultCoeffs
			// 
			this.bDefaultCoeffs.BackColor = System.Drawing.Color.Transparent;
			this.bDefaultCoeffs.Cursor = System.Windows.Forms.Cursors.Default;
			this.bDefaultCoeffs.Location = new System.Drawing.Point(3, 3);
			this.bDefaultCoeffs.Name = "bDefaultCoeffs";
			this.bDefaultCoeffs.Size = new System.Drawing.Size(75, 23);
			this.bDefaultCoeffs.TabIndex = 0;
			this.bDefaultCoeffs.Text = "Шаблон";
			this.bDefaultCoeffs.UseVisualStyleBackColor = true;
			this.bDefaultCoeffs.Click += new System.EventHandler(this.bDefaultCoeffs_Click);
			// 
			// bReadCoeffs
			// 
			this.bReadCoeffs.BackColor = System.Drawing.Color.Transparent;
			this.bReadCoeffs.Cursor = System.Windows.Forms.Cursors.Default;
			this.bReadCoeffs.Location = new System.Drawing.Point(84, 3);
			this.bReadCoeffs.Name = "bReadCoeffs";
			this.bReadCoeffs.Size = new System.Drawing.Size(75, 23);
			this.bReadCoeffs.TabIndex = 1;
			this.bReadCoeffs.Text = "Считать";
			this.bReadCoeffs.UseVisualStyleBackColor = true;
			this.bReadCoeffs.Click += new System.EventHandler(this.bReadCoeffs_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Controls.Add(this.tableLayoutPanel1);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(277, 490);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Параметры";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(label10, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelOverloadDate, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelOverloadValue, 1, 1);
			this.tableLayoutPanel1.Controls.Add(label1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.buttonOverloadReset, 1, 2);
			this.tableLayoutPanel1.Controls.Add(label2, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelValue, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.numZero, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.numScale, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.buttonSetZero, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.buttonSetScale, 1, 5);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 7;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(271, 471);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// labelOverloadDate
			// 
			this.labelOverloadDate.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelOverloadDate.AutoSize = true;
			this.labelOverloadDate.BackColor = System.Drawing.Color.Transparent;
			this.labelOverloadDate.Location = new System.Drawing.Point(134, 0);
			this.labelOverloadDate.Name = "labelOverloadDate";
			this.labelOverloadDate.Padding = new System.Windows.Forms.Padding(3);
			this.labelOverloadDate.Size = new System.Drawing.Size(6, 19);
			this.labelOverloadDate.TabIndex = 20;
			// 
			// labelOverloadValue
			// 
			this.labelOverloadValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelOverloadValue.AutoSize = true;
			this.labelOverloadValue.BackColor = System.Drawing.Color.Transparent;
			this.labelOverloadValue.Location = new System.Drawing.Point(134, 19);
			this.labelOverloadValue.Name = "labelOverloadValue";
			this.labelOverloadValue.Padding = new System.Windows.Forms.Padding(3);
			this.labelOverloadValue.Size = new System.Drawing.Size(6, 19);
			this.labelOverloadValue.TabIndex = 20;
			// 
			// buttonOverloadReset
			// 
			this.buttonOverloadReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOverloadReset.Location = new System.Drawing.Point(134, 41);
			this.buttonOverloadReset.Name = "buttonOverloadReset";
			this.buttonOverloadReset.Size = new System.Drawing.Size(134, 23);
			this.buttonOverloadReset.TabIndex = 26;
			this.buttonOverloadReset.Text = "Сбросить";
			this.buttonOverloadReset.UseVisualStyleBackColor = true;
			// 
			// labelValue
			// 
			this.labelValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelValue.AutoSize = true;
			this.labelValue.BackColor = System.Drawing.Color.Transparent;
			this.labelValue.Location = new System.Drawing.Point(134, 67);
			this.labelValue.Name = "labelValue";
			this.labelValue.Padding = new System.Windows.Forms.Padding(3);
			this.labelValue.Size = new System.Drawing.Size(6, 19);
			this.labelValue.TabIndex = 20;
			// 
			// numZero
			// 
			this.numZero.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.numZero.Location = new System.Drawing.Point(3, 90);
			this.numZero.Name = "numZero";
			this.numZero.Size = new System.Drawing.Size(125, 20);
			this.numZero.TabIndex = 27;
			this.numZero.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// numScale
			// 
			this.numScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.numScale.Location = new System.Drawing.Point(3, 119);
			this.numScale.Name = "numScale";
			this.numScale.Size = new System.Drawing.Size(125, 20);
			this.numScale.TabIndex = 27;
			this.numScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numScale.Value = new decimal(new int[] {
			20,
			0,
			0,
			0});
			// 
			// buttonSetZero
			// 
			this.buttonSetZero.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSetZero.Location = new System.Drawing.Point(134, 89);
			this.buttonSetZero.Name = "buttonSetZero";
			this.buttonSetZero.Size = new System.Drawing.Size(134, 23);
			this.buttonSetZero.TabIndex = 26;
			this.buttonSetZero.Text = "Установить смещение";
			this.buttonSetZero.UseVisualStyleBackColor = true;
			this.buttonSetZero.Click += new System.EventHandler(this.buttonSetZero_Click);
			// 
			// buttonSetScale
			// 
			this.buttonSetScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonSetScale.Location = new System.Drawing.Point(134, 118);
			this.buttonSetScale.Name = "buttonSetScale";
			this.buttonSetScale.Size = new System.Drawing.Size(134, 23);
			this.buttonSetScale.TabIndex = 26;
			this.buttonSetScale.Text = "Установить масштаб";
			this.buttonSetScale.UseVisualStyleBackColor = true;
			this.buttonSetScale.Click += new System.EventHandler(this.buttonSetScale_Click);
			// 
			// ControlUmeasData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Name = "ControlUmeasData";
			this.Size = new System.Drawing.Size(826, 502);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvCoeffs)).EndInit();
			this.panel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numZero)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numScale)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.DataGridView dgvCoeffs;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button bWriteCoeffs;
		private System.Windows.Forms.Button bDefaultCoeffs;
		private System.Windows.Forms.Button bReadCoeffs;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label labelOverloadDate;
		private System.Windows.Forms.Label labelOverloadValue;
		private System.Windows.Forms.Button buttonOverloadReset;
		private System.Windows.Forms.Label labelValue;
		private System.Windows.Forms.NumericUpDown numZero;
		private System.Windows.Forms.NumericUpDown numScale;
		private System.Windows.Forms.Button buttonSetZero;
		private System.Windows.Forms.Button buttonSetScale;
	}
}
