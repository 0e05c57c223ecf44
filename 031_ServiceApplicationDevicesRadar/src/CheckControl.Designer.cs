namespace ServiceApplication.Devices.Radar
{
    partial class CheckControl
    {
        
        private System.ComponentModel.IContainer components = null;
        
        private System.Windows.Forms.TableLayoutPanel tlp1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button bFixPoint;
        private System.Windows.Forms.Label lDistanceMeasured;
        private System.Windows.Forms.TextBox tbDistanceMeasured;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox tbDistanceTransducer;
        private System.Windows.Forms.TextBox tbTransducerSignal;
        private System.Windows.Forms.TextBox tbPercentUrv;
        private System.Windows.Forms.Label lDistanceTransducer;
        private System.Windows.Forms.Label lTransducerSignal;
        private System.Windows.Forms.DataGridView dgvPoints;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.Label lLastCheckSave;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lMeasuredValues;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        
        
        
        protected override void Dispose(bool disposing)
        {
            this.BeforeDisposing();
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tlp1 = new System.Windows.Forms.TableLayoutPanel();
            this.label16 = new System.Windows.Forms.Label();
            this.lDistanceMeasured = new System.Windows.Forms.Label();
            this.tbDistanceMeasured = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.tbDistanceTransducer = new System.Windows.Forms.TextBox();
            this.tbTransducerSignal = new System.Windows.Forms.TextBox();
            this.tbPercentUrv = new System.Windows.Forms.TextBox();
            this.lDistanceTransducer = new System.Windows.Forms.Label();
            this.lTransducerSignal = new System.Windows.Forms.Label();
            this.dgvPoints = new System.Windows.Forms.DataGridView();
            this.bFixPoint = new System.Windows.Forms.Button();
            this.lLastCheckSave = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lMeasuredValues = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.tlp1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlp1
            // 
            this.tlp1.ColumnCount = 5;
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlp1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlp1.Controls.Add(this.label16, 0, 0);
            this.tlp1.Controls.Add(this.lDistanceMeasured, 2, 0);
            this.tlp1.Controls.Add(this.tbDistanceMeasured, 1, 0);
            this.tlp1.Controls.Add(this.label18, 0, 1);
            this.tlp1.Controls.Add(this.label20, 0, 3);
            this.tlp1.Controls.Add(this.tbDistanceTransducer, 1, 1);
            this.tlp1.Controls.Add(this.tbTransducerSignal, 1, 2);
            this.tlp1.Controls.Add(this.tbPercentUrv, 1, 3);
            this.tlp1.Controls.Add(this.lDistanceTransducer, 2, 1);
            this.tlp1.Controls.Add(this.lTransducerSignal, 2, 2);
            this.tlp1.Controls.Add(this.dgvPoints, 0, 6);
            this.tlp1.Controls.Add(this.bFixPoint, 3, 5);
            this.tlp1.Controls.Add(this.lLastCheckSave, 0, 5);
            this.tlp1.Controls.Add(this.tableLayoutPanel1, 3, 0);
            this.tlp1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp1.Location = new System.Drawing.Point(0, 0);
            this.tlp1.Name = "tlp1";
            this.tlp1.RowCount = 7;
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlp1.Size = new System.Drawing.Size(845, 481);
            this.tlp1.TabIndex = 4;
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 6);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(110, 13);
            this.label16.TabIndex = 1;
            this.label16.Text = "Показания эталона:";
            // 
            // lDistanceMeasured
            // 
            this.lDistanceMeasured.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lDistanceMeasured.AutoSize = true;
            this.lDistanceMeasured.Location = new System.Drawing.Point(352, 6);
            this.lDistanceMeasured.Name = "lDistanceMeasured";
            this.lDistanceMeasured.Size = new System.Drawing.Size(22, 13);
            this.lDistanceMeasured.TabIndex = 1;
            this.lDistanceMeasured.Text = "м";
            // 
            // tbDistanceMeasured
            // 
            this.tbDistanceMeasured.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDistanceMeasured.Location = new System.Drawing.Point(119, 3);
            this.tbDistanceMeasured.Name = "tbDistanceMeasured";
            this.tbDistanceMeasured.Size = new System.Drawing.Size(227, 20);
            this.tbDistanceMeasured.TabIndex = 0;
            // 
            // label18
            // 
            this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 45);
            this.label18.Name = "label18";
            this.tlp1.SetRowSpan(this.label18, 2);
            this.label18.Size = new System.Drawing.Size(110, 13);
            this.label18.TabIndex = 1;
            this.label18.Text = "Показания датчика:";
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 84);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(110, 13);
            this.label20.TabIndex = 1;
            this.label20.Text = "%ВПИ:";
            // 
            // tbDistanceTransducer
            // 
            this.tbDistanceTransducer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDistanceTransducer.Location = new System.Drawing.Point(119, 29);
            this.tbDistanceTransducer.Name = "tbDistanceTransducer";
            this.tbDistanceTransducer.Size = new System.Drawing.Size(227, 20);
            this.tbDistanceTransducer.TabIndex = 0;
            // 
            // tbTransducerSignal
            // 
            this.tbTransducerSignal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTransducerSignal.Location = new System.Drawing.Point(119, 55);
            this.tbTransducerSignal.Name = "tbTransducerSignal";
            this.tbTransducerSignal.Size = new System.Drawing.Size(227, 20);
            this.tbTransducerSignal.TabIndex = 0;
            // 
            // tbPercentUrv
            // 
            this.tbPercentUrv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPercentUrv.Location = new System.Drawing.Point(119, 81);
            this.tbPercentUrv.Name = "tbPercentUrv";
            this.tbPercentUrv.Size = new System.Drawing.Size(227, 20);
            this.tbPercentUrv.TabIndex = 0;
            // 
            // lDistanceTransducer
            // 
            this.lDistanceTransducer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lDistanceTransducer.AutoSize = true;
            this.lDistanceTransducer.Location = new System.Drawing.Point(352, 32);
            this.lDistanceTransducer.Name = "lDistanceTransducer";
            this.lDistanceTransducer.Size = new System.Drawing.Size(22, 13);
            this.lDistanceTransducer.TabIndex = 1;
            this.lDistanceTransducer.Text = "м";
            // 
            // lTransducerSignal
            // 
            this.lTransducerSignal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lTransducerSignal.AutoSize = true;
            this.lTransducerSignal.Location = new System.Drawing.Point(352, 58);
            this.lTransducerSignal.Name = "lTransducerSignal";
            this.lTransducerSignal.Size = new System.Drawing.Size(22, 13);
            this.lTransducerSignal.TabIndex = 1;
            this.lTransducerSignal.Text = "мА";
            // 
            // dgvPoints
            // 
            this.dgvPoints.AllowUserToAddRows = false;
            this.dgvPoints.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
            this.dgvPoints.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPoints.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tlp1.SetColumnSpan(this.dgvPoints, 5);
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvPoints.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvPoints.Location = new System.Drawing.Point(3, 154);
            this.dgvPoints.Name = "dgvPoints";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvPoints.Size = new System.Drawing.Size(839, 324);
            this.dgvPoints.TabIndex = 4;
            this.dgvPoints.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataError);
            this.dgvPoints.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvPoints_KeyDown);
            // 
            // bFixPoint
            // 
            this.bFixPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.bFixPoint.AutoSize = true;
            this.bFixPoint.BackColor = System.Drawing.Color.Transparent;
            this.tlp1.SetColumnSpan(this.bFixPoint, 2);
            this.bFixPoint.Cursor = System.Windows.Forms.Cursors.Default;
            this.bFixPoint.Location = new System.Drawing.Point(380, 125);
            this.bFixPoint.Name = "bFixPoint";
            this.bFixPoint.Size = new System.Drawing.Size(462, 23);
            this.bFixPoint.TabIndex = 3;
            this.bFixPoint.Text = "Зафиксировать точку";
            this.bFixPoint.UseVisualStyleBackColor = true;
            this.bFixPoint.Click += new System.EventHandler(this.OnClick);
            // 
            // lLastCheckSave
            // 
            this.lLastCheckSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lLastCheckSave.AutoSize = true;
            this.tlp1.SetColumnSpan(this.lLastCheckSave, 3);
            this.lLastCheckSave.Location = new System.Drawing.Point(3, 130);
            this.lLastCheckSave.Name = "lLastCheckSave";
            this.lLastCheckSave.Size = new System.Drawing.Size(371, 13);
            this.lLastCheckSave.TabIndex = 1;
            this.lLastCheckSave.Text = "Поверка сохранится автоматически после заполнения таблицы";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Black;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tlp1.SetColumnSpan(this.tableLayoutPanel1, 2);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.lMeasuredValues, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(380, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tlp1.SetRowSpan(this.tableLayoutPanel1, 5);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 116F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(462, 116);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // lMeasuredValues
            // 
            this.lMeasuredValues.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lMeasuredValues.AutoSize = true;
            this.lMeasuredValues.BackColor = System.Drawing.Color.Black;
            this.lMeasuredValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lMeasuredValues.ForeColor = System.Drawing.Color.Lime;
            this.lMeasuredValues.Image = global::ServiceApplication.Devices.Radar.Properties.Resources.radar;
            this.lMeasuredValues.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this.lMeasuredValues.Location = new System.Drawing.Point(234, 0);
            this.lMeasuredValues.Name = "lMeasuredValues";
            this.lMeasuredValues.Size = new System.Drawing.Size(225, 116);
            this.lMeasuredValues.TabIndex = 1;
            this.lMeasuredValues.Text = "0.000 м\r\n4.000 мА v\r\n0.000 м ^\r\n0.00м";
            this.lMeasuredValues.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = System.Drawing.Color.Lime;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(225, 116);
            this.label1.TabIndex = 1;
            this.label1.Text = "Dэт\r\nIдатч\r\nDдатч\r\nПогрешность";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 250;
            this.timerUpdate.Tick += new System.EventHandler(this.OnClick);
            // 
            // CheckControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tlp1);
            this.Name = "CheckControl";
            this.Size = new System.Drawing.Size(845, 481);
            this.tlp1.ResumeLayout(false);
            this.tlp1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
