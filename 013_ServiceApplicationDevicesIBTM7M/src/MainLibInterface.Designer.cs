using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.IBTM_7M.Properties;
using ServiceApplication.Types;
using ServiceApplication.Types.Classes;

namespace ServiceApplication.Devices.IBTM_7M
{
    partial class MainLibInterface
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.mainFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBoxConnect = new System.Windows.Forms.GroupBox();
            this.buttonConnectDevice = new System.Windows.Forms.Button();
            this.comboBoxPortName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBoxHumidityAndTemperatureMeasurer = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelDeviceInfo = new System.Windows.Forms.Label();
            this.mainFlowLayoutPanel.SuspendLayout();
            this.groupBoxConnect.SuspendLayout();
            this.groupBoxHumidityAndTemperatureMeasurer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // mainFlowLayoutPanel
            // 
            this.mainFlowLayoutPanel.Controls.Add(this.groupBoxConnect);
            this.mainFlowLayoutPanel.Controls.Add(this.groupBoxHumidityAndTemperatureMeasurer);
            this.mainFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainFlowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainFlowLayoutPanel.Name = "mainFlowLayoutPanel";
            this.mainFlowLayoutPanel.Size = new System.Drawing.Size(845, 481);
            this.mainFlowLayoutPanel.TabIndex = 7;
            // 
            // groupBoxConnect
            // 
            this.groupBoxConnect.Controls.Add(this.buttonConnectDevice);
            this.groupBoxConnect.Controls.Add(this.comboBoxPortName);
            this.groupBoxConnect.Controls.Add(this.label2);
            this.groupBoxConnect.Location = new System.Drawing.Point(3, 3);
            this.groupBoxConnect.Name = "groupBoxConnect";
            this.groupBoxConnect.Size = new System.Drawing.Size(421, 97);
            this.groupBoxConnect.TabIndex = 10;
            this.groupBoxConnect.TabStop = false;
            this.groupBoxConnect.Text = "Подключение";
            // 
            // buttonConnectDevice
            // 
            this.buttonConnectDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonConnectDevice.Location = new System.Drawing.Point(317, 59);
            this.buttonConnectDevice.Name = "buttonConnectDevice";
            this.buttonConnectDevice.Size = new System.Drawing.Size(98, 23);
            this.buttonConnectDevice.TabIndex = 2;
            this.buttonConnectDevice.Text = "Подключить";
            this.buttonConnectDevice.UseVisualStyleBackColor = true;
            this.buttonConnectDevice.Click += new System.EventHandler(this.buttonConnectDevice_Click);
            // 
            // comboBoxPortName
            // 
            this.comboBoxPortName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPortName.FormattingEnabled = true;
            this.comboBoxPortName.Location = new System.Drawing.Point(6, 32);
            this.comboBoxPortName.Name = "comboBoxPortName";
            this.comboBoxPortName.Size = new System.Drawing.Size(409, 21);
            this.comboBoxPortName.TabIndex = 1;
            this.comboBoxPortName.SelectedIndexChanged += new System.EventHandler(this.comboBoxPortName_SelectedIndexChanged);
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
            // groupBoxHumidityAndTemperatureMeasurer
            // 
            this.groupBoxHumidityAndTemperatureMeasurer.AutoSize = true;
            this.groupBoxHumidityAndTemperatureMeasurer.Controls.Add(this.pictureBox1);
            this.groupBoxHumidityAndTemperatureMeasurer.Controls.Add(this.labelDeviceInfo);
            this.groupBoxHumidityAndTemperatureMeasurer.Location = new System.Drawing.Point(430, 3);
            this.groupBoxHumidityAndTemperatureMeasurer.Name = "groupBoxHumidityAndTemperatureMeasurer";
            this.groupBoxHumidityAndTemperatureMeasurer.Size = new System.Drawing.Size(294, 97);
            this.groupBoxHumidityAndTemperatureMeasurer.TabIndex = 9;
            this.groupBoxHumidityAndTemperatureMeasurer.TabStop = false;
            this.groupBoxHumidityAndTemperatureMeasurer.Text = "Измеритель влажности и температуры";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ServiceApplication.Devices.IBTM_7M.Properties.Resources.ivtm_7m;
            this.pictureBox1.Location = new System.Drawing.Point(15, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 54);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // labelDeviceInfo
            // 
            this.labelDeviceInfo.AutoSize = true;
            this.labelDeviceInfo.Location = new System.Drawing.Point(81, 24);
            this.labelDeviceInfo.Name = "labelDeviceInfo";
            this.labelDeviceInfo.Size = new System.Drawing.Size(207, 26);
            this.labelDeviceInfo.TabIndex = 1;
            this.labelDeviceInfo.Text = "Название: ИВТМ-7 М\r\nИзмеритель влажности и температуры";
            // 
            // MainLibInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mainFlowLayoutPanel);
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(845, 481);
            this.mainFlowLayoutPanel.ResumeLayout(false);
            this.mainFlowLayoutPanel.PerformLayout();
            this.groupBoxConnect.ResumeLayout(false);
            this.groupBoxConnect.PerformLayout();
            this.groupBoxHumidityAndTemperatureMeasurer.ResumeLayout(false);
            this.groupBoxHumidityAndTemperatureMeasurer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel mainFlowLayoutPanel;
        private System.Windows.Forms.GroupBox groupBoxConnect;
        private System.Windows.Forms.Button buttonConnectDevice;
        private System.Windows.Forms.ComboBox comboBoxPortName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBoxHumidityAndTemperatureMeasurer;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelDeviceInfo;

        #region View Methods

        [ToolboxItem(false)]
        private void ViewMenu()
        {
            DisposeCurrentViewControl();
            ViewCalibratorGroupBoxes();
            ResetMainFlowLayoutPanel();
            ResetStartPageCommandItems();
        }

        private void ViewConnect()
        {
            DisposeCurrentViewControl();
            RemoveStartPageCommandItems();

            ViewConnectGroupBoxes();
        }

        private void ResetStartPageCommandItems()
        {
            RemoveStartPageCommandItems();
            AddStartPageCommandItems();
        }

        #endregion


        #region View part Methods

        private void ViewConnectGroupBoxes()
        {
            mainFlowLayoutPanel.Controls.Remove(groupBoxHumidityAndTemperatureMeasurer);
            mainFlowLayoutPanel.Controls.Add(groupBoxConnect);
            mainFlowLayoutPanel.SetFlowBreak(groupBoxConnect, true);
        }

        private void ViewCalibratorGroupBoxes()
        {
            mainFlowLayoutPanel.Controls.Remove(groupBoxConnect);
            mainFlowLayoutPanel.Controls.Add(groupBoxHumidityAndTemperatureMeasurer);
            mainFlowLayoutPanel.SetFlowBreak(groupBoxHumidityAndTemperatureMeasurer, true);
        }

        private void ResetMainFlowLayoutPanel()
        {
            mainFlowLayoutPanel.Show();
            labelDeviceInfo.Text = mLibObject.InfoText;
        }

        #endregion


        #region View form from string command Methods

        private void ViewFromStringCommand(string command)
        {
            if (command == ViewTypes.Home.ToString()) { ViewHome(); }
            if (command == ViewTypes.Monitoring.ToString()) { ViewMonitoring(); }
        }

        #endregion


        #region Auxiliary Methods

        private void SetGroupBoxConntectButtonsEnabled(bool enabled)
        {
            buttonConnectDevice.Enabled = enabled;
            comboBoxPortName.Enabled = enabled;
        }

        #endregion


        #region Reset StartPageCommandItems Methods

        private void BeforeDisposing()
        {
            groupBoxConnect.Dispose();
        }

        private void AddStartPageCommandItems()
        {
            mainFlowLayoutPanel.Controls.Add(
                ControlMonitoring.CreateStartPageCommandItem(startPageCommandItem_Click)
                );
        }

        private void RemoveStartPageCommandItems()
        {
            for (int i = mainFlowLayoutPanel.Controls.Count - 1; i >= 0; i--)
            {
                if (mainFlowLayoutPanel.Controls[i] is StartPageCommandItem)
                {
                    var spci = mainFlowLayoutPanel.Controls[i];
                    mainFlowLayoutPanel.Controls.RemoveAt(i);
                    spci.Dispose();
                }
            }
        }

        private void DisposeCurrentViewControl()
        {
            if (IsCurrentViewControlValid)
            {
                currentViewControl.Dispose();
                currentViewControl = null;
            }
        }

        #endregion


        #region Initialization

        private void InitMainLibInterface()
        {
            Text = String.Format("Удалённое управление прибором {0}", mLibObject.PluginInfo.Name);
        }

        private void InitComboBoxPortName()
        {
            comboBoxPortName.Items.Clear();
            comboBoxPortName.Items.AddRange(SerialPorts.GetSerialPortNames());

            if (comboBoxPortName.Items.Contains(SavedContainer<Options>.Instance.PortName))
            {
                comboBoxPortName.SelectedItem = SavedContainer<Options>.Instance.PortName;
            }
        }

        private void InitMainFlowLayoutPanel()
        {
            mainFlowLayoutPanel.Controls.Remove(groupBoxHumidityAndTemperatureMeasurer);
        }

        #endregion


        #region Initialization

        private void InitializeComponentVirtual()
        {
            InitMainLibInterface();
            InitComboBoxPortName();
            InitMainFlowLayoutPanel();
        }

        #endregion


        #region libObject Events Handling

        private void libObject_ConnectAsyncTrial(object sender, ParametrizedEventArgs<ExchangeResult> e)
        {
            if (e.Parameter && currentViewControl == null)
            {
                ViewMenu();
            }
        }
        #endregion


        #region MainLibInterface Events Handling

        private void comboBoxPortName_SelectedIndexChanged(object sender, EventArgs e)
        {
            mLibObject.PortName = comboBoxPortName.SelectedItem.ToString();
        }

        private void buttonManageCodes_Click(object sender, EventArgs e)
        {
            if (Plugins.Instance.Contains("serial keys"))
            {
                IPluginInfo pi = Plugins.Instance.GetByCustomInfo("serial keys")[0];
                var lib = mHostWindow.GetLibrary(pi);
                ObjectsContainer.Instance.Add(lib);
                ILibraryControl hlc = lib as ILibraryControl;
                if (hlc != null)
                {
                    mHostWindow.ShowLibrary(hlc);
                    return;
                }
            }
        }

        private void startPageCommandItem_Click(object sender, EventArgs e)
        {
            mainFlowLayoutPanel.Hide();
            ICommand icmd = sender as ICommand;
            ViewFromStringCommand(icmd.Command);
        }

        private void buttonConnectDevice_Click(object sender, EventArgs e)
        {
            mLibObject.ConnectAsync();
        }

        #endregion


    }
}
