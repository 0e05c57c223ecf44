/*
 * A user control that starts and stops a network control server on a chosen port. Server log
 * messages are shown in a text box. They reach the UI thread through the worker's sync queue. The
 * port is loaded from saved options when the control is built and saved again on disposal.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Classes.Options;
using ServiceApplication.Devices.m520.Classes.Remote;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.Server
{
    [ToolboxItem(false)]
    public partial class ControlServer : UserControl
    {
        private Selroren520 mLibObject;
        private ThreadWorker mWorker;
        private RemoteServer mServer;

        public ControlServer(Selroren520 libObject)
            : base()
        {
            InitializeComponent();

            mLibObject = libObject;
            Text = ControlServer.GetDescriptor().Name;

            // The worker is created here, on the UI thread, so its timer can later append log text
            // to the box safely.
            mWorker = new ThreadWorker();
            mWorker.IdleMethod = new ThreadedMethod(mWorkerIdle);
            
            mServer = new RemoteServer();
            mServer.OnLog += new EventHandler<RemoteServer.LogEventArgs>(OnServerLog);
            
            LoadSettings();
        }

        private void BeforeDisposing()
        {
            // The order matters: the server stops first, so no new log work arrives. Then the
            // worker stops. Then the port is saved while the control still exists.
            mServer.Stop();
            
            mWorker.Dispose();
            
            SaveSettings();
        }

        /// <summary>
        /// The idle step is left empty, so the worker loop only sleeps and runs queued async tasks.
        /// </summary>
        private void mWorkerIdle()
        {
        }

        public static ModeDescriptor GetDescriptor()
        {
            ModeDescriptor result = new ModeDescriptor("Сервер", "Сервер управления калибратором по сети.", Resources.icon_default, typeof(ControlServer));
            return result;
        }

        void OnServerLog(object sender, RemoteServer.LogEventArgs ea)
        {
            // Log events may come from a server thread, so the append is queued and runs on the
            // next timer tick, up to 250 ms later.
            mWorker.EnqueueSyncMethod(new ThreadedMethod(() => { rtbLog.AppendText(ea.Message + "\n"); }));
        }

        private void bStartServer_Click(object sender, EventArgs e)
        {
            // While the server runs, Start and the port box are locked, so the port cannot change
            // under a live server.
            bStartServer.Enabled = false;
            bStopServer.Enabled = true;
            numPort.Enabled = false;
            rtbLog.Clear();
            
            // numPort limits the value to 1–65535, so the conversion always fits an int.
            int port = Convert.ToInt32(numPort.Value);
            mServer.Start(port);
        }

        private void bStopServer_Click(object sender, EventArgs e)
        {
            mServer.Stop();
            bStartServer.Enabled = true;
            bStopServer.Enabled = false;
            numPort.Enabled = true;
        }

        private void LoadSettings()
        {
            NumericUpDownExtension.AssignValue(numPort, SavedContainer<Options>.Instance.Remote.ServerPort);
        }

        private void SaveSettings()
        {
            SavedContainer<Options>.Instance.Remote.ServerPort = Convert.ToInt32(numPort.Value);
            SavedContainer<Options>.Save();
        }
    }
}
