namespace ServiceApplication.Devices.m520.InternalControls.Adc
{
	partial class ControlAdc
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			BeforeDisposing();
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.Windows.Forms.Label label3;
			System.Windows.Forms.Label label2;
			System.Windows.Forms.Label label4;
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.groupBoxMonitoringSettings = new System.Windows.Forms.GroupBox();
			this.tlpSettings = new System.Windows.Forms.TableLayoutPanel();
			this.dtpMonitoringInterval = new System.Windows.Forms.DateTimePicker();
			this.cbChannel1 = new System.Windows.Forms.ComboBox();
			this.bStart = new System.Windows.Forms.Button();
			this.cbChannel2 = new System.Windows.Forms.ComboBox();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.chart1 = new MChart2.MChartControl2();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.labelChartMonitoringValue1 = new ServiceApplication.Devices.m520.Classes.ScalableLabel();
			this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.chart2 = new MChart2.MChartControl2();
			this.labelChartMonitoringValue2 = new ServiceApplication.Devices.m520.Classes.ScalableLabel();
			label3 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			this.groupBoxMonitoringSettings.SuspendLayout();
			this.tlpSettings.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label3
			// 
			label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point( 3, 33 );
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size( 64, 13 );
			label3.TabIndex = 0;
			label3.Text = "Источник 1";
			// 
			// label2
			// 
			label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point( 3, 6 );
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size( 108, 13 );
			label2.TabIndex = 0;
			label2.Text = "Интервал  графика:";
			// 
			// label4
			// 
			label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point( 3, 60 );
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size( 64, 13 );
			label4.TabIndex = 0;
			label4.Text = "Источник 2";
			// 
			// groupBoxMonitoringSettings
			// 
			this.groupBoxMonitoringSettings.Controls.Add( this.tlpSettings );
			this.groupBoxMonitoringSettings.Dock = System.Windows.Forms.DockStyle.Left;
			this.groupBoxMonitoringSettings.Location = new System.Drawing.Point( 0, 0 );
			this.groupBoxMonitoringSettings.Name = "groupBoxMonitoringSettings";
			this.groupBoxMonitoringSettings.Size = new System.Drawing.Size( 253, 504 );
			this.groupBoxMonitoringSettings.TabIndex = 16;
			this.groupBoxMonitoringSettings.TabStop = false;
			this.groupBoxMonitoringSettings.Text = "Настройка";
			// 
			// tlpSettings
			// 
			this.tlpSettings.ColumnCount = 2;
			this.tlpSettings.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
			this.tlpSettings.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
			this.tlpSettings.Controls.Add( this.dtpMonitoringInterval, 1, 0 );
			this.tlpSettings.Controls.Add( this.cbChannel1, 1, 1 );
			this.tlpSettings.Controls.Add( label3, 0, 1 );
			this.tlpSettings.Controls.Add( label2, 0, 0 );
			this.tlpSettings.Controls.Add( this.bStart, 0, 3 );
			this.tlpSettings.Controls.Add( label4, 0, 2 );
			this.tlpSettings.Controls.Add( this.cbChannel2, 1, 2 );
			this.tlpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlpSettings.Location = new System.Drawing.Point( 3, 16 );
			this.tlpSettings.Name = "tlpSettings";
			this.tlpSettings.RowCount = 4;
			this.tlpSettings.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			this.tlpSettings.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			this.tlpSettings.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			this.tlpSettings.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 8F ) );
			this.tlpSettings.Size = new System.Drawing.Size( 247, 485 );
			this.tlpSettings.TabIndex = 17;
			// 
			// dtpMonitoringInterval
			// 
			this.dtpMonitoringInterval.CustomFormat = "";
			this.dtpMonitoringInterval.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpMonitoringInterval.Location = new System.Drawing.Point( 149, 3 );
			this.dtpMonitoringInterval.Name = "dtpMonitoringInterval";
			this.dtpMonitoringInterval.ShowUpDown = true;
			this.dtpMonitoringInterval.Size = new System.Drawing.Size( 95, 20 );
			this.dtpMonitoringInterval.TabIndex = 1;
			this.dtpMonitoringInterval.Value = new System.DateTime( 2008, 9, 9, 0, 0, 0, 0 );
			this.dtpMonitoringInterval.ValueChanged += new System.EventHandler( this.OnSettingsChange );
			// 
			// cbChannel1
			// 
			this.cbChannel1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbChannel1.DropDownWidth = 200;
			this.cbChannel1.FormattingEnabled = true;
			this.cbChannel1.Location = new System.Drawing.Point( 149, 29 );
			this.cbChannel1.Name = "cbChannel1";
			this.cbChannel1.Size = new System.Drawing.Size( 95, 21 );
			this.cbChannel1.TabIndex = 1;
			this.cbChannel1.SelectedIndexChanged += new System.EventHandler( this.OnSettingsChange );
			// 
			// bStart
			// 
			this.bStart.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right ) ) );
			this.bStart.Location = new System.Drawing.Point( 3, 83 );
			this.bStart.Name = "bStart";
			this.bStart.Size = new System.Drawing.Size( 140, 23 );
			this.bStart.TabIndex = 16;
			this.bStart.Text = "Запустить";
			this.bStart.UseVisualStyleBackColor = true;
			this.bStart.Click += new System.EventHandler( this.ClickStart );
			// 
			// cbChannel2
			// 
			this.cbChannel2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbChannel2.DropDownWidth = 200;
			this.cbChannel2.FormattingEnabled = true;
			this.cbChannel2.Location = new System.Drawing.Point( 149, 56 );
			this.cbChannel2.Name = "cbChannel2";
			this.cbChannel2.Size = new System.Drawing.Size( 95, 21 );
			this.cbChannel2.TabIndex = 1;
			this.cbChannel2.SelectedIndexChanged += new System.EventHandler( this.OnSettingsChange );
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.HeaderText = "Значение";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			// 
			// chart1
			// 
			this.chart1.AxisTypeX = MChart2.AxisValueType.Double;
			this.chart1.AxisTypeY = MChart2.AxisValueType.Double;
			this.chart1.BackColor = System.Drawing.Color.Transparent;
			this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chart1.Location = new System.Drawing.Point( 0, 24 );
			this.chart1.Margin = new System.Windows.Forms.Padding( 15 );
			this.chart1.Name = "chart1";
			this.chart1.Padding = new System.Windows.Forms.Padding( 5 );
			this.chart1.ShowLegend = false;
			this.chart1.Size = new System.Drawing.Size( 546, 217 );
			this.chart1.TabIndex = 14;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.HeaderText = "Уставки";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			// 
			// dataGridViewTextBoxColumn3
			// 
			dataGridViewCellStyle1.Format = "yyyy.MM.dd HH:mm:ss";
			dataGridViewCellStyle1.NullValue = null;
			this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle1;
			this.dataGridViewTextBoxColumn3.HeaderText = "Время";
			this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
			this.dataGridViewTextBoxColumn3.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn5
			// 
			dataGridViewCellStyle2.Format = "F8";
			dataGridViewCellStyle2.NullValue = null;
			this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle2;
			this.dataGridViewTextBoxColumn5.HeaderText = "Зафиксированные измерения";
			this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
			this.dataGridViewTextBoxColumn5.ReadOnly = true;
			// 
			// dataGridViewTextBoxColumn4
			// 
			dataGridViewCellStyle3.Format = "N5";
			dataGridViewCellStyle3.NullValue = null;
			this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle3;
			this.dataGridViewTextBoxColumn4.HeaderText = "Диапазон";
			this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
			this.dataGridViewTextBoxColumn4.ReadOnly = true;
			// 
			// labelChartMonitoringValue1
			// 
			this.labelChartMonitoringValue1.AutoSize = true;
			this.labelChartMonitoringValue1.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelChartMonitoringValue1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			this.labelChartMonitoringValue1.Location = new System.Drawing.Point( 0, 0 );
			this.labelChartMonitoringValue1.Name = "labelChartMonitoringValue1";
			this.labelChartMonitoringValue1.Padding = new System.Windows.Forms.Padding( 10, 0, 0, 0 );
			this.labelChartMonitoringValue1.Size = new System.Drawing.Size( 48, 24 );
			this.labelChartMonitoringValue1.TabIndex = 15;
			this.labelChartMonitoringValue1.Text = "0.0";
			// 
			// dataGridViewTextBoxColumn6
			// 
			this.dataGridViewTextBoxColumn6.HeaderText = "Уставки";
			this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
			this.dataGridViewTextBoxColumn6.ReadOnly = true;
			this.dataGridViewTextBoxColumn6.Width = 104;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point( 253, 0 );
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add( this.chart1 );
			this.splitContainer1.Panel1.Controls.Add( this.labelChartMonitoringValue1 );
			this.splitContainer1.Panel2.Controls.Add( this.chart2 );
			this.splitContainer1.Panel2.Controls.Add( this.labelChartMonitoringValue2 );
			this.splitContainer1.Size = new System.Drawing.Size( 546, 504 );
			this.splitContainer1.SplitterDistance = 241;
			this.splitContainer1.TabIndex = 22;
			// 
			// chart2
			// 
			this.chart2.AxisTypeX = MChart2.AxisValueType.Double;
			this.chart2.AxisTypeY = MChart2.AxisValueType.Double;
			this.chart2.BackColor = System.Drawing.Color.Transparent;
			this.chart2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chart2.Location = new System.Drawing.Point( 0, 24 );
			this.chart2.Margin = new System.Windows.Forms.Padding( 15 );
			this.chart2.Name = "chart2";
			this.chart2.Padding = new System.Windows.Forms.Padding( 5 );
			this.chart2.ShowLegend = false;
			this.chart2.Size = new System.Drawing.Size( 546, 235 );
			this.chart2.TabIndex = 16;
			// 
			// labelChartMonitoringValue2
			// 
			this.labelChartMonitoringValue2.AutoSize = true;
			this.labelChartMonitoringValue2.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelChartMonitoringValue2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( ( byte )( 204 ) ) );
			this.labelChartMonitoringValue2.Location = new System.Drawing.Point( 0, 0 );
			this.labelChartMonitoringValue2.Name = "labelChartMonitoringValue2";
			this.labelChartMonitoringValue2.Padding = new System.Windows.Forms.Padding( 10, 0, 0, 0 );
			this.labelChartMonitoringValue2.Size = new System.Drawing.Size( 48, 24 );
			this.labelChartMonitoringValue2.TabIndex = 17;
			this.labelChartMonitoringValue2.Text = "0.0";
			// 
			// ControlAdc
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add( this.splitContainer1 );
			this.Controls.Add( this.groupBoxMonitoringSettings );
			this.Name = "ControlAdc";
			this.Size = new System.Drawing.Size( 799, 504 );
			this.groupBoxMonitoringSettings.ResumeLayout( false );
			this.tlpSettings.ResumeLayout( false );
			this.tlpSettings.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout( false );
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout( false );
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		#endregion

		private System.Windows.Forms.GroupBox groupBoxMonitoringSettings;
		private System.Windows.Forms.ComboBox cbChannel1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private MChart2.MChartControl2 chart1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
		private ServiceApplication.Devices.m520.Classes.ScalableLabel labelChartMonitoringValue1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
		private System.Windows.Forms.TableLayoutPanel tlpSettings;
		private System.Windows.Forms.DateTimePicker dtpMonitoringInterval;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Button bStart;
		private MChart2.MChartControl2 chart2;
		private ServiceApplication.Devices.m520.Classes.ScalableLabel labelChartMonitoringValue2;
		private System.Windows.Forms.ComboBox cbChannel2;
	}
}
