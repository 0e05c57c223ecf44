using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.PortSelector
{
    /// <summary>
    /// Выбор порта и адреса платы: список портов (заполняет владелец по OnUpdatePortsList),
    /// адрес, параметры линии (только показ, если владелец их запретил) и кнопка подключения.
    /// </summary>
    [ToolboxItem(false)]
    public class PortControl : UserControl
    {
        private class AddressItem
        {
            public AddressItem(string label, int value)
            {
                Label = label;
                Value = value;
            }

            public string Label { get; private set; }

            public int Value { get; private set; }

            public override string ToString()
            {
                return Label;
            }
        }

        public event EventHandler<PortConnectEventArgs> OnConnect;

        public event EventHandler OnUpdatePortsList;

        public PortControl()
        {
            InitializeComponent();
            cbBaudRate.Items.AddRange(new object[] { 9600, 19200, 38400, 57600, 115200 });
            cbParity.Items.AddRange(new object[] { Parity.None, Parity.Odd, Parity.Even });
            cbStopBits.Items.AddRange(new object[] { StopBits.One, StopBits.Two });
        }

        #region Адрес

        public void AddressAdd(int address)
        {
            cbAddress.Items.Add(new AddressItem(address.ToString(), address));
        }

        public void AddressAdd(string label, int address)
        {
            cbAddress.Items.Add(new AddressItem(label, address));
        }

        public void AddressSet(int address)
        {
            foreach (AddressItem item in cbAddress.Items)
            {
                if (item.Value == address)
                {
                    cbAddress.SelectedItem = item;
                    break;
                }
            }
        }

        #endregion

        #region Порты

        /// <summary>
        /// Сохранённый порт: ставится в список, если его там нет, и выбирается.
        /// </summary>
        public void SetPortName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;
            foreach (PortName port in cbPort.Items)
            {
                if (port.FullName == name)
                {
                    cbPort.SelectedItem = port;
                    return;
                }
            }
            PortName added = new PortName(name, name);
            cbPort.Items.Add(added);
            cbPort.SelectedItem = added;
        }

        /// <summary>
        /// Новый список портов; выбранный ранее порт остаётся выбранным, если он есть в списке.
        /// </summary>
        public void PortsAssign(List<PortName> ports)
        {
            PortName selected = cbPort.SelectedItem as PortName;
            cbPort.Items.Clear();
            foreach (PortName port in ports)
                cbPort.Items.Add(port);
            if (selected != null)
                SetPortName(selected.FullName);
            else if (cbPort.Items.Count > 0)
                cbPort.SelectedIndex = 0;
        }

        #endregion

        #region Параметры линии

        public int BaudRate
        {
            get { return Convert.ToInt32(cbBaudRate.SelectedItem); }
            set { cbBaudRate.SelectedItem = value; }
        }

        public bool BaudRateEnabled
        {
            get { return cbBaudRate.Enabled; }
            set { cbBaudRate.Enabled = value; }
        }

        public Parity Parity
        {
            get { return (Parity)cbParity.SelectedItem; }
            set { cbParity.SelectedItem = value; }
        }

        public bool ParityEnabled
        {
            get { return cbParity.Enabled; }
            set { cbParity.Enabled = value; }
        }

        public StopBits StopBits
        {
            get { return (StopBits)cbStopBits.SelectedItem; }
            set { cbStopBits.SelectedItem = value; }
        }

        public bool StopBitsEnabled
        {
            get { return cbStopBits.Enabled; }
            set { cbStopBits.Enabled = value; }
        }

        #endregion

        private void bUpdate_Click(object sender, EventArgs e)
        {
            if (OnUpdatePortsList != null)
                OnUpdatePortsList(this, EventArgs.Empty);
        }

        private void bConnect_Click(object sender, EventArgs e)
        {
            PortName port = cbPort.SelectedItem as PortName;
            AddressItem address = cbAddress.SelectedItem as AddressItem;
            if (port != null && address != null && OnConnect != null)
                OnConnect(this, new PortConnectEventArgs(port, address.Value));
        }

        #region Component Designer generated code

        private GroupBox gbPort;
        private TableLayoutPanel tlpPort;
        private Label lPort;
        private ComboBox cbPort;
        private Button bUpdate;
        private Label lAddress;
        private ComboBox cbAddress;
        private Label lBaudRate;
        private ComboBox cbBaudRate;
        private Label lParity;
        private ComboBox cbParity;
        private Label lStopBits;
        private ComboBox cbStopBits;
        private Button bConnect;

        private void InitializeComponent()
        {
            this.gbPort = new System.Windows.Forms.GroupBox();
            this.tlpPort = new System.Windows.Forms.TableLayoutPanel();
            this.lPort = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.bUpdate = new System.Windows.Forms.Button();
            this.lAddress = new System.Windows.Forms.Label();
            this.cbAddress = new System.Windows.Forms.ComboBox();
            this.lBaudRate = new System.Windows.Forms.Label();
            this.cbBaudRate = new System.Windows.Forms.ComboBox();
            this.lParity = new System.Windows.Forms.Label();
            this.cbParity = new System.Windows.Forms.ComboBox();
            this.lStopBits = new System.Windows.Forms.Label();
            this.cbStopBits = new System.Windows.Forms.ComboBox();
            this.bConnect = new System.Windows.Forms.Button();
            this.gbPort.SuspendLayout();
            this.tlpPort.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbPort
            // 
            this.gbPort.Controls.Add(this.tlpPort);
            this.gbPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbPort.Name = "gbPort";
            this.gbPort.Text = "Подключение";
            // 
            // tlpPort
            // 
            this.tlpPort.ColumnCount = 3;
            this.tlpPort.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPort.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpPort.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpPort.Controls.Add(this.lPort, 0, 0);
            this.tlpPort.Controls.Add(this.cbPort, 1, 0);
            this.tlpPort.Controls.Add(this.bUpdate, 2, 0);
            this.tlpPort.Controls.Add(this.lAddress, 0, 1);
            this.tlpPort.Controls.Add(this.cbAddress, 1, 1);
            this.tlpPort.Controls.Add(this.lBaudRate, 0, 2);
            this.tlpPort.Controls.Add(this.cbBaudRate, 1, 2);
            this.tlpPort.Controls.Add(this.lParity, 0, 3);
            this.tlpPort.Controls.Add(this.cbParity, 1, 3);
            this.tlpPort.Controls.Add(this.lStopBits, 0, 4);
            this.tlpPort.Controls.Add(this.cbStopBits, 1, 4);
            this.tlpPort.Controls.Add(this.bConnect, 2, 4);
            this.tlpPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPort.Name = "tlpPort";
            this.tlpPort.RowCount = 5;
            // 
            // labels
            // 
            this.lPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lPort.AutoSize = true;
            this.lPort.Text = "Порт:";
            this.lAddress.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lAddress.AutoSize = true;
            this.lAddress.Text = "Адрес:";
            this.lBaudRate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lBaudRate.AutoSize = true;
            this.lBaudRate.Text = "Скорость:";
            this.lParity.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lParity.AutoSize = true;
            this.lParity.Text = "Чётность:";
            this.lStopBits.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lStopBits.AutoSize = true;
            this.lStopBits.Text = "Стоп-биты:";
            // 
            // combo boxes
            // 
            this.cbPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPort.Name = "cbPort";
            this.cbAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAddress.Name = "cbAddress";
            this.cbBaudRate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudRate.Name = "cbBaudRate";
            this.cbParity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParity.Name = "cbParity";
            this.cbStopBits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStopBits.Name = "cbStopBits";
            // 
            // buttons
            // 
            this.bUpdate.Name = "bUpdate";
            this.bUpdate.Size = new System.Drawing.Size(98, 23);
            this.bUpdate.Text = "Обновить";
            this.bUpdate.UseVisualStyleBackColor = true;
            this.bUpdate.Click += new System.EventHandler(this.bUpdate_Click);
            this.bConnect.Name = "bConnect";
            this.bConnect.Size = new System.Drawing.Size(98, 23);
            this.bConnect.Text = "Подключить";
            this.bConnect.UseVisualStyleBackColor = true;
            this.bConnect.Click += new System.EventHandler(this.bConnect_Click);
            // 
            // PortControl
            // 
            this.Controls.Add(this.gbPort);
            this.Name = "PortControl";
            this.Size = new System.Drawing.Size(420, 170);
            this.tlpPort.ResumeLayout(false);
            this.tlpPort.PerformLayout();
            this.gbPort.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
