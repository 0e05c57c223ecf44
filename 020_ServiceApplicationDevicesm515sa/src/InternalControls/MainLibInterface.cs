/*
 * Start page for the calibrator library, where the user picks a serial port and connects. The
 * connect button stores the port and then runs a background "read info" job. That job opens the
 * device connection if needed, reads the device data and reports each stage to the status bar.
 * When the job finishes, the connect group is replaced by the calibrator and module info and the
 * command items. Each command item opens a mode screen through the library object. Going back to
 * "home" disposes that screen, clears the items and runs "read info" again. The worker and
 * disposal share the mWorkRunning flag, which lets disposal wait for a running job.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using ServiceApplication.Types;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core;

using ServiceApplication.Devices.m515sa.Properties;

namespace ServiceApplication.Devices.m515sa.InternalControls
{
    [ToolboxItem(false)]
    public partial class MainLibInterface: UserControl, ILibraryInterfacePart
    {
        /// <summary>
        /// Host used to open the access-codes library from bManageCodes.
        /// </summary>
        IHostWindow mHostWindow;
        /// <summary>
        /// Last mode name passed to SelectMode.
        /// </summary>
        string mMode;
        /// <summary>
        /// Mode screen currently shown, if any; it is disposed when going home and when this page
        /// is disposed.
        /// </summary>
        Control mModeControl;

        Selroren515 mLibObject;
        BackgroundWorker mWorker;
        /// <summary>
        /// Set before the worker starts and cleared when it ends; BeforeDisposing polls it from
        /// another thread, hence volatile.
        /// </summary>
        volatile bool mWorkRunning;

        public MainLibInterface(IHostWindow hostWindow, Selroren515 libObject)
        {
            InitializeComponent();

            mHostWindow = hostWindow;
            mLibObject = libObject;

            // Detaching these groups leaves only the connect group on the start page until a
            // connection succeeds.
            gbModule.Parent = null;

            flpMenu.Parent = this;
            flpMenu.Dock = DockStyle.Fill;

            Classes.PluginInfo pluginInfo = new Classes.PluginInfo();
            Text = string.Format("Удалённое управление прибором {0}", pluginInfo.Name);

            // Lists the current ports and reselects the saved one only if it still exists;
            // otherwise nothing is selected and the connect button does nothing.
            cbPortName.Items.Clear();
            cbPortName.Items.AddRange(SerialPorts.GetSerialPortNames());
            if (cbPortName.Items.Contains(Classes.Options.Options.Instance.Connection.PortName))
                cbPortName.SelectedItem = Classes.Options.Options.Instance.Connection.PortName;

            // The access-codes button is enabled only when the library with this id is loaded.
            IPluginInfo keysLib = Plugins.Instance.GetById(new Guid("{0C4B815C-0CCA-47f7-A853-EF99CF86AE46}"));
            bManageCodes.Enabled = keysLib != null;

            flpMenu.Controls.Remove(gbCalibrator);
            flpMenu.Controls.Remove(gbModule);

            // A single worker is reused for every run; StartWork keeps runs from overlapping.
            mWorker = new BackgroundWorker();
            mWorker.DoWork += new DoWorkEventHandler(mWorkerFunction);
            mWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mWorkCompleted);
        }

        /// <summary>
        /// Refreshes the port list after a device change, but only while the page is visible and
        /// the combo is enabled, that is, not during a connect attempt. It then reselects the saved
        /// port and opens the list.
        /// </summary>
        void HostWindow_OnDevNodesChanged(object sender, EventArgs e)
        {
            if (Visible && cbPortName.Enabled)
            {
                object oldPort = Classes.Options.Options.Instance.Connection.PortName;
                cbPortName.Items.Clear();
                cbPortName.Items.AddRange(SerialPorts.GetSerialPortNames());
                if (cbPortName.Items.Contains(oldPort)) cbPortName.SelectedItem = oldPort;
                
                cbPortName.DroppedDown = true;
            }
        }

        /// <summary>
        /// A request made while a run is busy is dropped, not queued.
        /// </summary>
        void StartWork(string value)
        {
            if (!mWorker.IsBusy)
            {
                mWorkRunning = true;
                mWorker.RunWorkerAsync(value);
            }
        }

        /// <summary>
        /// Runs on the worker thread. Only "read info" does any work; any other value yields an
        /// empty result, which mWorkCompleted treats as a failure.
        /// </summary>
        void mWorkerFunction(object sender, DoWorkEventArgs e)
        {
            string value = Convert.ToString(e.Argument);
            string result = string.Empty;
            bool initialized = true;
            ExchangeResult exres = ExchangeResult.With(ExchangeResult.Codes.Failed);

            if (value == "read info")
            {
                int stagesCount = 3;
                int stageNumber = 0;
                // Shows stage 1 of 2 while the connection is set up.
                Statuses.Instance.Show(1, 2,
                    string.Format("{0}: Подключение...", mLibObject.InstanceName), mLibObject.PluginInfo.Guid);

                bool isOpen;
                // If the port state cannot be queried, the attempt counts as Failed; if the port
                // is already open, Connect is skipped.
                Driver.PKDE pkde = mLibObject.Driver.IsPortOpen(out isOpen);
                if (pkde == Driver.PKDE.Success)
                {
                    if (!isOpen)
                        exres = mLibObject.Connect();
                    else
                        exres = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
                else
                    exres = ExchangeResult.With(ExchangeResult.Codes.Failed);

                // On success the device data is read. On failure the connection is closed and the
                // result string tells mWorkCompleted which case happened.
                if (exres)
                {
                    Statuses.Instance.Show(2, 2,
                        string.Format("{0}: Подключён", mLibObject.InstanceName), mLibObject.PluginInfo.Guid);

                    initialized = mLibObject.InitializeData();

                    if (initialized)
                    {
                        // The post-increment passes 0, so the status shows stage 0 of 3.
                        Statuses.Instance.Show(stageNumber++, stagesCount, string.Format("{0}: Подключение и чтение информации завершено",
                            mLibObject.InstanceName), mLibObject.PluginInfo.Guid);
                        result = value;
                    }
                    else
                    {
                        Statuses.Instance.Show(stageNumber++, stagesCount, string.Format("{0}: Подключение и чтение информации не удалось",
                            mLibObject.InstanceName), mLibObject.PluginInfo.Guid);
                        result = "initialization failed";
                        mLibObject.Disconnect();
                    }
                }
                else if (exres.Code == ExchangeResult.Codes.Failed)
                {
                    Statuses.Instance.Show(0, 2,
                        string.Format("{0}: Не подключён", mLibObject.InstanceName),
                        mLibObject.PluginInfo.Guid);
                    result = "connection failed";
                    mLibObject.Disconnect();
                }
                else if (exres.Code == ExchangeResult.Codes.AccessRestricted)
                {
                    Statuses.Instance.Show(0, 2,
                        string.Format("{0}: Серийный номер не найден", mLibObject.InstanceName),
                        mLibObject.PluginInfo.Guid);
                    result = "invalid serial key";
                    mLibObject.Disconnect();
                }
                else
                {
                    Statuses.Instance.Show(0, 2,
                        string.Format("{0}: Подключён", mLibObject.InstanceName), mLibObject.PluginInfo.Guid);
                    result = value;
                }
            }

            // Clearing the flag here, and not only in mWorkCompleted, lets BeforeDisposing stop
            // waiting as soon as the work ends.
            e.Result = result;
            mWorkRunning = false;
        }

        void mWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            mWorkRunning = false;
            // The page may already be disposed when a run finishes, so no controls are touched.
            if (IsDisposed)
                return;

            string value = Convert.ToString(e.Result);

            // Only the exact "read info" result builds the info page; every failure string
            // restores the connect group.
            if (value == "read info")
            {
                // The flow break after the calibrator group makes the next controls start on a new
                // row.
                flpMenu.Controls.Remove(gbConnect);
                flpMenu.Controls.Add(gbCalibrator);
                flpMenu.SetFlowBreak(gbCalibrator, true);

                bool connected;
                // The returned status is ignored; only the out value decides whether the module
                // group is shown.
                mLibObject.Driver.IsModuleConnected(out connected);
                lDeviceInfo.Text = string.Format("Название: Метран-515/Метран-501\nКалибратор давления портативный\n" +
                    "Код доступа: {0}", mLibObject.GetHash());

                if (connected)
                {
                    StringBuilder stb = new StringBuilder();
                    double suburv;
                    // Builds a comma-separated list, for example subranges 100 and 160 give "100,
                    // 160".
                    foreach (double u in mLibObject.ModuleSubrangesUrv)
                    {
                        suburv = u;
                        if (stb.Length > 0)
                            stb.Append(", ");
                        stb.AppendFormat("{0}", suburv);
                    }

                    lModuleInfo.Text = string.Format("Название: модуль давления\nВПИ: {0} кПа\nПоддиапазоны: {1} кПа",
                        mLibObject.ModuleUrv, stb.ToString());

                    // The flow break moves from the calibrator to the module group, so the command
                    // items start on a row below both.
                    flpMenu.Controls.Add(gbModule);
                    flpMenu.SetFlowBreak(gbCalibrator, false);
                    flpMenu.SetFlowBreak(gbModule, true);
                }
                else
                {
                    flpMenu.Controls.Remove(gbModule);
                }

                AddMenuItems();
            }
            else
            {
                // Restores the connect group only if it is missing, then re-enables the controls
                // that menuItem_Click disabled.
                if (!flpMenu.Controls.Contains(gbConnect))
                {
                    flpMenu.Controls.Remove(gbCalibrator);
                    flpMenu.Controls.Remove(gbModule);
                    flpMenu.Controls.Add(gbConnect);
                }
                bConnectDevice.Enabled = true;
                cbPortName.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes the mode screen, then waits up to 5 seconds, checking every 50 ms, for a
        /// running job to end. It disconnects whether or not the job has finished. gbConnect is
        /// disposed here because, once removed from flpMenu, it is no longer among this control's
        /// children.
        /// </summary>
        void BeforeDisposing()
        {
            // The open mode screen is this page's own: it goes with the page.
            if (mModeControl != null)
                mModeControl.Dispose();

            DateTime dtRequest = DateTime.Now.AddSeconds(5);
            while (mWorkRunning && DateTime.Now < dtRequest)
                Thread.Sleep(50);

            mLibObject.Disconnect();

            gbConnect.Dispose();
        }

        /// <summary>
        /// Shared click handler for both buttons and all command items; it acts according to the
        /// sender.
        /// </summary>
        void menuItem_Click(object sender, EventArgs e)
        {
            if (sender == bConnectDevice)
            {
                if (cbPortName.SelectedItem != null)
                {
                    // Saves the chosen port in the shared options and passes it to the library
                    // object. Both controls stay disabled until a failed run re-enables them.
                    Classes.Options.Options.Instance.Connection.PortName = Convert.ToString(cbPortName.SelectedItem);
                    mLibObject.PortName = Classes.Options.Options.Instance.Connection.PortName;

                    bConnectDevice.Enabled = false;
                    cbPortName.Enabled = false;
                    StartWork("read info");
                }
            }
            else if (sender is StartPageCommandItem)
            {
                // Hides the start menu and switches to the mode named by the clicked item's
                // command.
                flpMenu.Hide();
                ICommand item = (ICommand)sender;
                SetLocalInterfaceState(item.Command, false);
            }
            else if (sender == bManageCodes)
            {
                // Uses the first plugin found with this custom info. With no port selected,
                // Convert.ToString stores an empty port name.
                IPluginInfo[] items = Plugins.Instance.GetByCustomInfo("serial keys");
                if (items != null && items.Length > 0)
                {
                    Classes.Options.Options.Instance.Connection.PortName = Convert.ToString(cbPortName.SelectedItem);
                    mLibObject.PortName = Classes.Options.Options.Instance.Connection.PortName;

                    IPluginInfo keysLib = items[0];
                    mHostWindow.ShowLibrary(keysLib);
                }
            }
        }

        void SetLocalInterfaceState(string mode, bool isBackNavigation)
        {
            SelectMode(mode);
        }

        /// <summary>
        /// "home" disposes the mode screen, shows the menu, removes the old items and reruns "read
        /// info", which adds the items again on success. Each other mode creates a new screen and
        /// passes it to ShowNextControl. An unknown name changes only mMode.
        /// </summary>
        void SelectMode(string mode)
        {
            switch (mode)
            {
                case "home":
                    if (mModeControl != null)
                    {
                        mModeControl.Dispose();
                        mModeControl = null;
                    }
                    flpMenu.Show();
                    ClearMenuItems();
                    StartWork("read info");
                    break;
                case "archive":
                    mModeControl = new InternalControls.Archive.ControlArchive(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                case "monitoring":
                    mModeControl = new InternalControls.Monitoring.ControlMonitoring(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                case "hermetic":
                    mModeControl = new InternalControls.HermTest.ControlHermTest(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
                case "setup":
                    mModeControl = new InternalControls.Setup.ControlSetup(mLibObject);
                    mLibObject.ShowNextControl(mModeControl);
                    break;
            }

            mMode = mode;
        }

        /// <summary>
        /// The monitoring, archive and hermetic items are always added; setup is added only when
        /// the library object reports a connected module. The last argument of each item is one of
        /// the mode names that SelectMode handles.
        /// </summary>
        void AddMenuItems()
        {
            StartPageCommandItem item;

            item = new StartPageCommandItem(Resources.icon_monitoring, "Мониторинг/Измерение",
                "Измерение сигналов с ведением лога", "monitoring");
            item.Name = "spci" + item.Text;
            item.Click += new EventHandler(menuItem_Click);
            item.TextAlign = ContentAlignment.TopLeft;
            item.TextImageRelation = TextImageRelation.ImageBeforeText;
            flpMenu.Controls.Add(item);

            item = new StartPageCommandItem(Resources.icon_dut_archive, "Архив",
                "Чтение и просмотр архива измерений калибратора", "archive");
            item.Name = "spci" + item.Text;
            item.Click += new EventHandler(menuItem_Click);
            item.TextAlign = ContentAlignment.TopLeft;
            item.TextImageRelation = TextImageRelation.ImageBeforeText;
            flpMenu.Controls.Add(item);

            item = new StartPageCommandItem(Resources.icon_hermetical, "Тест герметичности",
                "Проведение теста герметичности", "hermetic");
            item.Name = "spci" + item.Text;
            item.Click += new EventHandler(menuItem_Click);
            item.TextAlign = ContentAlignment.TopLeft;
            item.TextImageRelation = TextImageRelation.ImageBeforeText;
            flpMenu.Controls.Add(item);

            if (mLibObject.IsModuleConnected)
            {
                item = new StartPageCommandItem(Resources.icon_setup, "Настройка",
                    "Настройка модуля давления", "setup");
                item.Click += new EventHandler(menuItem_Click);
                flpMenu.Controls.Add(item);
            }
        }

        void ClearMenuItems()
        {
            // Walks backwards so removing an item does not shift the indexes still to visit. Each
            // removed item is disposed, since removal alone does not dispose it.
            for (int i = flpMenu.Controls.Count - 1; i >= 0; i--)
            {
                if (flpMenu.Controls[i] is StartPageCommandItem)
                {
                    Control ctl = flpMenu.Controls[i];
                    flpMenu.Controls.RemoveAt(i);
                    ctl.Dispose();
                }
            }
        }

        #region ILibraryInterfacePart Members

        /// <summary>
        /// When the host removes the current mode screen, the page returns home.
        /// </summary>
        public void PrevObjectRemoved(object obj)
        {
            if (obj == mModeControl)
            {
                SelectMode("home");
            }
        }
        public void PrepareControlBackFromStack()
        {
            SelectMode("home");
        }
        public void RevokeControlFromInterface()
        {

        }
        public void InitializeData()
        {

        }

        #endregion

        #region Minor code

        /// <summary>
        /// BeforeDisposing runs first, so the wait for the worker and the disconnect happen before
        /// the components and base control are released.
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

        #endregion
    }
}
