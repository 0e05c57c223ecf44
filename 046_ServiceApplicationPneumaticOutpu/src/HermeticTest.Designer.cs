namespace ServiceApplication.PneumaticOutputCheck
{
	partial class HermeticTest
	{
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.gbMonSettings = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.cbHermchecker = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.numHermLimit = new System.Windows.Forms.NumericUpDown();
			this.dtpTestInterval = new System.Windows.Forms.DateTimePicker();
			this.lLimit = new System.Windows.Forms.Label();
			this.numDigits = new System.Windows.Forms.NumericUpDown();
			this.labelTestInterval = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonStartStop = new System.Windows.Forms.Button();
			this.labelResult = new System.Windows.Forms.Label();
			this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
			this.pbTest = new System.Windows.Forms.ProgressBar();
			this.tlpBoxes = new System.Windows.Forms.TableLayoutPanel();
			this.vbRevision2 = new ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox();
			this.vbHermetical2 = new ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox();
			this.labelHermetical = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.vbZero2 = new ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox();
			this.label8 = new System.Windows.Forms.Label();
			this.vbOperability2 = new ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.labelCurrent = new System.Windows.Forms.Label();
			this.mChartMon = new MChart2.MChartControl2();
			this.bNext = new System.Windows.Forms.Button();
			this.gbMonSettings.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHermLimit)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numDigits)).BeginInit();
			this.tlpMain.SuspendLayout();
			this.tlpBoxes.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbMonSettings
			// 
			this.gbMonSettings.BackColor = System.Drawing.Color.Transparent;
			this.gbMonSettings.Controls.Add(this.tableLayoutPanel1);
			this.gbMonSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbMonSettings.Location = new System.Drawing.Point(3, 3);
			this.gbMonSettings.Name = "gbMonSettings";
			this.gbMonSettings.Size = new System.Drawing.Size(227, 194);
			this.gbMonSettings.TabIndex = 0;
			this.gbMonSettings.TabStop = false;
			this.gbMonSettings.Text = "Настройка";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.cbHermchecker, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.numHermLimit, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.dtpTestInterval, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.lLimit, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.numDigits, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelTestInterval, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 5;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(221, 175);
			this.tableLayoutPanel1.TabIndex = 23;
			// 
			// cbHermchecker
			// 
			this.tableLayoutPanel1.SetColumnSpan(this.cbHermchecker, 2);
			this.cbHermchecker.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cbHermchecker.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbHermchecker.FormattingEnabled = true;
			this.cbHermchecker.Location = new System.Drawing.Point(3, 94);
			this.cbHermchecker.Name = "cbHermchecker";
			this.cbHermchecker.Size = new System.Drawing.Size(215, 21);
			this.cbHermchecker.TabIndex = 22;
			this.cbHermchecker.SelectedIndexChanged += new System.EventHandler(this.cbHermchecker_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label4.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.label4, 2);
			this.label4.Location = new System.Drawing.Point(3, 78);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(102, 13);
			this.label4.TabIndex = 22;
			this.label4.Text = "Источник сигнала:";
			// 
			// numHermLimit
			// 
			this.numHermLimit.DecimalPlaces = 2;
			this.numHermLimit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.numHermLimit.Location = new System.Drawing.Point(113, 55);
			this.numHermLimit.Name = "numHermLimit";
			this.numHermLimit.Size = new System.Drawing.Size(105, 20);
			this.numHermLimit.TabIndex = 7;
			this.numHermLimit.Value = new decimal(new int[] {
            15,
            0,
            0,
            131072});
			this.numHermLimit.ValueChanged += new System.EventHandler(this.numHermLimit_ValueChanged);
			// 
			// dtpTestInterval
			// 
			this.dtpTestInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dtpTestInterval.CustomFormat = "mm:ss";
			this.dtpTestInterval.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTestInterval.Location = new System.Drawing.Point(113, 29);
			this.dtpTestInterval.Name = "dtpTestInterval";
			this.dtpTestInterval.ShowUpDown = true;
			this.dtpTestInterval.Size = new System.Drawing.Size(105, 20);
			this.dtpTestInterval.TabIndex = 5;
			this.dtpTestInterval.ValueChanged += new System.EventHandler(this.dtpTestInterval_ValueChanged);
			// 
			// lLimit
			// 
			this.lLimit.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lLimit.AutoSize = true;
			this.lLimit.Location = new System.Drawing.Point(3, 58);
			this.lLimit.Name = "lLimit";
			this.lLimit.Size = new System.Drawing.Size(103, 13);
			this.lLimit.TabIndex = 6;
			this.lLimit.Text = "Предел, %ЗД/мин:";
			// 
			// numDigits
			// 
			this.numDigits.Dock = System.Windows.Forms.DockStyle.Fill;
			this.numDigits.Location = new System.Drawing.Point(113, 3);
			this.numDigits.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
			this.numDigits.Name = "numDigits";
			this.numDigits.Size = new System.Drawing.Size(105, 20);
			this.numDigits.TabIndex = 1;
			this.numDigits.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
			this.numDigits.ValueChanged += new System.EventHandler(this.numDigits_ValueChanged);
			// 
			// labelTestInterval
			// 
			this.labelTestInterval.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelTestInterval.AutoSize = true;
			this.labelTestInterval.Location = new System.Drawing.Point(3, 26);
			this.labelTestInterval.Name = "labelTestInterval";
			this.labelTestInterval.Size = new System.Drawing.Size(80, 26);
			this.labelTestInterval.TabIndex = 4;
			this.labelTestInterval.Text = "Длительность теста, мин:";
			this.labelTestInterval.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Разрядность:";
			// 
			// buttonStartStop
			// 
			this.buttonStartStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonStartStop.BackColor = System.Drawing.Color.Transparent;
			this.buttonStartStop.Cursor = System.Windows.Forms.Cursors.Default;
			this.buttonStartStop.Location = new System.Drawing.Point(3, 203);
			this.buttonStartStop.Name = "buttonStartStop";
			this.buttonStartStop.Size = new System.Drawing.Size(227, 23);
			this.buttonStartStop.TabIndex = 1;
			this.buttonStartStop.Text = "Начать проверку герметичности";
			this.buttonStartStop.UseVisualStyleBackColor = true;
			this.buttonStartStop.Click += new System.EventHandler(this.buttonStartStop_Click);
			// 
			// labelResult
			// 
			this.labelResult.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.labelResult.AutoSize = true;
			this.labelResult.BackColor = System.Drawing.Color.Transparent;
			this.labelResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelResult.Location = new System.Drawing.Point(488, 0);
			this.labelResult.Name = "labelResult";
			this.labelResult.Size = new System.Drawing.Size(218, 24);
			this.labelResult.TabIndex = 16;
			this.labelResult.Text = "Система герметична";
			this.labelResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tlpMain
			// 
			this.tlpMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tlpMain.BackColor = System.Drawing.Color.Transparent;
			this.tlpMain.ColumnCount = 3;
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 233F));
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55.97826F));
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.02174F));
			this.tlpMain.Controls.Add(this.pbTest, 1, 1);
			this.tlpMain.Controls.Add(this.buttonStartStop, 0, 1);
			this.tlpMain.Controls.Add(this.tlpBoxes, 0, 4);
			this.tlpMain.Controls.Add(this.tableLayoutPanel2, 0, 2);
			this.tlpMain.Controls.Add(this.mChartMon, 1, 0);
			this.tlpMain.Controls.Add(this.gbMonSettings, 0, 0);
			this.tlpMain.Location = new System.Drawing.Point(0, 0);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 5;
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpMain.Size = new System.Drawing.Size(803, 491);
			this.tlpMain.TabIndex = 0;
			// 
			// pbTest
			// 
			this.pbTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.tlpMain.SetColumnSpan(this.pbTest, 2);
			this.pbTest.Location = new System.Drawing.Point(236, 203);
			this.pbTest.Name = "pbTest";
			this.pbTest.Size = new System.Drawing.Size(564, 23);
			this.pbTest.TabIndex = 19;
			// 
			// tlpBoxes
			// 
			this.tlpBoxes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tlpBoxes.AutoSize = true;
			this.tlpBoxes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tlpBoxes.ColumnCount = 4;
			this.tlpMain.SetColumnSpan(this.tlpBoxes, 3);
			this.tlpBoxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpBoxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpBoxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tlpBoxes.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tlpBoxes.Controls.Add(this.vbRevision2, 3, 0);
			this.tlpBoxes.Controls.Add(this.vbHermetical2, 1, 1);
			this.tlpBoxes.Controls.Add(this.labelHermetical, 0, 1);
			this.tlpBoxes.Controls.Add(this.label2, 2, 0);
			this.tlpBoxes.Controls.Add(this.label6, 2, 1);
			this.tlpBoxes.Controls.Add(this.vbZero2, 3, 1);
			this.tlpBoxes.Controls.Add(this.label8, 0, 0);
			this.tlpBoxes.Controls.Add(this.vbOperability2, 1, 0);
			this.tlpBoxes.Location = new System.Drawing.Point(3, 434);
			this.tlpBoxes.Name = "tlpBoxes";
			this.tlpBoxes.RowCount = 2;
			this.tlpBoxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpBoxes.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tlpBoxes.Size = new System.Drawing.Size(797, 54);
			this.tlpBoxes.TabIndex = 21;
			// 
			// vbRevision2
			// 
			this.vbRevision2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.vbRevision2.BackColor = System.Drawing.Color.Transparent;
			this.vbRevision2.FreezeValues = true;
			this.vbRevision2.Location = new System.Drawing.Point(510, 3);
			this.vbRevision2.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this.vbRevision2.Name = "vbRevision2";
			this.vbRevision2.Size = new System.Drawing.Size(267, 21);
			this.vbRevision2.TabIndex = 0;
			this.vbRevision2.TextGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.vbRevision2.TextValue = "";
			this.vbRevision2.UsingVocabularyItemType = default(ServiceApplication.Core.DB.Database.VocabularyItemTypes);
			this.vbRevision2.ValueChanged += new System.EventHandler(this.vbRevision2_ValueChanged);
			// 
			// vbHermetical2
			// 
			this.vbHermetical2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.vbHermetical2.BackColor = System.Drawing.Color.Transparent;
			this.vbHermetical2.FreezeValues = true;
			this.vbHermetical2.Location = new System.Drawing.Point(120, 30);
			this.vbHermetical2.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this.vbHermetical2.Name = "vbHermetical2";
			this.vbHermetical2.Size = new System.Drawing.Size(266, 21);
			this.vbHermetical2.TabIndex = 0;
			this.vbHermetical2.TextGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.vbHermetical2.TextValue = "";
			this.vbHermetical2.UsingVocabularyItemType = default(ServiceApplication.Core.DB.Database.VocabularyItemTypes);
			this.vbHermetical2.ValueChanged += new System.EventHandler(this.vbHermetical2_ValueChanged);
			// 
			// labelHermetical
			// 
			this.labelHermetical.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelHermetical.AutoSize = true;
			this.labelHermetical.Location = new System.Drawing.Point(3, 34);
			this.labelHermetical.Name = "labelHermetical";
			this.labelHermetical.Size = new System.Drawing.Size(87, 13);
			this.labelHermetical.TabIndex = 6;
			this.labelHermetical.Text = "Герметичность:";
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(409, 7);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(95, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Внешний осмотр:";
			// 
			// label6
			// 
			this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(409, 34);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(91, 13);
			this.label6.TabIndex = 6;
			this.label6.Text = "Установка нуля:";
			// 
			// vbZero2
			// 
			this.vbZero2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.vbZero2.BackColor = System.Drawing.Color.Transparent;
			this.vbZero2.FreezeValues = true;
			this.vbZero2.Location = new System.Drawing.Point(510, 30);
			this.vbZero2.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this.vbZero2.Name = "vbZero2";
			this.vbZero2.Size = new System.Drawing.Size(267, 21);
			this.vbZero2.TabIndex = 0;
			this.vbZero2.TextGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.vbZero2.TextValue = "";
			this.vbZero2.UsingVocabularyItemType = default(ServiceApplication.Core.DB.Database.VocabularyItemTypes);
			this.vbZero2.ValueChanged += new System.EventHandler(this.vbZero2_ValueChanged);
			// 
			// label8
			// 
			this.label8.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(3, 7);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(111, 13);
			this.label8.TabIndex = 6;
			this.label8.Text = "Работоспособность:";
			// 
			// vbOperability2
			// 
			this.vbOperability2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.vbOperability2.BackColor = System.Drawing.Color.Transparent;
			this.vbOperability2.FreezeValues = true;
			this.vbOperability2.Location = new System.Drawing.Point(120, 3);
			this.vbOperability2.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this.vbOperability2.Name = "vbOperability2";
			this.vbOperability2.Size = new System.Drawing.Size(266, 21);
			this.vbOperability2.TabIndex = 0;
			this.vbOperability2.TextGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.vbOperability2.TextValue = "";
			this.vbOperability2.UsingVocabularyItemType = default(ServiceApplication.Core.DB.Database.VocabularyItemTypes);
			this.vbOperability2.ValueChanged += new System.EventHandler(this.vbOperability2_ValueChanged);
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel2.ColumnCount = 2;
			this.tlpMain.SetColumnSpan(this.tableLayoutPanel2, 3);
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel2.Controls.Add(this.labelResult, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.labelCurrent, 0, 0);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 232);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(797, 24);
			this.tableLayoutPanel2.TabIndex = 22;
			// 
			// labelCurrent
			// 
			this.labelCurrent.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.labelCurrent.AutoSize = true;
			this.labelCurrent.BackColor = System.Drawing.Color.Transparent;
			this.labelCurrent.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.labelCurrent.Location = new System.Drawing.Point(90, 0);
			this.labelCurrent.Name = "labelCurrent";
			this.labelCurrent.Size = new System.Drawing.Size(218, 24);
			this.labelCurrent.TabIndex = 16;
			this.labelCurrent.Text = "Система герметична";
			this.labelCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// mChartMon
			// 
			this.mChartMon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mChartMon.AxisTypeX = MChart2.AxisValueType.Double;
			this.mChartMon.AxisTypeY = MChart2.AxisValueType.Double;
			this.mChartMon.BackColor = System.Drawing.Color.Transparent;
			this.mChartMon.Location = new System.Drawing.Point(236, 3);
			this.mChartMon.Name = "mChartMon";
			this.mChartMon.Padding = new System.Windows.Forms.Padding(5);
			this.mChartMon.ShowLegend = false;
			this.mChartMon.Size = new System.Drawing.Size(313, 194);
			this.mChartMon.TabIndex = 23;
			// 
			// bNext
			// 
			this.bNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bNext.BackColor = System.Drawing.Color.Transparent;
			this.bNext.Cursor = System.Windows.Forms.Cursors.Default;
			this.bNext.Location = new System.Drawing.Point(728, 497);
			this.bNext.Name = "bNext";
			this.bNext.Size = new System.Drawing.Size(75, 23);
			this.bNext.TabIndex = 1;
			this.bNext.Text = "Далее";
			this.bNext.UseVisualStyleBackColor = true;
			this.bNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// HermeticTest
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.tlpMain);
			this.Controls.Add(this.bNext);
			this.Name = "HermeticTest";
			this.Size = new System.Drawing.Size(806, 523);
			this.gbMonSettings.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numHermLimit)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numDigits)).EndInit();
			this.tlpMain.ResumeLayout(false);
			this.tlpMain.PerformLayout();
			this.tlpBoxes.ResumeLayout(false);
			this.tlpBoxes.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.GroupBox gbMonSettings;
		private System.Windows.Forms.DateTimePicker dtpTestInterval;
		private System.Windows.Forms.Button buttonStartStop;
		private System.Windows.Forms.NumericUpDown numHermLimit;
		private System.Windows.Forms.NumericUpDown numDigits;
		private System.Windows.Forms.Label labelTestInterval;
		private System.Windows.Forms.Label lLimit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelResult;
		private System.Windows.Forms.TableLayoutPanel tlpMain;
		private System.Windows.Forms.Button bNext;
		private System.Windows.Forms.ProgressBar pbTest;
		private System.Windows.Forms.TableLayoutPanel tlpBoxes;
		private System.Windows.Forms.Label labelCurrent;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelHermetical;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbHermchecker;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private MChart2.MChartControl2 mChartMon;
		private ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox vbHermetical2;
		private ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox vbRevision2;
		private ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox vbOperability2;
		private ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox vbZero2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	}
}
