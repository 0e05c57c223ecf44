namespace ServiceApplication.Devices.m520.InternalControls.Menu
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using ServiceApplication.Core;

    [ToolboxItem(false)]
    public class DeviceChangeNotifier : UserControl
    {
        #region Constants

        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVEPENDING = 0x8003;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_CONFIGCHANGED = 0x0018;

        #endregion

        #region Fields and Properties

        private IContainer components;

        private Timer mUpdateTimer;

        #endregion

        #region Delegates

        public event System.EventHandler OnDeviceChange;

        #endregion

        #region Public methods

        public DeviceChangeNotifier()
        {
            this.InitializeComponent();

            this.Size = new System.Drawing.Size(1, 1);

            Win32.RegisterForUsbEvents(this.Handle);

            this.mUpdateTimer = new Timer();
            this.mUpdateTimer.Interval = 5000;
            this.mUpdateTimer.Tick += this.mUpdateTimer_Tick;
        }

        #endregion

        #region Private methods

        protected override void Dispose(bool disposing)
        {
            this.BeforeDisposing();
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        private void BeforeDisposing()
        {
            Win32.UnregisterForUsbEvents(this.Handle);

            this.mUpdateTimer.Stop();
            this.mUpdateTimer.Dispose();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                if ((int)m.WParam == DBT_DEVICEARRIVAL
                    || (int)m.WParam == DBT_DEVICEREMOVECOMPLETE
                    || (int)m.WParam == DBT_DEVICEREMOVEPENDING
                    || (int)m.WParam == DBT_CONFIGCHANGED)
                {
                    this.mUpdateTimer.Stop();

                    if (this.Visible)
                    {
                        this.mUpdateTimer.Start();
                    }
                }
            }

            base.WndProc(ref m);
        }

        #endregion

        #region Event Handlers

        private void mUpdateTimer_Tick(object sender, System.EventArgs e)
        {
            this.mUpdateTimer.Stop();

            if (this.OnDeviceChange != null)
            {
                this.OnDeviceChange.Invoke(this.OnDeviceChange, System.EventArgs.Empty);
            }
        }

        #endregion
    }
}
