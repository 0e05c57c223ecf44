namespace ServiceApplication.Devices.m520.InternalControls.Setup.Parts
{
	partial class ControlSetupPower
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
            this.dtpDeviceSupply = new System.Windows.Forms.DateTimePicker();
            this.dtpDeviceBattery = new System.Windows.Forms.DateTimePicker();
            this.dtpBacklightSupply = new System.Windows.Forms.DateTimePicker();
            this.dtpBackLightBattery = new System.Windows.Forms.DateTimePicker();
            this.cbTransSourceEnabled = new System.Windows.Forms.CheckBox();
            this.lRemainingTime = new System.Windows.Forms.Label();
            this.lPowerSourceConnected = new System.Windows.Forms.Label();
            this.lInternalSourceConnecter = new System.Windows.Forms.Label();
            this.pbChargeLevel = new ServiceApplication.Devices.m520.Classes.CustomProgressBar();
            this.lChargingActive = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lUsbPowerMode = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label1.AutoSize = true;
            label1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            label1.Location = new System.Drawing.Point(5, 5);
            label1.Margin = new System.Windows.Forms.Padding(5);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(162, 13);
            label1.TabIndex = 2;
            label1.Text = "Внутренний источник питания:";
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(5, 74);
            label2.Margin = new System.Windows.Forms.Padding(5);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(53, 13);
            label2.TabIndex = 3;
            label2.Text = "Зарядка:";
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(5, 98);
            label4.Margin = new System.Windows.Forms.Padding(5);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(93, 13);
            label4.TabIndex = 3;
            label4.Text = "Уровень заряда:";
            // 
            // label5
            // 
            label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(5, 123);
            label5.Margin = new System.Windows.Forms.Padding(5);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(108, 13);
            label5.TabIndex = 3;
            label5.Text = "Оставшееся время:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(13, 46);
            label6.Margin = new System.Windows.Forms.Padding(5);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(65, 13);
            label6.TabIndex = 3;
            label6.Text = "Подсветка:";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(13, 72);
            label8.Margin = new System.Windows.Forms.Padding(5);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(48, 13);
            label8.TabIndex = 3;
            label8.Text = "Прибор:";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(121, 21);
            label9.Margin = new System.Windows.Forms.Padding(5);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(115, 13);
            label9.TabIndex = 3;
            label9.Text = "Внутренний источник";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(246, 21);
            label10.Margin = new System.Windows.Forms.Padding(5);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(101, 13);
            label10.TabIndex = 3;
            label10.Text = "Внешний источник";
            // 
            // label11
            // 
            label11.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label11.AutoSize = true;
            label11.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            label11.Location = new System.Drawing.Point(5, 28);
            label11.Margin = new System.Windows.Forms.Padding(5);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(148, 13);
            label11.TabIndex = 2;
            label11.Text = "Внешний источник питания:";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.dtpDeviceSupply);
            groupBox1.Controls.Add(this.dtpDeviceBattery);
            groupBox1.Controls.Add(this.dtpBacklightSupply);
            groupBox1.Controls.Add(this.dtpBackLightBattery);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(label10);
            groupBox1.Controls.Add(label9);
            groupBox1.Controls.Add(label6);
            groupBox1.Location = new System.Drawing.Point(3, 196);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(371, 101);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            groupBox1.Text = "Время отключения";
            // 
            // dtpDeviceSupply
            // 
            this.dtpDeviceSupply.CustomFormat = "H:mm:ss";
            this.dtpDeviceSupply.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDeviceSupply.Location = new System.Drawing.Point(249, 72);
            this.dtpDeviceSupply.Name = "dtpDeviceSupply";
            this.dtpDeviceSupply.ShowUpDown = true;
            this.dtpDeviceSupply.Size = new System.Drawing.Size(112, 20);
            this.dtpDeviceSupply.TabIndex = 4;
            this.dtpDeviceSupply.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // dtpDeviceBattery
            // 
            this.dtpDeviceBattery.CustomFormat = "H:mm:ss";
            this.dtpDeviceBattery.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDeviceBattery.Location = new System.Drawing.Point(124, 72);
            this.dtpDeviceBattery.Name = "dtpDeviceBattery";
            this.dtpDeviceBattery.ShowUpDown = true;
            this.dtpDeviceBattery.Size = new System.Drawing.Size(112, 20);
            this.dtpDeviceBattery.TabIndex = 4;
            this.dtpDeviceBattery.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // dtpBacklightSupply
            // 
            this.dtpBacklightSupply.CustomFormat = "H:mm:ss";
            this.dtpBacklightSupply.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpBacklightSupply.Location = new System.Drawing.Point(249, 46);
            this.dtpBacklightSupply.Name = "dtpBacklightSupply";
            this.dtpBacklightSupply.ShowUpDown = true;
            this.dtpBacklightSupply.Size = new System.Drawing.Size(112, 20);
            this.dtpBacklightSupply.TabIndex = 4;
            this.dtpBacklightSupply.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // dtpBackLightBattery
            // 
            this.dtpBackLightBattery.CustomFormat = "H:mm:ss";
            this.dtpBackLightBattery.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpBackLightBattery.Location = new System.Drawing.Point(124, 46);
            this.dtpBackLightBattery.Name = "dtpBackLightBattery";
            this.dtpBackLightBattery.ShowUpDown = true;
            this.dtpBackLightBattery.Size = new System.Drawing.Size(112, 20);
            this.dtpBackLightBattery.TabIndex = 4;
            this.dtpBackLightBattery.ValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(5, 146);
            label3.Margin = new System.Windows.Forms.Padding(5);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(127, 13);
            label3.TabIndex = 3;
            label3.Text = "Источник питания 24 В:";
            // 
            // cbTransSourceEnabled
            // 
            this.cbTransSourceEnabled.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbTransSourceEnabled.AutoSize = true;
            this.cbTransSourceEnabled.Location = new System.Drawing.Point(188, 144);
            this.cbTransSourceEnabled.Name = "cbTransSourceEnabled";
            this.cbTransSourceEnabled.Size = new System.Drawing.Size(75, 17);
            this.cbTransSourceEnabled.TabIndex = 0;
            this.cbTransSourceEnabled.Text = "Включить";
            this.cbTransSourceEnabled.UseVisualStyleBackColor = true;
            this.cbTransSourceEnabled.CheckedChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // lRemainingTime
            // 
            this.lRemainingTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lRemainingTime.AutoSize = true;
            this.lRemainingTime.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lRemainingTime.Location = new System.Drawing.Point(190, 123);
            this.lRemainingTime.Margin = new System.Windows.Forms.Padding(5);
            this.lRemainingTime.Name = "lRemainingTime";
            this.lRemainingTime.Size = new System.Drawing.Size(28, 13);
            this.lRemainingTime.TabIndex = 2;
            this.lRemainingTime.Text = "1:00";
            // 
            // lPowerSourceConnected
            // 
            this.lPowerSourceConnected.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lPowerSourceConnected.AutoSize = true;
            this.lPowerSourceConnected.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lPowerSourceConnected.Location = new System.Drawing.Point(190, 28);
            this.lPowerSourceConnected.Margin = new System.Windows.Forms.Padding(5);
            this.lPowerSourceConnected.Name = "lPowerSourceConnected";
            this.lPowerSourceConnected.Size = new System.Drawing.Size(64, 13);
            this.lPowerSourceConnected.TabIndex = 2;
            this.lPowerSourceConnected.Text = "Подключён";
            // 
            // lInternalSourceConnecter
            // 
            this.lInternalSourceConnecter.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lInternalSourceConnecter.AutoSize = true;
            this.lInternalSourceConnecter.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lInternalSourceConnecter.Location = new System.Drawing.Point(190, 5);
            this.lInternalSourceConnecter.Margin = new System.Windows.Forms.Padding(5);
            this.lInternalSourceConnecter.Name = "lInternalSourceConnecter";
            this.lInternalSourceConnecter.Size = new System.Drawing.Size(64, 13);
            this.lInternalSourceConnecter.TabIndex = 2;
            this.lInternalSourceConnecter.Text = "Подключён";
            // 
            // pbChargeLevel
            // 
            this.pbChargeLevel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pbChargeLevel.CustomText = "";
            this.pbChargeLevel.Location = new System.Drawing.Point(188, 95);
            this.pbChargeLevel.Name = "pbChargeLevel";
            this.pbChargeLevel.Size = new System.Drawing.Size(180, 20);
            this.pbChargeLevel.TabIndex = 8;
            // 
            // lChargingActive
            // 
            this.lChargingActive.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lChargingActive.AutoSize = true;
            this.lChargingActive.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lChargingActive.Location = new System.Drawing.Point(190, 74);
            this.lChargingActive.Margin = new System.Windows.Forms.Padding(5);
            this.lChargingActive.Name = "lChargingActive";
            this.lChargingActive.Size = new System.Drawing.Size(57, 13);
            this.lChargingActive.TabIndex = 2;
            this.lChargingActive.Text = "Включена";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pbChargeLevel, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.cbTransSourceEnabled, 1, 6);
            this.tableLayoutPanel1.Controls.Add(label3, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.lInternalSourceConnecter, 1, 0);
            this.tableLayoutPanel1.Controls.Add(label5, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lRemainingTime, 1, 5);
            this.tableLayoutPanel1.Controls.Add(label11, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lPowerSourceConnected, 1, 1);
            this.tableLayoutPanel1.Controls.Add(label2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lChargingActive, 1, 3);
            this.tableLayoutPanel1.Controls.Add(label4, 0, 4);
            this.tableLayoutPanel1.Controls.Add(label7, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lUsbPowerMode, 1, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(371, 187);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // label7
            // 
            label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(5, 51);
            label7.Margin = new System.Windows.Forms.Padding(5);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(107, 13);
            label7.TabIndex = 3;
            label7.Text = "USB конфигурация:";
            // 
            // lUsbPowerMode
            // 
            this.lUsbPowerMode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lUsbPowerMode.AutoSize = true;
            this.lUsbPowerMode.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lUsbPowerMode.Location = new System.Drawing.Point(190, 51);
            this.lUsbPowerMode.Margin = new System.Windows.Forms.Padding(5);
            this.lUsbPowerMode.Name = "lUsbPowerMode";
            this.lUsbPowerMode.Size = new System.Drawing.Size(113, 13);
            this.lUsbPowerMode.TabIndex = 2;
            this.lUsbPowerMode.Text = "Автономное питание";
            // 
            // ControlSetupPower
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(groupBox1);
            this.Name = "ControlSetupPower";
            this.Size = new System.Drawing.Size(495, 441);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

		#endregion
		private System.Windows.Forms.DateTimePicker dtpBackLightBattery;
        private System.Windows.Forms.DateTimePicker dtpDeviceSupply;
        private System.Windows.Forms.DateTimePicker dtpDeviceBattery;
        private System.Windows.Forms.DateTimePicker dtpBacklightSupply;
        private ServiceApplication.Devices.m520.Classes.CustomProgressBar pbChargeLevel;
        private System.Windows.Forms.Label lPowerSourceConnected;
        private System.Windows.Forms.Label lInternalSourceConnecter;
        private System.Windows.Forms.Label lRemainingTime;
        private System.Windows.Forms.Label lChargingActive;
        private System.Windows.Forms.CheckBox cbTransSourceEnabled;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lUsbPowerMode;
	}
}
