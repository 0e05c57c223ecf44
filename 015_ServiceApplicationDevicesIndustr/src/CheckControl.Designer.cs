namespace ServiceApplication.Devices.IndustrialManometer {
    partial class CheckControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            BeforeDisposing();
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label17 = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lLastCheckSave = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbScaleValueAsPressure = new System.Windows.Forms.TextBox();
            this.lPressureMeasuredUnits = new System.Windows.Forms.Label();
            this.tbPressureMeasured = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.lScaleValueAsPressureUnits = new System.Windows.Forms.Label();
            this.bFixPoint = new System.Windows.Forms.Button();
            this.bSetZero = new System.Windows.Forms.Button();
            this.dgvPoints = new System.Windows.Forms.DataGridView();
            this.scaleControl1 = new ScaleMeter.ScaleControl();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label17
            // 
            this.label17.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(336, 6);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(27, 13);
            this.label17.TabIndex = 1;
            this.label17.Text = "кПа";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this.lLastCheckSave, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.tbScaleValueAsPressure, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.lPressureMeasuredUnits, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.tbPressureMeasured, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label19, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.lScaleValueAsPressureUnits, 2, 1);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(441, 86);
            this.tableLayoutPanel2.TabIndex = 6;
            // 
            // lLastCheckSave
            // 
            this.lLastCheckSave.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lLastCheckSave.AutoSize = true;
            this.tableLayoutPanel2.SetColumnSpan(this.lLastCheckSave, 3);
            this.lLastCheckSave.Location = new System.Drawing.Point(3, 62);
            this.lLastCheckSave.Name = "lLastCheckSave";
            this.lLastCheckSave.Size = new System.Drawing.Size(435, 13);
            this.lLastCheckSave.TabIndex = 9;
            this.lLastCheckSave.Text = "Поверка сохранится автоматически после заполнения таблицы";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Показания эталона:";
            // 
            // tbScaleValueAsPressure
            // 
            this.tbScaleValueAsPressure.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tbScaleValueAsPressure.Location = new System.Drawing.Point(135, 29);
            this.tbScaleValueAsPressure.Name = "tbScaleValueAsPressure";
            this.tbScaleValueAsPressure.Size = new System.Drawing.Size(202, 20);
            this.tbScaleValueAsPressure.TabIndex = 0;
            this.tbScaleValueAsPressure.TextChanged += new System.EventHandler(this.OnClick);
            // 
            // lPressureMeasuredUnits
            // 
            this.lPressureMeasuredUnits.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lPressureMeasuredUnits.AutoSize = true;
            this.lPressureMeasuredUnits.Location = new System.Drawing.Point(343, 6);
            this.lPressureMeasuredUnits.Name = "lPressureMeasuredUnits";
            this.lPressureMeasuredUnits.Size = new System.Drawing.Size(95, 13);
            this.lPressureMeasuredUnits.TabIndex = 1;
            this.lPressureMeasuredUnits.Text = "кПа";
            // 
            // tbPressureMeasured
            // 
            this.tbPressureMeasured.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tbPressureMeasured.Location = new System.Drawing.Point(135, 3);
            this.tbPressureMeasured.Name = "tbPressureMeasured";
            this.tbPressureMeasured.Size = new System.Drawing.Size(202, 20);
            this.tbPressureMeasured.TabIndex = 0;
            // 
            // label19
            // 
            this.label19.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(3, 32);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(126, 13);
            this.label19.TabIndex = 1;
            this.label19.Text = "Показания манометра:";
            // 
            // lScaleValueAsPressureUnits
            // 
            this.lScaleValueAsPressureUnits.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lScaleValueAsPressureUnits.AutoSize = true;
            this.lScaleValueAsPressureUnits.Location = new System.Drawing.Point(343, 32);
            this.lScaleValueAsPressureUnits.Name = "lScaleValueAsPressureUnits";
            this.lScaleValueAsPressureUnits.Size = new System.Drawing.Size(95, 13);
            this.lScaleValueAsPressureUnits.TabIndex = 1;
            this.lScaleValueAsPressureUnits.Text = "кПа";
            // 
            // bFixPoint
            // 
            this.bFixPoint.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.bFixPoint.AutoSize = true;
            this.bFixPoint.BackColor = System.Drawing.Color.Transparent;
            this.bFixPoint.Cursor = System.Windows.Forms.Cursors.Default;
            this.bFixPoint.Enabled = false;
            this.bFixPoint.Location = new System.Drawing.Point(3, 217);
            this.bFixPoint.Name = "bFixPoint";
            this.bFixPoint.Size = new System.Drawing.Size(191, 23);
            this.bFixPoint.TabIndex = 3;
            this.bFixPoint.Text = "Зафиксировать точку";
            this.bFixPoint.UseVisualStyleBackColor = true;
            this.bFixPoint.Click += new System.EventHandler(this.OnClick);
            // 
            // bSetZero
            // 
            this.bSetZero.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.bSetZero.AutoSize = true;
            this.bSetZero.BackColor = System.Drawing.Color.Transparent;
            this.bSetZero.Cursor = System.Windows.Forms.Cursors.Default;
            this.bSetZero.Location = new System.Drawing.Point(200, 217);
            this.bSetZero.Name = "bSetZero";
            this.bSetZero.Size = new System.Drawing.Size(191, 23);
            this.bSetZero.TabIndex = 3;
            this.bSetZero.Text = "Обнулить модуль";
            this.bSetZero.UseVisualStyleBackColor = true;
            this.bSetZero.Click += new System.EventHandler(this.OnClick);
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
            this.dgvPoints.Size = new System.Drawing.Size(847, 221);
            this.dgvPoints.TabIndex = 4;
            this.dgvPoints.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvPoints_KeyDown);
            // 
            // scaleControl1
            // 
            this.scaleControl1.AllowanceEnd = 20;
            this.scaleControl1.AllowanceStart = 20;
            this.scaleControl1.AllowFlickering = true;
            this.scaleControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.scaleControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.scaleControl1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.scaleControl1, 2);
            this.scaleControl1.DisplayTricksCount = 5;
            this.scaleControl1.FourthTricks = 0;
            this.scaleControl1.Location = new System.Drawing.Point(3, 3);
            this.scaleControl1.MainValue = 0D;
            this.scaleControl1.MarginBottom = 0;
            this.scaleControl1.MarginLeft = 0;
            this.scaleControl1.MarginRight = 0;
            this.scaleControl1.MarginTop = 0;
            this.scaleControl1.Name = "scaleControl1";
            this.scaleControl1.Size = new System.Drawing.Size(388, 208);
            this.scaleControl1.TabIndex = 5;
            this.scaleControl1.TrickValueEnd = 2D;
            this.scaleControl1.TrickValueStart = 0D;
            this.scaleControl1.ValueEnd = 2D;
            this.scaleControl1.ValueStart = 0D;
            this.scaleControl1.ValueChange += new ScaleMeter.ValueChangeHandler(this.OnScaleValueChanged);
            // 
            // timerUpdate
            // 
            this.timerUpdate.Interval = 250;
            this.timerUpdate.Tick += new System.EventHandler(this.OnClick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel2);
            this.splitContainer1.Panel2.Controls.Add(this.dgvPoints);
            this.splitContainer1.Size = new System.Drawing.Size(847, 474);
            this.splitContainer1.SplitterDistance = 249;
            this.splitContainer1.TabIndex = 6;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.bFixPoint, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.bSetZero, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.scaleControl1, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(450, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(394, 243);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // ManometerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ManometerControl";
            this.Size = new System.Drawing.Size(847, 474);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lPressureMeasuredUnits;
        private System.Windows.Forms.TextBox tbPressureMeasured;
        private System.Windows.Forms.Button bFixPoint;
        private System.Windows.Forms.Button bSetZero;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.DataGridView dgvPoints;
        private System.Windows.Forms.Label lScaleValueAsPressureUnits;
        private ScaleMeter.ScaleControl scaleControl1;
        private System.Windows.Forms.TextBox tbScaleValueAsPressure;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lLastCheckSave;
    }
}
