/*
 * A control that connects to a remote server at the typed address, asks it for its devices, and
 * shows one menu item per device. Clicking an item creates a DeviceMenu control for that device
 * and hands it to the library object. The network calls run as async work on mWorker, and the menu
 * rebuild is handed back through EnqueueSyncMethod. The address is loaded from the saved options
 * on construction and written back on disposal. mModeControl holds the device control opened last,
 * and it is disposed when this control is shown again or disposed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Classes.Options;
using ServiceApplication.Devices.m520.Classes.Remote;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.Client
{
  [System.ComponentModel.ToolboxItem(false)]
  public partial class ControlClient : UserControl, ILibraryInterfacePart
  {
    private Selroren520            mLibObject;
    private ThreadWorker         mWorker;
    /// <summary>
    /// This is the device control opened last from the menu, or null if none is open.
    /// </summary>
    private Control              mModeControl;
    private RemoteClient         mClient;
    private LibraryMenu          mMenu;


    #region Инициализация

    public ControlClient(Selroren520 libObject)
    {
      InitializeComponent();
      mLibObject = libObject;
      // GetDescriptor supplies the name shown as this control's text.
      this.Text = GetDescriptor().Name;

      mWorker = new ThreadWorker();
      mWorker.IdleMethod = mWorkerIdle;
      mModeControl = null;

      mClient = new RemoteClient();
      mClient.OnLog += OnClientLog;

      mMenu = new LibraryMenu();
      mMenu.OnItemClicked += OnItemClicked;
      panelMenuHost.Controls.Add(mMenu);
      mMenu.Dock = DockStyle.Fill;

      // The saved client URI replaces the address that the designer put in the text box.
      LoadSettings();
    }


    /// <summary>
    /// Перед закрытием контрола при помощи его диспозитива или при закрытии библиотеки.
    /// </summary>
    private void BeforeDisposing()
    {
      if (mModeControl != null)
      {
        mModeControl.Dispose();
        mModeControl = null;
      }
      // The device control is released first, then the connection is closed and the worker
      // stopped. The address the user typed last is saved at the end.
      mClient.Disconnect();
      mWorker.Dispose();
      SaveSettings();
    }


    /// <summary>
    /// При закрытии контрола и дочерних контролов из их кэша.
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


    private void mWorkerIdle()
    {
    }


    static public ModeDescriptor GetDescriptor()
    {
      ModeDescriptor info = new ModeDescriptor("Клиент"
                                              , "Клиент управления калибратором по сети."
                                              , Resources.icon_default
                                              , typeof(ControlClient)
                                              );

      return info;
    }


    private void AddLog(string message)
    {
    }


    private void OnClientLog(object sender, RemoteClient.LogEventArgs ea)
    {
      AddLog(ea.Message);
    }


    private void bUpdateDevicesList_Click(object sender, EventArgs e)
    {
      string uri = tbAddress.Text;
      if (!uri.EndsWith("/"))
      {
        uri += "/";
      }
      uri += RemoteServer.ChannelPage;

      // The connection is torn down and opened again on the worker, so each click starts a fresh
      // connection without blocking the UI thread.
      mWorker.EnqueueAsyncMethod(
        delegate()
        {
          mClient.Disconnect();
          mClient.Connect(uri);
          Devices.m520.Driver.Classes.Selroren520Info[] infos = mClient.GetInfos();

          // The menu is rebuilt through EnqueueSyncMethod, and the infos array reaches it through
          // the closure. Old items are removed first, so repeated queries replace the list rather
          // than extend it.
          mWorker.EnqueueSyncMethod(
            delegate()
            {
              mMenu.RemoveItems();
              foreach (Devices.m520.Driver.Classes.Selroren520Info info in infos)
              {
                // The item text has two lines: the serial number, then the device id.
                string summary = string.Format("# {0}\nId {1}", info.DeviceSerialNumber, info.DeviceId);
                string deviceUri = uri;

                if (!deviceUri.EndsWith("/"))
                {
                  deviceUri += "/";
                }
                // Each device URI extends the channel URI with the device's HID path, so each item
                // addresses one device on that server.
                deviceUri += info.HidInfo.Path;

                ModeDescriptor descriptor = new ModeDescriptor("Lorbefen-520", summary, Resources.pkd, typeof(DeviceMenu));
                // The library object comes first and the device URI second. OnItemClicked relies
                // on index 1 being that string.
                descriptor.Args = new object[] { mLibObject, deviceUri } ;
                mMenu.AddItem(descriptor);
              }
            }
          );
        }
      );
    }


    private void OnItemClicked(object sender, LibraryMenu.LibraryMenuEventArgs e)
    {
      // Only descriptors whose second argument is a string are opened, and every item built in
      // bUpdateDevicesList_Click has one.
      if (e.Descriptor.Args[1] is string)
      {
        Control c = e.Descriptor.CreateModeControl(e.Descriptor.Args);
        mModeControl = c;
        mLibObject.ShowNextControl(c);
      }
    }


    public void PrepareControlBackFromStack()
    {
      // The device control is released when the user comes back to this control, so the next item
      // click creates a fresh one.
      if (mModeControl != null)
      {
        mModeControl.Dispose();
        mModeControl = null;
      }
    }


    public void RevokeControlFromInterface()
    {
      // Ничего не делаем.
    }


    public void InitializeData()
    {
      
    }


    void LoadSettings()
    {
      // SavedContainer<Options>.Instance holds the shared options, and SaveSettings persists them
      // with Save.
      tbAddress.Text = SavedContainer<Classes.Options.Options>.Instance.Remote.ClientUri;
    }


    void SaveSettings()
    {
      SavedContainer<Classes.Options.Options>.Instance.Remote.ClientUri = tbAddress.Text;
      SavedContainer<Classes.Options.Options>.Save();
    }
  }
}
