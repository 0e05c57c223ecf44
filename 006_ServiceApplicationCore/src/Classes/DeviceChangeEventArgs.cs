using System;

namespace ServiceApplication.Core.Classes
{
    /// <summary>
    /// Параметры события изменения устройств в системе.
    /// </summary>
    public class DeviceChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Тип изменения.
        /// </summary>
        public DeviceChangeType DeviceChangeType { get; private set; }

        /// <summary>
        /// Тип устройства.
        /// </summary>
        public uint DeviceType { get; private set; }

        /// <summary>
        /// Создает экземпляр параметров.
        /// </summary>
        /// <param name="deviceChangeType">Тип изменения.</param>
        /// <param name="deviceType">Тип устройства.</param>
        public DeviceChangeEventArgs(DeviceChangeType deviceChangeType, uint deviceType)
        {
            // DeviceType comes from the broadcast header's dbch_devicetype. It gives the class of
            // device, such as volume or port, not the particular device.
            DeviceChangeType = deviceChangeType;
            DeviceType = deviceType;
        }
    }
}
