/*
 * Builds a device's menu of modes on a background worker and fills a LibraryMenu according to the
 * access level the device reports. InitializeData and PrepareControlBackFromStack both go through
 * StartUpdate. StartUpdate reopens the driver on the stored HID path, checks it with a chip-id
 * exchange, connects and reads block information, then queues UpdateCompleted or UpdateFailed, and
 * both of these rebuild the menu. Clicking an item builds that mode's control from its descriptor
 * and hands it to the library object to show. Submitting a password disables the entry, checks the
 * code on the worker, then runs StartUpdate again so the menu follows the new access level.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Info;
using ServiceApplication.Devices.m520.InternalControls.Passwords;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m520.InternalControls.Menu
{
    [ToolboxItem(false)]
    public partial class DeviceMenu : UserControl, ILibraryInterfacePart
    {
        #region --------- Fields ---------

        /// <summary>
        /// Device library object: supplies the driver, block information, plugin info and host
        /// window used throughout the menu.
        /// </summary>
        private Selroren520 mLibObject;
        private LibraryMenu mMenu;
        /// <summary>
        /// Device exchanges go through EnqueueAsyncMethod, and their results come back through
        /// EnqueueSyncMethod; the worker is disposed before the driver is closed.
        /// </summary>
        private ThreadWorker mWorker;
        /// <summary>
        /// Path handed to Driver.Open on every connection check; when it is null, CheckConnection
        /// returns false and the menu is rebuilt through UpdateFailed.
        /// </summary>
        private string mHidDevicePath;
        /// <summary>
        /// Mode control most recently created by OnItemClicked, kept so it can be disposed on
        /// return to this menu or on dispose.
        /// </summary>
        private Control mModeControl;
        /// <summary>
        /// Password entry, kept only while access is Guest and set back to null once access rises.
        /// </summary>
        private ControlPasswords mPasswordsControl;

        #endregion

        #region --------- Construction ---------

        public DeviceMenu(Selroren520 libObject, string devicePath)
        {
            InitializeComponent();

            mLibObject = libObject;
            mHidDevicePath = devicePath;

            Text = "Режимы";

            mModeControl = null;
            mPasswordsControl = null;

            mMenu = new LibraryMenu();
            Controls.Add(mMenu);
            mMenu.Dock = DockStyle.Fill;
            // Every item click goes to OnItemClicked, which builds the mode control from the
            // clicked descriptor.
            mMenu.OnItemClicked += OnItemClicked;

            mWorker = new ThreadWorker();
        }

        #endregion

        #region --------- Private methods ---------

        /// <summary>
        /// Called from Dispose whatever the disposing flag is. The open mode goes with the menu
        /// that made it; the worker is disposed before the driver is closed.
        /// </summary>
        private void BeforeDisposing()
        {
            if (mModeControl != null)
                mModeControl.Dispose();
            mWorker.Dispose();

            mLibObject.Driver.Close();
        }

        private void UpdateDeviceMenu()
        {
            mMenu.SuspendLayout();

            // Each rebuild starts from an empty menu, so repeated updates do not stack entries.
            mMenu.RemoveItems();

            mMenu.AddItem(ElectronicBlockInfoControl.GetDescriptor(mLibObject), true, new Size(500, 100));

            for (int i = 0; i < mLibObject.BlockInfo.Modules.Length; i++)
            {
                ModeDescriptor descriptor
                    = ModuleInfoControl.GetDescriptor(mLibObject, i);
                // With Args set, OnItemClicked passes the library object and the module index, not
                // just the library object; for module 2 the array is { mLibObject, 2 }.
                descriptor.Args = new object[] { mLibObject, i };
                // The flag is true only for the final module: with three modules, only i == 2
                // passes true.
                mMenu.AddItem(descriptor,
                              i == mLibObject.BlockInfo.Modules.Length - 1,
                              new Size(400, 100));
            }

            // RemoveItems above has disposed the last password entry, so a fresh one is built
            // while the block stays locked.
            if (mLibObject.BlockInfo.Access == AccessLevel.Guest)
            {
                // The entry is rebuilt when it was never made or when the previous RemoveItems
                // disposed it; only a fresh entry gets the mask and event handlers.
                if (mPasswordsControl == null || mPasswordsControl.IsDisposed)
                {
                    mPasswordsControl = new ControlPasswords();
                    mPasswordsControl.Mask = ((IAccessProtected)mLibObject.PluginInfo).Mask;
                    mPasswordsControl.OnShowCodes +=
                        mDeviceSelector_ShowLibraryCodes;
                    mPasswordsControl.OnCheckCode += mPasswordsControl_OnCheckCode;
                    mMenu.AddItem(mPasswordsControl, true);
                }
                else
                {
                    // Re-enabled because mPasswordsControl_OnCheckCode disables it before a code
                    // check; a check that leaves access at Guest lands here.
                    mPasswordsControl.Enabled = true;
                    mMenu.AddItem(mPasswordsControl, true);
                }
            }
            else if (mPasswordsControl != null)
            {
                // Once access is above Guest, the entry is dropped and the next Guest rebuild
                // creates a new one.
                mPasswordsControl.Dispose();
                mPasswordsControl = null;
            }

            mMenu.AddItem(Measure.ControlMeasure.GetDescriptor());
            mMenu.AddItem(Generation.ControlGeneration.GetDescriptor());
            // Measure and generation are always listed; the rest need at least User in the
            // AccessLevel ordering.
            if (mLibObject.BlockInfo.Access >= AccessLevel.User)
                mMenu.AddItem(Presets.ControlPresets.GetDescriptor());
            if (mLibObject.BlockInfo.Access >= AccessLevel.User)
                mMenu.AddItem(Archives.ControlArchives.GetDescriptor());
            if (mLibObject.BlockInfo.Access >= AccessLevel.User)
                mMenu.AddItem(Archives.ControlMonitoringArchives.GetDescriptor());
            if (mLibObject.BlockInfo.Access >= AccessLevel.User)
                mMenu.AddItem(Hart.ControlHart.GetDescriptor());
            if (mLibObject.BlockInfo.Access >= AccessLevel.User)
                mMenu.AddItem(Remote.ControlRemote.GetDescriptor());
            if (mLibObject.BlockInfo.Access >= AccessLevel.User)
                mMenu.AddItem(Setup.SetupMenu.GetDescriptor());
            if (mLibObject.BlockInfo.Access >= AccessLevel.User)
                mMenu.AddItem(Adc.ControlAdc.GetDescriptor());
            if (mLibObject.BlockInfo.Access >= AccessLevel.User)
                mMenu.AddItem(Eeprom.ControlEeprom.GetDescriptor());
            mMenu.AddItem(Errors.ControlErrors.GetDescriptor());

            mMenu.ResumeLayout();
        }

        private void StartUpdate()
        {
            // All driver work runs inside this worker method, not in the caller.
            mWorker.EnqueueAsyncMethod(() =>
            {
                if (CheckConnection())
                {
                    ExchangeResult result = mLibObject.Connect();
                    // Both steps must succeed; InitializeInformation runs only when Connect's
                    // result counts as true.
                    if (result && mLibObject.InitializeInformation())
                    {
                        mWorker.EnqueueSyncMethod(UpdateCompleted);
                    }
                    else
                    {
                        // On failure the menu is still rebuilt from whatever block information the
                        // library object holds, and the link is dropped.
                        mWorker.EnqueueSyncMethod(UpdateFailed);
                        mLibObject.Disconnect();
                    }
                }
                else
                {
                    mWorker.EnqueueSyncMethod(UpdateFailed);
                }
            });
        }

        private bool CheckConnection()
        {
            bool isConnected = false;
            // An open driver is closed and given 50 ms before reopening, so each check starts from
            // a closed driver.
            if (mLibObject.Driver.IsOpen) 
            {
                mLibObject.Driver.Close();
                System.Threading.Thread.Sleep(50);
            }
            if ((mHidDevicePath != null) &&
                    (mLibObject.Driver.Open(mHidDevicePath)))
            {
                // The cast yields null when the answer is of another type; the answer is then
                // turned into the connection flag through its own conversion to bool.
                Driver520InfoAnswerGetChipId result 
                    = mLibObject.Driver.Exchange(new Driver520InfoRequestGetChipId())
                            as Driver520InfoAnswerGetChipId;
                isConnected = result;
            }
            return isConnected;
        }

        private void UpdateCompleted()
        {
            UpdateDeviceMenu();
        }

        /// <summary>
        /// Failure rebuilds the menu just as success does, so the user always gets a menu back.
        /// </summary>
        private void UpdateFailed()
        {
            UpdateDeviceMenu();
        }

        private void OnItemClicked(object sender, LibraryMenu.LibraryMenuEventArgs e)
        {
            // Descriptors without Args, such as the fixed modes, get an array holding only the
            // library object.
            Control modeControl = (e.Descriptor.Args != null)
                ? e.Descriptor.CreateModeControl(e.Descriptor.Args)
                : e.Descriptor.CreateModeControl(new object[] { mLibObject });
            mModeControl = modeControl;
            // The library object takes over showing the control; this menu keeps only a reference
            // for disposal.
            mLibObject.ShowNextControl(modeControl);
        }

        private void mPasswordsControl_OnCheckCode(object sender, EventArgs e)
        {
            if (mPasswordsControl != null)
            {
                // Disabled so a second code cannot be submitted while the check is running on the
                // worker.
                mPasswordsControl.Enabled = false;

                mWorker.EnqueueAsyncMethod(() =>
                                               {
                                                   // CheckCode's outcome is not inspected here; the
                                                   // following StartUpdate reads the resulting access
                                                   // level.
                                                   mLibObject.CheckCode(
                                                       mPasswordsControl.Password);
                                                   // Whatever the check gives, a full reconnect and
                                                   // menu rebuild follow, re-enabling or removing the
                                                   // password entry.
                                                   mWorker.EnqueueSyncMethod(
                                                       StartUpdate);
                                               });
            }
        }

        private void mDeviceSelector_ShowLibraryCodes(object sender, ShowLibraryCodeEventArgs e)
        {
            // Forwards the codes from the password entry to the host window.
            mLibObject.HostWindow.ShowLibrary(e.PluginCodesInfo);
        }

        #endregion

        #region ILibraryInterfacePart Members

        /// <summary>
        /// Called on return to this menu: clears the items, disposes the mode that was open, and
        /// reloads from the device.
        /// </summary>
        public void PrepareControlBackFromStack()
        {
            mMenu.RemoveItems();

            if (mModeControl != null)
            {
                mModeControl.Dispose();
                mModeControl = null;
            }

            StartUpdate();
        }

        public void RevokeControlFromInterface()
        {
        }

        /// <summary>
        /// The first load of the menu goes through the same path as a return from the stack.
        /// </summary>
        public void InitializeData()
        {
            StartUpdate();
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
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

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
