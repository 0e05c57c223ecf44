/*
 * Provides the start page for a switch device. The user picks a serial port, then a background
 * worker connects and reads device info. On success, the connect box is swapped for a device info
 * box and a menu of setup commands. Clicking a command hides the menu and passes a setup screen to
 * the library object through ShowNextControl. Coming back from that screen goes through
 * SelectMode("home"), which disposes the screen and repeats the read. The worker thread and the UI
 * share mNeedStop, which disposal sets so that a read still in progress ends as failed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.switch1583;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.switch1583
{
    [ToolboxItem(false)]
    public partial class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        /// <summary>
        /// Set once disposal begins and read by the worker thread, so a read that finishes after
        /// that point is reported as failed or cancelled.
        /// </summary>
        bool mNeedStop;
        /// <summary>
        /// Last mode passed to SelectMode, recorded even when the mode matches no case.
        /// </summary>
        string mMode;
        /// <summary>
        /// Setup screen currently opened from this page. It is disposed when the page goes home or
        /// is disposed.
        /// </summary>
        Control mModeControl;
        private Switch1583 mLibObject;

        /// <summary>
        /// Runs the connect-and-read step off the UI thread. RunWorkerCompleted then updates the
        /// controls.
        /// </summary>
        private BackgroundWorker mWorker;

        /// <summary>
        /// class constructor
        /// </summary>
        public MainLibInterface(Switch1583 libObject)
        {
            InitializeComponent();
            mLibObject = libObject;

            mNeedStop = false;
            mLibObject.Driver.OnConnectionLost += Driver_OnConnectionLost;

            // The info box is detached here and added to flpMenu only after a read succeeds, so it
            // is hidden until then.
            gbModuleInfo.Parent = null;
            flpMenu.Parent = this;
            flpMenu.Dock = DockStyle.Fill;

            PluginInfo info = new PluginInfo();
            Text = "СПДМ-КОН";

            // Fills the port list and preselects the saved port only if it is still present;
            // otherwise nothing is selected and Connect does nothing.
            cbPortName.Items.Clear();
            cbPortName.Items.AddRange(SerialPorts.GetSerialPortNames());
            if (cbPortName.Items.Contains(SavedContainer<Options>.Instance.PortName))
            {
                cbPortName.SelectedItem = SavedContainer<Options>.Instance.PortName;
            }

            mWorker = new BackgroundWorker();
            mWorker.DoWork += mWorkerFunction;
            mWorker.RunWorkerCompleted += mWorkCompleted;

            // If the device is already connected, the connect step is skipped and the page goes
            // straight to the menu, which still runs a read.
            if (mLibObject.IsConnected)
            {
                SelectMode("home");
            }
        }

        /// <summary>
        /// When the link drops, the driver is closed; the page itself is not switched back to the
        /// connect box here.
        /// </summary>
        private void Driver_OnConnectionLost(object sender, EventArgs e)
        {
            mLibObject.Driver.Close();
        }

        private void HostWindow_OnDevNodesChanged(object sender, EventArgs e)
        {
            // Enabled is false while gbConnect is disabled during a connect, so the list is not
            // rebuilt under an operation in progress.
            if (Visible && cbPortName.Enabled)
            {
                // The saved port name is restored rather than the current combo selection, so an
                // unsaved choice is lost on refresh.
                object oldSelected = SavedContainer<Options>.Instance.PortName;

                cbPortName.Items.Clear();
                cbPortName.Items.AddRange(SerialPorts.GetSerialPortNames());
                if (cbPortName.Items.Contains(oldSelected))
                {
                    cbPortName.SelectedItem = oldSelected;
                }

                // Opens the list so the user sees the refreshed ports.
                cbPortName.DroppedDown = true;
            }
        }

        /// <summary>
        /// Called from Dispose before components are released, so the worker sees mNeedStop and the
        /// driver event no longer points at a dead control.
        /// </summary>
        private void BeforeDisposing()
        {
            mNeedStop = true;

            // The open mode screen is this page's own: it goes with the page.
            if (mModeControl != null)
                mModeControl.Dispose();

            gbConnect.Dispose();
            mLibObject.Disconnect();

            // Unsubscribing keeps the driver from holding a reference to this disposed page.
            mLibObject.Driver.OnConnectionLost -= Driver_OnConnectionLost;
        }

        private void StartWork(string value)
        {
            // A call while the worker is busy is dropped, not queued. The worker is always started
            // with "read info".
            if (!mWorker.IsBusy)
            {
                mWorker.RunWorkerAsync("read info");
            }
        }

        /// <summary>
        /// Runs on the worker thread. It returns "read info" on success, otherwise a failure tag,
        /// and mWorkCompleted branches only on "read info".
        /// </summary>
        private void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            string lastResult = string.Empty;

            string operToRun = Convert.ToString(e.Argument);

            ExchangeResult lastOper = ExchangeResult.With(ExchangeResult.Codes.Success);

            if (operToRun == "read info")
            {
                if (mLibObject.IsConnected)
                {
                    lastOper = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
                else
                {
                    // Connects only when not already connected, so a return to home reuses a live
                    // link.
                    lastOper = mLibObject.Connect();
                }

                if (lastOper == true)
                {
                    // Gives disposal a short window to set mNeedStop before success is reported.
                    System.Threading.Thread.Sleep(50);
                    if (mNeedStop)
                    {
                        lastOper = ExchangeResult.With(ExchangeResult.Codes.Failed);
                    }

                    if (lastOper == true)
                    {
                        lastResult = operToRun;
                        Statuses.Instance.SetMessage("Чтение информации завершено", mLibObject.StatusId);
                    }
                    else
                    {
                        mLibObject.Disconnect();
                        lastResult = "read info failed";
                        Statuses.Instance.SetMessage("Чтение информации не удалось", mLibObject.StatusId);
                    }
                }
                else
                {
                    // InvalidArgument from Connect is reported as a serial number not found; every
                    // other failure is reported as a plain connection failure. Both paths
                    // disconnect.
                    if (lastOper.Code == ExchangeResult.Codes.InvalidArgument)
                    {
                        Statuses.Instance.SetMessage("Серийный номер не найден", mLibObject.StatusId);

                        mLibObject.Disconnect();
                        lastResult = "invalid serial key";
                    }
                    else
                    {
                        mLibObject.Disconnect();
                        Statuses.Instance.SetMessage("Подключение не удалось", mLibObject.StatusId);
                        lastResult = "connection failed";
                    }
                }
            }

            if (mNeedStop)
            {
                Statuses.Instance.SetMessage("Операция отменена", mLibObject.StatusId);
            }

            e.Result = lastResult;
        }

        /// <summary>
        /// Runs after the worker ends. Success replaces the connect box with the info box and menu;
        /// any other result re-enables the connect box for another try.
        /// </summary>
        private void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // this is the function which called after background worker was complete
            string lastResult = Convert.ToString(e.Result);

            if (lastResult == "read info")
            {
                gbConnect.Hide();
                gbModuleInfo.Visible = true;
                flpMenu.Controls.Add(gbModuleInfo);
                // The flow break puts the command items on the row after the info box.
                flpMenu.SetFlowBreak(gbModuleInfo, true);
                gbModuleInfo.Visible = true;
                AddMenuItems();
            }
            else
            {
                gbConnect.Enabled = true;
                gbConnect.Show();
            }
        }

        // это менюшка ниже
        #region Internal operations
        private void menuItem_Click(object sender, EventArgs e)
        {
            if (sender == bConnectDevice)
            {
                if (cbPortName.SelectedItem != null)
                {
                    // The chosen port is saved to the options before connecting, so it is
                    // preselected next time even if the connect fails.
                    SavedContainer<Options>.Instance.PortName = Convert.ToString(cbPortName.SelectedItem);
                    mLibObject.PortName = SavedContainer<Options>.Instance.PortName;

                    // Disabled until mWorkCompleted re-enables it on failure, which blocks
                    // repeated clicks during a connect.
                    gbConnect.Enabled = false;
                    StartWork("read info");
                }
            }
            else if (sender is StartPageCommandItem)
            {
                // The menu is hidden here and shown again only by SelectMode("home").
                flpMenu.Hide();
                ICommand comm = sender as ICommand;
                SetLocalInterfaceState(comm.Command, false);
            }
        }

        /// <summary>
        /// isBackNavigation is not used; the mode alone decides the result.
        /// </summary>
        private void SetLocalInterfaceState(string mode, bool isBackNavigation)
        {
            SelectMode(mode);
        }

        /// <summary>
        /// For example, "setup_ext" creates the external setup screen, sets UseBoard to External
        /// and shows that screen. "home" tears the screen down and re-reads, and the menu is
        /// rebuilt when that read succeeds.
        /// </summary>
        private void SelectMode(string mode)
        {
            switch (mode)
            {
                case "setup_int":
                    mModeControl = new ControlSetupInt(mLibObject);
                    mModeControl.Text = "Настройка";
                    mLibObject.UseBoard = BoardInUse.Internal;
                    mLibObject.ShowNextControl(mModeControl);
                    break;

                case "setup_ext":
                    mModeControl = new ControlSetupExt(mLibObject);
                    mModeControl.Text = "Настройка";
                    mLibObject.UseBoard = BoardInUse.External;
                    mLibObject.ShowNextControl(mModeControl);
                    break;

                case "home":
                    if (mModeControl != null)
                    {
                        mModeControl.Dispose();
                        mModeControl = null;
                    }

                    flpMenu.Show();
                    // Old items are removed before the read, so a successful read does not add
                    // duplicates.
                    ClearMenuItems();
                    StartWork("read info");
                    break;
            }

            mMode = mode;
        }

        private void AddMenuItems()
        {
            StartPageCommandItem menuItem;

            // Кнопка и команда, которые вызывают функцию настройки внутреннего 1583
            menuItem = new StartPageCommandItem(ServiceApplication.Devices.switch1583.Properties.Resources.icon_setup,
                                                "Внутренний коммутатор", "Настройка и проверка внутреннего коммутатора",
                                                "setup_int");

            menuItem.Name = "spci" + menuItem.Text;
            menuItem.Click += menuItem_Click;
            menuItem.TextAlign = ContentAlignment.TopLeft;
            menuItem.TextImageRelation = TextImageRelation.ImageBeforeText;

            flpMenu.Controls.Add(menuItem);
            
            // The external switch item is added only when the library object reports an external
            // board as connected.
            if (mLibObject.ExtConnected)
            {
                // Кнопка и команда, которые вызывают функцию настройки внешнего 1583
                menuItem = new StartPageCommandItem(ServiceApplication.Devices.switch1583.Properties.Resources.icon_setup,
                                                "Внешний коммутатор", "Настройка и проверка внешнего коммутатора",
                                                "setup_ext");

                menuItem.Name = "spci" + menuItem.Text;
                menuItem.Click += menuItem_Click;
                menuItem.TextAlign = ContentAlignment.TopLeft;
                menuItem.TextImageRelation = TextImageRelation.ImageBeforeText;

                flpMenu.Controls.Add(menuItem);
            }
        }

        /// <summary>
        /// Removes all start page menu items
        /// </summary>
        private void ClearMenuItems()
        {
            // The loop counts down, so RemoveAt does not shift items that are still to be checked.
            // Only command items are removed, so the two group boxes remain.
            for (int i = flpMenu.Controls.Count - 1; i >= 0; i--)
            {
                if (flpMenu.Controls[i] is StartPageCommandItem)
                {
                    Control control = flpMenu.Controls[i];
                    flpMenu.Controls.RemoveAt(i);
                    control.Dispose();
                }
            }
        }
        #endregion

        #region Public interface functions
        /// <summary>
        /// Preparations before controls are shown from control stack
        /// </summary>
        public void PrepareControlBackFromStack()
        {
            // Coming back from a setup screen reuses the home path: the screen is disposed, the
            // menu is cleared and device info is read again.
            SelectMode("home");
        }

        /// <summary>
        /// Preparations before this device control is being removed from interface
        /// </summary>
        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }
        #endregion
    }
}
