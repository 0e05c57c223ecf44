using System;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.PortSelector
{
    /// <summary>
    /// Выбранные пользователем порт и адрес (-1 - автопоиск).
    /// </summary>
    public class PortConnectEventArgs : EventArgs
    {
        /// <summary>
        /// PortControl raises this only when both a port and an address are selected, so Port is
        /// not null there.
        /// </summary>
        public PortConnectEventArgs(PortName port, int address)
        {
            Port = port;
            Address = address;
        }

        public PortName Port { get; private set; }

        public int Address { get; private set; }
    }
}
