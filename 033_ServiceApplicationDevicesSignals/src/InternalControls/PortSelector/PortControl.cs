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
        /// <summary>
        /// A combo item pairing a display label with the numeric address; ToString supplies the
        /// text shown in the list.
        /// </summary>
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
            // There is no duplicate check: adding the same address twice gives two items.
            cbAddress.Items.Add(new AddressItem(address.ToString(), address));
        }

        public void AddressAdd(string label, int address)
        {
            cbAddress.Items.Add(new AddressItem(label, address));
        }

        public void AddressSet(int address)
        {
            // The first item with a matching value is selected; if none matches, the current
            // selection stays as it is.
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
            // A null or empty name leaves both the list and the selection untouched.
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
            // A saved port that is missing from the list is added with its name passed for both
            // arguments, so it can still be selected.
            PortName added = new PortName(name, name);
            cbPort.Items.Add(added);
            cbPort.SelectedItem = added;
        }

        /// <summary>
        /// Новый список портов; выбранный ранее порт остаётся выбранным, если он есть в списке.
        /// </summary>
        public void PortsAssign(List<PortName> ports)
        {
            // The selection is remembered before Clear, which drops it.
            PortName selected = cbPort.SelectedItem as PortName;
            cbPort.Items.Clear();
            foreach (PortName port in ports)
                cbPort.Items.Add(port);
            // The match is by FullName because the new list holds different objects; if names
            // repeat, the last match is selected.
            foreach (PortName port in ports)
            {
                if (selected != null && port.FullName == selected.FullName)
                    cbPort.SelectedItem = port;
            }
            // Otherwise the first port is selected; an empty list leaves nothing selected.
            if (cbPort.SelectedItem == null && cbPort.Items.Count > 0)
                cbPort.SelectedIndex = 0;
        }

        #endregion

        #region Параметры линии

        public int BaudRate
        {
            // With nothing selected, Convert.ToInt32(null) yields 0.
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
            // This is an unboxing cast: with nothing selected it throws, so a value must be set
            // first. The same applies to StopBits.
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
            // The control never reads ports itself; the list changes only through PortsAssign or
            // SetPortName.
            if (OnUpdatePortsList != null)
                OnUpdatePortsList(this, EventArgs.Empty);
        }

        private void bConnect_Click(object sender, EventArgs e)
        {
            PortName port = cbPort.SelectedItem as PortName;
            AddressItem address = cbAddress.SelectedItem as AddressItem;
            // Nothing happens unless a port and an address are both selected and a handler is
            // attached.
            if (port != null && address != null && OnConnect != null)
                OnConnect(this, new PortConnectEventArgs(port, address.Value));
        }

        #region Component Designer generated code

        private GroupBox gbPort;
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
            this.SuspendLayout();
            // 
            // gbPort
            // 
            this.gbPort.Controls.Add(this.lPort);
            this.gbPort.Controls.Add(this.cbPort);
            this.gbPort.Controls.Add(this.bUpdate);
            this.gbPort.Controls.Add(this.lAddress);
            this.gbPort.Controls.Add(this.cbAddress);
            this.gbPort.Controls.Add(this.lBaudRate);
            this.gbPort.Controls.Add(this.cbBaudRate);
            this.gbPort.Controls.Add(this.lParity);
            this.gbPort.Controls.Add(this.cbParity);
            this.gbPort.Controls.Add(this.lStopBits);
            this.gbPort.Controls.Add(this.cbStopBits);
            this.gbPort.Controls.Add(this.bConnect);
            this.gbPort.Location = new System.Drawing.Point(3, 3);
            this.gbPort.Size = new System.Drawing.Size(414, 154);
            this.gbPort.Name = "gbPort";
            this.gbPort.Text = "Подключение";
            // 
            // labels
            // 
            this.lPort.AutoSize = true;
            this.lPort.Location = new System.Drawing.Point(6, 22);
            this.lPort.Text = "Порт:";
            this.lAddress.AutoSize = true;
            this.lAddress.Location = new System.Drawing.Point(6, 49);
            this.lAddress.Text = "Адрес:";
            this.lBaudRate.AutoSize = true;
            this.lBaudRate.Location = new System.Drawing.Point(6, 76);
            this.lBaudRate.Text = "Скорость:";
            this.lParity.AutoSize = true;
            this.lParity.Location = new System.Drawing.Point(6, 103);
            this.lParity.Text = "Чётность:";
            this.lStopBits.AutoSize = true;
            this.lStopBits.Location = new System.Drawing.Point(6, 130);
            this.lStopBits.Text = "Стоп-биты:";
            // 
            // combo boxes
            // 
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPort.Location = new System.Drawing.Point(80, 19);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(226, 21);
            this.cbAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAddress.Location = new System.Drawing.Point(80, 46);
            this.cbAddress.Name = "cbAddress";
            this.cbAddress.Size = new System.Drawing.Size(226, 21);
            this.cbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudRate.Location = new System.Drawing.Point(80, 73);
            this.cbBaudRate.Name = "cbBaudRate";
            this.cbBaudRate.Size = new System.Drawing.Size(226, 21);
            this.cbParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbParity.Location = new System.Drawing.Point(80, 100);
            this.cbParity.Name = "cbParity";
            this.cbParity.Size = new System.Drawing.Size(226, 21);
            this.cbStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStopBits.Location = new System.Drawing.Point(80, 127);
            this.cbStopBits.Name = "cbStopBits";
            this.cbStopBits.Size = new System.Drawing.Size(226, 21);
            // 
            // buttons
            // 
            this.bUpdate.Location = new System.Drawing.Point(312, 18);
            this.bUpdate.Name = "bUpdate";
            this.bUpdate.Size = new System.Drawing.Size(98, 23);
            this.bUpdate.Text = "Обновить";
            this.bUpdate.UseVisualStyleBackColor = true;
            this.bUpdate.Click += new System.EventHandler(this.bUpdate_Click);
            this.bConnect.Location = new System.Drawing.Point(312, 126);
            this.bConnect.Name = "bConnect";
            this.bConnect.Size = new System.Drawing.Size(98, 23);
            this.bConnect.Text = "Подключить";
            this.bConnect.UseVisualStyleBackColor = true;
            this.bConnect.Click += new System.EventHandler(this.bConnect_Click);
            // 
            // PortControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbPort);
            this.Name = "PortControl";
            this.Size = new System.Drawing.Size(420, 160);
            this.gbPort.ResumeLayout(false);
            this.gbPort.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
