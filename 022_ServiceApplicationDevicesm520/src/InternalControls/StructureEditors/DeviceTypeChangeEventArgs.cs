using System;
using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.InternalControls.StructureEditors
{
    /// <summary>
    /// Аргументы для события смены типа устройства
    /// </summary>
    public class DeviceTypeChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="type">Тип устройства</param>
        public DeviceTypeChangeEventArgs(ArchiveDeviceType type)
        {
            // The value is set once here; the private setter keeps handlers from changing the type
            // seen by later subscribers of the same event.
            DeviceType = type;
        }

        /// <summary>
        /// Тип устройства
        /// </summary>
        public ArchiveDeviceType DeviceType { get; private set; }
    }
}
