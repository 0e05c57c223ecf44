namespace ServiceApplication.Devices.switch1583
{
    partial class MainLibInterface
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbModuleInfo;
        private System.Windows.Forms.PictureBox pictureBoxModule;
        private System.Windows.Forms.FlowLayoutPanel flpMenu;
        private System.Windows.Forms.GroupBox gbConnect;
        private System.Windows.Forms.Button bConnectDevice;
        private System.Windows.Forms.ComboBox cbPortName;
        private System.Windows.Forms.Label label2;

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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbModuleInfo = new System.Windows.Forms.GroupBox();
            this.pictureBoxModule = new System.Windows.Forms.PictureBox();
            this.flpMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.gbConnect = new System.Windows.Forms.GroupBox();
            this.bConnectDevice = new System.Windows.Forms.Button();
            this.cbPortName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this.gbModuleInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModule)).BeginInit();
            this.flpMenu.SuspendLayout();
            this.gbConnect.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(85, 24);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(206, 26);
            label1.TabIndex = 3;
            label1.Text = "Стенд поверки датчиков и манометров\r\nСПДМ-КОН";
            // 
            // gbModuleInfo
            // 
            this.gbModuleInfo.AutoSize = true;
            this.gbModuleInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbModuleInfo.Controls.Add(label1);
            this.gbModuleInfo.Controls.Add(this.pictureBoxModule);
            this.gbModuleInfo.Location = new System.Drawing.Point(3, 115);
            this.gbModuleInfo.Name = "gbModuleInfo";
            this.gbModuleInfo.Size = new System.Drawing.Size(297, 107);
            this.gbModuleInfo.TabIndex = 0;
            this.gbModuleInfo.TabStop = false;
            this.gbModuleInfo.Text = "Прибор";
            // 
            // pictureBoxModule
            // 
            this.pictureBoxModule.Image = global::ServiceApplication.Devices.switch1583.Properties.Resources.icon_1583_120_01;
            this.pictureBoxModule.InitialImage = null;
            this.pictureBoxModule.Location = new System.Drawing.Point(15, 24);
            this.pictureBoxModule.Name = "pictureBoxModule";
            this.pictureBoxModule.Size = new System.Drawing.Size(64, 64);
            this.pictureBoxModule.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxModule.TabIndex = 2;
            this.pictureBoxModule.TabStop = false;
            // 
            // flpMenu
            // 
            this.flpMenu.Controls.Add(this.gbConnect);
            this.flpMenu.Location = new System.Drawing.Point(3, 3);
            this.flpMenu.Name = "flpMenu";
            this.flpMenu.Size = new System.Drawing.Size(382, 106);
            this.flpMenu.TabIndex = 7;
            // 
            // gbConnect
            // 
            this.gbConnect.Controls.Add(this.bConnectDevice);
            this.gbConnect.Controls.Add(this.cbPortName);
            this.gbConnect.Controls.Add(this.label2);
            this.gbConnect.Location = new System.Drawing.Point(3, 3);
            this.gbConnect.Name = "gbConnect";
            this.gbConnect.Size = new System.Drawing.Size(368, 91);
            this.gbConnect.TabIndex = 0;
            this.gbConnect.TabStop = false;
            this.gbConnect.Text = "Подключение";
            // 
            // bConnectDevice
            // 
            this.bConnectDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bConnectDevice.BackColor = System.Drawing.Color.Transparent;
            this.bConnectDevice.Cursor = System.Windows.Forms.Cursors.Default;
            this.bConnectDevice.Location = new System.Drawing.Point(264, 59);
            this.bConnectDevice.Name = "bConnectDevice";
            this.bConnectDevice.Size = new System.Drawing.Size(98, 23);
            this.bConnectDevice.TabIndex = 5;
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
            // MainLibInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbModuleInfo);
            this.Controls.Add(this.flpMenu);
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(845, 481);
            this.gbModuleInfo.ResumeLayout(false);
            this.gbModuleInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModule)).EndInit();
            this.flpMenu.ResumeLayout(false);
            this.gbConnect.ResumeLayout(false);
            this.gbConnect.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
