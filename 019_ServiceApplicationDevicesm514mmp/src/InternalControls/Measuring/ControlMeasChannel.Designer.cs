namespace ServiceApplication.Devices.m514mmp.InternalControls.Measuring
{
    partial class ControlMeasChannel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvMonitoringLog = new System.Windows.Forms.DataGridView();
            this.gbMonSettings = new System.Windows.Forms.GroupBox();
            this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
            this.bSaveToFile = new System.Windows.Forms.Button();
            this.bLoadFromFile = new System.Windows.Forms.Button();
            this.bMonLogClear = new System.Windows.Forms.Button();
            this.cbSignal = new System.Windows.Forms.ComboBox();
            this.lMonitoringSubranges = new System.Windows.Forms.Label();
            this.cbConvert = new System.Windows.Forms.CheckBox();
            this.lSignalHigh = new System.Windows.Forms.Label();
            this.numSignalHigh = new System.Windows.Forms.NumericUpDown();
            this.lSignalLow = new System.Windows.Forms.Label();
            this.numSignalLow = new System.Windows.Forms.NumericUpDown();
            this.lValueHigh = new System.Windows.Forms.Label();
            this.numValueHigh = new System.Windows.Forms.NumericUpDown();
            this.numValueLow = new System.Windows.Forms.NumericUpDown();
            this.lValueLow = new System.Windows.Forms.Label();
            this.lUnits = new System.Windows.Forms.Label();
            this.tbUnits = new System.Windows.Forms.TextBox();
            this.lMeasMonValues = new System.Windows.Forms.Label();
            this.mChartMon = new MChart2.MChartControl2();
            this.timerMonitor = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMonitoringLog)).BeginInit();
            this.gbMonSettings.SuspendLayout();
            this.tlpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSignalHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSignalLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValueHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValueLow)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvMonitoringLog
            // 
            this.dgvMonitoringLog.AllowUserToAddRows = false;
            this.dgvMonitoringLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMonitoringLog.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvMonitoringLog.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMonitoringLog.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMonitoringLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMonitoringLog.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvMonitoringLog.Location = new System.Drawing.Point(240, 264);
            this.dgvMonitoringLog.Name = "dgvMonitoringLog";
            this.dgvMonitoringLog.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMonitoringLog.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvMonitoringLog.Size = new System.Drawing.Size(633, 228);
            this.dgvMonitoringLog.TabIndex = 18;
            // 
            // gbMonSettings
            // 
            this.gbMonSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gbMonSettings.Controls.Add(this.tlpSettings);
            this.gbMonSettings.Location = new System.Drawing.Point(3, 3);
            this.gbMonSettings.Name = "gbMonSettings";
            this.gbMonSettings.Size = new System.Drawing.Size(231, 489);
            this.gbMonSettings.TabIndex = 17;
            this.gbMonSettings.TabStop = false;
            this.gbMonSettings.Text = "Настройка";
            // 
            // tlpSettings
            // 
            this.tlpSettings.ColumnCount = 2;
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSettings.Controls.Add(this.bSaveToFile, 1, 9);
            this.tlpSettings.Controls.Add(this.bLoadFromFile, 0, 9);
            this.tlpSettings.Controls.Add(this.bMonLogClear, 0, 8);
            this.tlpSettings.Controls.Add(this.cbSignal, 1, 0);
            this.tlpSettings.Controls.Add(this.lMonitoringSubranges, 0, 0);
            this.tlpSettings.Controls.Add(this.cbConvert, 0, 2);
            this.tlpSettings.Controls.Add(this.lSignalHigh, 0, 3);
            this.tlpSettings.Controls.Add(this.numSignalHigh, 1, 3);
            this.tlpSettings.Controls.Add(this.lSignalLow, 0, 4);
            this.tlpSettings.Controls.Add(this.numSignalLow, 1, 4);
            this.tlpSettings.Controls.Add(this.lValueHigh, 0, 5);
            this.tlpSettings.Controls.Add(this.numValueHigh, 1, 5);
            this.tlpSettings.Controls.Add(this.numValueLow, 1, 6);
            this.tlpSettings.Controls.Add(this.lValueLow, 0, 6);
            this.tlpSettings.Controls.Add(this.lUnits, 0, 7);
            this.tlpSettings.Controls.Add(this.tbUnits, 1, 7);
            this.tlpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSettings.Location = new System.Drawing.Point(3, 16);
            this.tlpSettings.Name = "tlpSettings";
            this.tlpSettings.RowCount = 11;
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this.tlpSettings.Size = new System.Drawing.Size(225, 470);
            this.tlpSettings.TabIndex = 19;
            // 
            // bSaveToFile
            // 
            this.bSaveToFile.BackColor = System.Drawing.Color.Transparent;
            this.bSaveToFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.bSaveToFile.Location = new System.Drawing.Point(115, 212);
            this.bSaveToFile.Name = "bSaveToFile";
            this.bSaveToFile.Size = new System.Drawing.Size(104, 23);
            this.bSaveToFile.TabIndex = 15;
            this.bSaveToFile.Text = "Сохранить...";
            this.bSaveToFile.UseVisualStyleBackColor = true;
            this.bSaveToFile.Click += new System.EventHandler(this.OnClick);
            // 
            // bLoadFromFile
            // 
            this.bLoadFromFile.BackColor = System.Drawing.Color.Transparent;
            this.bLoadFromFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.bLoadFromFile.Location = new System.Drawing.Point(3, 212);
            this.bLoadFromFile.Name = "bLoadFromFile";
            this.bLoadFromFile.Size = new System.Drawing.Size(103, 23);
            this.bLoadFromFile.TabIndex = 15;
            this.bLoadFromFile.Text = "Открыть...";
            this.bLoadFromFile.UseVisualStyleBackColor = true;
            this.bLoadFromFile.Click += new System.EventHandler(this.OnClick);
            // 
            // bMonLogClear
            // 
            this.bMonLogClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.bMonLogClear.BackColor = System.Drawing.Color.Transparent;
            this.tlpSettings.SetColumnSpan(this.bMonLogClear, 2);
            this.bMonLogClear.Cursor = System.Windows.Forms.Cursors.Default;
            this.bMonLogClear.Location = new System.Drawing.Point(3, 183);
            this.bMonLogClear.Name = "bMonLogClear";
            this.bMonLogClear.Size = new System.Drawing.Size(219, 23);
            this.bMonLogClear.TabIndex = 12;
            this.bMonLogClear.Text = "Очистить список >";
            this.bMonLogClear.UseVisualStyleBackColor = true;
            this.bMonLogClear.Click += new System.EventHandler(this.OnClick);
            // 
            // cbSignal
            // 
            this.cbSignal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSignal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSignal.FormattingEnabled = true;
            this.cbSignal.Location = new System.Drawing.Point(115, 3);
            this.cbSignal.Name = "cbSignal";
            this.cbSignal.Size = new System.Drawing.Size(107, 21);
            this.cbSignal.TabIndex = 1;
            this.cbSignal.SelectedIndexChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // lMonitoringSubranges
            // 
            this.lMonitoringSubranges.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lMonitoringSubranges.AutoSize = true;
            this.lMonitoringSubranges.Location = new System.Drawing.Point(3, 7);
            this.lMonitoringSubranges.Name = "lMonitoringSubranges";
            this.lMonitoringSubranges.Size = new System.Drawing.Size(46, 13);
            this.lMonitoringSubranges.TabIndex = 0;
            this.lMonitoringSubranges.Text = "Сигнал:";
            // 
            // cbConvert
            // 
            this.cbConvert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbConvert.AutoSize = true;
            this.tlpSettings.SetColumnSpan(this.cbConvert, 2);
            this.cbConvert.Location = new System.Drawing.Point(3, 30);
            this.cbConvert.Name = "cbConvert";
            this.cbConvert.Size = new System.Drawing.Size(219, 17);
            this.cbConvert.TabIndex = 1;
            this.cbConvert.Text = "Преобразование сигнала";
            this.cbConvert.UseVisualStyleBackColor = true;
            this.cbConvert.CheckedChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // lSignalHigh
            // 
            this.lSignalHigh.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lSignalHigh.AutoSize = true;
            this.lSignalHigh.Enabled = false;
            this.lSignalHigh.Location = new System.Drawing.Point(3, 56);
            this.lSignalHigh.Name = "lSignalHigh";
            this.lSignalHigh.Size = new System.Drawing.Size(69, 13);
            this.lSignalHigh.TabIndex = 0;
            this.lSignalHigh.Text = "ВП сигнала:";
            // 
            // numSignalHigh
            // 
            this.numSignalHigh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numSignalHigh.Enabled = false;
            this.numSignalHigh.Location = new System.Drawing.Point(115, 53);
            this.numSignalHigh.Name = "numSignalHigh";
            this.numSignalHigh.Size = new System.Drawing.Size(107, 20);
            this.numSignalHigh.TabIndex = 2;
            this.numSignalHigh.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // lSignalLow
            // 
            this.lSignalLow.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lSignalLow.AutoSize = true;
            this.lSignalLow.Enabled = false;
            this.lSignalLow.Location = new System.Drawing.Point(3, 82);
            this.lSignalLow.Name = "lSignalLow";
            this.lSignalLow.Size = new System.Drawing.Size(70, 13);
            this.lSignalLow.TabIndex = 0;
            this.lSignalLow.Text = "НП сигнала:";
            // 
            // numSignalLow
            // 
            this.numSignalLow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numSignalLow.Enabled = false;
            this.numSignalLow.Location = new System.Drawing.Point(115, 79);
            this.numSignalLow.Name = "numSignalLow";
            this.numSignalLow.Size = new System.Drawing.Size(107, 20);
            this.numSignalLow.TabIndex = 2;
            this.numSignalLow.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // lValueHigh
            // 
            this.lValueHigh.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lValueHigh.AutoSize = true;
            this.lValueHigh.Enabled = false;
            this.lValueHigh.Location = new System.Drawing.Point(3, 108);
            this.lValueHigh.Name = "lValueHigh";
            this.lValueHigh.Size = new System.Drawing.Size(43, 13);
            this.lValueHigh.TabIndex = 0;
            this.lValueHigh.Text = "ВП ИВ:";
            // 
            // numValueHigh
            // 
            this.numValueHigh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numValueHigh.Enabled = false;
            this.numValueHigh.Location = new System.Drawing.Point(115, 105);
            this.numValueHigh.Name = "numValueHigh";
            this.numValueHigh.Size = new System.Drawing.Size(107, 20);
            this.numValueHigh.TabIndex = 2;
            this.numValueHigh.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // numValueLow
            // 
            this.numValueLow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numValueLow.Enabled = false;
            this.numValueLow.Location = new System.Drawing.Point(115, 131);
            this.numValueLow.Name = "numValueLow";
            this.numValueLow.Size = new System.Drawing.Size(107, 20);
            this.numValueLow.TabIndex = 2;
            this.numValueLow.ValueChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // lValueLow
            // 
            this.lValueLow.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lValueLow.AutoSize = true;
            this.lValueLow.Enabled = false;
            this.lValueLow.Location = new System.Drawing.Point(3, 134);
            this.lValueLow.Name = "lValueLow";
            this.lValueLow.Size = new System.Drawing.Size(44, 13);
            this.lValueLow.TabIndex = 0;
            this.lValueLow.Text = "НП ИВ:";
            // 
            // lUnits
            // 
            this.lUnits.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.lUnits.AutoSize = true;
            this.lUnits.Enabled = false;
            this.lUnits.Location = new System.Drawing.Point(3, 160);
            this.lUnits.Name = "lUnits";
            this.lUnits.Size = new System.Drawing.Size(52, 13);
            this.lUnits.TabIndex = 0;
            this.lUnits.Text = "Ед. изм.:";
            // 
            // tbUnits
            // 
            this.tbUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbUnits.Enabled = false;
            this.tbUnits.Location = new System.Drawing.Point(115, 157);
            this.tbUnits.Name = "tbUnits";
            this.tbUnits.Size = new System.Drawing.Size(107, 20);
            this.tbUnits.TabIndex = 16;
            this.tbUnits.TextChanged += new System.EventHandler(this.OnSetupChanged);
            // 
            // lMeasMonValues
            // 
            this.lMeasMonValues.AutoSize = true;
            this.lMeasMonValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lMeasMonValues.Location = new System.Drawing.Point(241, 14);
            this.lMeasMonValues.Name = "lMeasMonValues";
            this.lMeasMonValues.Size = new System.Drawing.Size(38, 24);
            this.lMeasMonValues.TabIndex = 16;
            this.lMeasMonValues.Text = "0.0";
            // 
            // mChartMon
            // 
            this.mChartMon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mChartMon.AxisTypeX = MChart2.AxisValueType.Double;
            this.mChartMon.AxisTypeY = MChart2.AxisValueType.Double;
            this.mChartMon.BackColor = System.Drawing.Color.Transparent;
            this.mChartMon.Location = new System.Drawing.Point(240, 49);
            this.mChartMon.Margin = new System.Windows.Forms.Padding(15);
            this.mChartMon.Name = "mChartMon";
            this.mChartMon.Padding = new System.Windows.Forms.Padding(5);
            this.mChartMon.ShowLegend = false;
            this.mChartMon.Size = new System.Drawing.Size(633, 211);
            this.mChartMon.TabIndex = 15;
            // 
            // timerMonitor
            // 
            this.timerMonitor.Interval = 200;
            this.timerMonitor.Tick += new System.EventHandler(this.timerMonitor_Tick);
            // 
            // ControlMeasChannel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.dgvMonitoringLog);
            this.Controls.Add(this.gbMonSettings);
            this.Controls.Add(this.lMeasMonValues);
            this.Controls.Add(this.mChartMon);
            this.Name = "ControlMeasChannel";
            this.Size = new System.Drawing.Size(876, 495);
            this.Load += new System.EventHandler(this.ControlMeasuring_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMonitoringLog)).EndInit();
            this.gbMonSettings.ResumeLayout(false);
            this.tlpSettings.ResumeLayout(false);
            this.tlpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSignalHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSignalLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValueHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numValueLow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvMonitoringLog;
        private System.Windows.Forms.GroupBox gbMonSettings;
        private System.Windows.Forms.Button bMonLogClear;
        private System.Windows.Forms.Button bLoadFromFile;
        private System.Windows.Forms.Label lMeasMonValues;
        private MChart2.MChartControl2 mChartMon;
        private System.Windows.Forms.Timer timerMonitor;
        private System.Windows.Forms.Label lMonitoringSubranges;
        private System.Windows.Forms.TableLayoutPanel tlpSettings;
        private System.Windows.Forms.Button bSaveToFile;
        private System.Windows.Forms.ComboBox cbSignal;
        private System.Windows.Forms.NumericUpDown numSignalHigh;
        private System.Windows.Forms.CheckBox cbConvert;
        private System.Windows.Forms.NumericUpDown numSignalLow;
        private System.Windows.Forms.NumericUpDown numValueHigh;
        private System.Windows.Forms.NumericUpDown numValueLow;
        private System.Windows.Forms.Label lSignalHigh;
        private System.Windows.Forms.Label lSignalLow;
        private System.Windows.Forms.Label lValueHigh;
        private System.Windows.Forms.Label lValueLow;
        private System.Windows.Forms.Label lUnits;
        private System.Windows.Forms.TextBox tbUnits;

    }
}
