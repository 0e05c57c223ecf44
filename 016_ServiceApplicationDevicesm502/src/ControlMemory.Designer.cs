namespace ServiceApplication.Devices.m502
{
    partial class ControlMemory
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
            this.BeforeDisposing();
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.label1 = new System.Windows.Forms.Label();
            this.gbModuleParameters = new System.Windows.Forms.GroupBox();
            this.bWriteGain = new System.Windows.Forms.Button();
            this.cbMonitorGain = new System.Windows.Forms.ComboBox();
            this.cbUpdateCodes = new System.Windows.Forms.CheckBox();
            this.lTcode = new System.Windows.Forms.Label();
            this.lPcode = new System.Windows.Forms.Label();
            this.bNLGraph = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.nTScale = new System.Windows.Forms.NumericUpDown();
            this.nPScale = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.bWriteCoeff = new System.Windows.Forms.Button();
            this.bWriteModSett = new System.Windows.Forms.Button();
            this.nZero = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.nUGain = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.nOvrldMax = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.cbSelectedRangeLRV = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.lModRangeCount = new System.Windows.Forms.Label();
            this.lModUnits = new System.Windows.Forms.Label();
            this.lModRange = new System.Windows.Forms.Label();
            this.lModCodeName = new System.Windows.Forms.Label();
            this.cbModNumber = new System.Windows.Forms.ComboBox();
            this.nOvrCount = new System.Windows.Forms.NumericUpDown();
            this.dtOvrLast = new System.Windows.Forms.DateTimePicker();
            this.dtCalibrationDate = new System.Windows.Forms.DateTimePicker();
            this.cbSelectedRangeURV = new System.Windows.Forms.ComboBox();
            this.cbGain = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.gbCalDataP = new System.Windows.Forms.GroupBox();
            this.dgvCalDataP = new System.Windows.Forms.DataGridView();
            this.P = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.T0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.T20 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.T50 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gbCalibratorParameters = new System.Windows.Forms.GroupBox();
            this.cbR2 = new System.Windows.Forms.CheckBox();
            this.bWriteSett = new System.Windows.Forms.Button();
            this.nDevAddr = new System.Windows.Forms.NumericUpDown();
            this.nDevSerial = new System.Windows.Forms.NumericUpDown();
            this.cbAutocharge = new System.Windows.Forms.CheckBox();
            this.nFullLoad = new System.Windows.Forms.NumericUpDown();
            this.nFullCharge = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.nTempRead = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.nBeepTime = new System.Windows.Forms.NumericUpDown();
            this.nLightTime = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.nDeltaT = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.nDempfCoeff = new System.Windows.Forms.NumericUpDown();
            this.dtDevTime = new System.Windows.Forms.DateTimePicker();
            this.cbDevUnits = new System.Windows.Forms.ComboBox();
            this.label30 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.bWrite = new System.Windows.Forms.Button();
            this.bRead = new System.Windows.Forms.Button();
            this.gbCoeffts = new System.Windows.Forms.GroupBox();
            this.dgvCoeffts = new System.Windows.Forms.DataGridView();
            this.Coeff = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bEval = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbCalDataT = new System.Windows.Forms.GroupBox();
            this.dgvCalDataT = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bDefaults = new System.Windows.Forms.Button();
            this.bSave = new System.Windows.Forms.Button();
            this.bLoad = new System.Windows.Forms.Button();
            this.tmr = new System.Windows.Forms.Timer(this.components);
            this.gbModuleParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nTScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nPScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nZero)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nUGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nOvrldMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nOvrCount)).BeginInit();
            this.gbCalDataP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalDataP)).BeginInit();
            this.gbCalibratorParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nDevAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDevSerial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFullLoad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFullCharge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nTempRead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBeepTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nLightTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDeltaT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDempfCoeff)).BeginInit();
            this.gbCoeffts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCoeffts)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbCalDataT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalDataT)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(3, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Тип модуля:";
            // 
            // gbModuleParameters
            // 
            this.gbModuleParameters.BackColor = System.Drawing.Color.Transparent;
            this.gbModuleParameters.Controls.Add(this.bWriteGain);
            this.gbModuleParameters.Controls.Add(this.cbMonitorGain);
            this.gbModuleParameters.Controls.Add(this.cbUpdateCodes);
            this.gbModuleParameters.Controls.Add(this.lTcode);
            this.gbModuleParameters.Controls.Add(this.lPcode);
            this.gbModuleParameters.Controls.Add(this.bNLGraph);
            this.gbModuleParameters.Controls.Add(this.label14);
            this.gbModuleParameters.Controls.Add(this.label13);
            this.gbModuleParameters.Controls.Add(this.nTScale);
            this.gbModuleParameters.Controls.Add(this.nPScale);
            this.gbModuleParameters.Controls.Add(this.label3);
            this.gbModuleParameters.Controls.Add(this.bWriteCoeff);
            this.gbModuleParameters.Controls.Add(this.bWriteModSett);
            this.gbModuleParameters.Controls.Add(this.nZero);
            this.gbModuleParameters.Controls.Add(this.label17);
            this.gbModuleParameters.Controls.Add(this.nUGain);
            this.gbModuleParameters.Controls.Add(this.label16);
            this.gbModuleParameters.Controls.Add(this.nOvrldMax);
            this.gbModuleParameters.Controls.Add(this.label11);
            this.gbModuleParameters.Controls.Add(this.label15);
            this.gbModuleParameters.Controls.Add(this.cbSelectedRangeLRV);
            this.gbModuleParameters.Controls.Add(this.label9);
            this.gbModuleParameters.Controls.Add(this.lModRangeCount);
            this.gbModuleParameters.Controls.Add(this.lModUnits);
            this.gbModuleParameters.Controls.Add(this.lModRange);
            this.gbModuleParameters.Controls.Add(this.lModCodeName);
            this.gbModuleParameters.Controls.Add(this.cbModNumber);
            this.gbModuleParameters.Controls.Add(this.nOvrCount);
            this.gbModuleParameters.Controls.Add(this.dtOvrLast);
            this.gbModuleParameters.Controls.Add(this.dtCalibrationDate);
            this.gbModuleParameters.Controls.Add(this.cbSelectedRangeURV);
            this.gbModuleParameters.Controls.Add(this.cbGain);
            this.gbModuleParameters.Controls.Add(this.label4);
            this.gbModuleParameters.Controls.Add(this.label12);
            this.gbModuleParameters.Controls.Add(this.label10);
            this.gbModuleParameters.Controls.Add(this.label5);
            this.gbModuleParameters.Controls.Add(this.label8);
            this.gbModuleParameters.Controls.Add(this.label7);
            this.gbModuleParameters.Controls.Add(this.label6);
            this.gbModuleParameters.Controls.Add(this.label2);
            this.gbModuleParameters.Controls.Add(this.label1);
            this.gbModuleParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbModuleParameters.Location = new System.Drawing.Point(3, 3);
            this.gbModuleParameters.Name = "gbModuleParameters";
            this.tableLayoutPanel1.SetRowSpan(this.gbModuleParameters, 2);
            this.gbModuleParameters.Size = new System.Drawing.Size(248, 503);
            this.gbModuleParameters.TabIndex = 0;
            this.gbModuleParameters.TabStop = false;
            this.gbModuleParameters.Text = "Модуль";
            // 
            // bWriteGain
            // 
            this.bWriteGain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bWriteGain.BackColor = System.Drawing.Color.Transparent;
            this.bWriteGain.Cursor = System.Windows.Forms.Cursors.Default;
            this.bWriteGain.Location = new System.Drawing.Point(211, 476);
            this.bWriteGain.Name = "bWriteGain";
            this.bWriteGain.Size = new System.Drawing.Size(24, 21);
            this.bWriteGain.TabIndex = 47;
            this.bWriteGain.Text = "->";
            this.bWriteGain.UseVisualStyleBackColor = true;
            this.bWriteGain.Click += new System.EventHandler(this.bWriteGain_Click);
            // 
            // cbMonitorGain
            // 
            this.cbMonitorGain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbMonitorGain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMonitorGain.FormattingEnabled = true;
            this.cbMonitorGain.Items.AddRange(new object[] {
            "1",
            "2",
            "4",
            "8",
            "16",
            "32",
            "64",
            "128"});
            this.cbMonitorGain.Location = new System.Drawing.Point(93, 476);
            this.cbMonitorGain.Name = "cbMonitorGain";
            this.cbMonitorGain.Size = new System.Drawing.Size(112, 21);
            this.cbMonitorGain.TabIndex = 46;
            // 
            // cbUpdateCodes
            // 
            this.cbUpdateCodes.AutoSize = true;
            this.cbUpdateCodes.Location = new System.Drawing.Point(6, 478);
            this.cbUpdateCodes.Name = "cbUpdateCodes";
            this.cbUpdateCodes.Size = new System.Drawing.Size(81, 17);
            this.cbUpdateCodes.TabIndex = 45;
            this.cbUpdateCodes.Text = "Обновлять";
            this.cbUpdateCodes.UseVisualStyleBackColor = true;
            this.cbUpdateCodes.CheckedChanged += new System.EventHandler(this.cbUpdateCodes_CheckedChanged);
            // 
            // lTcode
            // 
            this.lTcode.AutoSize = true;
            this.lTcode.BackColor = System.Drawing.Color.Transparent;
            this.lTcode.Location = new System.Drawing.Point(3, 457);
            this.lTcode.Name = "lTcode";
            this.lTcode.Size = new System.Drawing.Size(26, 13);
            this.lTcode.TabIndex = 44;
            this.lTcode.Text = "T=0";
            // 
            // lPcode
            // 
            this.lPcode.AutoSize = true;
            this.lPcode.BackColor = System.Drawing.Color.Transparent;
            this.lPcode.Location = new System.Drawing.Point(3, 437);
            this.lPcode.Name = "lPcode";
            this.lPcode.Size = new System.Drawing.Size(26, 13);
            this.lPcode.TabIndex = 43;
            this.lPcode.Text = "P=0";
            // 
            // bNLGraph
            // 
            this.bNLGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.bNLGraph.BackColor = System.Drawing.Color.Transparent;
            this.bNLGraph.Cursor = System.Windows.Forms.Cursors.Default;
            this.bNLGraph.Location = new System.Drawing.Point(126, 437);
            this.bNLGraph.Name = "bNLGraph";
            this.bNLGraph.Size = new System.Drawing.Size(109, 37);
            this.bNLGraph.TabIndex = 42;
            this.bNLGraph.Text = "Графики нелинейностей";
            this.bNLGraph.UseVisualStyleBackColor = true;
            this.bNLGraph.Click += new System.EventHandler(this.bNLGraph_Click);
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.AutoSize = true;
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Location = new System.Drawing.Point(180, 370);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(17, 13);
            this.label14.TabIndex = 40;
            this.label14.Text = "T:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Location = new System.Drawing.Point(83, 370);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(17, 13);
            this.label13.TabIndex = 39;
            this.label13.Text = "P:";
            // 
            // nTScale
            // 
            this.nTScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nTScale.Location = new System.Drawing.Point(203, 368);
            this.nTScale.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nTScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nTScale.Name = "nTScale";
            this.nTScale.Size = new System.Drawing.Size(39, 20);
            this.nTScale.TabIndex = 38;
            this.nTScale.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // nPScale
            // 
            this.nPScale.Location = new System.Drawing.Point(108, 368);
            this.nPScale.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nPScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nPScale.Name = "nPScale";
            this.nPScale.Size = new System.Drawing.Size(43, 20);
            this.nPScale.TabIndex = 37;
            this.nPScale.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(3, 370);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 36;
            this.label3.Text = "Степени по";
            // 
            // bWriteCoeff
            // 
            this.bWriteCoeff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.bWriteCoeff.BackColor = System.Drawing.Color.Transparent;
            this.bWriteCoeff.Cursor = System.Windows.Forms.Cursors.Default;
            this.bWriteCoeff.Location = new System.Drawing.Point(126, 394);
            this.bWriteCoeff.Name = "bWriteCoeff";
            this.bWriteCoeff.Size = new System.Drawing.Size(109, 37);
            this.bWriteCoeff.TabIndex = 35;
            this.bWriteCoeff.Text = "Запись коэффициентов";
            this.bWriteCoeff.UseVisualStyleBackColor = true;
            this.bWriteCoeff.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // bWriteModSett
            // 
            this.bWriteModSett.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.bWriteModSett.BackColor = System.Drawing.Color.Transparent;
            this.bWriteModSett.Cursor = System.Windows.Forms.Cursors.Default;
            this.bWriteModSett.Location = new System.Drawing.Point(13, 394);
            this.bWriteModSett.Name = "bWriteModSett";
            this.bWriteModSett.Size = new System.Drawing.Size(107, 37);
            this.bWriteModSett.TabIndex = 34;
            this.bWriteModSett.Text = "Запись настроек модуля";
            this.bWriteModSett.UseVisualStyleBackColor = true;
            this.bWriteModSett.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // nZero
            // 
            this.nZero.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nZero.DecimalPlaces = 4;
            this.nZero.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nZero.Location = new System.Drawing.Point(108, 342);
            this.nZero.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nZero.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.nZero.Name = "nZero";
            this.nZero.Size = new System.Drawing.Size(134, 20);
            this.nZero.TabIndex = 33;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.BackColor = System.Drawing.Color.Transparent;
            this.label17.Location = new System.Drawing.Point(3, 345);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(90, 13);
            this.label17.TabIndex = 32;
            this.label17.Text = "Смещение нуля:";
            // 
            // nUGain
            // 
            this.nUGain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nUGain.DecimalPlaces = 8;
            this.nUGain.Increment = new decimal(new int[] {
            1,
            0,
            0,
            458752});
            this.nUGain.Location = new System.Drawing.Point(108, 317);
            this.nUGain.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            65536});
            this.nUGain.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.nUGain.Name = "nUGain";
            this.nUGain.Size = new System.Drawing.Size(134, 20);
            this.nUGain.TabIndex = 31;
            this.nUGain.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Location = new System.Drawing.Point(3, 320);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(103, 13);
            this.label16.TabIndex = 30;
            this.label16.Text = "Коэфф-т усиления:";
            // 
            // nOvrldMax
            // 
            this.nOvrldMax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nOvrldMax.DecimalPlaces = 3;
            this.nOvrldMax.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nOvrldMax.Location = new System.Drawing.Point(108, 292);
            this.nOvrldMax.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nOvrldMax.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.nOvrldMax.Name = "nOvrldMax";
            this.nOvrldMax.Size = new System.Drawing.Size(134, 20);
            this.nOvrldMax.TabIndex = 27;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(3, 295);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(99, 13);
            this.label11.TabIndex = 26;
            this.label11.Text = "Значение перегр.:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Location = new System.Drawing.Point(3, 170);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(88, 13);
            this.label15.TabIndex = 16;
            this.label15.Text = "Диапазон НПИ:";
            // 
            // cbSelectedRangeLRV
            // 
            this.cbSelectedRangeLRV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSelectedRangeLRV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSelectedRangeLRV.FormattingEnabled = true;
            this.cbSelectedRangeLRV.Location = new System.Drawing.Point(108, 166);
            this.cbSelectedRangeLRV.Name = "cbSelectedRangeLRV";
            this.cbSelectedRangeLRV.Size = new System.Drawing.Size(134, 21);
            this.cbSelectedRangeLRV.TabIndex = 17;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(3, 145);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(87, 13);
            this.label9.TabIndex = 14;
            this.label9.Text = "Диапазон ВПИ:";
            // 
            // lModRangeCount
            // 
            this.lModRangeCount.AutoSize = true;
            this.lModRangeCount.BackColor = System.Drawing.Color.Transparent;
            this.lModRangeCount.Location = new System.Drawing.Point(105, 119);
            this.lModRangeCount.Name = "lModRangeCount";
            this.lModRangeCount.Size = new System.Drawing.Size(10, 13);
            this.lModRangeCount.TabIndex = 13;
            this.lModRangeCount.Text = "-";
            // 
            // lModUnits
            // 
            this.lModUnits.AutoSize = true;
            this.lModUnits.BackColor = System.Drawing.Color.Transparent;
            this.lModUnits.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lModUnits.Location = new System.Drawing.Point(105, 94);
            this.lModUnits.Name = "lModUnits";
            this.lModUnits.Size = new System.Drawing.Size(11, 13);
            this.lModUnits.TabIndex = 11;
            this.lModUnits.Text = "-";
            // 
            // lModRange
            // 
            this.lModRange.AutoSize = true;
            this.lModRange.BackColor = System.Drawing.Color.Transparent;
            this.lModRange.Location = new System.Drawing.Point(105, 70);
            this.lModRange.Name = "lModRange";
            this.lModRange.Size = new System.Drawing.Size(10, 13);
            this.lModRange.TabIndex = 7;
            this.lModRange.Text = "-";
            // 
            // lModCodeName
            // 
            this.lModCodeName.AutoSize = true;
            this.lModCodeName.BackColor = System.Drawing.Color.Transparent;
            this.lModCodeName.Location = new System.Drawing.Point(105, 44);
            this.lModCodeName.Name = "lModCodeName";
            this.lModCodeName.Size = new System.Drawing.Size(10, 13);
            this.lModCodeName.TabIndex = 3;
            this.lModCodeName.Text = "-";
            // 
            // cbModNumber
            // 
            this.cbModNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbModNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModNumber.FormattingEnabled = true;
            this.cbModNumber.Items.AddRange(new object[] {
            "0 - Д6.3К",
            "1 - Отсутствует",
            "2 - 160К",
            "3 - Д2.5М",
            "4 - 1М",
            "5 - Д1М",
            "6 - 2.5М",
            "7 - Д160К",
            "8 - 10М",
            "9 - Д25К",
            "10 - 25М",
            "11 - В100К",
            "12 - 60М",
            "13 - В60К",
            "14 - Д2.5К",
            "15 - Текущий"});
            this.cbModNumber.Location = new System.Drawing.Point(108, 16);
            this.cbModNumber.Name = "cbModNumber";
            this.cbModNumber.Size = new System.Drawing.Size(134, 21);
            this.cbModNumber.TabIndex = 1;
            // 
            // nOvrCount
            // 
            this.nOvrCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nOvrCount.Location = new System.Drawing.Point(108, 242);
            this.nOvrCount.Name = "nOvrCount";
            this.nOvrCount.Size = new System.Drawing.Size(134, 20);
            this.nOvrCount.TabIndex = 23;
            // 
            // dtOvrLast
            // 
            this.dtOvrLast.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtOvrLast.CustomFormat = "yyyy.MM.dd, HH:mm:ss";
            this.dtOvrLast.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtOvrLast.Location = new System.Drawing.Point(101, 267);
            this.dtOvrLast.Name = "dtOvrLast";
            this.dtOvrLast.Size = new System.Drawing.Size(141, 20);
            this.dtOvrLast.TabIndex = 25;
            // 
            // dtCalibrationDate
            // 
            this.dtCalibrationDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtCalibrationDate.Checked = false;
            this.dtCalibrationDate.CustomFormat = "yyyy.MM.dd, HH:mm:ss";
            this.dtCalibrationDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtCalibrationDate.Location = new System.Drawing.Point(101, 191);
            this.dtCalibrationDate.Name = "dtCalibrationDate";
            this.dtCalibrationDate.Size = new System.Drawing.Size(141, 20);
            this.dtCalibrationDate.TabIndex = 19;
            // 
            // cbSelectedRangeURV
            // 
            this.cbSelectedRangeURV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbSelectedRangeURV.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSelectedRangeURV.FormattingEnabled = true;
            this.cbSelectedRangeURV.Location = new System.Drawing.Point(108, 141);
            this.cbSelectedRangeURV.Name = "cbSelectedRangeURV";
            this.cbSelectedRangeURV.Size = new System.Drawing.Size(134, 21);
            this.cbSelectedRangeURV.TabIndex = 15;
            // 
            // cbGain
            // 
            this.cbGain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbGain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGain.FormattingEnabled = true;
            this.cbGain.Items.AddRange(new object[] {
            "1",
            "2",
            "4",
            "8",
            "16",
            "32",
            "64",
            "128"});
            this.cbGain.Location = new System.Drawing.Point(108, 216);
            this.cbGain.Name = "cbGain";
            this.cbGain.Size = new System.Drawing.Size(134, 21);
            this.cbGain.TabIndex = 21;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(3, 195);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(99, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "Дата калибровки:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Location = new System.Drawing.Point(3, 120);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(105, 13);
            this.label12.TabIndex = 12;
            this.label12.Text = "Число диапазонов:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Location = new System.Drawing.Point(3, 270);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 13);
            this.label10.TabIndex = 24;
            this.label10.Text = "Посл. перегрузка:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(3, 245);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(103, 13);
            this.label5.TabIndex = 22;
            this.label5.Text = "Число перегрузок:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.Location = new System.Drawing.Point(3, 95);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(99, 13);
            this.label8.TabIndex = 10;
            this.label8.Text = "Ед. измерения:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(3, 70);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(101, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Диапазон модуля:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(3, 220);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(104, 13);
            this.label6.TabIndex = 20;
            this.label6.Text = "Коэфф. АЦП давл.:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(3, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Номер:";
            // 
            // gbCalDataP
            // 
            this.gbCalDataP.Controls.Add(this.dgvCalDataP);
            this.gbCalDataP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbCalDataP.Location = new System.Drawing.Point(257, 3);
            this.gbCalDataP.Name = "gbCalDataP";
            this.gbCalDataP.Size = new System.Drawing.Size(269, 262);
            this.gbCalDataP.TabIndex = 1;
            this.gbCalDataP.TabStop = false;
            this.gbCalDataP.Text = "Калибровочные данные модуля, давление";
            // 
            // dgvCalDataP
            // 
            this.dgvCalDataP.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCalDataP.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvCalDataP.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvCalDataP.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCalDataP.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.P,
            this.T0,
            this.T20,
            this.T50});
            this.dgvCalDataP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCalDataP.Location = new System.Drawing.Point(3, 16);
            this.dgvCalDataP.Name = "dgvCalDataP";
            this.dgvCalDataP.RowHeadersWidth = 25;
            this.dgvCalDataP.Size = new System.Drawing.Size(263, 243);
            this.dgvCalDataP.TabIndex = 0;
            this.dgvCalDataP.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvCalDataP_RowsAdded);
            this.dgvCalDataP.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvCalDataP_RowsRemoved);
            // 
            // P
            // 
            this.P.HeaderText = "P";
            this.P.Name = "P";
            this.P.ReadOnly = true;
            this.P.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // T0
            // 
            this.T0.HeaderText = "0 C";
            this.T0.Name = "T0";
            this.T0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // T20
            // 
            this.T20.HeaderText = "20 C";
            this.T20.Name = "T20";
            this.T20.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // T50
            // 
            this.T50.HeaderText = "50 C";
            this.T50.Name = "T50";
            this.T50.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // gbCalibratorParameters
            // 
            this.gbCalibratorParameters.BackColor = System.Drawing.Color.Transparent;
            this.gbCalibratorParameters.Controls.Add(this.cbR2);
            this.gbCalibratorParameters.Controls.Add(this.bWriteSett);
            this.gbCalibratorParameters.Controls.Add(this.nDevAddr);
            this.gbCalibratorParameters.Controls.Add(this.nDevSerial);
            this.gbCalibratorParameters.Controls.Add(this.cbAutocharge);
            this.gbCalibratorParameters.Controls.Add(this.nFullLoad);
            this.gbCalibratorParameters.Controls.Add(this.nFullCharge);
            this.gbCalibratorParameters.Controls.Add(this.label26);
            this.gbCalibratorParameters.Controls.Add(this.nTempRead);
            this.gbCalibratorParameters.Controls.Add(this.label25);
            this.gbCalibratorParameters.Controls.Add(this.nBeepTime);
            this.gbCalibratorParameters.Controls.Add(this.nLightTime);
            this.gbCalibratorParameters.Controls.Add(this.label20);
            this.gbCalibratorParameters.Controls.Add(this.nDeltaT);
            this.gbCalibratorParameters.Controls.Add(this.label21);
            this.gbCalibratorParameters.Controls.Add(this.label23);
            this.gbCalibratorParameters.Controls.Add(this.nDempfCoeff);
            this.gbCalibratorParameters.Controls.Add(this.dtDevTime);
            this.gbCalibratorParameters.Controls.Add(this.cbDevUnits);
            this.gbCalibratorParameters.Controls.Add(this.label30);
            this.gbCalibratorParameters.Controls.Add(this.label34);
            this.gbCalibratorParameters.Controls.Add(this.label39);
            this.gbCalibratorParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbCalibratorParameters.Location = new System.Drawing.Point(532, 3);
            this.gbCalibratorParameters.Name = "gbCalibratorParameters";
            this.gbCalibratorParameters.Size = new System.Drawing.Size(263, 262);
            this.gbCalibratorParameters.TabIndex = 0;
            this.gbCalibratorParameters.TabStop = false;
            this.gbCalibratorParameters.Text = "Калибратор";
            // 
            // cbR2
            // 
            this.cbR2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbR2.AutoSize = true;
            this.cbR2.Checked = true;
            this.cbR2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbR2.Location = new System.Drawing.Point(183, 215);
            this.cbR2.Name = "cbR2";
            this.cbR2.Size = new System.Drawing.Size(67, 17);
            this.cbR2.TabIndex = 29;
            this.cbR2.Text = "Реле Р2";
            this.cbR2.UseVisualStyleBackColor = true;
            // 
            // bWriteSett
            // 
            this.bWriteSett.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.bWriteSett.BackColor = System.Drawing.Color.Transparent;
            this.bWriteSett.Cursor = System.Windows.Forms.Cursors.Default;
            this.bWriteSett.Location = new System.Drawing.Point(124, 235);
            this.bWriteSett.Name = "bWriteSett";
            this.bWriteSett.Size = new System.Drawing.Size(126, 23);
            this.bWriteSett.TabIndex = 28;
            this.bWriteSett.Text = "Запись параметров";
            this.bWriteSett.UseVisualStyleBackColor = true;
            this.bWriteSett.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // nDevAddr
            // 
            this.nDevAddr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.nDevAddr.Location = new System.Drawing.Point(192, 13);
            this.nDevAddr.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.nDevAddr.Name = "nDevAddr";
            this.nDevAddr.Size = new System.Drawing.Size(58, 20);
            this.nDevAddr.TabIndex = 27;
            this.nDevAddr.Value = new decimal(new int[] {
            31,
            0,
            0,
            0});
            // 
            // nDevSerial
            // 
            this.nDevSerial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.nDevSerial.Location = new System.Drawing.Point(124, 13);
            this.nDevSerial.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.nDevSerial.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nDevSerial.Name = "nDevSerial";
            this.nDevSerial.Size = new System.Drawing.Size(62, 20);
            this.nDevSerial.TabIndex = 3;
            this.nDevSerial.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbAutocharge
            // 
            this.cbAutocharge.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbAutocharge.AutoSize = true;
            this.cbAutocharge.Checked = true;
            this.cbAutocharge.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAutocharge.Location = new System.Drawing.Point(15, 215);
            this.cbAutocharge.Name = "cbAutocharge";
            this.cbAutocharge.Size = new System.Drawing.Size(92, 17);
            this.cbAutocharge.TabIndex = 26;
            this.cbAutocharge.Text = "Автозарядка";
            this.cbAutocharge.UseVisualStyleBackColor = true;
            // 
            // nFullLoad
            // 
            this.nFullLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.nFullLoad.Location = new System.Drawing.Point(192, 164);
            this.nFullLoad.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.nFullLoad.Name = "nFullLoad";
            this.nFullLoad.Size = new System.Drawing.Size(58, 20);
            this.nFullLoad.TabIndex = 21;
            this.nFullLoad.Value = new decimal(new int[] {
            750,
            0,
            0,
            0});
            // 
            // nFullCharge
            // 
            this.nFullCharge.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.nFullCharge.Location = new System.Drawing.Point(124, 164);
            this.nFullCharge.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.nFullCharge.Name = "nFullCharge";
            this.nFullCharge.Size = new System.Drawing.Size(62, 20);
            this.nFullCharge.TabIndex = 19;
            this.nFullCharge.Value = new decimal(new int[] {
            800,
            0,
            0,
            0});
            // 
            // label26
            // 
            this.label26.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.label26.AutoSize = true;
            this.label26.BackColor = System.Drawing.Color.Transparent;
            this.label26.Location = new System.Drawing.Point(12, 166);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(77, 13);
            this.label26.TabIndex = 18;
            this.label26.Text = "Chrg Full/Load";
            // 
            // nTempRead
            // 
            this.nTempRead.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.nTempRead.Location = new System.Drawing.Point(124, 138);
            this.nTempRead.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.nTempRead.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nTempRead.Name = "nTempRead";
            this.nTempRead.Size = new System.Drawing.Size(126, 20);
            this.nTempRead.TabIndex = 17;
            this.nTempRead.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // label25
            // 
            this.label25.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.label25.AutoSize = true;
            this.label25.BackColor = System.Drawing.Color.Transparent;
            this.label25.Location = new System.Drawing.Point(12, 141);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(97, 13);
            this.label25.TabIndex = 16;
            this.label25.Text = "Интерв. чтения T:";
            // 
            // nBeepTime
            // 
            this.nBeepTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.nBeepTime.Location = new System.Drawing.Point(192, 88);
            this.nBeepTime.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.nBeepTime.Name = "nBeepTime";
            this.nBeepTime.Size = new System.Drawing.Size(58, 20);
            this.nBeepTime.TabIndex = 13;
            // 
            // nLightTime
            // 
            this.nLightTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.nLightTime.Location = new System.Drawing.Point(138, 88);
            this.nLightTime.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nLightTime.Name = "nLightTime";
            this.nLightTime.Size = new System.Drawing.Size(48, 20);
            this.nLightTime.TabIndex = 11;
            this.nLightTime.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.label20.AutoSize = true;
            this.label20.BackColor = System.Drawing.Color.Transparent;
            this.label20.Location = new System.Drawing.Point(12, 91);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(120, 13);
            this.label20.TabIndex = 10;
            this.label20.Text = "Время подсв./звонка:";
            // 
            // nDeltaT
            // 
            this.nDeltaT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.nDeltaT.DecimalPlaces = 3;
            this.nDeltaT.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nDeltaT.Location = new System.Drawing.Point(124, 189);
            this.nDeltaT.Maximum = new decimal(new int[] {
            800,
            0,
            0,
            0});
            this.nDeltaT.Minimum = new decimal(new int[] {
            800,
            0,
            0,
            -2147483648});
            this.nDeltaT.Name = "nDeltaT";
            this.nDeltaT.Size = new System.Drawing.Size(126, 20);
            this.nDeltaT.TabIndex = 24;
            this.nDeltaT.Value = new decimal(new int[] {
            28611475,
            0,
            0,
            327680});
            // 
            // label21
            // 
            this.label21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.label21.AutoSize = true;
            this.label21.BackColor = System.Drawing.Color.Transparent;
            this.label21.Location = new System.Drawing.Point(12, 191);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(101, 13);
            this.label21.TabIndex = 22;
            this.label21.Text = "Смещение Tкорп.:";
            // 
            // label23
            // 
            this.label23.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.label23.AutoSize = true;
            this.label23.BackColor = System.Drawing.Color.Transparent;
            this.label23.Location = new System.Drawing.Point(12, 40);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(99, 13);
            this.label23.TabIndex = 4;
            this.label23.Text = "Текущие ед. изм.:";
            // 
            // nDempfCoeff
            // 
            this.nDempfCoeff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.nDempfCoeff.Location = new System.Drawing.Point(124, 63);
            this.nDempfCoeff.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nDempfCoeff.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nDempfCoeff.Name = "nDempfCoeff";
            this.nDempfCoeff.Size = new System.Drawing.Size(126, 20);
            this.nDempfCoeff.TabIndex = 9;
            this.nDempfCoeff.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // dtDevTime
            // 
            this.dtDevTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.dtDevTime.CustomFormat = "yyyy.MM.dd, HH:mm:ss";
            this.dtDevTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtDevTime.Location = new System.Drawing.Point(124, 113);
            this.dtDevTime.Name = "dtDevTime";
            this.dtDevTime.Size = new System.Drawing.Size(126, 20);
            this.dtDevTime.TabIndex = 15;
            // 
            // cbDevUnits
            // 
            this.cbDevUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.cbDevUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevUnits.FormattingEnabled = true;
            this.cbDevUnits.Items.AddRange(new object[] {
            "кПа",
            "МПа",
            "бар",
            "кгс/см2",
            "атм",
            "пси",
            "мм.рт.ст.",
            "мм.вд.ст.",
            "Па"});
            this.cbDevUnits.Location = new System.Drawing.Point(124, 37);
            this.cbDevUnits.Name = "cbDevUnits";
            this.cbDevUnits.Size = new System.Drawing.Size(126, 21);
            this.cbDevUnits.TabIndex = 5;
            // 
            // label30
            // 
            this.label30.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.label30.AutoSize = true;
            this.label30.BackColor = System.Drawing.Color.Transparent;
            this.label30.Location = new System.Drawing.Point(12, 116);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(103, 13);
            this.label30.TabIndex = 14;
            this.label30.Text = "Время на приборе:";
            // 
            // label34
            // 
            this.label34.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.label34.AutoSize = true;
            this.label34.BackColor = System.Drawing.Color.Transparent;
            this.label34.Location = new System.Drawing.Point(12, 66);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(110, 13);
            this.label34.TabIndex = 8;
            this.label34.Text = "Коэфф. усреднения:";
            // 
            // label39
            // 
            this.label39.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.None)));
            this.label39.AutoSize = true;
            this.label39.BackColor = System.Drawing.Color.Transparent;
            this.label39.Location = new System.Drawing.Point(12, 15);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(68, 13);
            this.label39.TabIndex = 2;
            this.label39.Text = "SN/Address:";
            // 
            // bWrite
            // 
            this.bWrite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bWrite.BackColor = System.Drawing.Color.Transparent;
            this.bWrite.Cursor = System.Windows.Forms.Cursors.Default;
            this.bWrite.Location = new System.Drawing.Point(720, 514);
            this.bWrite.Name = "bWrite";
            this.bWrite.Size = new System.Drawing.Size(75, 23);
            this.bWrite.TabIndex = 2;
            this.bWrite.Text = "Запись";
            this.bWrite.UseVisualStyleBackColor = true;
            this.bWrite.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // bRead
            // 
            this.bRead.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bRead.BackColor = System.Drawing.Color.Transparent;
            this.bRead.Cursor = System.Windows.Forms.Cursors.Default;
            this.bRead.Location = new System.Drawing.Point(639, 514);
            this.bRead.Name = "bRead";
            this.bRead.Size = new System.Drawing.Size(75, 23);
            this.bRead.TabIndex = 1;
            this.bRead.Text = "Чтение";
            this.bRead.UseVisualStyleBackColor = true;
            this.bRead.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // gbCoeffts
            // 
            this.gbCoeffts.Controls.Add(this.dgvCoeffts);
            this.gbCoeffts.Controls.Add(this.bEval);
            this.gbCoeffts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbCoeffts.Location = new System.Drawing.Point(532, 271);
            this.gbCoeffts.Name = "gbCoeffts";
            this.gbCoeffts.Size = new System.Drawing.Size(263, 235);
            this.gbCoeffts.TabIndex = 5;
            this.gbCoeffts.TabStop = false;
            this.gbCoeffts.Text = "Калибровочные коэффициенты модуля";
            // 
            // dgvCoeffts
            // 
            this.dgvCoeffts.AllowUserToAddRows = false;
            this.dgvCoeffts.AllowUserToDeleteRows = false;
            this.dgvCoeffts.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCoeffts.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvCoeffts.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvCoeffts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCoeffts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Coeff});
            this.dgvCoeffts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCoeffts.Location = new System.Drawing.Point(3, 16);
            this.dgvCoeffts.Name = "dgvCoeffts";
            this.dgvCoeffts.RowHeadersWidth = 25;
            this.dgvCoeffts.Size = new System.Drawing.Size(257, 194);
            this.dgvCoeffts.TabIndex = 0;
            // 
            // Coeff
            // 
            this.Coeff.HeaderText = "Коэффициент";
            this.Coeff.Name = "Coeff";
            this.Coeff.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // bEval
            // 
            this.bEval.BackColor = System.Drawing.Color.Transparent;
            this.bEval.Cursor = System.Windows.Forms.Cursors.Default;
            this.bEval.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bEval.Location = new System.Drawing.Point(3, 210);
            this.bEval.Name = "bEval";
            this.bEval.Size = new System.Drawing.Size(257, 22);
            this.bEval.TabIndex = 1;
            this.bEval.Text = "Рассчитать по МНК";
            this.bEval.UseVisualStyleBackColor = true;
            this.bEval.Click += new System.EventHandler(this.bEval_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.86667F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.53333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.46667F));
            this.tableLayoutPanel1.Controls.Add(this.gbModuleParameters, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gbCalibratorParameters, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.gbCoeffts, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.gbCalDataP, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 52.65226F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 47.34774F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(798, 509);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbCalDataT);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(257, 271);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(269, 235);
            this.panel1.TabIndex = 6;
            // 
            // gbCalDataT
            // 
            this.gbCalDataT.Controls.Add(this.dgvCalDataT);
            this.gbCalDataT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbCalDataT.Location = new System.Drawing.Point(0, 0);
            this.gbCalDataT.Name = "gbCalDataT";
            this.gbCalDataT.Size = new System.Drawing.Size(269, 235);
            this.gbCalDataT.TabIndex = 2;
            this.gbCalDataT.TabStop = false;
            this.gbCalDataT.Text = "Калибровочные данные модуля, температура";
            // 
            // dgvCalDataT
            // 
            this.dgvCalDataT.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCalDataT.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvCalDataT.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvCalDataT.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCalDataT.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.dgvCalDataT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvCalDataT.Location = new System.Drawing.Point(3, 16);
            this.dgvCalDataT.Name = "dgvCalDataT";
            this.dgvCalDataT.RowHeadersWidth = 25;
            this.dgvCalDataT.Size = new System.Drawing.Size(263, 216);
            this.dgvCalDataT.TabIndex = 0;
            this.dgvCalDataT.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvCalDataT_RowsAdded);
            this.dgvCalDataT.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dgvCalDataT_RowsRemoved);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "P";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "0 C";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "20 C";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "50 C";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // bDefaults
            // 
            this.bDefaults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bDefaults.BackColor = System.Drawing.Color.Transparent;
            this.bDefaults.Cursor = System.Windows.Forms.Cursors.Default;
            this.bDefaults.Location = new System.Drawing.Point(3, 514);
            this.bDefaults.Name = "bDefaults";
            this.bDefaults.Size = new System.Drawing.Size(93, 23);
            this.bDefaults.TabIndex = 7;
            this.bDefaults.Text = "По умолчанию";
            this.bDefaults.UseVisualStyleBackColor = true;
            this.bDefaults.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // bSave
            // 
            this.bSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bSave.BackColor = System.Drawing.Color.Transparent;
            this.bSave.Cursor = System.Windows.Forms.Cursors.Default;
            this.bSave.Location = new System.Drawing.Point(102, 514);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(83, 23);
            this.bSave.TabIndex = 8;
            this.bSave.Text = "Сохранить...";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // bLoad
            // 
            this.bLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bLoad.BackColor = System.Drawing.Color.Transparent;
            this.bLoad.Cursor = System.Windows.Forms.Cursors.Default;
            this.bLoad.Location = new System.Drawing.Point(191, 514);
            this.bLoad.Name = "bLoad";
            this.bLoad.Size = new System.Drawing.Size(83, 23);
            this.bLoad.TabIndex = 9;
            this.bLoad.Text = "Загрузить...";
            this.bLoad.UseVisualStyleBackColor = true;
            this.bLoad.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // tmr
            // 
            this.tmr.Enabled = true;
            this.tmr.Interval = 1000;
            this.tmr.Tick += new System.EventHandler(this.tmr_Tick);
            // 
            // ControlMemory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.bLoad);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.bDefaults);
            this.Controls.Add(this.bWrite);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.bRead);
            this.MinimumSize = new System.Drawing.Size(750, 540);
            this.Name = "ControlMemory";
            this.Size = new System.Drawing.Size(798, 540);
            this.gbModuleParameters.ResumeLayout(false);
            this.gbModuleParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nTScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nPScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nZero)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nUGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nOvrldMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nOvrCount)).EndInit();
            this.gbCalDataP.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalDataP)).EndInit();
            this.gbCalibratorParameters.ResumeLayout(false);
            this.gbCalibratorParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nDevAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDevSerial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFullLoad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFullCharge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nTempRead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBeepTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nLightTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDeltaT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nDempfCoeff)).EndInit();
            this.gbCoeffts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCoeffts)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.gbCalDataT.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalDataT)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbModuleParameters;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gbCalDataP;
        private System.Windows.Forms.DataGridView dgvCalDataP;
        private System.Windows.Forms.ComboBox cbGain;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.DateTimePicker dtCalibrationDate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DateTimePicker dtOvrLast;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbSelectedRangeURV;
        private System.Windows.Forms.NumericUpDown nOvrCount;
        private System.Windows.Forms.Label lModCodeName;
        private System.Windows.Forms.ComboBox cbModNumber;
        private System.Windows.Forms.Label lModUnits;
        private System.Windows.Forms.Label lModRange;
        private System.Windows.Forms.Label lModRangeCount;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cbSelectedRangeLRV;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nOvrldMax;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown nZero;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.NumericUpDown nUGain;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.GroupBox gbCalibratorParameters;
        private System.Windows.Forms.NumericUpDown nLightTime;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown nDeltaT;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown nDempfCoeff;
        private System.Windows.Forms.DateTimePicker dtDevTime;
        private System.Windows.Forms.ComboBox cbDevUnits;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.NumericUpDown nTempRead;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.NumericUpDown nBeepTime;
        private System.Windows.Forms.CheckBox cbAutocharge;
        private System.Windows.Forms.NumericUpDown nFullLoad;
        private System.Windows.Forms.NumericUpDown nFullCharge;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Button bRead;
        private System.Windows.Forms.Button bWrite;
        private System.Windows.Forms.GroupBox gbCoeffts;
        private System.Windows.Forms.DataGridView dgvCoeffts;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.NumericUpDown nDevSerial;
        private System.Windows.Forms.NumericUpDown nDevAddr;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox gbCalDataT;
        private System.Windows.Forms.DataGridView dgvCalDataT;
        private System.Windows.Forms.DataGridViewTextBoxColumn Coeff;
        private System.Windows.Forms.DataGridViewTextBoxColumn P;
        private System.Windows.Forms.DataGridViewTextBoxColumn T0;
        private System.Windows.Forms.DataGridViewTextBoxColumn T20;
        private System.Windows.Forms.DataGridViewTextBoxColumn T50;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.Button bWriteCoeff;
        private System.Windows.Forms.Button bWriteModSett;
        private System.Windows.Forms.Button bWriteSett;
        private System.Windows.Forms.Button bDefaults;
        private System.Windows.Forms.Button bSave;
        private System.Windows.Forms.Button bLoad;
        private System.Windows.Forms.NumericUpDown nTScale;
        private System.Windows.Forms.NumericUpDown nPScale;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button bEval;
        private System.Windows.Forms.CheckBox cbR2;
        private System.Windows.Forms.Button bNLGraph;
        private System.Windows.Forms.CheckBox cbUpdateCodes;
        private System.Windows.Forms.Label lTcode;
        private System.Windows.Forms.Label lPcode;
        private System.Windows.Forms.Timer tmr;
        private System.Windows.Forms.Button bWriteGain;
        private System.Windows.Forms.ComboBox cbMonitorGain;
    }
}
