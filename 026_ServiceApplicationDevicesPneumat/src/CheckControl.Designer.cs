namespace ServiceApplication.Devices.PneumaticOutputTransduser
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	
	
	public partial class CheckControl : global::System.Windows.Forms.UserControl
	{
		private global::System.Windows.Forms.TableLayoutPanel tlp1;
		
		private global::System.Windows.Forms.Label label16;
		
		private global::System.Windows.Forms.Label lPressureMeasured;
		
		private global::System.Windows.Forms.TextBox tbInputSignal;
		
		private global::System.Windows.Forms.Label label18;
		
		private global::System.Windows.Forms.Label label20;
		
		private global::System.Windows.Forms.TextBox tbOutputSignal;
		
		private global::System.Windows.Forms.TextBox tbPercentUrv;
		
		private global::System.Windows.Forms.Label lPressureTransducer;
		
		private global::System.Windows.Forms.DataGridView pointsViewTable;
		
		private global::System.Windows.Forms.Label label1;
		
		private global::System.Windows.Forms.Label lMeasuredValues;
		
		private global::System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		
		private global::System.Windows.Forms.Button bSetOutputZero;
		
		private global::System.Windows.Forms.Button bFixPoint;
		
		private global::System.Windows.Forms.Button bSetInputZero;
		
		private global::System.Windows.Forms.Label lLastCheckSave;
		
		private global::System.Windows.Forms.Label label2;
		
		private global::System.Windows.Forms.TextBox textBoxComputedOutputSignal;
		
		private global::System.Windows.Forms.Label label3;
		
		private global::System.ComponentModel.IContainer components;
		
		
		protected override void Dispose(Boolean disposing)
		{
			BeforeDisposing();
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new global::System.Windows.Forms.DataGridViewCellStyle();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new global::System.Windows.Forms.DataGridViewCellStyle();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new global::System.Windows.Forms.DataGridViewCellStyle();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new global::System.Windows.Forms.DataGridViewCellStyle();
			this.tlp1 = new global::System.Windows.Forms.TableLayoutPanel();
			this.label2 = new global::System.Windows.Forms.Label();
			this.textBoxComputedOutputSignal = new global::System.Windows.Forms.TextBox();
			this.label3 = new global::System.Windows.Forms.Label();
			this.bSetOutputZero = new global::System.Windows.Forms.Button();
			this.label16 = new global::System.Windows.Forms.Label();
			this.lPressureMeasured = new global::System.Windows.Forms.Label();
			this.tbInputSignal = new global::System.Windows.Forms.TextBox();
			this.tbOutputSignal = new global::System.Windows.Forms.TextBox();
			this.lPressureTransducer = new global::System.Windows.Forms.Label();
			this.pointsViewTable = new global::System.Windows.Forms.DataGridView();
			this.bFixPoint = new global::System.Windows.Forms.Button();
			this.bSetInputZero = new global::System.Windows.Forms.Button();
			this.lLastCheckSave = new global::System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new global::System.Windows.Forms.TableLayoutPanel();
			this.lMeasuredValues = new global::System.Windows.Forms.Label();
			this.label1 = new global::System.Windows.Forms.Label();
			this.label20 = new global::System.Windows.Forms.Label();
			this.tbPercentUrv = new global::System.Windows.Forms.TextBox();
			this.label18 = new global::System.Windows.Forms.Label();
			this.tlp1.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.pointsViewTable)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			this.tlp1.ColumnCount = 5;
			this.tlp1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
			this.tlp1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tlp1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
			this.tlp1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tlp1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tlp1.Controls.Add(this.label2, 0, 2);
			this.tlp1.Controls.Add(this.textBoxComputedOutputSignal, 1, 2);
			this.tlp1.Controls.Add(this.label3, 2, 2);
			this.tlp1.Controls.Add(this.bSetOutputZero, 4, 5);
			this.tlp1.Controls.Add(this.label16, 0, 0);
			this.tlp1.Controls.Add(this.lPressureMeasured, 2, 0);
			this.tlp1.Controls.Add(this.tbInputSignal, 1, 0);
			this.tlp1.Controls.Add(this.tbOutputSignal, 1, 1);
			this.tlp1.Controls.Add(this.lPressureTransducer, 2, 1);
			this.tlp1.Controls.Add(this.pointsViewTable, 0, 6);
			this.tlp1.Controls.Add(this.bFixPoint, 3, 4);
			this.tlp1.Controls.Add(this.bSetInputZero, 4, 4);
			this.tlp1.Controls.Add(this.lLastCheckSave, 0, 4);
			this.tlp1.Controls.Add(this.tableLayoutPanel1, 3, 0);
			this.tlp1.Controls.Add(this.label20, 0, 3);
			this.tlp1.Controls.Add(this.tbPercentUrv, 1, 3);
			this.tlp1.Controls.Add(this.label18, 0, 1);
			this.tlp1.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.tlp1.Location = new global::System.Drawing.Point(0, 0);
			this.tlp1.Name = "tlp1";
			this.tlp1.RowCount = 7;
			this.tlp1.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
			this.tlp1.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
			this.tlp1.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
			this.tlp1.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
			this.tlp1.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
			this.tlp1.RowStyles.Add(new global::System.Windows.Forms.RowStyle());
			this.tlp1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 100F));
			this.tlp1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 20F));
			this.tlp1.Size = new global::System.Drawing.Size(845, 481);
			this.tlp1.TabIndex = 4;
			this.label2.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.label2.AutoSize = true;
			this.label2.Location = new global::System.Drawing.Point(3, 58);
			this.label2.Name = "label2";
			this.label2.Size = new global::System.Drawing.Size(206, 13);
			this.label2.TabIndex = 12;
			this.label2.Text = "Расчетное вых. давление:";
			this.textBoxComputedOutputSignal.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxComputedOutputSignal.Location = new global::System.Drawing.Point(215, 55);
			this.textBoxComputedOutputSignal.Name = "textBoxComputedOutputSignal";
			this.textBoxComputedOutputSignal.Size = new global::System.Drawing.Size(194, 20);
			this.textBoxComputedOutputSignal.TabIndex = 11;
			this.label3.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.label3.AutoSize = true;
			this.label3.Location = new global::System.Drawing.Point(415, 58);
			this.label3.Name = "label3";
			this.label3.Size = new global::System.Drawing.Size(27, 13);
			this.label3.TabIndex = 10;
			this.label3.Text = "кПа";
			this.bSetOutputZero.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.bSetOutputZero.AutoSize = true;
			this.bSetOutputZero.BackColor = global::System.Drawing.Color.Transparent;
			this.bSetOutputZero.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.bSetOutputZero.Enabled = false;
			this.bSetOutputZero.Location = new global::System.Drawing.Point(648, 136);
			this.bSetOutputZero.Name = "bSetOutputZero";
			this.bSetOutputZero.Size = new global::System.Drawing.Size(194, 23);
			this.bSetOutputZero.TabIndex = 7;
			this.bSetOutputZero.Text = "Обнулить вых. модуль";
			this.bSetOutputZero.UseVisualStyleBackColor = true;
			this.bSetOutputZero.Click += new global::System.EventHandler(this.bSetOutputZero_Click);
			this.label16.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.label16.AutoSize = true;
			this.label16.Location = new global::System.Drawing.Point(3, 6);
			this.label16.Name = "label16";
			this.label16.Size = new global::System.Drawing.Size(206, 13);
			this.label16.TabIndex = 1;
			this.label16.Text = "Показания измерителя вх. давления:";
			this.lPressureMeasured.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.lPressureMeasured.AutoSize = true;
			this.lPressureMeasured.Location = new global::System.Drawing.Point(415, 6);
			this.lPressureMeasured.Name = "lPressureMeasured";
			this.lPressureMeasured.Size = new global::System.Drawing.Size(27, 13);
			this.lPressureMeasured.TabIndex = 1;
			this.lPressureMeasured.Text = "кПа";
			this.tbInputSignal.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.tbInputSignal.Location = new global::System.Drawing.Point(215, 3);
			this.tbInputSignal.Name = "tbInputSignal";
			this.tbInputSignal.Size = new global::System.Drawing.Size(194, 20);
			this.tbInputSignal.TabIndex = 0;
			this.tbOutputSignal.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.tbOutputSignal.Location = new global::System.Drawing.Point(215, 29);
			this.tbOutputSignal.Name = "tbOutputSignal";
			this.tbOutputSignal.Size = new global::System.Drawing.Size(194, 20);
			this.tbOutputSignal.TabIndex = 0;
			this.lPressureTransducer.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.lPressureTransducer.AutoSize = true;
			this.lPressureTransducer.Location = new global::System.Drawing.Point(415, 32);
			this.lPressureTransducer.Name = "lPressureTransducer";
			this.lPressureTransducer.Size = new global::System.Drawing.Size(27, 13);
			this.lPressureTransducer.TabIndex = 1;
			this.lPressureTransducer.Text = "кПа";
			this.pointsViewTable.AllowUserToAddRows = false;
			this.pointsViewTable.AllowUserToDeleteRows = false;
			dataGridViewCellStyle3.BackColor = global::System.Drawing.Color.Beige;
			this.pointsViewTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
			this.pointsViewTable.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
            | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.pointsViewTable.BackgroundColor = global::System.Drawing.SystemColors.Window;
			this.pointsViewTable.BorderStyle = global::System.Windows.Forms.BorderStyle.Fixed3D;
			dataGridViewCellStyle4.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = global::System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle4.ForeColor = global::System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
			this.pointsViewTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.pointsViewTable.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.tlp1.SetColumnSpan(this.pointsViewTable, 5);
			dataGridViewCellStyle1.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = global::System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = global::System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = global::System.Windows.Forms.DataGridViewTriState.False;
			this.pointsViewTable.DefaultCellStyle = dataGridViewCellStyle1;
			this.pointsViewTable.Location = new global::System.Drawing.Point(3, 165);
			this.pointsViewTable.Name = "pointsViewTable";
			dataGridViewCellStyle2.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = global::System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = global::System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = global::System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = global::System.Windows.Forms.DataGridViewTriState.True;
			this.pointsViewTable.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.pointsViewTable.Size = new global::System.Drawing.Size(839, 313);
			this.pointsViewTable.TabIndex = 4;
			this.pointsViewTable.DataError += new global::System.Windows.Forms.DataGridViewDataErrorEventHandler(this.pointsViewTable_DataError);
			this.pointsViewTable.KeyDown += new global::System.Windows.Forms.KeyEventHandler(this.pointsViewTable_KeyDown);
			this.bFixPoint.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.bFixPoint.AutoSize = true;
			this.bFixPoint.BackColor = global::System.Drawing.Color.Transparent;
			this.bFixPoint.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.bFixPoint.Enabled = false;
			this.bFixPoint.Location = new global::System.Drawing.Point(448, 107);
			this.bFixPoint.Name = "bFixPoint";
			this.bFixPoint.Size = new global::System.Drawing.Size(194, 23);
			this.bFixPoint.TabIndex = 3;
			this.bFixPoint.Text = "Зафиксировать точку";
			this.bFixPoint.UseVisualStyleBackColor = true;
			this.bFixPoint.Click += new global::System.EventHandler(this.bFixPoint_Click);
			this.bSetInputZero.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.bSetInputZero.AutoSize = true;
			this.bSetInputZero.BackColor = global::System.Drawing.Color.Transparent;
			this.bSetInputZero.Cursor = global::System.Windows.Forms.Cursors.Default;
			this.bSetInputZero.Location = new global::System.Drawing.Point(648, 107);
			this.bSetInputZero.Name = "bSetInputZero";
			this.bSetInputZero.Size = new global::System.Drawing.Size(194, 23);
			this.bSetInputZero.TabIndex = 3;
			this.bSetInputZero.Text = "Обнулить вх. модуль";
			this.bSetInputZero.UseVisualStyleBackColor = true;
			this.bSetInputZero.Click += new global::System.EventHandler(this.bSetInputZero_Click);
			this.lLastCheckSave.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.lLastCheckSave.AutoSize = true;
			this.tlp1.SetColumnSpan(this.lLastCheckSave, 3);
			this.lLastCheckSave.Location = new global::System.Drawing.Point(3, 112);
			this.lLastCheckSave.Name = "lLastCheckSave";
			this.lLastCheckSave.Size = new global::System.Drawing.Size(439, 13);
			this.lLastCheckSave.TabIndex = 1;
			this.lLastCheckSave.Text = "Поверка сохранится автоматически после заполнения таблицы";
			this.tableLayoutPanel1.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.BackColor = global::System.Drawing.Color.Black;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tlp1.SetColumnSpan(this.tableLayoutPanel1, 2);
			this.tableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.lMeasuredValues, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Location = new global::System.Drawing.Point(448, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tlp1.SetRowSpan(this.tableLayoutPanel1, 4);
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 87F));
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 87F));
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 87F));
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 87F));
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 87F));
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 87F));
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 87F));
			this.tableLayoutPanel1.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 87F));
			this.tableLayoutPanel1.Size = new global::System.Drawing.Size(394, 87);
			this.tableLayoutPanel1.TabIndex = 6;
			this.lMeasuredValues.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
            | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.lMeasuredValues.AutoSize = true;
			this.lMeasuredValues.BackColor = global::System.Drawing.Color.Black;
			this.lMeasuredValues.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 18F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lMeasuredValues.ForeColor = global::System.Drawing.Color.Lime;
			this.lMeasuredValues.Image = global::ServiceApplication.Devices.PneumaticOutputTransduser.Properties.Resources.pneumaticOutputTransdicer;
			this.lMeasuredValues.ImageAlign = global::System.Drawing.ContentAlignment.TopRight;
			this.lMeasuredValues.Location = new global::System.Drawing.Point(200, 0);
			this.lMeasuredValues.Name = "lMeasuredValues";
			this.lMeasuredValues.Size = new global::System.Drawing.Size(191, 87);
			this.lMeasuredValues.TabIndex = 1;
			this.lMeasuredValues.Text = "0.000 кПа\r\n0.000 кПа ^\r\n0.00%";
			this.lMeasuredValues.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) 
            | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.BackColor = global::System.Drawing.Color.Black;
			this.label1.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 18F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.ForeColor = global::System.Drawing.Color.Lime;
			this.label1.Location = new global::System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new global::System.Drawing.Size(191, 87);
			this.label1.TabIndex = 1;
			this.label1.Text = "Pвх\r\nPвых\r\nПогрешность";
			this.label1.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
			this.label20.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.label20.AutoSize = true;
			this.label20.Location = new global::System.Drawing.Point(3, 84);
			this.label20.Name = "label20";
			this.label20.Size = new global::System.Drawing.Size(206, 13);
			this.label20.TabIndex = 1;
			this.label20.Text = "%ВПИ:";
			this.tbPercentUrv.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
			this.tbPercentUrv.Location = new global::System.Drawing.Point(215, 81);
			this.tbPercentUrv.Name = "tbPercentUrv";
			this.tbPercentUrv.Size = new global::System.Drawing.Size(194, 20);
			this.tbPercentUrv.TabIndex = 0;
			this.label18.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right)));
			this.label18.AutoSize = true;
			this.label18.Location = new global::System.Drawing.Point(3, 32);
			this.label18.Name = "label18";
			this.label18.Size = new global::System.Drawing.Size(206, 13);
			this.label18.TabIndex = 1;
			this.label18.Text = "Показания измерителя вых. давления:";
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = global::System.Drawing.Color.Transparent;
			this.Controls.Add(this.tlp1);
			this.Name = "CheckControl";
			this.Size = new global::System.Drawing.Size(845, 481);
			this.tlp1.ResumeLayout(false);
			this.tlp1.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.pointsViewTable)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
