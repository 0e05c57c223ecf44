/*
 * Hosts the device library's user interface and switches between a port-selection page and a
 * command menu depending on whether the library reports a connection. The constructor hooks the
 * library's connect event before building the controls, and the monitoring view is created here
 * and handed to the library to display. The control held in currentViewControl is disposed when
 * leaving that view or coming back from the stack.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.IBTM_7M
{
    [ToolboxItem(false)]
    public partial class MainLibInterface : UserControl, ILibraryInterfacePart
    {
        private IHostWindow mHostWindow;
        private IBTM_7MLib mLibObject;
        private Control currentViewControl;

        protected bool IsCurrentViewControlValid { get { return !(currentViewControl == null); } }

        public MainLibInterface(IHostWindow hostWindow, IBTM_7MLib libObject)
        {
            mHostWindow = hostWindow;
            mLibObject = libObject;
            // A successful connect attempt reported by this event shows the menu, but only while
            // no view control is current.
            mLibObject.ConnectAsyncTrial += libObject_ConnectAsyncTrial;

            InitializeComponent();
            InitializeComponentVirtual();
        }

        public void ViewHome()
        {
            if (mLibObject.IsConnected)
            {
                ViewMenu();
            }
            else
            {
                ViewConnect();
            }
        }

        public void ViewMonitoring()
        {
            // Kept so that returning to the menu or from the stack can dispose it.
            currentViewControl = new ControlMonitoring(mLibObject);
            mLibObject.ShowNextControl(currentViewControl);
        }

        public void InitializeData()
        {
        }

        public void PrepareControlBackFromStack()
        {
            if (IsCurrentViewControlValid)
            {
                currentViewControl.Dispose();
            }
            ViewHome();
        }

        public void RevokeControlFromInterface()
        {
        }
   }
}
