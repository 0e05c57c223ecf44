namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
	partial class DeviceInfoEditor
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.tbMedium = new System.Windows.Forms.TextBox();
			this.tbUsingPlace = new System.Windows.Forms.TextBox();
			this.cbDeviceType = new System.Windows.Forms.ComboBox();
			this.tbInventoryNumber = new System.Windows.Forms.TextBox();
			this.tbSerialNumber = new System.Windows.Forms.TextBox();
			this.cbUnits = new System.Windows.Forms.ComboBox();
			this.tbModel = new System.Windows.Forms.TextBox();
			this.numLrv = new System.Windows.Forms.NumericUpDown();
			this.numUrv = new System.Windows.Forms.NumericUpDown();
			this.numError = new System.Windows.Forms.NumericUpDown();
			this.gbTransducer = new System.Windows.Forms.GroupBox();
			this.numOutputLrv = new System.Windows.Forms.NumericUpDown();
			this.cbOutputType = new System.Windows.Forms.ComboBox();
			this.numOutputUrv = new System.Windows.Forms.NumericUpDown();
			this.numResistance = new System.Windows.Forms.NumericUpDown();
			this.numPower = new System.Windows.Forms.NumericUpDown();
			this.gbManometer = new System.Windows.Forms.GroupBox();
			this.numStep = new System.Windows.Forms.NumericUpDown();
			this.numPoints = new System.Windows.Forms.NumericUpDown();
			this.dgvPoints = new System.Windows.Forms.DataGridView();
			this.columnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cbCheckInterval = new System.Windows.Forms.ComboBox();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label12 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label13 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label14 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label17 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label18 = new System.Windows.Forms.Label();
			System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLrv)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUrv)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numError)).BeginInit();
			this.gbTransducer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numOutputLrv)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numOutputUrv)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numResistance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPower)).BeginInit();
			this.gbManometer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numStep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPoints)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).BeginInit();
			this.SuspendLayout();

			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(6, 16);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(74, 13);
			label1.TabIndex = 0;
			label1.Text = "Тип прибора:";

			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(9, 56);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(61, 13);
			label2.TabIndex = 0;
			label2.Text = "Диапазон:";

			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(79, 74);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(10, 13);
			label3.TabIndex = 0;
			label3.Text = "-";

			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(9, 95);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(49, 13);
			label4.TabIndex = 0;
			label4.Text = "Модель:";

			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(9, 134);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(100, 13);
			label5.TabIndex = 0;
			label5.Text = "Заводской номер:";

			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(9, 173);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(114, 13);
			label6.TabIndex = 0;
			label6.Text = "Инвентарный номер:";

			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(9, 212);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(115, 13);
			label7.TabIndex = 0;
			label7.Text = "Место эксплуатации:";

			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(9, 251);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(85, 13);
			label8.TabIndex = 0;
			label8.Text = "Рабочая среда:";

			label9.AutoSize = true;
			label9.Location = new System.Drawing.Point(9, 290);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(92, 13);
			label9.TabIndex = 0;
			label9.Text = "Погрешность, %:";

			label10.AutoSize = true;
			label10.Location = new System.Drawing.Point(130, 290);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(144, 13);
			label10.TabIndex = 0;
			label10.Text = "Межповерочный интервал:";

			label11.AutoSize = true;
			label11.Location = new System.Drawing.Point(6, 14);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(162, 13);
			label11.TabIndex = 0;
			label11.Text = "Диапазон выходного сигнала:";

			label12.AutoSize = true;
			label12.Location = new System.Drawing.Point(70, 32);
			label12.Name = "label12";
			label12.Size = new System.Drawing.Size(10, 13);
			label12.TabIndex = 0;
			label12.Text = "-";

			label13.AutoSize = true;
			label13.Location = new System.Drawing.Point(6, 53);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(51, 13);
			label13.TabIndex = 0;
			label13.Text = "U пит, В:";

			label14.AutoSize = true;
			label14.Location = new System.Drawing.Point(136, 53);
			label14.Name = "label14";
			label14.Size = new System.Drawing.Size(63, 13);
			label14.TabIndex = 0;
			label14.Text = "R нагр, Ом";

			label17.AutoSize = true;
			label17.Location = new System.Drawing.Point(106, 16);
			label17.Name = "label17";
			label17.Size = new System.Drawing.Size(153, 13);
			label17.TabIndex = 0;
			label17.Text = "Шаг оцифрованных делений:";

			label18.AutoSize = true;
			label18.Location = new System.Drawing.Point(6, 16);
			label18.Name = "label18";
			label18.Size = new System.Drawing.Size(87, 13);
			label18.TabIndex = 0;
			label18.Text = "Число делений:";

			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(label2);
			groupBox1.Controls.Add(label4);
			groupBox1.Controls.Add(label3);
			groupBox1.Controls.Add(this.tbMedium);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(this.tbUsingPlace);
			groupBox1.Controls.Add(this.cbDeviceType);
			groupBox1.Controls.Add(this.tbInventoryNumber);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(this.tbSerialNumber);
			groupBox1.Controls.Add(this.cbCheckInterval);
			groupBox1.Controls.Add(this.cbUnits);
			groupBox1.Controls.Add(this.tbModel);
			groupBox1.Controls.Add(label7);
			groupBox1.Controls.Add(label10);
			groupBox1.Controls.Add(this.numLrv);
			groupBox1.Controls.Add(label9);
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(this.numUrv);
			groupBox1.Controls.Add(this.numError);
			groupBox1.Location = new System.Drawing.Point(3, 3);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(282, 335);
			groupBox1.TabIndex = 7;
			groupBox1.TabStop = false;
			groupBox1.Text = "Информация о приборе";

			this.tbMedium.Location = new System.Drawing.Point(9, 267);
			this.tbMedium.MaxLength = 32;
			this.tbMedium.Name = "tbMedium";
			this.tbMedium.Size = new System.Drawing.Size(265, 20);
			this.tbMedium.TabIndex = 4;
			this.tbMedium.TextChanged += new System.EventHandler(this.OnValueChanged);

			this.tbUsingPlace.Location = new System.Drawing.Point(9, 228);
			this.tbUsingPlace.MaxLength = 32;
			this.tbUsingPlace.Name = "tbUsingPlace";
			this.tbUsingPlace.Size = new System.Drawing.Size(265, 20);
			this.tbUsingPlace.TabIndex = 4;
			this.tbUsingPlace.TextChanged += new System.EventHandler(this.OnValueChanged);

			this.cbDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDeviceType.FormattingEnabled = true;
			this.cbDeviceType.Location = new System.Drawing.Point(9, 32);
			this.cbDeviceType.Name = "cbDeviceType";
			this.cbDeviceType.Size = new System.Drawing.Size(265, 21);
			this.cbDeviceType.TabIndex = 1;
			this.cbDeviceType.SelectedIndexChanged += new System.EventHandler(this.OnValueChanged);

			this.tbInventoryNumber.Location = new System.Drawing.Point(9, 189);
			this.tbInventoryNumber.MaxLength = 32;
			this.tbInventoryNumber.Name = "tbInventoryNumber";
			this.tbInventoryNumber.Size = new System.Drawing.Size(265, 20);
			this.tbInventoryNumber.TabIndex = 4;
			this.tbInventoryNumber.TextChanged += new System.EventHandler(this.OnValueChanged);

			this.tbSerialNumber.Location = new System.Drawing.Point(9, 150);
			this.tbSerialNumber.MaxLength = 32;
			this.tbSerialNumber.Name = "tbSerialNumber";
			this.tbSerialNumber.Size = new System.Drawing.Size(265, 20);
			this.tbSerialNumber.TabIndex = 4;
			this.tbSerialNumber.TextChanged += new System.EventHandler(this.OnValueChanged);

			this.cbUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUnits.FormattingEnabled = true;
			this.cbUnits.Location = new System.Drawing.Point(165, 72);
			this.cbUnits.Name = "cbUnits";
			this.cbUnits.Size = new System.Drawing.Size(109, 21);
			this.cbUnits.TabIndex = 2;
			this.cbUnits.SelectedIndexChanged += new System.EventHandler(this.OnValueChanged);

			this.tbModel.Location = new System.Drawing.Point(9, 111);
			this.tbModel.MaxLength = 32;
			this.tbModel.Name = "tbModel";
			this.tbModel.Size = new System.Drawing.Size(265, 20);
			this.tbModel.TabIndex = 4;
			this.tbModel.TextChanged += new System.EventHandler(this.OnValueChanged);

			this.numLrv.DecimalPlaces = 3;
			this.numLrv.Location = new System.Drawing.Point(9, 72);
			this.numLrv.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.numLrv.Minimum = new decimal(new int[] {
			1000000,
			0,
			0,
			-2147483648});
			this.numLrv.Name = "numLrv";
			this.numLrv.Size = new System.Drawing.Size(64, 20);
			this.numLrv.TabIndex = 3;
			this.numLrv.ValueChanged += new System.EventHandler(this.OnValueChanged);

			this.numUrv.DecimalPlaces = 3;
			this.numUrv.Location = new System.Drawing.Point(95, 72);
			this.numUrv.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.numUrv.Minimum = new decimal(new int[] {
			1000000,
			0,
			0,
			-2147483648});
			this.numUrv.Name = "numUrv";
			this.numUrv.Size = new System.Drawing.Size(64, 20);
			this.numUrv.TabIndex = 3;
			this.numUrv.ValueChanged += new System.EventHandler(this.OnValueChanged);

			this.numError.DecimalPlaces = 3;
			this.numError.Location = new System.Drawing.Point(9, 306);
			this.numError.Name = "numError";
			this.numError.Size = new System.Drawing.Size(118, 20);
			this.numError.TabIndex = 3;
			this.numError.ValueChanged += new System.EventHandler(this.OnValueChanged);

			this.gbTransducer.Controls.Add(this.numOutputLrv);
			this.gbTransducer.Controls.Add(label11);
			this.gbTransducer.Controls.Add(label12);
			this.gbTransducer.Controls.Add(this.cbOutputType);
			this.gbTransducer.Controls.Add(this.numOutputUrv);
			this.gbTransducer.Controls.Add(label14);
			this.gbTransducer.Controls.Add(this.numResistance);
			this.gbTransducer.Controls.Add(label13);
			this.gbTransducer.Controls.Add(this.numPower);
			this.gbTransducer.Location = new System.Drawing.Point(291, 3);
			this.gbTransducer.Name = "gbTransducer";
			this.gbTransducer.Size = new System.Drawing.Size(265, 98);
			this.gbTransducer.TabIndex = 5;
			this.gbTransducer.TabStop = false;
			this.gbTransducer.Text = "Датчик";

			this.numOutputLrv.DecimalPlaces = 2;
			this.numOutputLrv.Location = new System.Drawing.Point(6, 30);
			this.numOutputLrv.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.numOutputLrv.Minimum = new decimal(new int[] {
			1000000,
			0,
			0,
			-2147483648});
			this.numOutputLrv.Name = "numOutputLrv";
			this.numOutputLrv.Size = new System.Drawing.Size(58, 20);
			this.numOutputLrv.TabIndex = 3;
			this.numOutputLrv.ValueChanged += new System.EventHandler(this.OnValueChanged);

			this.cbOutputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbOutputType.FormattingEnabled = true;
			this.cbOutputType.Location = new System.Drawing.Point(150, 29);
			this.cbOutputType.Name = "cbOutputType";
			this.cbOutputType.Size = new System.Drawing.Size(109, 21);
			this.cbOutputType.TabIndex = 2;
			this.cbOutputType.SelectedIndexChanged += new System.EventHandler(this.OnValueChanged);

			this.numOutputUrv.DecimalPlaces = 2;
			this.numOutputUrv.Location = new System.Drawing.Point(86, 30);
			this.numOutputUrv.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.numOutputUrv.Minimum = new decimal(new int[] {
			1000000,
			0,
			0,
			-2147483648});
			this.numOutputUrv.Name = "numOutputUrv";
			this.numOutputUrv.Size = new System.Drawing.Size(58, 20);
			this.numOutputUrv.TabIndex = 3;
			this.numOutputUrv.ValueChanged += new System.EventHandler(this.OnValueChanged);

			this.numResistance.DecimalPlaces = 1;
			this.numResistance.Location = new System.Drawing.Point(139, 69);
			this.numResistance.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.numResistance.Name = "numResistance";
			this.numResistance.Size = new System.Drawing.Size(120, 20);
			this.numResistance.TabIndex = 3;
			this.numResistance.ValueChanged += new System.EventHandler(this.OnValueChanged);

			this.numPower.DecimalPlaces = 1;
			this.numPower.Location = new System.Drawing.Point(6, 69);
			this.numPower.Name = "numPower";
			this.numPower.Size = new System.Drawing.Size(127, 20);
			this.numPower.TabIndex = 3;
			this.numPower.ValueChanged += new System.EventHandler(this.OnValueChanged);

			this.gbManometer.Controls.Add(label17);
			this.gbManometer.Controls.Add(this.numStep);
			this.gbManometer.Controls.Add(label18);
			this.gbManometer.Controls.Add(this.numPoints);
			this.gbManometer.Location = new System.Drawing.Point(291, 107);
			this.gbManometer.Name = "gbManometer";
			this.gbManometer.Size = new System.Drawing.Size(265, 62);
			this.gbManometer.TabIndex = 5;
			this.gbManometer.TabStop = false;
			this.gbManometer.Text = "Манометр";

			this.numStep.DecimalPlaces = 3;
			this.numStep.Location = new System.Drawing.Point(139, 32);
			this.numStep.Maximum = new decimal(new int[] {
			200,
			0,
			0,
			0});
			this.numStep.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.numStep.Name = "numStep";
			this.numStep.Size = new System.Drawing.Size(120, 20);
			this.numStep.TabIndex = 3;
			this.numStep.Value = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.numStep.ValueChanged += new System.EventHandler(this.OnValueChanged);

			this.numPoints.Location = new System.Drawing.Point(6, 32);
			this.numPoints.Maximum = new decimal(new int[] {
			400,
			0,
			0,
			0});
			this.numPoints.Minimum = new decimal(new int[] {
			30,
			0,
			0,
			0});
			this.numPoints.Name = "numPoints";
			this.numPoints.Size = new System.Drawing.Size(127, 20);
			this.numPoints.TabIndex = 3;
			this.numPoints.Value = new decimal(new int[] {
			30,
			0,
			0,
			0});
			this.numPoints.ValueChanged += new System.EventHandler(this.OnValueChanged);

			this.dgvPoints.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgvPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvPoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.columnValue});
			this.dgvPoints.Location = new System.Drawing.Point(291, 175);
			this.dgvPoints.Name = "dgvPoints";
			this.dgvPoints.Size = new System.Drawing.Size(265, 163);
			this.dgvPoints.TabIndex = 6;

			this.columnValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.columnValue.DataPropertyName = "value";
			this.columnValue.HeaderText = "Точка";
			this.columnValue.Name = "columnValue";

			this.cbCheckInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCheckInterval.FormattingEnabled = true;
			this.cbCheckInterval.Location = new System.Drawing.Point(133, 306);
			this.cbCheckInterval.Name = "cbCheckInterval";
			this.cbCheckInterval.Size = new System.Drawing.Size(141, 21);
			this.cbCheckInterval.TabIndex = 2;
			this.cbCheckInterval.SelectedIndexChanged += new System.EventHandler(this.OnValueChanged);

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(groupBox1);
			this.Controls.Add(this.dgvPoints);
			this.Controls.Add(this.gbManometer);
			this.Controls.Add(this.gbTransducer);
			this.DoubleBuffered = true;
			this.MaximumSize = new System.Drawing.Size(562, 344);
			this.MinimumSize = new System.Drawing.Size(562, 344);
			this.Name = "DeviceInfoEditor";
			this.Size = new System.Drawing.Size(562, 344);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLrv)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUrv)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numError)).EndInit();
			this.gbTransducer.ResumeLayout(false);
			this.gbTransducer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numOutputLrv)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numOutputUrv)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numResistance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPower)).EndInit();
			this.gbManometer.ResumeLayout(false);
			this.gbManometer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numStep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPoints)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dgvPoints)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.ComboBox cbDeviceType;
		private System.Windows.Forms.ComboBox cbUnits;
		private System.Windows.Forms.NumericUpDown numLrv;
		private System.Windows.Forms.NumericUpDown numUrv;
		private System.Windows.Forms.TextBox tbModel;
		private System.Windows.Forms.TextBox tbSerialNumber;
		private System.Windows.Forms.TextBox tbInventoryNumber;
		private System.Windows.Forms.TextBox tbUsingPlace;
		private System.Windows.Forms.TextBox tbMedium;
		private System.Windows.Forms.NumericUpDown numError;
		private System.Windows.Forms.GroupBox gbTransducer;
		private System.Windows.Forms.NumericUpDown numOutputLrv;
		private System.Windows.Forms.ComboBox cbOutputType;
		private System.Windows.Forms.NumericUpDown numOutputUrv;
		private System.Windows.Forms.NumericUpDown numResistance;
		private System.Windows.Forms.NumericUpDown numPower;
		private System.Windows.Forms.GroupBox gbManometer;
		private System.Windows.Forms.NumericUpDown numStep;
		private System.Windows.Forms.NumericUpDown numPoints;
		private System.Windows.Forms.DataGridView dgvPoints;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnValue;
		private System.Windows.Forms.ComboBox cbCheckInterval;
	}
}
