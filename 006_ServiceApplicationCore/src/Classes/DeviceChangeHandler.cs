/*
 * Turns device arrival and removal messages for a window into one delayed DeviceChange event. The
 * constructor registers the handle for USB notifications and starts a five-second WinForms timer.
 * The owner must forward its window messages to WndProc, which stores the latest change and
 * restarts the countdown. The Tick handler stops the timer and raises the event with the arguments
 * stored last. Dispose unregisters the handle and releases the timer.
 */
using System;
using System.Windows.Forms;

namespace ServiceApplication.Core.Classes
{
    /// <summary>
    /// Обработчик события изменения устройств в сиситеме.
    /// </summary>
    public class DeviceChangeHandler : IDisposable
    {
        /// <summary>
        /// Событие изменения устройств в сиситеме.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> DeviceChange;

        private DeviceChangeEventArgs mDeviceChangedEventArgs;

        private Timer mDeviceChangedTimer;

        private IntPtr mHandle;

        /// <summary>
        /// Создает обработчик события.
        /// </summary>
        /// <param name="handle"></param>
        public DeviceChangeHandler(IntPtr handle)
        {
            mHandle = handle;

            Win32.RegisterForUsbEvents(mHandle);

            mDeviceChangedTimer = new Timer();
            mDeviceChangedTimer.Interval = 5000;
            mDeviceChangedTimer.Tick += new EventHandler(mDeviceChangedTimer_Tick);
            // Because the timer is enabled here, the first Tick comes five seconds after
            // construction even without any device message, and DeviceChange is then raised with
            // null arguments.
            mDeviceChangedTimer.Enabled = true;
        }

        /// <summary>
        /// Обработка события, возникающего при изменении устройств в системе.
        /// </summary>
        /// <param name="m">Дескриптор события</param>
        public void WndProc(ref Message m)
        {
            const int WM_DEVICECHANGE = 0x0219;
            const int DBT_DEVICEARRIVAL = 0x8000;
            const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

            if (m.Msg == WM_DEVICECHANGE)
            {
                switch (m.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL:
                        //Отследили изменение, подождем 5 сек.
                        Win32.DEV_BROADCAST_HDR vol = (Win32.DEV_BROADCAST_HDR)m.GetLParam(typeof(Win32.DEV_BROADCAST_HDR));
                        mDeviceChangedEventArgs = new DeviceChangeEventArgs(DeviceChangeType.Arrival, vol.dbch_DeviceType);
                        // Stop then Start restarts the countdown, so bursts of messages collapse
                        // into one event. Example: an arrival at 0 s and a removal at 3 s give a
                        // single event at 8 s carrying Removed.
                        if (mDeviceChangedTimer.Enabled) 
                            mDeviceChangedTimer.Stop();
                        mDeviceChangedTimer.Start();
                        break;
                    case DBT_DEVICEREMOVECOMPLETE:
                        //Отследили изменение, подождем 5 сек.
                        Win32.DEV_BROADCAST_HDR remov = (Win32.DEV_BROADCAST_HDR)m.GetLParam(typeof(Win32.DEV_BROADCAST_HDR));
                        mDeviceChangedEventArgs = new DeviceChangeEventArgs(DeviceChangeType.Removed, remov.dbch_DeviceType);
                        if (mDeviceChangedTimer.Enabled) 
                            mDeviceChangedTimer.Stop();
                        mDeviceChangedTimer.Start();
                        break;
                }
            }
        }

        private void mDeviceChangedTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first means each countdown raises at most one event; only a new device
            // message starts another.
            mDeviceChangedTimer.Stop();
            if(DeviceChange != null)
            {
                DeviceChange(this, mDeviceChangedEventArgs);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Освобождает занятые ресурсы
        /// </summary>
        public void Dispose()
        {
            Win32.UnregisterForUsbEvents(mHandle);
            // A new delegate for the same method and instance compares equal, so this unhooks the
            // handler added in the constructor.
            mDeviceChangedTimer.Tick -= new EventHandler(mDeviceChangedTimer_Tick);
            mDeviceChangedTimer.Enabled = false;
            mDeviceChangedTimer.Dispose();
        }

        #endregion
    }
}
