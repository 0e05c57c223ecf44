namespace ServiceApplication.Devices.m518module.InternalControls.Verify
{
	partial class ControlVerify
	{
		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose( bool disposing )
		{
			BeforeDisposing();
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.dgvMonitoringLog = new System.Windows.Forms.DataGridView();
            this.gbMonSettings = new System.Windows.Forms.GroupBox();
            this.bZeroAll = new System.Windows.Forms.Button();
            this.bSaveToFile = new System.Windows.Forms.Button();
            this.bMakeReport = new System.Windows.Forms.Button();
            this.bLoadFromFile = new System.Windows.Forms.Button();
            this.bZero = new System.Windows.Forms.Button();
            this.bMonitoringStartStop = new System.Windows.Forms.Button();
            this.numFixPoint = new System.Windows.Forms.NumericUpDown();
            this.numTemperature = new System.Windows.Forms.NumericUpDown();
            this.numDamping = new System.Windows.Forms.NumericUpDown();
            this.numDigits = new System.Windows.Forms.NumericUpDown();
            this.numMonitoringTimeDisplay = new System.Windows.Forms.NumericUpDown();
            this.cbSubrange = new System.Windows.Forms.ComboBox();
            this.cbMonitoringMeasPUnits = new System.Windows.Forms.ComboBox();
            this.bFixPressure = new System.Windows.Forms.Button();
            this.bMonLogClear = new System.Windows.Forms.Button();
            this.lMonitoringSubranges = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lMeasMonPUnits = new System.Windows.Forms.Label();
            this.lMeasMonValues = new System.Windows.Forms.Label();
            this.mChartMon = new MChart2.MChartControl2();
            this.timerMonitor = new System.Windows.Forms.Timer( this.components );
            ( (System.ComponentModel.ISupportInitialize)( this.dgvMonitoringLog ) ).BeginInit();
            this.gbMonSettings.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.numFixPoint ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.numTemperature ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.numDamping ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.numDigits ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.numMonitoringTimeDisplay ) ).BeginInit();
            this.SuspendLayout();
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point( 6, 205 );
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size( 115, 13 );
            label6.TabIndex = 13;
            label6.Text = "Эталонное давление:";
            // 
            // label3
            // 
            label3.Location = new System.Drawing.Point( 9, 345 );
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size( 217, 86 );
            label3.TabIndex = 13;
            label3.Text = "Установите на эталоне давление, введите значение эталонного давления в соответств" +
    "ующее поле программы, нажмите кнопку \"Фиксировать\"";
            // 
            // dgvMonitoringLog
            // 
            this.dgvMonitoringLog.AllowUserToAddRows = false;
            this.dgvMonitoringLog.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.dgvMonitoringLog.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvMonitoringLog.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvMonitoringLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMonitoringLog.Location = new System.Drawing.Point( 241, 264 );
            this.dgvMonitoringLog.Name = "dgvMonitoringLog";
            this.dgvMonitoringLog.ReadOnly = true;
            this.dgvMonitoringLog.Size = new System.Drawing.Size( 435, 202 );
            this.dgvMonitoringLog.TabIndex = 3;
            // 
            // gbMonSettings
            // 
            this.gbMonSettings.Controls.Add( this.bZeroAll );
            this.gbMonSettings.Controls.Add( this.bSaveToFile );
            this.gbMonSettings.Controls.Add( this.bMakeReport );
            this.gbMonSettings.Controls.Add( this.bLoadFromFile );
            this.gbMonSettings.Controls.Add( this.bZero );
            this.gbMonSettings.Controls.Add( this.bMonitoringStartStop );
            this.gbMonSettings.Controls.Add( this.numFixPoint );
            this.gbMonSettings.Controls.Add( this.numTemperature );
            this.gbMonSettings.Controls.Add( this.numDamping );
            this.gbMonSettings.Controls.Add( this.numDigits );
            this.gbMonSettings.Controls.Add( this.numMonitoringTimeDisplay );
            this.gbMonSettings.Controls.Add( this.cbSubrange );
            this.gbMonSettings.Controls.Add( this.cbMonitoringMeasPUnits );
            this.gbMonSettings.Controls.Add( this.bFixPressure );
            this.gbMonSettings.Controls.Add( this.bMonLogClear );
            this.gbMonSettings.Controls.Add( this.lMonitoringSubranges );
            this.gbMonSettings.Controls.Add( label3 );
            this.gbMonSettings.Controls.Add( label6 );
            this.gbMonSettings.Controls.Add( this.label4 );
            this.gbMonSettings.Controls.Add( this.label5 );
            this.gbMonSettings.Controls.Add( this.label1 );
            this.gbMonSettings.Controls.Add( this.label2 );
            this.gbMonSettings.Controls.Add( this.lMeasMonPUnits );
            this.gbMonSettings.Location = new System.Drawing.Point( 3, 3 );
            this.gbMonSettings.Name = "gbMonSettings";
            this.gbMonSettings.Size = new System.Drawing.Size( 231, 434 );
            this.gbMonSettings.TabIndex = 0;
            this.gbMonSettings.TabStop = false;
            this.gbMonSettings.Text = "Настройка";
            // 
            // bZeroAll
            // 
            this.bZeroAll.BackColor = System.Drawing.Color.Transparent;
            this.bZeroAll.Cursor = System.Windows.Forms.Cursors.Default;
            this.bZeroAll.Enabled = false;
            this.bZeroAll.Location = new System.Drawing.Point( 121, 261 );
            this.bZeroAll.Name = "bZeroAll";
            this.bZeroAll.Size = new System.Drawing.Size( 104, 23 );
            this.bZeroAll.TabIndex = 18;
            this.bZeroAll.Text = "Обнулить все";
            this.bZeroAll.UseVisualStyleBackColor = true;
            this.bZeroAll.Click += new System.EventHandler( this.OnClick );
            // 
            // bSaveToFile
            // 
            this.bSaveToFile.BackColor = System.Drawing.Color.Transparent;
            this.bSaveToFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.bSaveToFile.Location = new System.Drawing.Point( 121, 290 );
            this.bSaveToFile.Name = "bSaveToFile";
            this.bSaveToFile.Size = new System.Drawing.Size( 104, 23 );
            this.bSaveToFile.TabIndex = 20;
            this.bSaveToFile.Text = "Сохранить...";
            this.bSaveToFile.UseVisualStyleBackColor = true;
            this.bSaveToFile.Click += new System.EventHandler( this.OnClick );
            // 
            // bMakeReport
            // 
            this.bMakeReport.BackColor = System.Drawing.Color.Transparent;
            this.bMakeReport.Cursor = System.Windows.Forms.Cursors.Default;
            this.bMakeReport.Location = new System.Drawing.Point( 10, 319 );
            this.bMakeReport.Name = "bMakeReport";
            this.bMakeReport.Size = new System.Drawing.Size( 104, 23 );
            this.bMakeReport.TabIndex = 21;
            this.bMakeReport.Text = "Отчёт...";
            this.bMakeReport.UseVisualStyleBackColor = true;
            this.bMakeReport.Click += new System.EventHandler( this.OnClick );
            // 
            // bLoadFromFile
            // 
            this.bLoadFromFile.BackColor = System.Drawing.Color.Transparent;
            this.bLoadFromFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.bLoadFromFile.Location = new System.Drawing.Point( 10, 290 );
            this.bLoadFromFile.Name = "bLoadFromFile";
            this.bLoadFromFile.Size = new System.Drawing.Size( 104, 23 );
            this.bLoadFromFile.TabIndex = 19;
            this.bLoadFromFile.Text = "Открыть...";
            this.bLoadFromFile.UseVisualStyleBackColor = true;
            this.bLoadFromFile.Click += new System.EventHandler( this.OnClick );
            // 
            // bZero
            // 
            this.bZero.BackColor = System.Drawing.Color.Transparent;
            this.bZero.Cursor = System.Windows.Forms.Cursors.Default;
            this.bZero.Enabled = false;
            this.bZero.Location = new System.Drawing.Point( 10, 261 );
            this.bZero.Name = "bZero";
            this.bZero.Size = new System.Drawing.Size( 104, 23 );
            this.bZero.TabIndex = 17;
            this.bZero.Text = "Обнулить";
            this.bZero.UseVisualStyleBackColor = true;
            this.bZero.Click += new System.EventHandler( this.OnClick );
            // 
            // bMonitoringStartStop
            // 
            this.bMonitoringStartStop.BackColor = System.Drawing.Color.Transparent;
            this.bMonitoringStartStop.Cursor = System.Windows.Forms.Cursors.Default;
            this.bMonitoringStartStop.Location = new System.Drawing.Point( 10, 174 );
            this.bMonitoringStartStop.Name = "bMonitoringStartStop";
            this.bMonitoringStartStop.Size = new System.Drawing.Size( 216, 23 );
            this.bMonitoringStartStop.TabIndex = 12;
            this.bMonitoringStartStop.Text = "Запустить";
            this.bMonitoringStartStop.UseVisualStyleBackColor = true;
            this.bMonitoringStartStop.Click += new System.EventHandler( this.OnMonitorStartStopClick );
            // 
            // numFixPoint
            // 
            this.numFixPoint.DecimalPlaces = 3;
            this.numFixPoint.Location = new System.Drawing.Point( 134, 203 );
            this.numFixPoint.Maximum = new decimal( new int[] {
            1000000,
            0,
            0,
            0} );
            this.numFixPoint.Minimum = new decimal( new int[] {
            100,
            0,
            0,
            -2147483648} );
            this.numFixPoint.Name = "numFixPoint";
            this.numFixPoint.Size = new System.Drawing.Size( 85, 20 );
            this.numFixPoint.TabIndex = 14;
            this.numFixPoint.ValueChanged += new System.EventHandler( this.OnSetupChanged );
            // 
            // numTemperature
            // 
            this.numTemperature.Location = new System.Drawing.Point( 121, 148 );
            this.numTemperature.Minimum = new decimal( new int[] {
            50,
            0,
            0,
            -2147483648} );
            this.numTemperature.Name = "numTemperature";
            this.numTemperature.Size = new System.Drawing.Size( 104, 20 );
            this.numTemperature.TabIndex = 11;
            this.numTemperature.Value = new decimal( new int[] {
            20,
            0,
            0,
            0} );
            this.numTemperature.ValueChanged += new System.EventHandler( this.OnSetupChanged );
            // 
            // numDamping
            // 
            this.numDamping.Location = new System.Drawing.Point( 121, 122 );
            this.numDamping.Maximum = new decimal( new int[] {
            9,
            0,
            0,
            0} );
            this.numDamping.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
            this.numDamping.Name = "numDamping";
            this.numDamping.Size = new System.Drawing.Size( 104, 20 );
            this.numDamping.TabIndex = 9;
            this.numDamping.Value = new decimal( new int[] {
            1,
            0,
            0,
            0} );
            this.numDamping.ValueChanged += new System.EventHandler( this.OnSetupChanged );
            // 
            // numDigits
            // 
            this.numDigits.Location = new System.Drawing.Point( 121, 96 );
            this.numDigits.Maximum = new decimal( new int[] {
            7,
            0,
            0,
            0} );
            this.numDigits.Name = "numDigits";
            this.numDigits.Size = new System.Drawing.Size( 104, 20 );
            this.numDigits.TabIndex = 7;
            this.numDigits.Value = new decimal( new int[] {
            7,
            0,
            0,
            0} );
            this.numDigits.ValueChanged += new System.EventHandler( this.OnSetupChanged );
            // 
            // numMonitoringTimeDisplay
            // 
            this.numMonitoringTimeDisplay.Location = new System.Drawing.Point( 121, 70 );
            this.numMonitoringTimeDisplay.Minimum = new decimal( new int[] {
            10,
            0,
            0,
            0} );
            this.numMonitoringTimeDisplay.Name = "numMonitoringTimeDisplay";
            this.numMonitoringTimeDisplay.Size = new System.Drawing.Size( 104, 20 );
            this.numMonitoringTimeDisplay.TabIndex = 5;
            this.numMonitoringTimeDisplay.Value = new decimal( new int[] {
            10,
            0,
            0,
            0} );
            this.numMonitoringTimeDisplay.ValueChanged += new System.EventHandler( this.OnSetupChanged );
            // 
            // cbSubrange
            // 
            this.cbSubrange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSubrange.FormattingEnabled = true;
            this.cbSubrange.Location = new System.Drawing.Point( 121, 16 );
            this.cbSubrange.Name = "cbSubrange";
            this.cbSubrange.Size = new System.Drawing.Size( 104, 21 );
            this.cbSubrange.TabIndex = 1;
            // 
            // cbMonitoringMeasPUnits
            // 
            this.cbMonitoringMeasPUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMonitoringMeasPUnits.DropDownWidth = 200;
            this.cbMonitoringMeasPUnits.FormattingEnabled = true;
            this.cbMonitoringMeasPUnits.Items.AddRange( new object[] {
            "кПа",
            "МПа",
            "Па",
            "бар",
            "мбар",
            "мм.рт.ст.",
            "кгс/м2",
            "кгс/см2",
            "мм.вод.ст."} );
            this.cbMonitoringMeasPUnits.Location = new System.Drawing.Point( 121, 43 );
            this.cbMonitoringMeasPUnits.Name = "cbMonitoringMeasPUnits";
            this.cbMonitoringMeasPUnits.Size = new System.Drawing.Size( 104, 21 );
            this.cbMonitoringMeasPUnits.TabIndex = 3;
            // 
            // bFixPressure
            // 
            this.bFixPressure.BackColor = System.Drawing.Color.Transparent;
            this.bFixPressure.Cursor = System.Windows.Forms.Cursors.Default;
            this.bFixPressure.Enabled = false;
            this.bFixPressure.Location = new System.Drawing.Point( 11, 232 );
            this.bFixPressure.Name = "bFixPressure";
            this.bFixPressure.Size = new System.Drawing.Size( 104, 23 );
            this.bFixPressure.TabIndex = 15;
            this.bFixPressure.Text = "Фиксировать";
            this.bFixPressure.UseVisualStyleBackColor = true;
            this.bFixPressure.Click += new System.EventHandler( this.OnClick );
            // 
            // bMonLogClear
            // 
            this.bMonLogClear.BackColor = System.Drawing.Color.Transparent;
            this.bMonLogClear.Cursor = System.Windows.Forms.Cursors.Default;
            this.bMonLogClear.Location = new System.Drawing.Point( 121, 232 );
            this.bMonLogClear.Name = "bMonLogClear";
            this.bMonLogClear.Size = new System.Drawing.Size( 104, 23 );
            this.bMonLogClear.TabIndex = 16;
            this.bMonLogClear.Text = "Очистить список >";
            this.bMonLogClear.UseVisualStyleBackColor = true;
            this.bMonLogClear.Click += new System.EventHandler( this.bMonLogClear_Click );
            // 
            // lMonitoringSubranges
            // 
            this.lMonitoringSubranges.AutoSize = true;
            this.lMonitoringSubranges.Location = new System.Drawing.Point( 6, 19 );
            this.lMonitoringSubranges.Name = "lMonitoringSubranges";
            this.lMonitoringSubranges.Size = new System.Drawing.Size( 61, 13 );
            this.lMonitoringSubranges.TabIndex = 0;
            this.lMonitoringSubranges.Text = "Диапазон:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point( 7, 150 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 77, 13 );
            this.label4.TabIndex = 10;
            this.label4.Text = "Температура:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point( 7, 124 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 95, 13 );
            this.label5.TabIndex = 8;
            this.label5.Text = "Демпфирование:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point( 7, 98 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 76, 13 );
            this.label1.TabIndex = 6;
            this.label1.Text = "Разрядность:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 7, 72 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 117, 13 );
            this.label2.TabIndex = 4;
            this.label2.Text = "Интервал графика, с:";
            // 
            // lMeasMonPUnits
            // 
            this.lMeasMonPUnits.AutoSize = true;
            this.lMeasMonPUnits.Location = new System.Drawing.Point( 6, 46 );
            this.lMeasMonPUnits.Name = "lMeasMonPUnits";
            this.lMeasMonPUnits.Size = new System.Drawing.Size( 97, 13 );
            this.lMeasMonPUnits.TabIndex = 2;
            this.lMeasMonPUnits.Text = "Ед.изм.давления:";
            // 
            // lMeasMonValues
            // 
            this.lMeasMonValues.AutoSize = true;
            this.lMeasMonValues.Font = new System.Drawing.Font( "Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 204 ) ) );
            this.lMeasMonValues.Location = new System.Drawing.Point( 240, 14 );
            this.lMeasMonValues.Name = "lMeasMonValues";
            this.lMeasMonValues.Size = new System.Drawing.Size( 38, 24 );
            this.lMeasMonValues.TabIndex = 1;
            this.lMeasMonValues.Text = "0.0";
            // 
            // mChartMon
            // 
            this.mChartMon.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.mChartMon.AxisTypeX = MChart2.AxisValueType.Double;
            this.mChartMon.AxisTypeY = MChart2.AxisValueType.Double;
            this.mChartMon.BackColor = System.Drawing.Color.Transparent;
            this.mChartMon.Location = new System.Drawing.Point( 240, 50 );
            this.mChartMon.Margin = new System.Windows.Forms.Padding( 15 );
            this.mChartMon.Name = "mChartMon";
            this.mChartMon.Padding = new System.Windows.Forms.Padding( 5 );
            this.mChartMon.ShowLegend = false;
            this.mChartMon.Size = new System.Drawing.Size( 436, 207 );
            this.mChartMon.TabIndex = 2;
            // 
            // timerMonitor
            // 
            this.timerMonitor.Interval = 200;
            this.timerMonitor.Tick += new System.EventHandler( this.timerMonitor_Tick );
            // 
            // ControlVerify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add( this.dgvMonitoringLog );
            this.Controls.Add( this.gbMonSettings );
            this.Controls.Add( this.lMeasMonValues );
            this.Controls.Add( this.mChartMon );
            this.Name = "ControlVerify";
            this.Size = new System.Drawing.Size( 691, 480 );
            this.Load += new System.EventHandler( this.ControlVerify_Load );
            ( (System.ComponentModel.ISupportInitialize)( this.dgvMonitoringLog ) ).EndInit();
            this.gbMonSettings.ResumeLayout( false );
            this.gbMonSettings.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.numFixPoint ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.numTemperature ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.numDamping ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.numDigits ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this.numMonitoringTimeDisplay ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGridView dgvMonitoringLog;
		private System.Windows.Forms.GroupBox gbMonSettings;
		private System.Windows.Forms.NumericUpDown numMonitoringTimeDisplay;
		private System.Windows.Forms.Button bMonitoringStartStop;
		private System.Windows.Forms.ComboBox cbSubrange;
		private System.Windows.Forms.Button bMonLogClear;
		private System.Windows.Forms.Label lMonitoringSubranges;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lMeasMonPUnits;
		private System.Windows.Forms.Label lMeasMonValues;
		private MChart2.MChartControl2 mChartMon;
		private System.Windows.Forms.Timer timerMonitor;
		private System.Windows.Forms.Button bFixPressure;
		private System.Windows.Forms.ComboBox cbMonitoringMeasPUnits;
		private System.Windows.Forms.NumericUpDown numDigits;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numFixPoint;
		private System.Windows.Forms.NumericUpDown numTemperature;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown numDamping;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button bZeroAll;
		private System.Windows.Forms.Button bZero;
		private System.Windows.Forms.Button bSaveToFile;
		private System.Windows.Forms.Button bLoadFromFile;
		private System.Windows.Forms.Button bMakeReport;
	}
}
