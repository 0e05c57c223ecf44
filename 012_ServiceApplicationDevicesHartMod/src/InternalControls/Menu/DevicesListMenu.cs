/*
 * Drives the HART modem library's start panel: the user picks a serial port and connects, then
 * chooses a device in a discovery control, then opens a mode from the library menu. The connect
 * button, the discovery control's selection event and any start-page command item all route into
 * the single OnClick handler, which branches on the sender. The exchanger built in the constructor
 * is shared by the discovery control and every mode descriptor. The discovery control and the menu
 * exist only after a successful connect. The mode frame being shown is kept in one field so it can
 * be disposed when the user goes back or the panel is disposed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ServiceApplication.Core;
using System.Collections.Generic;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Hart;

namespace ServiceApplication.Devices.HartModem.InternalControls.Menu
{
    /// <summary>
    /// Меню библиотеки
    /// </summary>
    [ToolboxItem(false)]
    public class DevicesListMenu : UserControl, ILibraryInterfacePart
    {
        private IContainer components;
        private GroupBox gbConnect;
        private Button bConnectDevice;
        private ComboBox cbPortName;
        private Label lPortSelected;
        private FlowLayoutPanel flpMenu;

        private HartModem mLibObject;
        private LibraryMenu mMenu;
        /// <summary>
        /// Frame of the currently opened mode, kept so SelectMode and BeforeDisposing can dispose
        /// it.
        /// </summary>
        private Control mModeControl;
        /// <summary>
        /// Created on a successful connect; while it is null, OnClick's first branch never matches
        /// a real sender.
        /// </summary>
        private Control mDiscoveryControl;
        private HartExchanger mExchanger;

        protected override void Dispose(bool disposing)
        {
            // Runs whether or not disposing is true, and before the designer components are
            // released.
            BeforeDisposing();

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbConnect = new GroupBox();
            this.bConnectDevice = new Button();
            this.cbPortName = new ComboBox();
            this.lPortSelected = new Label();
            this.flpMenu = new FlowLayoutPanel();
            this.gbConnect.SuspendLayout();
            this.flpMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConnect
            // 
            this.gbConnect.Controls.Add(this.bConnectDevice);
            this.gbConnect.Controls.Add(this.cbPortName);
            this.gbConnect.Controls.Add(this.lPortSelected);
            this.gbConnect.Location = new Point(3, 3);
            this.gbConnect.Name = "gbConnect";
            this.gbConnect.Size = new Size(368, 91);
            this.gbConnect.TabIndex = 11;
            this.gbConnect.TabStop = false;
            this.gbConnect.Text = "Подключение";
            // 
            // bConnectDevice
            // 
            this.bConnectDevice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.bConnectDevice.Location = new Point(264, 59);
            this.bConnectDevice.Name = "bConnectDevice";
            this.bConnectDevice.Size = new Size(98, 23);
            this.bConnectDevice.TabIndex = 2;
            this.bConnectDevice.Text = "Подключить";
            this.bConnectDevice.UseVisualStyleBackColor = true;
            this.bConnectDevice.Click += new EventHandler(this.OnClick);
            // 
            // cbPortName
            // 
            this.cbPortName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbPortName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPortName.FormattingEnabled = true;
            this.cbPortName.Location = new Point(6, 32);
            this.cbPortName.Name = "cbPortName";
            this.cbPortName.Size = new Size(356, 21);
            this.cbPortName.TabIndex = 1;
            // 
            // lPortSelected
            // 
            this.lPortSelected.AutoSize = true;
            this.lPortSelected.Location = new Point(6, 16);
            this.lPortSelected.Name = "lPortSelected";
            this.lPortSelected.Size = new Size(190, 13);
            this.lPortSelected.TabIndex = 0;
            this.lPortSelected.Text = "Выберите коммуникационный порт:";
            // 
            // flpMenu
            // 
            this.flpMenu.Controls.Add(this.gbConnect);
            this.flpMenu.Dock = DockStyle.Fill;
            this.flpMenu.Location = new Point(0, 0);
            this.flpMenu.Name = "flpMenu";
            this.flpMenu.Size = new Size(786, 447);
            this.flpMenu.TabIndex = 12;
            // 
            // DevicesListMenu
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.flpMenu);
            this.Name = "DevicesListMenu";
            this.Size = new Size(786, 447);
            this.gbConnect.ResumeLayout(false);
            this.gbConnect.PerformLayout();
            this.flpMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public DevicesListMenu(HartModem libObject)
        {
            InitializeComponent();

            this.mLibObject = libObject;

            PluginInfo devicesVersionInfo = new PluginInfo();
            this.Text = string.Format("Управление прибором {0}", devicesVersionInfo.Name);

            // Добавляем список портов в панель выбора порта
            cbPortName.Items.Clear();
            string[] portNames = SerialPorts.GetSerialPortNames();
            cbPortName.Items.AddRange(portNames);
            // Restores the last used port only if it is still among the ports found now; otherwise
            // nothing is selected.
            if (cbPortName.Items.Contains(SavedContainer<Options>.Instance.PortName))
                cbPortName.SelectedItem = SavedContainer<Options>.Instance.PortName;

            // Created once per panel and then handed to the discovery control and to every mode
            // added by AddMenuItems.
            mExchanger = new HartExchanger(mLibObject);
        }

        private void OnItemClicked(object sender, LibraryMenu.LibraryMenuEventArgs e)
        {
            // Args were set to the shared exchanger in AddMenuItems, so the new mode frame
            // receives it.
            Control frame = e.Descriptor.CreateModeControl(e.Descriptor.Args);

            mModeControl = frame;
            mLibObject.ShowNextControl(frame);
        }

        private void BeforeDisposing()
        {
            if (mModeControl != null)
                mModeControl.Dispose();

            // Closes the modem connection whenever this panel goes away.
            mLibObject.Disconnect();
            gbConnect.Dispose();
        }

        private void AddMenuItems()
        {
            // Each of the six modes gets the same exchanger as its only creation argument.
            ModeDescriptor descriptor;
            descriptor = ControlAddress.GetDescriptor();
            descriptor.Args = new object[] { mExchanger };
            mMenu.AddItem(descriptor);

            descriptor = ControlRange.GetDescriptor();
            descriptor.Args = new object[] { mExchanger };
            mMenu.AddItem(descriptor);

            descriptor = ControlMonitoring.GetDescriptor();
            descriptor.Args = new object[] { mExchanger };
            mMenu.AddItem(descriptor);

            descriptor = ControlTags.GetDescriptor();
            descriptor.Args = new object[] { mExchanger };
            mMenu.AddItem(descriptor);

            descriptor = ControlFixedCurrent.GetDescriptor();
            descriptor.Args = new object[] { mExchanger };
            mMenu.AddItem(descriptor);

            descriptor = ControlService.GetDescriptor();
            descriptor.Args = new object[] { mExchanger };
            mMenu.AddItem(descriptor);
        }

        private void AddMenuItem(Bitmap picture, string title, string description, string command)
        {
            StartPageCommandItem menuItem = new StartPageCommandItem(picture, title, description, command);
            // The control name is derived from the item's text, so items with equal text get equal
            // names.
            menuItem.Name = "spci" + menuItem.Text;
            menuItem.Click += OnClick;
            menuItem.TextAlign = ContentAlignment.TopLeft;
            menuItem.TextImageRelation = TextImageRelation.ImageBeforeText;
            flpMenu.Controls.Add(menuItem);
        }

        private void OnClick(object sender, EventArgs e)
        {
            if (sender == mDiscoveryControl)
            {
                // Clearing first keeps repeated device selections from stacking duplicate items,
                // and leaves the menu empty when SelectDevice returns false.
                mMenu.RemoveItems();
                if (mExchanger.SelectDevice((mDiscoveryControl as IHartDiscoveryControl).GetSelectedIndex()))
                    AddMenuItems();
            }
            else if (sender == bConnectDevice)
            {
                // The chosen port is persisted before connecting, so it is kept even if the
                // connect fails. With no selection, Convert.ToString gives an empty string.
                SavedContainer<Options>.Instance.PortName = Convert.ToString(cbPortName.SelectedItem);
                mLibObject.PortName = SavedContainer<Options>.Instance.PortName;
                // Only a Success code moves on; otherwise the connection group stays visible for
                // another try.
                if (mLibObject.Connect().Code == ExchangeResult.Codes.Success)
                {
                    gbConnect.Hide();
                    mDiscoveryControl = mLibObject.GetHartDiscoveryControl();
                    flpMenu.Controls.Add(mDiscoveryControl);

                    IHartDiscoveryControl discovery = (mDiscoveryControl as IHartDiscoveryControl);
                    // Selection changes come back into this same handler, where the first branch
                    // handles them.
                    discovery.SelectedDeviceChanged += OnClick;
                    discovery.SetExchanger(mExchanger);

                    mMenu = new LibraryMenu();
                    flpMenu.Controls.Add(mMenu);
                    mMenu.AutoSize = true;
                    mMenu.OnItemClicked += OnItemClicked;
                }
            }
            else if (sender is StartPageCommandItem)
            {
                // The whole menu panel is hidden here; SelectMode shows it again.
                flpMenu.Hide();
                ICommand menu = (ICommand)sender;

                SelectMode(menu.Command);
            }
        }

        /// <summary>
        /// Returns to the menu: disposes the open mode frame, if any, and shows the menu panel
        /// again.
        /// </summary>
        private void SelectMode(string mode)
        {
            if (mModeControl != null)
            {
                mModeControl.Dispose();
                mModeControl = null;
            }

            flpMenu.Show();
        }

        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
            // Called when this panel comes back from the stack, so the previous mode frame is
            // released.
            this.SelectMode(string.Empty);
        }

        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }
        #endregion
    }
}
