using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m518module.InternalControls.Adc;
using ServiceApplication.Devices.m518module.InternalControls.Adxl;
using ServiceApplication.Devices.m518module.InternalControls.CG;
using ServiceApplication.Devices.m518module.InternalControls.HermeticTest;
using ServiceApplication.Devices.m518module.InternalControls.Setup;
using ServiceApplication.Devices.m518module.InternalControls.Subranges;
using ServiceApplication.Devices.m518module.InternalControls.Verify;
using ServiceApplication.Devices.m518module.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m518module.InternalControls
{
    /// <summary>
    /// Главный экран модуля: порт и адрес, подключение (с проверкой кода доступа), сведения о
    /// модуле и меню режимов работы.
    /// </summary>
    [ToolboxItem(false)]
    public class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        private Control mModeControl = null;
        private Selroren518Module mLibObject;
        private BackgroundWorker mWorker;

        public MainLibInterface(Selroren518Module libObject)
        {
            InitializeComponent();
            Text = "Модуль давления эталонный";
            mLibObject = libObject;

            foreach (string portName in SerialPorts.GetSerialPortNames()) {
                cbPort.Items.Add(portName);
            }
            // A saved port that is not currently listed is still offered, so it stays selected.
            if (!string.IsNullOrEmpty(mLibObject.PortName) && !cbPort.Items.Contains(mLibObject.PortName)) {
                cbPort.Items.Add(mLibObject.PortName);
            }
            cbPort.Text = mLibObject.PortName;
            numAddress.Value = mLibObject.Address;
            cbAutoSearch.Checked = mLibObject.AutoSearchAddress;

            mWorker = new BackgroundWorker();
            mWorker.DoWork += mWorker_DoWork;
            mWorker.RunWorkerCompleted += mWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// This runs on every Dispose call, including disposing == false. The open mode is closed
        /// before the module is disconnected.
        /// </summary>
        void BeforeDisposing()
        {
            if (mModeControl != null) {
                mModeControl.Dispose();
                mModeControl = null;
            }
            mLibObject.Disconnect();
        }

        void bConnect_Click(object sender, EventArgs e)
        {
            // Menu items are removed first, so no mode can be opened while connecting or after
            // disconnecting.
            ClearMenuItems();
            if (mLibObject.IsConnected) {
                mLibObject.Disconnect();
                lInfo.Text = string.Empty;
                bConnect.Text = "Подключить";
                return;
            }
            mLibObject.PortName = cbPort.Text;
            mLibObject.Address = Convert.ToInt32(numAddress.Value);
            mLibObject.AutoSearchAddress = cbAutoSearch.Checked;
            // The group stays disabled while the worker runs. A second click would call
            // RunWorkerAsync on a busy worker, which throws.
            gbConnection.Enabled = false;
            lInfo.Text = "Подключение...";
            mWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Подключение (порт, чтение сведений, код доступа) и чтение диапазонов модуля
        /// </summary>
        void mWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on the worker thread. Exceptions land in e.Error and are handled as a
            // failed connection.
            bool result = (bool)mLibObject.Connect();
            if (result) {
                result = mLibObject.InitializeInformation();
            }
            e.Result = result;
        }

        void mWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            gbConnection.Enabled = true;
            // An exception and a false result show the same message.
            if (e.Error == null && Convert.ToBoolean(e.Result)) {
                // The address is read back from the library object, so the field shows its value
                // rather than the typed one.
                numAddress.Value = mLibObject.Address;
                lInfo.Text = mLibObject.GetShortDescription();
                bConnect.Text = "Отключить";
                AddMenuItems();
            } else {
                lInfo.Text = "Нет связи с модулем или код доступа не принят";
                bConnect.Text = "Подключить";
            }
        }

        void menuItem_Click(object sender, EventArgs e)
        {
            // Only command items are cast to ICommand; other senders are ignored.
            if (sender is StartPageCommandItem) {
                ICommand cmd = (ICommand)sender;
                SelectMode(cmd.Command);
            }
        }

        private void SelectMode(string mode)
        {
            // An unknown command, including the empty one from PrepareControlBackFromStack, acts
            // as the return path.
            switch (mode) {
                case "setup":
                    mModeControl = new ControlSetup(mLibObject);
                    break;
                case "adc":
                    mModeControl = new ControlAdcCodes(mLibObject);
                    break;
                case "adxl":
                    mModeControl = new ControlAdxlCodes(mLibObject);
                    break;
                case "cg":
                    mModeControl = new ControlCGInfo(mLibObject);
                    break;
                case "herm":
                    mModeControl = new ControlHermTest(mLibObject);
                    break;
                case "verify":
                    mModeControl = new ControlVerify(mLibObject);
                    break;
                case "subranges":
                    mModeControl = new ControlSubranges(mLibObject);
                    break;
                // Возврат из режима: режим закрывается, сведения о модуле обновляются.
                default:
                    if (mModeControl != null) {
                        mModeControl.Dispose();
                        mModeControl = null;
                    }
                    if (mLibObject.IsConnected) {
                        lInfo.Text = mLibObject.GetShortDescription();
                    }
                    return;
            }
            // Each mode gets a new control. The previous one is disposed only when returning to
            // this screen.
            mLibObject.ShowNextControl(mModeControl);
        }

        private void AddMenuItems()
        {
            AddMenuItem("Настройка", "Обнуление и калибровка поддиапазонов", "setup");
            AddMenuItem("Коды АЦП", "Коды АЦП давления и температуры, усиления", "adc");
            AddMenuItem("Акселерометр", "Коды акселерометра и угол наклона", "adxl");
            AddMenuItem("Ёмкостный сенсор", "Технологическая информация сенсора", "cg");
            AddMenuItem("Герметичность", "Проверка герметичности системы", "herm");
            AddMenuItem("Поверка", "Журнал точек, протокол проверки", "verify");
            AddMenuItem("Поддиапазоны", "Пользовательские поддиапазоны", "subranges");
        }

        private void AddMenuItem(string title, string description, string command)
        {
            StartPageCommandItem btn = new StartPageCommandItem(Resources.Module64, title, description, command);
            // The name is unique per command as long as each command is added once.
            btn.Name = "spci" + command;
            btn.Click += new EventHandler(menuItem_Click);
            btn.TextAlign = ContentAlignment.TopLeft;
            btn.TextImageRelation = TextImageRelation.ImageBeforeText;
            flpMenu.Controls.Add(btn);
        }

        private void ClearMenuItems()
        {
            // Removal runs backwards because RemoveAt shifts later indices. The connection group
            // and info label are kept.
            for (int i = flpMenu.Controls.Count - 1; i >= 0; i--) {
                if (flpMenu.Controls[i] is StartPageCommandItem) {
                    Control btn = flpMenu.Controls[i];
                    flpMenu.Controls.RemoveAt(i);
                    btn.Dispose();
                }
            }
        }

        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
            // Returning from a mode goes through the default branch of SelectMode.
            SelectMode(string.Empty);
        }

        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // This runs before the disposing check, so Disconnect is called on both dispose paths.
            BeforeDisposing();
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel flpMenu;
        private System.Windows.Forms.GroupBox gbConnection;
        private System.Windows.Forms.Label lPort;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.Label lAddress;
        /// <summary>
        /// The designer limits the address to 0..15 (Maximum 15, default Minimum 0).
        /// </summary>
        private System.Windows.Forms.NumericUpDown numAddress;
        private System.Windows.Forms.CheckBox cbAutoSearch;
        private System.Windows.Forms.Button bConnect;
        private System.Windows.Forms.Label lInfo;

        private void InitializeComponent()
        {
            this.flpMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.gbConnection = new System.Windows.Forms.GroupBox();
            this.lPort = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.lAddress = new System.Windows.Forms.Label();
            this.numAddress = new System.Windows.Forms.NumericUpDown();
            this.cbAutoSearch = new System.Windows.Forms.CheckBox();
            this.bConnect = new System.Windows.Forms.Button();
            this.lInfo = new System.Windows.Forms.Label();
            this.flpMenu.SuspendLayout();
            this.gbConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).BeginInit();
            this.SuspendLayout();
            //
            // flpMenu
            //
            this.flpMenu.AutoScroll = true;
            this.flpMenu.Controls.Add(this.gbConnection);
            this.flpMenu.Controls.Add(this.lInfo);
            this.flpMenu.SetFlowBreak(this.lInfo, true);
            this.flpMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMenu.Location = new System.Drawing.Point(0, 0);
            this.flpMenu.Name = "flpMenu";
            this.flpMenu.Size = new System.Drawing.Size(845, 481);
            this.flpMenu.TabIndex = 0;
            //
            // gbConnection
            //
            this.gbConnection.Controls.Add(this.lPort);
            this.gbConnection.Controls.Add(this.cbPort);
            this.gbConnection.Controls.Add(this.lAddress);
            this.gbConnection.Controls.Add(this.numAddress);
            this.gbConnection.Controls.Add(this.cbAutoSearch);
            this.gbConnection.Controls.Add(this.bConnect);
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.Size = new System.Drawing.Size(270, 130);
            this.gbConnection.TabIndex = 0;
            this.gbConnection.TabStop = false;
            this.gbConnection.Text = "Подключение (19200, 8, нечёт, 1)";
            //
            // lPort
            //
            this.lPort.Location = new System.Drawing.Point(8, 22);
            this.lPort.Name = "lPort";
            this.lPort.Size = new System.Drawing.Size(60, 20);
            this.lPort.Text = "Порт:";
            //
            // cbPort
            //
            this.cbPort.Location = new System.Drawing.Point(70, 19);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(190, 21);
            this.cbPort.TabIndex = 1;
            //
            // lAddress
            //
            this.lAddress.Location = new System.Drawing.Point(8, 50);
            this.lAddress.Name = "lAddress";
            this.lAddress.Size = new System.Drawing.Size(60, 20);
            this.lAddress.Text = "Адрес:";
            //
            // numAddress
            //
            this.numAddress.Location = new System.Drawing.Point(70, 47);
            this.numAddress.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            this.numAddress.Name = "numAddress";
            this.numAddress.Size = new System.Drawing.Size(60, 20);
            this.numAddress.TabIndex = 2;
            //
            // cbAutoSearch
            //
            this.cbAutoSearch.Location = new System.Drawing.Point(140, 47);
            this.cbAutoSearch.Name = "cbAutoSearch";
            this.cbAutoSearch.Size = new System.Drawing.Size(120, 20);
            this.cbAutoSearch.TabIndex = 3;
            this.cbAutoSearch.Text = "Автопоиск";
            //
            // bConnect
            //
            this.bConnect.Location = new System.Drawing.Point(70, 85);
            this.bConnect.Name = "bConnect";
            this.bConnect.Size = new System.Drawing.Size(190, 25);
            this.bConnect.TabIndex = 4;
            this.bConnect.Text = "Подключить";
            this.bConnect.Click += new System.EventHandler(this.bConnect_Click);
            //
            // lInfo
            //
            this.lInfo.AutoSize = true;
            this.lInfo.Name = "lInfo";
            this.lInfo.Padding = new System.Windows.Forms.Padding(6);
            this.lInfo.TabIndex = 5;
            //
            // MainLibInterface
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flpMenu);
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(845, 481);
            ((System.ComponentModel.ISupportInitialize)(this.numAddress)).EndInit();
            this.gbConnection.ResumeLayout(false);
            this.flpMenu.ResumeLayout(false);
            this.flpMenu.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
