namespace ServiceApplication.Devices.VirtualMeter.Forms
{
    partial class FormVirtualMeter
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lCurrent;
            System.Windows.Forms.Label lVoltage;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rtbPressureValue = new ServiceApplication.Types.RTrackBar();
            this.rtbVoltageValue = new ServiceApplication.Types.RTrackBar();
            this.rtbCurrentValue = new ServiceApplication.Types.RTrackBar();
            this.rtbInstability = new ServiceApplication.Types.RTrackBar();
            this.cbTop = new System.Windows.Forms.CheckBox();
            this.numPressureValue = new System.Windows.Forms.NumericUpDown();
            this.numVoltageValue = new System.Windows.Forms.NumericUpDown();
            this.numCurrentValue = new System.Windows.Forms.NumericUpDown();
            this.numInstabilityValue = new System.Windows.Forms.NumericUpDown();
            this.timerInstability = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            lCurrent = new System.Windows.Forms.Label();
            lVoltage = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPressureValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVoltageValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCurrentValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numInstabilityValue)).BeginInit();
            this.SuspendLayout();
            // 
            // lCurrent
            // 
            lCurrent.Anchor = System.Windows.Forms.AnchorStyles.None;
            lCurrent.AutoSize = true;
            lCurrent.Location = new System.Drawing.Point(35, 66);
            lCurrent.Name = "lCurrent";
            lCurrent.Size = new System.Drawing.Size(29, 13);
            lCurrent.TabIndex = 0;
            lCurrent.Text = "Ток:";
            lCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(lCurrent, "Задание значения сигнала датчика с токовым выходом");
            // 
            // lVoltage
            // 
            lVoltage.Anchor = System.Windows.Forms.AnchorStyles.None;
            lVoltage.AutoSize = true;
            lVoltage.Location = new System.Drawing.Point(13, 37);
            lVoltage.Name = "lVoltage";
            lVoltage.Size = new System.Drawing.Size(74, 13);
            lVoltage.TabIndex = 0;
            lVoltage.Text = "Напряжение:";
            lVoltage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(lVoltage, "Задание значения сигнала датчика с выходом по напряжению");
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 95);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(94, 13);
            label1.TabIndex = 0;
            label1.Text = "Нестабильность:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(label1, "Задание колебания данных относительно указанных значений");
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.None;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(19, 8);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(61, 13);
            label2.TabIndex = 0;
            label2.Text = "Давление:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(label2, "Задание давления, получаемого от виртуального измерителя давления");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(lCurrent, 0, 2);
            this.tableLayoutPanel1.Controls.Add(lVoltage, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.rtbPressureValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.rtbVoltageValue, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.rtbCurrentValue, 1, 2);
            this.tableLayoutPanel1.Controls.Add(label1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.rtbInstability, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.cbTop, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.numPressureValue, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.numVoltageValue, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.numCurrentValue, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.numInstabilityValue, 3, 3);
            this.tableLayoutPanel1.Controls.Add(label2, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(487, 219);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // rtbPressureValue
            // 
            this.rtbPressureValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbPressureValue.BackColor = System.Drawing.Color.Transparent;
            this.rtbPressureValue.ColorEnd = System.Drawing.Color.Blue;
            this.rtbPressureValue.ColorStart = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.rtbPressureValue, 2);
            this.rtbPressureValue.DecimalDigits = 4;
            this.rtbPressureValue.Format = null;
            this.rtbPressureValue.Location = new System.Drawing.Point(103, 3);
            this.rtbPressureValue.Maximum = 100D;
            this.rtbPressureValue.Minimum = 0D;
            this.rtbPressureValue.Name = "rtbPressureValue";
            this.rtbPressureValue.Size = new System.Drawing.Size(252, 23);
            this.rtbPressureValue.TabIndex = 3;
            this.toolTip.SetToolTip(this.rtbPressureValue, "Задание данных, получаемых от виртуального измерителя давления");
            this.rtbPressureValue.Value = 50D;
            this.rtbPressureValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // rtbVoltageValue
            // 
            this.rtbVoltageValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbVoltageValue.BackColor = System.Drawing.Color.Transparent;
            this.rtbVoltageValue.ColorEnd = System.Drawing.Color.Blue;
            this.rtbVoltageValue.ColorStart = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.rtbVoltageValue, 2);
            this.rtbVoltageValue.DecimalDigits = 4;
            this.rtbVoltageValue.Format = "{0} В";
            this.rtbVoltageValue.Location = new System.Drawing.Point(103, 32);
            this.rtbVoltageValue.Maximum = 10D;
            this.rtbVoltageValue.Minimum = 0D;
            this.rtbVoltageValue.Name = "rtbVoltageValue";
            this.rtbVoltageValue.Size = new System.Drawing.Size(252, 23);
            this.rtbVoltageValue.TabIndex = 4;
            this.toolTip.SetToolTip(this.rtbVoltageValue, "Задание значения сигнала датчика с выходом по напряжению");
            this.rtbVoltageValue.Value = 1D;
            this.rtbVoltageValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // rtbCurrentValue
            // 
            this.rtbCurrentValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbCurrentValue.BackColor = System.Drawing.Color.Transparent;
            this.rtbCurrentValue.ColorEnd = System.Drawing.Color.Blue;
            this.rtbCurrentValue.ColorStart = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.rtbCurrentValue, 2);
            this.rtbCurrentValue.DecimalDigits = 4;
            this.rtbCurrentValue.Format = "{0} мА";
            this.rtbCurrentValue.Location = new System.Drawing.Point(103, 61);
            this.rtbCurrentValue.Maximum = 22D;
            this.rtbCurrentValue.Minimum = 0D;
            this.rtbCurrentValue.Name = "rtbCurrentValue";
            this.rtbCurrentValue.Size = new System.Drawing.Size(252, 23);
            this.rtbCurrentValue.TabIndex = 5;
            this.toolTip.SetToolTip(this.rtbCurrentValue, "Задание значения сигнала датчика с токовым выходом");
            this.rtbCurrentValue.Value = 10D;
            this.rtbCurrentValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // rtbInstability
            // 
            this.rtbInstability.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbInstability.BackColor = System.Drawing.Color.Transparent;
            this.rtbInstability.ColorEnd = System.Drawing.Color.Blue;
            this.rtbInstability.ColorStart = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.rtbInstability, 2);
            this.rtbInstability.DecimalDigits = 2;
            this.rtbInstability.Format = "{0} % диапазона";
            this.rtbInstability.Location = new System.Drawing.Point(103, 90);
            this.rtbInstability.Maximum = 1D;
            this.rtbInstability.Minimum = 0D;
            this.rtbInstability.Name = "rtbInstability";
            this.rtbInstability.Size = new System.Drawing.Size(252, 23);
            this.rtbInstability.TabIndex = 5;
            this.toolTip.SetToolTip(this.rtbInstability, "Задание колебания данных относительно указанных значений");
            this.rtbInstability.Value = 0.1D;
            this.rtbInstability.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // cbTop
            // 
            this.cbTop.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.cbTop, 4);
            this.cbTop.Location = new System.Drawing.Point(3, 119);
            this.cbTop.Name = "cbTop";
            this.cbTop.Size = new System.Drawing.Size(116, 17);
            this.cbTop.TabIndex = 6;
            this.cbTop.Text = "Поверх всех окон";
            this.cbTop.UseVisualStyleBackColor = true;
            this.cbTop.CheckedChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // numPressureValue
            // 
            this.numPressureValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numPressureValue.DecimalPlaces = 4;
            this.numPressureValue.Location = new System.Drawing.Point(361, 4);
            this.numPressureValue.Name = "numPressureValue";
            this.numPressureValue.Size = new System.Drawing.Size(123, 20);
            this.numPressureValue.TabIndex = 7;
            this.toolTip.SetToolTip(this.numPressureValue, "Задание данных, получаемых от виртуального измерителя давления");
            this.numPressureValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // numVoltageValue
            // 
            this.numVoltageValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numVoltageValue.DecimalPlaces = 4;
            this.numVoltageValue.Location = new System.Drawing.Point(361, 33);
            this.numVoltageValue.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numVoltageValue.Name = "numVoltageValue";
            this.numVoltageValue.Size = new System.Drawing.Size(123, 20);
            this.numVoltageValue.TabIndex = 7;
            this.toolTip.SetToolTip(this.numVoltageValue, "Задание значения сигнала датчика с выходом по напряжению");
            this.numVoltageValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // numCurrentValue
            // 
            this.numCurrentValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numCurrentValue.DecimalPlaces = 4;
            this.numCurrentValue.Location = new System.Drawing.Point(361, 62);
            this.numCurrentValue.Maximum = new decimal(new int[] {
            22,
            0,
            0,
            0});
            this.numCurrentValue.Name = "numCurrentValue";
            this.numCurrentValue.Size = new System.Drawing.Size(123, 20);
            this.numCurrentValue.TabIndex = 7;
            this.toolTip.SetToolTip(this.numCurrentValue, "Задание значения сигнала датчика с токовым выходом");
            this.numCurrentValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // numInstabilityValue
            // 
            this.numInstabilityValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.numInstabilityValue.DecimalPlaces = 2;
            this.numInstabilityValue.Location = new System.Drawing.Point(361, 91);
            this.numInstabilityValue.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numInstabilityValue.Name = "numInstabilityValue";
            this.numInstabilityValue.Size = new System.Drawing.Size(123, 20);
            this.numInstabilityValue.TabIndex = 7;
            this.toolTip.SetToolTip(this.numInstabilityValue, "Задание колебания данных относительно указанных значений");
            this.numInstabilityValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // timerInstability
            // 
            this.timerInstability.Interval = 250;
            this.timerInstability.Tick += new System.EventHandler(this.OnValueChanged);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 700;
            this.toolTip.ShowAlways = true;
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // FormVirtualMeter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(511, 243);
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FormVirtualMeter";
            this.Text = "Эмулятор средств измерений";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormVirtualControl_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPressureValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVoltageValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCurrentValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numInstabilityValue)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ServiceApplication.Types.RTrackBar rtbPressureValue;
        private ServiceApplication.Types.RTrackBar rtbVoltageValue;
        private ServiceApplication.Types.RTrackBar rtbCurrentValue;
        private ServiceApplication.Types.RTrackBar rtbInstability;
        private System.Windows.Forms.CheckBox cbTop;
        private System.Windows.Forms.Timer timerInstability;
        private System.Windows.Forms.NumericUpDown numPressureValue;
        private System.Windows.Forms.NumericUpDown numVoltageValue;
        private System.Windows.Forms.NumericUpDown numCurrentValue;
        private System.Windows.Forms.NumericUpDown numInstabilityValue;
        private System.Windows.Forms.ToolTip toolTip;


    }
}
