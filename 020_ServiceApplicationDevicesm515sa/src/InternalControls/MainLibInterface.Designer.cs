namespace ServiceApplication.Devices.m515sa.InternalControls
{
    partial class MainLibInterface
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gbModule = new System.Windows.Forms.GroupBox();
            this.pictureBoxModule = new System.Windows.Forms.PictureBox();
            this.lModuleInfo = new System.Windows.Forms.Label();
            this.flpMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.gbConnect = new System.Windows.Forms.GroupBox();
            this.bManageCodes = new System.Windows.Forms.Button();
            this.bConnectDevice = new System.Windows.Forms.Button();
            this.cbPortName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbCalibrator = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lDeviceInfo = new System.Windows.Forms.Label();
            this.gbModule.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModule)).BeginInit();
            this.flpMenu.SuspendLayout();
            this.gbConnect.SuspendLayout();
            this.gbCalibrator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // gbModule
            // 
            this.gbModule.AutoSize = true;
            this.gbModule.Controls.Add(this.pictureBoxModule);
            this.gbModule.Controls.Add(this.lModuleInfo);
            this.gbModule.Location = new System.Drawing.Point(3, 116);
            this.gbModule.Name = "gbModule";
            this.gbModule.Size = new System.Drawing.Size(241, 107);
            this.gbModule.TabIndex = 9;
            this.gbModule.TabStop = false;
            this.gbModule.Text = "Модуль давления";
            // 
            // pictureBoxModule
            // 
            this.pictureBoxModule.Image = global::ServiceApplication.Devices.m515sa.Properties.Resources.module_m_515;
            this.pictureBoxModule.Location = new System.Drawing.Point(15, 24);
            this.pictureBoxModule.Name = "pictureBoxModule";
            this.pictureBoxModule.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxModule.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxModule.TabIndex = 2;
            this.pictureBoxModule.TabStop = false;
            // 
            // lModuleInfo
            // 
            this.lModuleInfo.AutoSize = true;
            this.lModuleInfo.Location = new System.Drawing.Point(81, 24);
            this.lModuleInfo.Name = "lModuleInfo";
            this.lModuleInfo.Size = new System.Drawing.Size(154, 39);
            this.lModuleInfo.TabIndex = 1;
            this.lModuleInfo.Text = "Название: Модуль давления\r\nВПИ: 160 кПа\r\nПоддиапазоны: 100, 160 кПа";
            // 
            // flpMenu
            // 
            this.flpMenu.Controls.Add(this.gbConnect);
            this.flpMenu.Controls.Add(this.gbCalibrator);
            this.flpMenu.Controls.Add(this.gbModule);
            this.flpMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMenu.Location = new System.Drawing.Point(0, 0);
            this.flpMenu.Name = "flpMenu";
            this.flpMenu.Size = new System.Drawing.Size(845, 481);
            this.flpMenu.TabIndex = 7;
            // 
            // gbConnect
            // 
            this.gbConnect.Controls.Add(this.bManageCodes);
            this.gbConnect.Controls.Add(this.bConnectDevice);
            this.gbConnect.Controls.Add(this.cbPortName);
            this.gbConnect.Controls.Add(this.label2);
            this.gbConnect.Location = new System.Drawing.Point(3, 3);
            this.gbConnect.Name = "gbConnect";
            this.gbConnect.Size = new System.Drawing.Size(368, 91);
            this.gbConnect.TabIndex = 10;
            this.gbConnect.TabStop = false;
            this.gbConnect.Text = "Подключение";
            // 
            // bManageCodes
            // 
            this.bManageCodes.Location = new System.Drawing.Point(6, 59);
            this.bManageCodes.Name = "bManageCodes";
            this.bManageCodes.Size = new System.Drawing.Size(98, 23);
            this.bManageCodes.TabIndex = 2;
            this.bManageCodes.Text = "Коды доступа...";
            this.bManageCodes.UseVisualStyleBackColor = true;
            this.bManageCodes.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // bConnectDevice
            // 
            this.bConnectDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bConnectDevice.Location = new System.Drawing.Point(264, 59);
            this.bConnectDevice.Name = "bConnectDevice";
            this.bConnectDevice.Size = new System.Drawing.Size(98, 23);
            this.bConnectDevice.TabIndex = 2;
            this.bConnectDevice.Text = "Подключить";
            this.bConnectDevice.UseVisualStyleBackColor = true;
            this.bConnectDevice.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // cbPortName
            // 
            this.cbPortName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPortName.FormattingEnabled = true;
            this.cbPortName.Location = new System.Drawing.Point(6, 32);
            this.cbPortName.Name = "cbPortName";
            this.cbPortName.Size = new System.Drawing.Size(356, 21);
            this.cbPortName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(190, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Выберите коммуникационный порт:";
            // 
            // gbCalibrator
            // 
            this.gbCalibrator.AutoSize = true;
            this.gbCalibrator.Controls.Add(this.pictureBox1);
            this.gbCalibrator.Controls.Add(this.lDeviceInfo);
            this.gbCalibrator.Location = new System.Drawing.Point(377, 3);
            this.gbCalibrator.Name = "gbCalibrator";
            this.gbCalibrator.Size = new System.Drawing.Size(274, 107);
            this.gbCalibrator.TabIndex = 9;
            this.gbCalibrator.TabStop = false;
            this.gbCalibrator.Text = "Калибратор";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ServiceApplication.Devices.m515sa.Properties.Resources.m_515_501;
            this.pictureBox1.Location = new System.Drawing.Point(15, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // lDeviceInfo
            // 
            this.lDeviceInfo.AutoSize = true;
            this.lDeviceInfo.Location = new System.Drawing.Point(81, 24);
            this.lDeviceInfo.Name = "lDeviceInfo";
            this.lDeviceInfo.Size = new System.Drawing.Size(187, 26);
            this.lDeviceInfo.TabIndex = 1;
            this.lDeviceInfo.Text = "Название: Метран-515/Метран-501\r\nКалибратор давления портативный";
            // 
            // MainLibInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flpMenu);
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(845, 481);
            this.gbModule.ResumeLayout(false);
            this.gbModule.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModule)).EndInit();
            this.flpMenu.ResumeLayout(false);
            this.flpMenu.PerformLayout();
            this.gbConnect.ResumeLayout(false);
            this.gbConnect.PerformLayout();
            this.gbCalibrator.ResumeLayout(false);
            this.gbCalibrator.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbModule;
        private System.Windows.Forms.PictureBox pictureBoxModule;
        private System.Windows.Forms.Label lModuleInfo;
        private System.Windows.Forms.FlowLayoutPanel flpMenu;
        private System.Windows.Forms.GroupBox gbConnect;
        private System.Windows.Forms.Button bConnectDevice;
        private System.Windows.Forms.ComboBox cbPortName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bManageCodes;
        private System.Windows.Forms.GroupBox gbCalibrator;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lDeviceInfo;
    }
}
