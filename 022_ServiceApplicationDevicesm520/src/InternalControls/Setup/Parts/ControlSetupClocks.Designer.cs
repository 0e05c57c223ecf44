namespace ServiceApplication.Devices.m520.InternalControls.Setup.Parts {
    partial class ControlSetupClocks {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            BeforeDisposing();
            
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.groupBoxCalibration = new System.Windows.Forms.GroupBox();
            this.numRtcCalibration = new System.Windows.Forms.NumericUpDown();
            this.buttonWriteCalibration = new System.Windows.Forms.Button();
            this.buttonReadCalibration = new System.Windows.Forms.Button();
            this.numRtcPrescaler = new System.Windows.Forms.NumericUpDown();
            this.labelControlTicks = new System.Windows.Forms.Label();
            this.lDeviceTime = new System.Windows.Forms.Label();
            this.bSetComputerTime = new System.Windows.Forms.Button();
            this.lComputerTime = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            this.groupBoxCalibration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRtcCalibration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRtcPrescaler)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            label1.Location = new System.Drawing.Point(5, 28);
            label1.Margin = new System.Windows.Forms.Padding(5);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(135, 13);
            label1.TabIndex = 2;
            label1.Text = "Текущее время прибора:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            label2.Location = new System.Drawing.Point(5, 5);
            label2.Margin = new System.Windows.Forms.Padding(5);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(108, 13);
            label2.TabIndex = 2;
            label2.Text = "Текущее время ПК:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(7, 21);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(83, 13);
            label3.TabIndex = 5;
            label3.Text = "Предделитель:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(7, 49);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(71, 13);
            label4.TabIndex = 5;
            label4.Text = "Подстройка:";
            // 
            // groupBoxCalibration
            // 
            this.groupBoxCalibration.Controls.Add(this.numRtcCalibration);
            this.groupBoxCalibration.Controls.Add(label3);
            this.groupBoxCalibration.Controls.Add(this.buttonWriteCalibration);
            this.groupBoxCalibration.Controls.Add(this.buttonReadCalibration);
            this.groupBoxCalibration.Controls.Add(this.numRtcPrescaler);
            this.groupBoxCalibration.Controls.Add(this.labelControlTicks);
            this.groupBoxCalibration.Controls.Add(label5);
            this.groupBoxCalibration.Controls.Add(label4);
            this.groupBoxCalibration.Enabled = false;
            this.groupBoxCalibration.Location = new System.Drawing.Point(8, 49);
            this.groupBoxCalibration.Name = "groupBoxCalibration";
            this.groupBoxCalibration.Size = new System.Drawing.Size(174, 136);
            this.groupBoxCalibration.TabIndex = 7;
            this.groupBoxCalibration.TabStop = false;
            this.groupBoxCalibration.Text = "Калибровка";
            this.groupBoxCalibration.Visible = false;
            // 
            // numRtcCalibration
            // 
            this.numRtcCalibration.Location = new System.Drawing.Point(96, 47);
            this.numRtcCalibration.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numRtcCalibration.Name = "numRtcCalibration";
            this.numRtcCalibration.Size = new System.Drawing.Size(66, 20);
            this.numRtcCalibration.TabIndex = 6;
            this.numRtcCalibration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonWriteCalibration
            // 
            this.buttonWriteCalibration.Location = new System.Drawing.Point(87, 102);
            this.buttonWriteCalibration.Name = "buttonWriteCalibration";
            this.buttonWriteCalibration.Size = new System.Drawing.Size(75, 23);
            this.buttonWriteCalibration.TabIndex = 4;
            this.buttonWriteCalibration.Text = "Записать";
            this.buttonWriteCalibration.UseVisualStyleBackColor = true;
            this.buttonWriteCalibration.Click += new System.EventHandler(this.OnValueChanged);
            // 
            // buttonReadCalibration
            // 
            this.buttonReadCalibration.Location = new System.Drawing.Point(6, 102);
            this.buttonReadCalibration.Name = "buttonReadCalibration";
            this.buttonReadCalibration.Size = new System.Drawing.Size(75, 23);
            this.buttonReadCalibration.TabIndex = 4;
            this.buttonReadCalibration.Text = "Считать";
            this.buttonReadCalibration.UseVisualStyleBackColor = true;
            this.buttonReadCalibration.Click += new System.EventHandler(this.OnValueChanged);
            // 
            // numRtcPrescaler
            // 
            this.numRtcPrescaler.Location = new System.Drawing.Point(96, 19);
            this.numRtcPrescaler.Maximum = new decimal(new int[] {
            65525,
            0,
            0,
            0});
            this.numRtcPrescaler.Name = "numRtcPrescaler";
            this.numRtcPrescaler.Size = new System.Drawing.Size(66, 20);
            this.numRtcPrescaler.TabIndex = 6;
            this.numRtcPrescaler.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numRtcPrescaler.Value = new decimal(new int[] {
            32768,
            0,
            0,
            0});
            // 
            // labelControlTicks
            // 
            this.labelControlTicks.AutoSize = true;
            this.labelControlTicks.Location = new System.Drawing.Point(93, 75);
            this.labelControlTicks.Name = "labelControlTicks";
            this.labelControlTicks.Size = new System.Drawing.Size(13, 13);
            this.labelControlTicks.TabIndex = 5;
            this.labelControlTicks.Text = "0";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(7, 75);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(58, 13);
            label5.TabIndex = 5;
            label5.Text = "Контроль:";
            // 
            // lDeviceTime
            // 
            this.lDeviceTime.AutoSize = true;
            this.lDeviceTime.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lDeviceTime.Location = new System.Drawing.Point(150, 28);
            this.lDeviceTime.Margin = new System.Windows.Forms.Padding(5);
            this.lDeviceTime.Name = "lDeviceTime";
            this.lDeviceTime.Size = new System.Drawing.Size(120, 13);
            this.lDeviceTime.TabIndex = 2;
            this.lDeviceTime.Text = "yyyy.MM.dd - HH:mm:ss";
            // 
            // bSetComputerTime
            // 
            this.bSetComputerTime.Location = new System.Drawing.Point(278, 5);
            this.bSetComputerTime.Name = "bSetComputerTime";
            this.bSetComputerTime.Size = new System.Drawing.Size(126, 36);
            this.bSetComputerTime.TabIndex = 4;
            this.bSetComputerTime.Text = "Синхронизировать\r\nс ПК";
            this.bSetComputerTime.UseVisualStyleBackColor = true;
            this.bSetComputerTime.Click += new System.EventHandler(this.OnValueChanged);
            // 
            // lComputerTime
            // 
            this.lComputerTime.AutoSize = true;
            this.lComputerTime.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lComputerTime.Location = new System.Drawing.Point(150, 5);
            this.lComputerTime.Margin = new System.Windows.Forms.Padding(5);
            this.lComputerTime.Name = "lComputerTime";
            this.lComputerTime.Size = new System.Drawing.Size(120, 13);
            this.lComputerTime.TabIndex = 2;
            this.lComputerTime.Text = "yyyy.MM.dd - HH:mm:ss";
            // 
            // ControlSetupClocks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxCalibration);
            this.Controls.Add(this.bSetComputerTime);
            this.Controls.Add(this.lComputerTime);
            this.Controls.Add(label2);
            this.Controls.Add(this.lDeviceTime);
            this.Controls.Add(label1);
            this.Name = "ControlSetupClocks";
            this.Size = new System.Drawing.Size(495, 441);
            this.groupBoxCalibration.ResumeLayout(false);
            this.groupBoxCalibration.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numRtcCalibration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRtcPrescaler)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.Label lDeviceTime;
        private System.Windows.Forms.Button bSetComputerTime;
        private System.Windows.Forms.Label lComputerTime;
        private System.Windows.Forms.NumericUpDown numRtcPrescaler;
        private System.Windows.Forms.NumericUpDown numRtcCalibration;
        private System.Windows.Forms.Button buttonWriteCalibration;
        private System.Windows.Forms.Label labelControlTicks;
        private System.Windows.Forms.Button buttonReadCalibration;
        private System.Windows.Forms.GroupBox groupBoxCalibration;
    }
}
