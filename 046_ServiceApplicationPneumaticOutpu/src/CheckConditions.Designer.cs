namespace ServiceApplication.PneumaticOutputCheck
{
    partial class CheckConditions
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.numTemperature = new System.Windows.Forms.NumericUpDown();
            this.dtpCheckDate = new System.Windows.Forms.DateTimePicker();
            this.numAtmosphericPressure = new System.Windows.Forms.NumericUpDown();
            this.numHumidity = new System.Windows.Forms.NumericUpDown();
            this.comboBoxVariationComputingMethodType = new System.Windows.Forms.ComboBox();
            this.tbTemperature = new ServiceApplication.Types.RTrackBar();
            this.tbAtmosphericPressure = new ServiceApplication.Types.RTrackBar();
            this.tbHumidity = new ServiceApplication.Types.RTrackBar();
            this.cbUseGammaK = new System.Windows.Forms.CheckBox();
            this.cbAutocheck = new System.Windows.Forms.CheckBox();
            this.nReadyDelay = new System.Windows.Forms.NumericUpDown();
            this.vbMedium2 = new ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox();
            this.vbCheckSite2 = new ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox();
            this.bNext = new System.Windows.Forms.Button();
            this.backgroundCheckAmbientConditionsMeasurer = new System.ComponentModel.BackgroundWorker();
            this.buttonMeasureAmbientConditions = new System.Windows.Forms.Button();
            System.Windows.Forms.GroupBox groupBox5 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label35 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label36 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label38 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label39 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label37 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            groupBox5.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTemperature)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAtmosphericPressure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHumidity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nReadyDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox5
            // 
            groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBox5.Controls.Add(tableLayoutPanel1);
            groupBox5.Location = new System.Drawing.Point(0, 0);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new System.Drawing.Size(748, 447);
            groupBox5.TabIndex = 0;
            groupBox5.TabStop = false;
            groupBox5.Text = "Условия поверки";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(label35, 0, 0);
            tableLayoutPanel1.Controls.Add(this.numTemperature, 1, 0);
            tableLayoutPanel1.Controls.Add(this.dtpCheckDate, 1, 3);
            tableLayoutPanel1.Controls.Add(label36, 0, 1);
            tableLayoutPanel1.Controls.Add(label38, 0, 3);
            tableLayoutPanel1.Controls.Add(this.numAtmosphericPressure, 1, 1);
            tableLayoutPanel1.Controls.Add(label39, 0, 4);
            tableLayoutPanel1.Controls.Add(label37, 0, 2);
            tableLayoutPanel1.Controls.Add(this.numHumidity, 1, 2);
            tableLayoutPanel1.Controls.Add(label1, 0, 5);
            tableLayoutPanel1.Controls.Add(label2, 0, 6);
            tableLayoutPanel1.Controls.Add(this.comboBoxVariationComputingMethodType, 1, 6);
            tableLayoutPanel1.Controls.Add(this.tbTemperature, 2, 0);
            tableLayoutPanel1.Controls.Add(this.tbAtmosphericPressure, 2, 1);
            tableLayoutPanel1.Controls.Add(this.tbHumidity, 2, 2);
            tableLayoutPanel1.Controls.Add(label3, 0, 7);
            tableLayoutPanel1.Controls.Add(this.cbUseGammaK, 1, 7);
            tableLayoutPanel1.Controls.Add(label4, 0, 8);
            tableLayoutPanel1.Controls.Add(this.cbAutocheck, 1, 8);
            tableLayoutPanel1.Controls.Add(label5, 0, 9);
            tableLayoutPanel1.Controls.Add(this.nReadyDelay, 1, 9);
            tableLayoutPanel1.Controls.Add(this.vbMedium2, 1, 4);
            tableLayoutPanel1.Controls.Add(this.vbCheckSite2, 1, 5);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 11;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new System.Drawing.Size(742, 428);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // label35
            // 
            label35.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label35.AutoSize = true;
            label35.Location = new System.Drawing.Point(3, 8);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(211, 13);
            label35.TabIndex = 0;
            label35.Text = "Температура окружающего воздуха, °С:";
            // 
            // numTemperature
            // 
            this.numTemperature.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numTemperature.DecimalPlaces = 1;
            this.numTemperature.Location = new System.Drawing.Point(220, 4);
            this.numTemperature.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.numTemperature.Maximum = new decimal(new int[] {
            35,
            0,
            0,
            0});
            this.numTemperature.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numTemperature.Name = "numTemperature";
            this.numTemperature.Size = new System.Drawing.Size(177, 20);
            this.numTemperature.TabIndex = 1;
            this.numTemperature.Value = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.numTemperature.ValueChanged += new System.EventHandler(this.numTemperature_ValueChanged);
            // 
            // dtpCheckDate
            // 
            this.dtpCheckDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpCheckDate.CustomFormat = "dd.MM.yyyy H:mm";
            this.dtpCheckDate.Location = new System.Drawing.Point(220, 90);
            this.dtpCheckDate.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.dtpCheckDate.Name = "dtpCheckDate";
            this.dtpCheckDate.Size = new System.Drawing.Size(177, 20);
            this.dtpCheckDate.TabIndex = 10;
            this.dtpCheckDate.Value = new System.DateTime(2008, 6, 6, 0, 0, 0, 0);
            // 
            // label36
            // 
            label36.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label36.AutoSize = true;
            label36.Location = new System.Drawing.Point(3, 37);
            label36.Name = "label36";
            label36.Size = new System.Drawing.Size(184, 13);
            label36.TabIndex = 3;
            label36.Text = "Атмосферное давление, мм.рт.ст.:";
            // 
            // label38
            // 
            label38.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label38.AutoSize = true;
            label38.Location = new System.Drawing.Point(3, 93);
            label38.Name = "label38";
            label38.Size = new System.Drawing.Size(78, 13);
            label38.TabIndex = 9;
            label38.Text = "Дата поверки";
            // 
            // numAtmosphericPressure
            // 
            this.numAtmosphericPressure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numAtmosphericPressure.Location = new System.Drawing.Point(220, 33);
            this.numAtmosphericPressure.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.numAtmosphericPressure.Maximum = new decimal(new int[] {
            800,
            0,
            0,
            0});
            this.numAtmosphericPressure.Minimum = new decimal(new int[] {
            620,
            0,
            0,
            0});
            this.numAtmosphericPressure.Name = "numAtmosphericPressure";
            this.numAtmosphericPressure.Size = new System.Drawing.Size(177, 20);
            this.numAtmosphericPressure.TabIndex = 4;
            this.numAtmosphericPressure.Value = new decimal(new int[] {
            760,
            0,
            0,
            0});
            this.numAtmosphericPressure.ValueChanged += new System.EventHandler(this.numAtmosphericPressure_ValueChanged);
            // 
            // label39
            // 
            label39.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label39.AutoSize = true;
            label39.Location = new System.Drawing.Point(3, 120);
            label39.Name = "label39";
            label39.Size = new System.Drawing.Size(82, 13);
            label39.TabIndex = 11;
            label39.Text = "Рабочая среда";
            // 
            // label37
            // 
            label37.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label37.AutoSize = true;
            label37.Location = new System.Drawing.Point(3, 66);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(203, 13);
            label37.TabIndex = 6;
            label37.Text = "Относительная влажность воздуха, %:";
            // 
            // numHumidity
            // 
            this.numHumidity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numHumidity.Location = new System.Drawing.Point(220, 62);
            this.numHumidity.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.numHumidity.Maximum = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.numHumidity.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numHumidity.Name = "numHumidity";
            this.numHumidity.Size = new System.Drawing.Size(177, 20);
            this.numHumidity.TabIndex = 7;
            this.numHumidity.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numHumidity.ValueChanged += new System.EventHandler(this.numHumidity_ValueChanged);
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 147);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(87, 13);
            label1.TabIndex = 11;
            label1.Text = "Место поверки:";
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 174);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(167, 13);
            label2.TabIndex = 17;
            label2.Text = "Способ определения вариации:";
            // 
            // comboBoxVariationComputingMethodType
            // 
            this.comboBoxVariationComputingMethodType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxVariationComputingMethodType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVariationComputingMethodType.FormattingEnabled = true;
            this.comboBoxVariationComputingMethodType.Location = new System.Drawing.Point(220, 170);
            this.comboBoxVariationComputingMethodType.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.comboBoxVariationComputingMethodType.Name = "comboBoxVariationComputingMethodType";
            this.comboBoxVariationComputingMethodType.Size = new System.Drawing.Size(177, 21);
            this.comboBoxVariationComputingMethodType.TabIndex = 18;
            this.comboBoxVariationComputingMethodType.SelectedIndexChanged += new System.EventHandler(this.comboBoxVariationComputingMethodType_SelectedIndexChanged);
            // 
            // tbTemperature
            // 
            this.tbTemperature.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTemperature.BackColor = System.Drawing.Color.Transparent;
            this.tbTemperature.ColorEnd = System.Drawing.Color.LimeGreen;
            this.tbTemperature.ColorStart = System.Drawing.Color.WhiteSmoke;
            this.tbTemperature.DecimalDigits = 1;
            this.tbTemperature.Format = "{0} °C";
            this.tbTemperature.Location = new System.Drawing.Point(420, 3);
            this.tbTemperature.Maximum = 35D;
            this.tbTemperature.Minimum = 10D;
            this.tbTemperature.Name = "tbTemperature";
            this.tbTemperature.Size = new System.Drawing.Size(319, 23);
            this.tbTemperature.TabIndex = 19;
            this.tbTemperature.Value = 20D;
            this.tbTemperature.ValueChanged += new System.EventHandler(this.tbTemperature_ValueChanged);
            // 
            // tbAtmosphericPressure
            // 
            this.tbAtmosphericPressure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbAtmosphericPressure.BackColor = System.Drawing.Color.Transparent;
            this.tbAtmosphericPressure.ColorEnd = System.Drawing.Color.LimeGreen;
            this.tbAtmosphericPressure.ColorStart = System.Drawing.Color.Transparent;
            this.tbAtmosphericPressure.DecimalDigits = 0;
            this.tbAtmosphericPressure.Format = "{0} мм.рт.ст.";
            this.tbAtmosphericPressure.Location = new System.Drawing.Point(420, 32);
            this.tbAtmosphericPressure.Maximum = 800D;
            this.tbAtmosphericPressure.Minimum = 620D;
            this.tbAtmosphericPressure.Name = "tbAtmosphericPressure";
            this.tbAtmosphericPressure.Size = new System.Drawing.Size(319, 23);
            this.tbAtmosphericPressure.TabIndex = 19;
            this.tbAtmosphericPressure.Value = 760D;
            this.tbAtmosphericPressure.ValueChanged += new System.EventHandler(this.tbAtmosphericPressure_ValueChanged);
            // 
            // tbHumidity
            // 
            this.tbHumidity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbHumidity.BackColor = System.Drawing.Color.Transparent;
            this.tbHumidity.ColorEnd = System.Drawing.Color.LimeGreen;
            this.tbHumidity.ColorStart = System.Drawing.Color.Transparent;
            this.tbHumidity.DecimalDigits = 0;
            this.tbHumidity.Format = "{0} %";
            this.tbHumidity.Location = new System.Drawing.Point(420, 61);
            this.tbHumidity.Maximum = 80D;
            this.tbHumidity.Minimum = 10D;
            this.tbHumidity.Name = "tbHumidity";
            this.tbHumidity.Size = new System.Drawing.Size(319, 23);
            this.tbHumidity.TabIndex = 19;
            this.tbHumidity.Value = 62.2134D;
            this.tbHumidity.ValueChanged += new System.EventHandler(this.tbHumidity_ValueChanged);
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 199);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(116, 13);
            label3.TabIndex = 17;
            label3.Text = "Контрольный допуск:";
            // 
            // cbUseGammaK
            // 
            this.cbUseGammaK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUseGammaK.AutoSize = true;
            this.cbUseGammaK.Location = new System.Drawing.Point(220, 197);
            this.cbUseGammaK.Name = "cbUseGammaK";
            this.cbUseGammaK.Size = new System.Drawing.Size(194, 17);
            this.cbUseGammaK.TabIndex = 20;
            this.cbUseGammaK.Text = "Учитывать";
            this.cbUseGammaK.UseVisualStyleBackColor = true;
            this.cbUseGammaK.CheckedChanged += new System.EventHandler(this.cbUseGammaK_CheckedChanged);
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 220);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(139, 13);
            label4.TabIndex = 21;
            label4.Text = "Автоматическая поверка:";
            // 
            // cbAutocheck
            // 
            this.cbAutocheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAutocheck.Location = new System.Drawing.Point(220, 220);
            this.cbAutocheck.Name = "cbAutocheck";
            this.cbAutocheck.Size = new System.Drawing.Size(194, 14);
            this.cbAutocheck.TabIndex = 22;
            this.cbAutocheck.UseVisualStyleBackColor = true;
            this.cbAutocheck.CheckedChanged += new System.EventHandler(this.cbAutocheck_CheckedChanged);
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(3, 243);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(172, 13);
            label5.TabIndex = 23;
            label5.Text = "Выдержка давления на точке, с:";
            // 
            // nReadyDelay
            // 
            this.nReadyDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nReadyDelay.Enabled = false;
            this.nReadyDelay.Location = new System.Drawing.Point(220, 240);
            this.nReadyDelay.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.nReadyDelay.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.nReadyDelay.Name = "nReadyDelay";
            this.nReadyDelay.Size = new System.Drawing.Size(177, 20);
            this.nReadyDelay.TabIndex = 24;
            this.nReadyDelay.ValueChanged += new System.EventHandler(this.nReadyDelay_ValueChanged);
            // 
            // vbMedium2
            // 
            this.vbMedium2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vbMedium2.BackColor = System.Drawing.Color.Transparent;
            this.vbMedium2.Location = new System.Drawing.Point(220, 116);
            this.vbMedium2.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.vbMedium2.Name = "vbMedium2";
            this.vbMedium2.Size = new System.Drawing.Size(177, 21);
            this.vbMedium2.TabIndex = 25;
            this.vbMedium2.TextGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.vbMedium2.TextValue = "";
            this.vbMedium2.ValueChanged += new System.EventHandler(this.vbMedium2_ValueChanged);
            // 
            // vbCheckSite2
            // 
            this.vbCheckSite2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vbCheckSite2.BackColor = System.Drawing.Color.Transparent;
            this.vbCheckSite2.Location = new System.Drawing.Point(220, 143);
            this.vbCheckSite2.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.vbCheckSite2.Name = "vbCheckSite2";
            this.vbCheckSite2.Size = new System.Drawing.Size(177, 21);
            this.vbCheckSite2.TabIndex = 25;
            this.vbCheckSite2.TextGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.vbCheckSite2.TextValue = "";
            this.vbCheckSite2.ValueChanged += new System.EventHandler(this.vbCheckSite2_ValueChanged);
            // 
            // bNext
            // 
            this.bNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bNext.BackColor = System.Drawing.Color.Transparent;
            this.bNext.Cursor = System.Windows.Forms.Cursors.Default;
            this.bNext.Location = new System.Drawing.Point(673, 453);
            this.bNext.Name = "bNext";
            this.bNext.Size = new System.Drawing.Size(75, 23);
            this.bNext.TabIndex = 1;
            this.bNext.Text = "Далее";
            this.bNext.UseVisualStyleBackColor = false;
            this.bNext.Click += new System.EventHandler(this.bNext_Click);
            // 
            // backgroundCheckAmbientConditionsMeasurer
            // 
            this.backgroundCheckAmbientConditionsMeasurer.WorkerSupportsCancellation = true;
            this.backgroundCheckAmbientConditionsMeasurer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundCheckAmbientConditionsMeasurer_DoWork);
            this.backgroundCheckAmbientConditionsMeasurer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundCheckAmbientConditionsMeasurer_RunWorkerCompleted);
            // 
            // buttonMeasureAmbientConditions
            // 
            this.buttonMeasureAmbientConditions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMeasureAmbientConditions.BackColor = System.Drawing.Color.Transparent;
            this.buttonMeasureAmbientConditions.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonMeasureAmbientConditions.Location = new System.Drawing.Point(435, 453);
            this.buttonMeasureAmbientConditions.Name = "buttonMeasureAmbientConditions";
            this.buttonMeasureAmbientConditions.Size = new System.Drawing.Size(232, 23);
            this.buttonMeasureAmbientConditions.TabIndex = 2;
            this.buttonMeasureAmbientConditions.Text = "Измерить условия окружающей среды";
            this.buttonMeasureAmbientConditions.UseVisualStyleBackColor = false;
            this.buttonMeasureAmbientConditions.Click += new System.EventHandler(this.buttonMeasureAmbientConditions_Click);
            // 
            // CheckConditions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.buttonMeasureAmbientConditions);
            this.Controls.Add(this.bNext);
            this.Controls.Add(groupBox5);
            this.Name = "CheckConditions";
            this.Size = new System.Drawing.Size(751, 479);
            groupBox5.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTemperature)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAtmosphericPressure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHumidity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nReadyDelay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DateTimePicker dtpCheckDate;
        private System.Windows.Forms.NumericUpDown numHumidity;
        private System.Windows.Forms.NumericUpDown numAtmosphericPressure;
        private System.Windows.Forms.NumericUpDown numTemperature;
        private System.Windows.Forms.Button bNext;
        private System.Windows.Forms.ComboBox comboBoxVariationComputingMethodType;
        private ServiceApplication.Types.RTrackBar tbTemperature;
        private ServiceApplication.Types.RTrackBar tbAtmosphericPressure;
        private ServiceApplication.Types.RTrackBar tbHumidity;
        private System.Windows.Forms.CheckBox cbUseGammaK;
        private System.Windows.Forms.CheckBox cbAutocheck;
        private System.Windows.Forms.NumericUpDown nReadyDelay;
        private ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox vbCheckSite2;
        private ServiceApplication.PneumaticOutputCheck.Controls.VocabularyBox vbMedium2;
        private System.ComponentModel.BackgroundWorker backgroundCheckAmbientConditionsMeasurer;
        private System.Windows.Forms.Button buttonMeasureAmbientConditions;
    }
}
