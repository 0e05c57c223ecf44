/*
 * Holds the serial connection settings for the device, a port name and a numeric device address,
 * which start as COM1 and 2.
 */
namespace ServiceApplication.Devices.m518module.Classes.Options
{
    public class ConnectionOptions
    {
        #region Предустановки
        public ConnectionOptions()
        {
            PortName = "COM1";
            Address = 2;
        }
        #endregion
        #region Порт
        /// <summary>
        /// Имя порта
        /// </summary>
        public string PortName { get; set; }
        #endregion
        #region Address
        /// <summary>
        /// Адрес прибора
        /// </summary>
        public int Address { get; set; }
        #endregion
    }
}
