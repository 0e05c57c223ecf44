namespace ServiceApplication.Devices.m515sa.InternalControls.Setup
{
	partial class ControlSetup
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
			this.gbMonSettings = new System.Windows.Forms.GroupBox();
			this.dtpMonitoringInterval = new System.Windows.Forms.DateTimePicker();
			this.bScale = new System.Windows.Forms.Button();
			this.bReset = new System.Windows.Forms.Button();
			this.bZero = new System.Windows.Forms.Button();
			this.bMonitoringStartStop = new System.Windows.Forms.Button();
			this.numDamping = new System.Windows.Forms.NumericUpDown();
			this.numDigits = new System.Windows.Forms.NumericUpDown();
			this.numMonitoringTimeDisplay = new System.Windows.Forms.NumericUpDown();
			this.cbMonitoringSubranges = new System.Windows.Forms.ComboBox();
			this.cbMonitoringMeasPUnits = new System.Windows.Forms.ComboBox();
			this.lMonitoringSubranges = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lMeasMonPUnits = new System.Windows.Forms.Label();
			this.lMeasMonValues = new System.Windows.Forms.Label();
			this.mChartMon = new MChart2.MChartControl2();
			this.timerMonitor = new System.Windows.Forms.Timer(this.components);
			this.gbMonSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDamping)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDigits)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).BeginInit();
			this.SuspendLayout();
			// 
			// gbMonSettings
			// 
			this.gbMonSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)));
			this.gbMonSettings.Controls.Add(this.dtpMonitoringInterval);
			this.gbMonSettings.Controls.Add(this.bScale);
			this.gbMonSettings.Controls.Add(this.bReset);
			this.gbMonSettings.Controls.Add(this.bZero);
			this.gbMonSettings.Controls.Add(this.bMonitoringStartStop);
			this.gbMonSettings.Controls.Add(this.numDamping);
			this.gbMonSettings.Controls.Add(this.numDigits);
			this.gbMonSettings.Controls.Add(this.numMonitoringTimeDisplay);
			this.gbMonSettings.Controls.Add(this.cbMonitoringSubranges);
			this.gbMonSettings.Controls.Add(this.cbMonitoringMeasPUnits);
			this.gbMonSettings.Controls.Add(this.lMonitoringSubranges);
			this.gbMonSettings.Controls.Add(this.label6);
			this.gbMonSettings.Controls.Add(this.label5);
			this.gbMonSettings.Controls.Add(this.label1);
			this.gbMonSettings.Controls.Add(this.label2);
			this.gbMonSettings.Controls.Add(this.lMeasMonPUnits);
			this.gbMonSettings.Location = new System.Drawing.Point(3, 3);
			this.gbMonSettings.Name = "gbMonSettings";
			this.gbMonSettings.Size = new System.Drawing.Size(231, 474);
			this.gbMonSettings.TabIndex = 13;
			this.gbMonSettings.TabStop = false;
			this.gbMonSettings.Text = "Настройка";
			// 
			// dtpMonitoringInterval
			// 
			this.dtpMonitoringInterval.CustomFormat = "";
			this.dtpMonitoringInterval.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpMonitoringInterval.Location = new System.Drawing.Point(148, 146);
			this.dtpMonitoringInterval.Name = "dtpMonitoringInterval";
			this.dtpMonitoringInterval.ShowUpDown = true;
			this.dtpMonitoringInterval.Size = new System.Drawing.Size(77, 20);
			this.dtpMonitoringInterval.TabIndex = 1;
			this.dtpMonitoringInterval.Value = new System.DateTime(2008, 9, 9, 0, 0, 0, 0);
			this.dtpMonitoringInterval.ValueChanged += new System.EventHandler(this.OnSetupChanged);
			// 
			// bScale
			// 
			this.bScale.BackColor = System.Drawing.Color.Transparent;
			this.bScale.Cursor = System.Windows.Forms.Cursors.Default;
			this.bScale.Enabled = false;
			this.bScale.Location = new System.Drawing.Point(121, 201);
			this.bScale.Name = "bScale";
			this.bScale.Size = new System.Drawing.Size(104, 23);
			this.bScale.TabIndex = 15;
			this.bScale.Text = "Калибровать...";
			this.bScale.UseVisualStyleBackColor = true;
			this.bScale.Click += new System.EventHandler(this.OnClick);
			// 
			// bReset
			// 
			this.bReset.BackColor = System.Drawing.Color.Transparent;
			this.bReset.Cursor = System.Windows.Forms.Cursors.Default;
			this.bReset.Enabled = false;
			this.bReset.Location = new System.Drawing.Point(9, 230);
			this.bReset.Name = "bReset";
			this.bReset.Size = new System.Drawing.Size(104, 23);
			this.bReset.TabIndex = 15;
			this.bReset.Text = "Сбросить";
			this.bReset.UseVisualStyleBackColor = true;
			this.bReset.Click += new System.EventHandler(this.OnClick);
			// 
			// bZero
			// 
			this.bZero.BackColor = System.Drawing.Color.Transparent;
			this.bZero.Cursor = System.Windows.Forms.Cursors.Default;
			this.bZero.Enabled = false;
			this.bZero.Location = new System.Drawing.Point(9, 201);
			this.bZero.Name = "bZero";
			this.bZero.Size = new System.Drawing.Size(104, 23);
			this.bZero.TabIndex = 15;
			this.bZero.Text = "Обнулить";
			this.bZero.UseVisualStyleBackColor = true;
			this.bZero.Click += new System.EventHandler(this.OnClick);
			// 
			// bMonitoringStartStop
			// 
			this.bMonitoringStartStop.BackColor = System.Drawing.Color.Transparent;
			this.bMonitoringStartStop.Cursor = System.Windows.Forms.Cursors.Default;
			this.bMonitoringStartStop.Location = new System.Drawing.Point(9, 172);
			this.bMonitoringStartStop.Name = "bMonitoringStartStop";
			this.bMonitoringStartStop.Size = new System.Drawing.Size(216, 23);
			this.bMonitoringStartStop.TabIndex = 0;
			this.bMonitoringStartStop.Text = "Запустить";
			this.bMonitoringStartStop.UseVisualStyleBackColor = true;
			this.bMonitoringStartStop.Click += new System.EventHandler(this.OnMonitorStartStopClick);
			// 
			// numDamping
			// 
			this.numDamping.Location = new System.Drawing.Point(130, 120);
			this.numDamping.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
			this.numDamping.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numDamping.Name = "numDamping";
			this.numDamping.Size = new System.Drawing.Size(95, 20);
			this.numDamping.TabIndex = 14;
			this.numDamping.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numDamping.ValueChanged += new System.EventHandler(this.OnSetupChanged);
			// 
			// numDigits
			// 
			this.numDigits.Location = new System.Drawing.Point(130, 94);
			this.numDigits.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
			this.numDigits.Name = "numDigits";
			this.numDigits.Size = new System.Drawing.Size(95, 20);
			this.numDigits.TabIndex = 14;
			this.numDigits.Value = new decimal(new int[] { 7, 0, 0, 0 });
			this.numDigits.ValueChanged += new System.EventHandler(this.OnSetupChanged);
			// 
			// numMonitoringTimeDisplay
			// 
			this.numMonitoringTimeDisplay.Location = new System.Drawing.Point(130, 68);
			this.numMonitoringTimeDisplay.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
			this.numMonitoringTimeDisplay.Name = "numMonitoringTimeDisplay";
			this.numMonitoringTimeDisplay.Size = new System.Drawing.Size(95, 20);
			this.numMonitoringTimeDisplay.TabIndex = 14;
			this.numMonitoringTimeDisplay.Value = new decimal(new int[] { 10, 0, 0, 0 });
			this.numMonitoringTimeDisplay.ValueChanged += new System.EventHandler(this.OnSetupChanged);
			// 
			// cbMonitoringSubranges
			// 
			this.cbMonitoringSubranges.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMonitoringSubranges.FormattingEnabled = true;
			this.cbMonitoringSubranges.Location = new System.Drawing.Point(130, 14);
			this.cbMonitoringSubranges.Name = "cbMonitoringSubranges";
			this.cbMonitoringSubranges.Size = new System.Drawing.Size(95, 21);
			this.cbMonitoringSubranges.TabIndex = 1;
			// 
			// cbMonitoringMeasPUnits
			// 
			this.cbMonitoringMeasPUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMonitoringMeasPUnits.DropDownWidth = 200;
			this.cbMonitoringMeasPUnits.FormattingEnabled = true;
			this.cbMonitoringMeasPUnits.Items.AddRange(new object[] {
				"кПа",
				"МПа",
				"Па",
				"бар",
				"мбар",
				"мм.рт.ст.",
				"кгс/м2",
				"кгс/см2",
				"мм.вод.ст."});
			this.cbMonitoringMeasPUnits.Location = new System.Drawing.Point(130, 41);
			this.cbMonitoringMeasPUnits.Name = "cbMonitoringMeasPUnits";
			this.cbMonitoringMeasPUnits.Size = new System.Drawing.Size(95, 21);
			this.cbMonitoringMeasPUnits.TabIndex = 1;
			// 
			// lMonitoringSubranges
			// 
			this.lMonitoringSubranges.AutoSize = true;
			this.lMonitoringSubranges.Location = new System.Drawing.Point(6, 17);
			this.lMonitoringSubranges.Name = "lMonitoringSubranges";
			this.lMonitoringSubranges.Size = new System.Drawing.Size(61, 13);
			this.lMonitoringSubranges.TabIndex = 0;
			this.lMonitoringSubranges.Text = "Диапазон:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 150);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(136, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Интервал фиксирования:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 122);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(95, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Демпфирование:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Разрядность:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 70);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(120, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Интервал  графика, с:";
			// 
			// lMeasMonPUnits
			// 
			this.lMeasMonPUnits.AutoSize = true;
			this.lMeasMonPUnits.Location = new System.Drawing.Point(6, 44);
			this.lMeasMonPUnits.Name = "lMeasMonPUnits";
			this.lMeasMonPUnits.Size = new System.Drawing.Size(85, 13);
			this.lMeasMonPUnits.TabIndex = 0;
			this.lMeasMonPUnits.Text = "Ед. измерения:";
			// 
			// lMeasMonValues
			// 
			this.lMeasMonValues.AutoSize = true;
			this.lMeasMonValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lMeasMonValues.Location = new System.Drawing.Point(240, 14);
			this.lMeasMonValues.Name = "lMeasMonValues";
			this.lMeasMonValues.Size = new System.Drawing.Size(38, 24);
			this.lMeasMonValues.TabIndex = 12;
			this.lMeasMonValues.Text = "0.0";
			// 
			// mChartMon
			// 
			this.mChartMon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mChartMon.AxisTypeX = MChart2.AxisValueType.Double;
			this.mChartMon.AxisTypeY = MChart2.AxisValueType.Double;
			this.mChartMon.BackColor = System.Drawing.Color.Transparent;
			this.mChartMon.Location = new System.Drawing.Point(241, 45);
			this.mChartMon.Margin = new System.Windows.Forms.Padding(15);
			this.mChartMon.Name = "mChartMon";
			this.mChartMon.Padding = new System.Windows.Forms.Padding(5);
			this.mChartMon.ShowLegend = false;
			this.mChartMon.Size = new System.Drawing.Size(447, 212);
			this.mChartMon.TabIndex = 11;
			this.mChartMon.Load += new System.EventHandler(this.mChartMon_Load);
			// 
			// timerMonitor
			// 
			this.timerMonitor.Interval = 200;
			this.timerMonitor.Tick += new System.EventHandler(this.timerMonitor_Tick);
			// 
			// ControlSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.gbMonSettings);
			this.Controls.Add(this.lMeasMonValues);
			this.Controls.Add(this.mChartMon);
			this.Name = "ControlSetup";
			this.Size = new System.Drawing.Size(691, 480);
			this.gbMonSettings.ResumeLayout(false);
			this.gbMonSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDamping)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDigits)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMonitoringTimeDisplay)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.GroupBox gbMonSettings;
		private System.Windows.Forms.NumericUpDown numMonitoringTimeDisplay;
		private System.Windows.Forms.Button bMonitoringStartStop;
		private System.Windows.Forms.ComboBox cbMonitoringSubranges;
		private System.Windows.Forms.Label lMonitoringSubranges;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lMeasMonPUnits;
		private System.Windows.Forms.Label lMeasMonValues;
		private MChart2.MChartControl2 mChartMon;
		private System.Windows.Forms.Timer timerMonitor;
		private System.Windows.Forms.ComboBox cbMonitoringMeasPUnits;
		private System.Windows.Forms.NumericUpDown numDigits;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numDamping;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button bZero;
		private System.Windows.Forms.DateTimePicker dtpMonitoringInterval;
		private System.Windows.Forms.Button bScale;
		private System.Windows.Forms.Button bReset;
	}
}
