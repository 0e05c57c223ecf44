/*
 * Start page of the signals board plugin. The user picks a serial port and address, the device is
 * probed in the background, and the page then shows block info and a menu of mode pages. Slow
 * serial work runs on a ThreadWorker through EnqueueAsyncMethod, and results come back through
 * EnqueueSyncMethod, which updates the child controls. The probes take the driver with Wait and
 * Release, keyed by the instance name. Choosing a menu item hides the menu and pushes a mode page;
 * coming back from that page reconnects and rebuilds the menu.
 */
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.SignalsBoard.Classes;
using ServiceApplication.Devices.SignalsBoard.InternalControls.Errors;
using ServiceApplication.Devices.SignalsBoard.InternalControls.Info;
using ServiceApplication.Devices.SignalsBoard.InternalControls.Modes;
using ServiceApplication.Devices.SignalsBoard.InternalControls.PortSelector;
using ServiceApplication.Devices.SignalsBoard.InternalControls.Setup;
using ServiceApplication.Devices.SignalsBoard.Properties;
using ServiceApplication.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace ServiceApplication.Devices.SignalsBoard.InternalControls
{
    [ToolboxItem(false)]
    public class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        /// <summary>
        /// Mode page last pushed by SelectMode; it is disposed and cleared when the menu is
        /// restored or this control is disposed.
        /// </summary>
        private Control mModeControl = null;
        private PortControl mPortControl;
        /// <summary>
        /// Device object shared with the mode pages; it holds the driver, port name, address and
        /// block info used here.
        /// </summary>
        TestSignalsBoard mLibObject;
        /// <summary>
        /// Background queue for serial work; BeforeDisposing disposes it before the port control
        /// and device are torn down.
        /// </summary>
        ThreadWorker mWorker;
        /// <summary>
        /// Created on the first successful info read and reused on later reads.
        /// </summary>
        ElectronicBlockInfoControl mControlBlockInfo;

        enum WorkState
        {
            None,
            ReadInfoOnConnect,
            ReadInfoOnReturn,
            ReadInfoCompleted,
            ReadInfoFailed,
            UpdatePortsList,
            UpdatePortsListCompleted
        }

        
        public MainLibInterface(TestSignalsBoard libObject)
        {
            InitializeComponent();
            Text = "Устройство формирования сигналов";
            mLibObject = libObject;
            // BeforeDisposing removes this handler; without that, the driver would keep a
            // reference to this control.
            mLibObject.Driver.OnConnectionLost += Driver_OnConnectionLost;

            flpMenu.Parent = this;

            mPortControl = new PortControl();
            flpMenu.Controls.Add(mPortControl);
            flpMenu.SetFlowBreak(mPortControl, true);
            // Offers addresses 0 to 15 plus an auto-search entry with the value -1.
            for (int indexAddress = 0; indexAddress < 16; indexAddress++)
                mPortControl.AddressAdd(indexAddress);
            mPortControl.AddressAdd("Автопоиск", -1);
            // Restores the last saved address and port name from the persisted options.
            mPortControl.AddressSet(SavedContainer<Classes.Options.Options>.Instance.Connection.Address);
            mPortControl.SetPortName(SavedContainer<Classes.Options.Options>.Instance.Connection.PortName);

            // Fixes the line at 57600 baud, odd parity and one stop bit, and locks these fields in
            // the UI.
            mPortControl.BaudRate = 57600;
            mPortControl.BaudRateEnabled = false;
            mPortControl.Parity = System.IO.Ports.Parity.Odd;
            mPortControl.ParityEnabled = false;
            mPortControl.StopBits = System.IO.Ports.StopBits.One;
            mPortControl.StopBitsEnabled = false;
            mPortControl.OnConnect += new EventHandler<PortConnectEventArgs>(mPortControl_PortConnect);
            mPortControl.OnUpdatePortsList += new EventHandler(mPortControl_OnUpdatePortsList);

            mWorker = new ThreadWorker();

            mControlBlockInfo = null;
        }

        /// <summary>
        /// Probes each system serial port in turn on the worker, showing progress in the status
        /// bar, then sorts the results and passes them to the port list on the UI side.
        /// </summary>
        private void mPortControl_OnUpdatePortsList(object sender, EventArgs e)
        {
            mWorker.EnqueueAsyncMethod(() => {
                // Заполнение списка найденными системными именами COM Устройствами
                List<PortName> ports = new List<PortName>();
                string[] portNames = SerialPorts.GetSerialPortNames();
                int portIndex = 1;
                int portCount = portNames.Length;

                // Поиск новых последовательных устройств
                foreach (string portName in portNames) {
                    // portIndex counts from 1, so the second of three ports shows as 2 of 3.
                    Statuses.Instance.Show(portIndex, portCount, string.Format("Проверка порта {0} из {1} - {2}", portIndex, portCount, portName), mLibObject.StatusId);
                    portIndex++;

                    PortName name = CheckComPort(portName);
                    ports.Add(name);
                }

                Statuses.Instance.Remove(mLibObject.StatusId);
                // List.Sort needs PortName to be comparable, or it throws
                // InvalidOperationException.
                ports.Sort();

                // Обновление списка портов в таблице
                mWorker.EnqueueSyncMethod(()=>{
                    mPortControl.PortsAssign(ports);
                });
            });
        }

        void Driver_OnConnectionLost(object sender, EventArgs e)
        {
            mLibObject.Driver.Close();
        }

        private void HostWindow_OnDevNodesChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Tears down in this order: stop the worker, dispose any mode page and the port control,
        /// disconnect the device, then unhook the driver event.
        /// </summary>
        void BeforeDisposing()
        {
            mWorker.Dispose();
            if (mModeControl != null) {
                mModeControl.Dispose();
                mModeControl = null;
            }
            mPortControl.Dispose();
            mLibObject.Disconnect();
            mLibObject.Driver.OnConnectionLost -= Driver_OnConnectionLost;
        }

        void menuItem_Click(object sender, EventArgs e)
        {
            // Only menu buttons carry a command string; the menu stays hidden while the chosen
            // mode page is shown.
            if (sender is StartPageCommandItem) {
                flpMenu.Hide();
                ICommand cmd = (ICommand)sender;
                SelectMode(cmd.Command);
            }
        }

        void mPortControl_PortConnect(object sender, PortConnectEventArgs e)
        {
            mLibObject.PortName = e.Port.FullName;
            // Addresses outside 0 to 15, such as the -1 auto-search entry, leave the device
            // address and the saved option unchanged.
            if (e.Address >= 0 && e.Address <= 15) {
                mLibObject.Address = e.Address;
                SavedContainer<Classes.Options.Options>.Instance.Connection.Address = e.Address;
            }
            // The port selector stays disabled until ReadInfoFailed enables it again; old menu
            // buttons are removed before the new read starts.
            mPortControl.Enabled = false;
            ClearMenuItems();
            ReadInfo();
        }

        /// <summary>
        /// Probes the port on the worker. For a confirmed board it connects and reads information,
        /// then finishes on the UI side with ReadInfoCompleted or ReadInfoFailed. A failed connect
        /// or info read disconnects again.
        /// </summary>
        private void ReadInfo()
        {
            mWorker.EnqueueAsyncMethod(() => {
                DeviceMode mode = CheckMode();
                switch (mode)
                {
                    case DeviceMode.SignalsBoard:
                        ExchangeResult res = ExchangeResult.With(ExchangeResult.Codes.Success);
                        res = mLibObject.Connect();
                        if (res && mLibObject.InitializeInformation()) {
                            mWorker.EnqueueSyncMethod(ReadInfoCompleted);
                        } else {
                            mWorker.EnqueueSyncMethod(ReadInfoFailed);
                            mLibObject.Disconnect();
                        }
                        break;
                    case DeviceMode.Undefined:
                        mWorker.EnqueueSyncMethod(ReadInfoFailed);
                        break;
                }
            });
        }

        /// <summary>
        /// Reopens the port and asks for the chip id; a valid answer marks it as a signals board.
        /// If the driver lock is not obtained within 5000 ms, or the port does not open, the mode
        /// stays Undefined.
        /// </summary>
        private DeviceMode CheckMode()
        {
            DeviceMode mode = DeviceMode.Undefined;
            if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName)) {
                if (mLibObject.Driver.IsOpen)
                    mLibObject.Driver.Close();
                if (mLibObject.Driver.Open(mLibObject.PortName)) {
                    DriverUartInfoAnswerGetChipId answerChipId = mLibObject.Driver.Exchange(new DriverUartInfoRequestGetChipId()) as DriverUartInfoAnswerGetChipId;
                    if (answerChipId) {
                        mode = DeviceMode.SignalsBoard;
                    }
                }
                mLibObject.Driver.Release();
            }
            return mode;
        }

        /// <summary>
        /// Hides the port selector, adds the block info panel only once, refreshes its text and
        /// builds the full menu.
        /// </summary>
        private void ReadInfoCompleted()
        {
            mPortControl.Hide();
            if (mControlBlockInfo == null) {
                mControlBlockInfo = new ElectronicBlockInfoControl(mLibObject);
                flpMenu.Controls.Add(mControlBlockInfo);
                flpMenu.SetFlowBreak(mControlBlockInfo, true);
            }
            mControlBlockInfo.UpdateText();
            AddMenuItems(DeviceMode.SignalsBoard);
        }

        /// <summary>
        /// Leaves only the errors item in the menu and hands the port selector back to the user.
        /// </summary>
        private void ReadInfoFailed()
        {
            AddMenuItems(DeviceMode.Undefined);
            mPortControl.Show();
            mPortControl.Enabled = true;
        }

        /// <summary>
        /// Builds the display name for one port. The name stays plain if the lock times out and is
        /// marked blocked if the port cannot be opened. Otherwise the model is appended, and also
        /// the serial number when it can be read, as "name [model #number]".
        /// </summary>
        private PortName CheckComPort(string name)
        {
            PortName pName = new PortName(SerialPorts.ExtractComPortName(name), name);
            if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName)) {
                if (mLibObject.Driver.Open(SerialPorts.ExtractComPortName(name))) {
                    DriverUartInfoAnswerGetModel answerModel =
                        mLibObject.Driver.Exchange(new DriverUartInfoRequestGetModel()) as DriverUartInfoAnswerGetModel;
                    if (answerModel) {
                        pName = new PortName(name, string.Format("{0} [{1}]", name, answerModel.Model));
                        DriverUartInfoAnswerGetSerialNumber answerNumber =
                            mLibObject.Driver.Exchange(new DriverUartInfoRequestGetSerialNumber()) as DriverUartInfoAnswerGetSerialNumber;
                        if (answerNumber) {
                            pName = new PortName(name, string.Format("{0} [{1} #{2}]", name, answerModel.Model, answerNumber.SerialNumber));
                        }
                    }
                    mLibObject.Driver.Close();
                } else {
                    pName = new PortName(name, string.Format("{0} [blocked]", name));
                }
                mLibObject.Driver.Release();
            }
            return pName;
        }

        /// <summary>
        /// Maps a menu command to a new mode page pushed through ShowNextControl. Any other
        /// command, including the empty one sent by PrepareControlBackFromStack, disposes the
        /// current page, shows the menu and restarts the info read.
        /// </summary>
        private void SelectMode(string mode)
        {
            switch (mode)
            {
                case "igen":
                    mModeControl = new ControlIGen(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                case "ugen":
                    mModeControl = new ControlUGen(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                case "imeas":
                    mModeControl = new ControlIMeas(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                case "umeas":
                    mModeControl = new ControlUMeas(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                case "setup":
                    mModeControl = new ControlSetup(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                case "errors":
                    mModeControl = new ControlErrors(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                default:
                    if (mModeControl != null) {
                        mModeControl.Dispose();
                        mModeControl = null;
                    }
                    flpMenu.Show();
                    ClearMenuItems();
                    ReadInfo();
                    break;
            }
        }

        private void AddMenuItems(DeviceMode mode)
        {
            // Mode items appear only for a recognised board at User access or higher; the errors
            // item is added in every case.
            if (mode == DeviceMode.SignalsBoard && mLibObject.BlockInfo.Access >= AccessLevel.User) {
                AddMenuItem(Resources.icon_monitoring, "Iизм", "Отображение тока", "imeas");
                AddMenuItem(Resources.icon_monitoring, "Uизм", "Отображение напряжения", "umeas");
                AddMenuItem(Resources.icon_generation, "Iген", "Воспроизведение тока", "igen");
                AddMenuItem(Resources.icon_generation, "Uген", "Воспроизведение напряжения", "ugen");
                AddMenuItem(Resources.icon_setup, "Настройка", "Изменение настроек калибратора", "setup");
            }
            AddMenuItem(Resources.icon_error, "Ошибки", "Лог ошибок при обмене с электронным блоком", "errors");
        }

        private void AddMenuItem(Bitmap picture, string title, string description, string command)
        {
            StartPageCommandItem btn = new StartPageCommandItem(picture, title, description, command);
            btn.Name = "spci" + btn.Text;
            btn.Click += new EventHandler(menuItem_Click);
            btn.TextAlign = ContentAlignment.TopLeft;
            btn.TextImageRelation = TextImageRelation.ImageBeforeText;
            flpMenu.Controls.Add(btn);
        }

        private void ClearMenuItems()
        {
            // Walks backwards so RemoveAt does not shift indices not yet visited; only menu
            // buttons are removed and disposed, so the port and info controls stay.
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

        /// <summary>
        /// BeforeDisposing runs before the designer cleanup, whatever the disposing flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel flpMenu;

        private void InitializeComponent()
        {
            this.flpMenu = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            //
            // flpMenu
            //
            this.flpMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMenu.Location = new System.Drawing.Point(0, 0);
            this.flpMenu.Name = "flpMenu";
            this.flpMenu.Size = new System.Drawing.Size(845, 481);
            this.flpMenu.TabIndex = 7;
            //
            // MainLibInterface
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.flpMenu);
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(845, 481);
            this.ResumeLayout(false);
        }

        #endregion

    
    }
}
