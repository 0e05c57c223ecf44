using System;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Общий интерфейс всех устройств.
    /// </summary>
    public interface IDeviceCommon : ILibraryControl, IDisposable
    {
        /// <summary>
        /// Подключение.
        /// </summary>
        ExchangeResult Connect();

        /// <summary>
        /// Отключение.
        /// </summary>
        ExchangeResult Disconnect();

        /// <summary>
        /// Возвращает значение подключется ли устройство в данный момент.
        /// </summary>
        bool IsConnected { get; }
        
		/// <summary>
		/// Серийный номер устройства.
		/// </summary>
		string SerialNumber { get; set; }
        
        /// <summary>
        /// Возвращает управляющий элемент для работы с данными протокола текущего устройства.
        /// </summary>
        /// <returns>Возвращает управляющий элемент для работы с данными протокола текущего устройства.</returns>
        Control GetDataOperationControl();

        /// <summary>
        /// Gives back the control obtained from GetDataOperationControl, so each call to get it
        /// should be matched by one call to this.
        /// </summary>
        void ReturnDataOperationControl();

        /// <summary>
        /// Возникает когда связь с устройством резко прерывается.
        /// </summary>
        event EventHandler<ConnectionLostEventArgs> ConnectionLost;

        /// <summary>
        /// Получение информации о устройстве (версии ПО, серийный номер, и т.д.)
        /// </summary>
        bool InitializeInformation();

        /// <summary>
        /// Tells callers which operations this device supports, so they can check before calling
        /// optional members.
        /// </summary>
        DeviceAbilities Abilities { get; }
        
        /// <summary>
        /// Возникает при изменении серийного номера устройства.
        /// </summary>
        event EventHandler SerialNumberChanged;
    }
}
