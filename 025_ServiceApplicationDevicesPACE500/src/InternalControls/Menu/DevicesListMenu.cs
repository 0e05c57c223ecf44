/*
 * Entry page for the device: the user picks a serial port, the choice is saved in the shared
 * Options instance, and Connect is called. On success the connection group is hidden and a
 * LibraryMenu with the control mode item is added. Choosing that item builds the mode control from
 * its descriptor and hands it to the library object for display. Disposal disposes the current
 * mode control and disconnects the device.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Core;
using ServiceApplication.Devices.PACE5000.Classes.Options;
using Options = ServiceApplication.Devices.PACE5000.Classes.Options.Options;

namespace ServiceApplication.Devices.PACE5000.InternalControls.Menu
{
    [ToolboxItem(false)]
    public class DevicesListMenu : UserControl, ILibraryInterfacePart
    {
        #region fields

        private Pace5k mLibObject;
        private LibraryMenu mMenu;
        /// <summary>
        /// Last control created from the menu; disposed when the page returns to the menu or is
        /// itself disposed.
        /// </summary>
        private Control mModeControl;

        private IContainer components;
        private GroupBox gbConnect;
        private Button bConnectDevice;
        private ComboBox cbPortName;
        private Label lPortSelected;
        private FlowLayoutPanel flpMenu;

        #endregion

        #region c'tor

        public DevicesListMenu(Pace5k libObject)
        {
            InitializeComponent();

            mLibObject = libObject;

            PluginInfo pluginInfo = new PluginInfo();
            Text = string.Format("Управление прибором {0}", pluginInfo.Name);

            // Получить список доступных портов
            string[] portNames = SerialPorts.GetSerialPortNames();

            // Заполнить combobox "cbPortName"
            cbPortName.Items.Clear();
            cbPortName.Items.AddRange(portNames);

            // The saved port is preselected only if it is still among the ports found now;
            // otherwise nothing is selected and Connect does nothing until the user picks one.
            if (cbPortName.Items.Contains(SavedContainer<Options>.Instance.Connection.PortName))
            {
                cbPortName.SelectedItem = SavedContainer<Options>.Instance.Connection.PortName;
            }
        }

        #endregion

        #region methods

        private void OnItemClicked(object sender, LibraryMenu.LibraryMenuEventArgs e)
        {
            // The descriptor's Args carry the library object, set in AddMenuItems, into the new
            // control's creation.
            Control control = e.Descriptor.CreateModeControl(e.Descriptor.Args);
            mModeControl = control;
            mLibObject.ShowNextControl(control);
        }

		private void BeforeDisposing()
		{
            if (mModeControl != null)
            {
                mModeControl.Dispose();

            }

            // The device is disconnected whenever this page goes away, whether or not a mode
            // control was open.
            mLibObject.Disconnect();
            gbConnect.Dispose();
		}

        #region add menu items

        private void AddMenuItems()
        {
			ModeDescriptor descriptor;

            // A single mode is offered; its control receives the library object as its only
            // argument.
            descriptor = ControlCommon.GetDescriptor();
			descriptor.Args = new object[] {mLibObject};
			mMenu.AddItem(descriptor);
        }

        private void AddMenuItem(Bitmap picture, string title, string description, string command)
        {
            // Each item routes its click to OnClick, which treats StartPageCommandItem senders as
            // mode choices.
            StartPageCommandItem startPageItem = new StartPageCommandItem(picture, title, description, command, new object[0]);
            startPageItem.Name = "spci" + startPageItem.Text;
            startPageItem.Click += OnClick;
            startPageItem.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            startPageItem.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            flpMenu.Controls.Add(startPageItem);
        }

        #endregion

        private void OnClick(object sender, EventArgs e)
        {
            // One handler serves two senders: the connect button, and start-page command items.
            if (sender == bConnectDevice)
            {
                if (cbPortName.SelectedItem != null)
                {
                    // The port is saved before connecting, so the choice persists even if Connect
                    // fails.
                    SavedContainer<Options>.Instance.Connection.PortName = Convert.ToString(cbPortName.SelectedItem);
                    mLibObject.PortName = SavedContainer<Options>.Instance.Connection.PortName;

                    var result = mLibObject.Connect();
                    // Only on success is the menu built; on failure the connection group stays
                    // visible for another try.
                    if (result.Code == ExchangeResult.Codes.Success)
                    {
                        gbConnect.Hide();

                        mMenu = new LibraryMenu();
                        AddMenuItems();

                        flpMenu.Controls.Add(mMenu);
                        mMenu.AutoSize = true;
                        mMenu.OnItemClicked += new EventHandler<LibraryMenu.LibraryMenuEventArgs>(OnItemClicked);
                    }
                }
            }
            else if (sender is StartPageCommandItem)
            {
                // The panel is hidden and then shown again by SelectMode after any open mode
                // control is disposed.
                flpMenu.Hide();
                ICommand command = (ICommand)sender;
                SelectMode(command.Command);
            }
        }

        private void SelectMode(string mode)
        {
            if (mModeControl != null)
            {
                mModeControl.Dispose();
                mModeControl = null;
            }

            flpMenu.Show();
        }

        #endregion

        #region ILibraryInterfacePart Members

        /// <summary>
        /// Runs when this page comes back from the stack: any mode control is dropped and the menu
        /// is shown again.
        /// </summary>
        public void PrepareControlBackFromStack() {
            SelectMode(string.Empty);
        }

        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disconnect and child disposal happen before the component container and the base
            // control are disposed.
            BeforeDisposing();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the connection group, holding the label, a drop-down list of ports and the
        /// connect button, sits in a fill-docked flow panel that later also holds the menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbConnect = new System.Windows.Forms.GroupBox();
            this.bConnectDevice = new System.Windows.Forms.Button();
            this.cbPortName = new System.Windows.Forms.ComboBox();
            this.lPortSelected = new System.Windows.Forms.Label();
            this.flpMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.gbConnect.SuspendLayout();
            this.flpMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbConnect
            // 
            this.gbConnect.Controls.Add(this.bConnectDevice);
            this.gbConnect.Controls.Add(this.cbPortName);
            this.gbConnect.Controls.Add(this.lPortSelected);
            this.gbConnect.Location = new System.Drawing.Point(3, 3);
            this.gbConnect.Name = "gbConnect";
            this.gbConnect.Size = new System.Drawing.Size(368, 91);
            this.gbConnect.TabIndex = 11;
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
            this.bConnectDevice.Click += new System.EventHandler(this.OnClick);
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
            // lPortSelected
            // 
            this.lPortSelected.AutoSize = true;
            this.lPortSelected.Location = new System.Drawing.Point(6, 16);
            this.lPortSelected.Name = "lPortSelected";
            this.lPortSelected.Size = new System.Drawing.Size(190, 13);
            this.lPortSelected.TabIndex = 0;
            this.lPortSelected.Text = "Выберите коммуникационный порт:";
            // 
            // flpMenu
            // 
            this.flpMenu.Controls.Add(this.gbConnect);
            this.flpMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMenu.Location = new System.Drawing.Point(0, 0);
            this.flpMenu.Name = "flpMenu";
            this.flpMenu.Size = new System.Drawing.Size(786, 447);
            this.flpMenu.TabIndex = 12;
            // 
            // DevicesListMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flpMenu);
            this.Name = "DevicesListMenu";
            this.Size = new System.Drawing.Size(786, 447);
            this.gbConnect.ResumeLayout(false);
            this.gbConnect.PerformLayout();
            this.flpMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
