/*
 * Builds the start page of a plugin control that picks a serial port and switches between modes.
 * The constructor runs the designer layout, then detaches the calibrator and module groups so that
 * only the menu panel fills the control. It also fills the port list and wires a BackgroundWorker.
 * Clicking a StartPageCommandItem hides the menu and passes its command string to SelectMode. The
 * "home" mode disposes the current mode control, shows the menu again, removes command items and
 * starts the worker with "read info". Disposal disconnects the library object before releasing
 * anything else.
 */
namespace ServiceApplication.Devices.VirtualGen.InternalCotrols
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ServiceApplication.Core;
    using ServiceApplication.Core.Plugins;
    using ServiceApplication.Types;

    [ToolboxItem(false)] 
    public class MainLibInterface : UserControl {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbModuleInfo;
        private System.Windows.Forms.Label lNumberOfOverloads;
        private System.Windows.Forms.Label lMaxOverload;
        private System.Windows.Forms.PictureBox pictureBoxModule;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label lInfoModuleCalibrationDateTime;
        private System.Windows.Forms.Label lInfoModuleRange;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lInfoModuleType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lInfoModuleNumber;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.FlowLayoutPanel flpMenu;
        private System.Windows.Forms.GroupBox gbCalibratorInfo;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label lCalibratorDate;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label lCalibratorSerialNumber;
        private System.Windows.Forms.PictureBox pictureBoxCalibrator;
        private System.Windows.Forms.GroupBox gbConnect;
        private System.Windows.Forms.Button bConnectDevice;
        private System.Windows.Forms.ComboBox cbPortName;
        private System.Windows.Forms.Label label2;

        private IHostWindow mHostWindow;
        /// <summary>
        /// Built from the plugin name in the constructor and assigned to Text.
        /// </summary>
        string mBaseTitle;
        /// <summary>
        /// Control of the currently selected mode, compared against in PrevObjectRemoved and
        /// disposed when "home" is selected.
        /// </summary>
        private Control mModeControl;

        /// <summary>
        /// Device library object, disconnected through BeforeDisposing whenever this control is
        /// disposed.
        /// </summary>
        private VirtualGen mLibObject;
        /// <summary>
        /// The string passed to StartWork reaches the DoWork handler as e.Argument.
        /// </summary>
        private BackgroundWorker mWorker;

        /// <summary>
        /// BeforeDisposing runs first and whatever the disposing flag is, so the device is
        /// disconnected before the container and base resources are released.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            BeforeDisposing();

            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbModuleInfo = new System.Windows.Forms.GroupBox();
            this.lNumberOfOverloads = new System.Windows.Forms.Label();
            this.lMaxOverload = new System.Windows.Forms.Label();
            this.pictureBoxModule = new System.Windows.Forms.PictureBox();
            this.label25 = new System.Windows.Forms.Label();
            this.lInfoModuleCalibrationDateTime = new System.Windows.Forms.Label();
            this.lInfoModuleRange = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lInfoModuleType = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lInfoModuleNumber = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.flpMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.gbConnect = new System.Windows.Forms.GroupBox();
            this.bConnectDevice = new System.Windows.Forms.Button();
            this.cbPortName = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbCalibratorInfo = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label26 = new System.Windows.Forms.Label();
            this.lCalibratorDate = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.lCalibratorSerialNumber = new System.Windows.Forms.Label();
            this.pictureBoxCalibrator = new System.Windows.Forms.PictureBox();
            this.gbModuleInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModule)).BeginInit();
            this.flpMenu.SuspendLayout();
            this.gbConnect.SuspendLayout();
            this.gbCalibratorInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCalibrator)).BeginInit();
            this.SuspendLayout();
            // 
            // gbModuleInfo
            // 
            this.gbModuleInfo.Controls.Add(this.lNumberOfOverloads);
            this.gbModuleInfo.Controls.Add(this.lMaxOverload);
            this.gbModuleInfo.Controls.Add(this.pictureBoxModule);
            this.gbModuleInfo.Controls.Add(this.label25);
            this.gbModuleInfo.Controls.Add(this.lInfoModuleCalibrationDateTime);
            this.gbModuleInfo.Controls.Add(this.lInfoModuleRange);
            this.gbModuleInfo.Controls.Add(this.label4);
            this.gbModuleInfo.Controls.Add(this.lInfoModuleType);
            this.gbModuleInfo.Controls.Add(this.label6);
            this.gbModuleInfo.Controls.Add(this.lInfoModuleNumber);
            this.gbModuleInfo.Controls.Add(this.label24);
            this.gbModuleInfo.Location = new System.Drawing.Point(3, 297);
            this.gbModuleInfo.Name = "gbModuleInfo";
            this.gbModuleInfo.Size = new System.Drawing.Size(815, 110);
            this.gbModuleInfo.TabIndex = 9;
            this.gbModuleInfo.TabStop = false;
            this.gbModuleInfo.Text = "Модуль давления";
            // 
            // lNumberOfOverloads
            // 
            this.lNumberOfOverloads.AutoSize = true;
            this.lNumberOfOverloads.Location = new System.Drawing.Point(492, 24);
            this.lNumberOfOverloads.Name = "lNumberOfOverloads";
            this.lNumberOfOverloads.Size = new System.Drawing.Size(145, 13);
            this.lNumberOfOverloads.TabIndex = 1;
            this.lNumberOfOverloads.Text = "Количество перегрузок: ***";
            // 
            // lMaxOverload
            // 
            this.lMaxOverload.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lMaxOverload.AutoEllipsis = true;
            this.lMaxOverload.AutoSize = true;
            this.lMaxOverload.Location = new System.Drawing.Point(492, 44);
            this.lMaxOverload.Name = "lMaxOverload";
            this.lMaxOverload.Size = new System.Drawing.Size(102, 26);
            this.lMaxOverload.TabIndex = 1;
            this.lMaxOverload.Text = "Максимальная: ***\r\n***";
            // 
            // pictureBoxModule
            // 
            this.pictureBoxModule.Location = new System.Drawing.Point(15, 24);
            this.pictureBoxModule.Name = "pictureBoxModule";
            this.pictureBoxModule.Size = new System.Drawing.Size(57, 66);
            this.pictureBoxModule.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxModule.TabIndex = 2;
            this.pictureBoxModule.TabStop = false;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(81, 84);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(99, 13);
            this.label25.TabIndex = 1;
            this.label25.Text = "Дата калибровки:";
            // 
            // lInfoModuleCalibrationDateTime
            // 
            this.lInfoModuleCalibrationDateTime.AutoEllipsis = true;
            this.lInfoModuleCalibrationDateTime.AutoSize = true;
            this.lInfoModuleCalibrationDateTime.Location = new System.Drawing.Point(258, 84);
            this.lInfoModuleCalibrationDateTime.Name = "lInfoModuleCalibrationDateTime";
            this.lInfoModuleCalibrationDateTime.Size = new System.Drawing.Size(23, 13);
            this.lInfoModuleCalibrationDateTime.TabIndex = 4;
            this.lInfoModuleCalibrationDateTime.Text = "****";
            // 
            // lInfoModuleRange
            // 
            this.lInfoModuleRange.AutoSize = true;
            this.lInfoModuleRange.Location = new System.Drawing.Point(258, 44);
            this.lInfoModuleRange.Name = "lInfoModuleRange";
            this.lInfoModuleRange.Size = new System.Drawing.Size(23, 13);
            this.lInfoModuleRange.TabIndex = 1;
            this.lInfoModuleRange.Text = "****";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(81, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(171, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Диапазон измерения давления:";
            // 
            // lInfoModuleType
            // 
            this.lInfoModuleType.AutoSize = true;
            this.lInfoModuleType.Location = new System.Drawing.Point(258, 24);
            this.lInfoModuleType.Name = "lInfoModuleType";
            this.lInfoModuleType.Size = new System.Drawing.Size(23, 13);
            this.lInfoModuleType.TabIndex = 1;
            this.lInfoModuleType.Text = "****";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(81, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "Тип модуля:";
            // 
            // lInfoModuleNumber
            // 
            this.lInfoModuleNumber.AutoSize = true;
            this.lInfoModuleNumber.Location = new System.Drawing.Point(258, 64);
            this.lInfoModuleNumber.Name = "lInfoModuleNumber";
            this.lInfoModuleNumber.Size = new System.Drawing.Size(23, 13);
            this.lInfoModuleNumber.TabIndex = 1;
            this.lInfoModuleNumber.Text = "****";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(81, 64);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(140, 13);
            this.label24.TabIndex = 1;
            this.label24.Text = "Заводской номер модуля:";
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
            this.gbConnect.TabIndex = 10;
            this.gbConnect.TabStop = false;
            this.gbConnect.Text = "Подключение";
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
            // gbCalibratorInfo
            // 
            this.gbCalibratorInfo.Controls.Add(this.label20);
            this.gbCalibratorInfo.Controls.Add(this.label1);
            this.gbCalibratorInfo.Controls.Add(this.linkLabel2);
            this.gbCalibratorInfo.Controls.Add(this.linkLabel1);
            this.gbCalibratorInfo.Controls.Add(this.label26);
            this.gbCalibratorInfo.Controls.Add(this.lCalibratorDate);
            this.gbCalibratorInfo.Controls.Add(this.label21);
            this.gbCalibratorInfo.Controls.Add(this.lCalibratorSerialNumber);
            this.gbCalibratorInfo.Controls.Add(this.pictureBoxCalibrator);
            this.gbCalibratorInfo.Location = new System.Drawing.Point(3, 182);
            this.gbCalibratorInfo.Name = "gbCalibratorInfo";
            this.gbCalibratorInfo.Size = new System.Drawing.Size(488, 109);
            this.gbCalibratorInfo.TabIndex = 8;
            this.gbCalibratorInfo.TabStop = false;
            this.gbCalibratorInfo.Text = "Калибратор";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(263, 20);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(180, 13);
            this.label20.TabIndex = 0;
            this.label20.Text = "Калибратор давления Прибор 515";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(86, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(94, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Модель прибора:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.linkLabel2.LinkArea = new System.Windows.Forms.LinkArea(17, 20);
            this.linkLabel2.Location = new System.Drawing.Point(263, 40);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(215, 17);
            this.linkLabel2.TabIndex = 1;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "ЗАО «ПГ «Прибор» http://maker.example";
            this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabel2.UseCompatibleTextRendering = true;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.linkLabel1.Location = new System.Drawing.Point(86, 40);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(89, 13);
            this.linkLabel1.TabIndex = 1;
            this.linkLabel1.Text = "Производитель:";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(86, 80);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(99, 13);
            this.label26.TabIndex = 0;
            this.label26.Text = "Дата калибровки:";
            // 
            // lCalibratorDate
            // 
            this.lCalibratorDate.AutoSize = true;
            this.lCalibratorDate.Location = new System.Drawing.Point(263, 80);
            this.lCalibratorDate.Name = "lCalibratorDate";
            this.lCalibratorDate.Size = new System.Drawing.Size(95, 13);
            this.lCalibratorDate.TabIndex = 0;
            this.lCalibratorDate.Text = "** **** **** г. в **:**";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(86, 60);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(168, 13);
            this.label21.TabIndex = 0;
            this.label21.Text = "Заводской номер калибратора:";
            // 
            // lCalibratorSerialNumber
            // 
            this.lCalibratorSerialNumber.Location = new System.Drawing.Point(263, 60);
            this.lCalibratorSerialNumber.Name = "lCalibratorSerialNumber";
            this.lCalibratorSerialNumber.Size = new System.Drawing.Size(163, 16);
            this.lCalibratorSerialNumber.TabIndex = 0;
            this.lCalibratorSerialNumber.Text = "******";
            // 
            // pictureBoxCalibrator
            // 
            this.pictureBoxCalibrator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxCalibrator.Location = new System.Drawing.Point(30, 20);
            this.pictureBoxCalibrator.Name = "pictureBoxCalibrator";
            this.pictureBoxCalibrator.Size = new System.Drawing.Size(30, 73);
            this.pictureBoxCalibrator.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxCalibrator.TabIndex = 2;
            this.pictureBoxCalibrator.TabStop = false;
            // 
            // MainLibInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbModuleInfo);
            this.Controls.Add(this.flpMenu);
            this.Controls.Add(this.gbCalibratorInfo);
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(845, 481);
            this.gbModuleInfo.ResumeLayout(false);
            this.gbModuleInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxModule)).EndInit();
            this.flpMenu.ResumeLayout(false);
            this.gbConnect.ResumeLayout(false);
            this.gbConnect.PerformLayout();
            this.gbCalibratorInfo.ResumeLayout(false);
            this.gbCalibratorInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCalibrator)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Constructor
        public MainLibInterface( IHostWindow hostWindow, VirtualGen libObject )
        {
            InitializeComponent();

            mHostWindow = hostWindow;
            mLibObject = libObject;

            // The two info groups still exist after the designer layout but are taken off the
            // control, so only flpMenu is shown, docked to fill it.
            gbCalibratorInfo.Parent = null;
            gbModuleInfo.Parent = null;

            flpMenu.Parent = this;
            flpMenu.Dock = DockStyle.Fill;

            Classes.PluginInfo plugin = new Classes.PluginInfo();

            mBaseTitle = string.Format("Удалённое управление прибором {0}", plugin.Name);
            Text = mBaseTitle;

            // The port list holds only the names returned at construction; ports attached later
            // appear only in a newly built control.
            cbPortName.Items.Clear();
            cbPortName.Items.AddRange( SerialPorts.GetSerialPortNames() );

            mWorker = new BackgroundWorker();
            mWorker.DoWork += mWorkerFunction;
            mWorker.RunWorkerCompleted += mWorkCompleted;
        }
        #endregion

        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException while the worker is still busy, so a
        /// second call must wait until the previous job has completed.
        /// </summary>
        private void StartWork( string value )
        {
            mWorker.RunWorkerAsync( value );
        }

        private void mWorkerFunction( object sender, DoWorkEventArgs e )
        {

        }

        private void mWorkCompleted( object sender, RunWorkerCompletedEventArgs e )
        {

        }

        private void BeforeDisposing()
        {
            // закрываем порты
            mLibObject.Disconnect();
        }

        /// <summary>
        /// The connect button returns at once here. Any StartPageCommandItem sender must also
        /// implement ICommand, or the cast throws, and its Command string selects the mode.
        /// </summary>
        private void menuItem_Click( object sender, EventArgs e )
        {
            if( sender == bConnectDevice ) return;

            if( sender is StartPageCommandItem ) {
                flpMenu.Hide();

                ICommand command = (ICommand)sender;
                SetLocalInterfaceState(command.Command, false);
            } 
        }

        private void SetLocalInterfaceState( string mode, bool isBackNavigation )
        {
            SelectMode( mode );
        }

        private void SelectMode( string mode )
        {
            // Only "home" is handled; any other mode string leaves the control unchanged.
            switch( mode ) {
                case "home" :
                    // выключаем выбранный поток
                    if( mModeControl != null ) {
                        // Setting the field to null after disposing means PrevObjectRemoved can no
                        // longer match the disposed control.
                        mModeControl.Dispose();
                        mModeControl = null;
                    }

                    // убираем заголовок и визуальные элементы
                    flpMenu.Show();
                    ClearMenuItems();

                    StartWork( "read info" );
                    break; 
            }
        }

        private void AddMenuItems()
        {

        }

        private void ClearMenuItems()
        {
            // Walks backwards because RemoveAt shifts later items down: with items at 0 to 3,
            // removing item 1 moves item 2 to index 1, which a forward loop would skip. Removed
            // items are disposed here, and other children such as gbConnect stay.
            for( int i = flpMenu.Controls.Count - 1; i >= 0; i-- ) {
                if( flpMenu.Controls[i] is StartPageCommandItem ) {
                    var control = flpMenu.Controls[i];
                    flpMenu.Controls.RemoveAt( i );
                    control.Dispose();
                }
            }
        }

        public void PrevObjectRemoved( object obj )
        {
            // A null obj also matches while no mode control is set, so it still triggers the
            // return to "home".
            if( obj == mModeControl ) {
                SelectMode("home" );
            }
        }
    }
}
