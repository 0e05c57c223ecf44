using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.Parts
{
    /// <summary>
    /// Данные о питании прибора
    /// </summary>
    internal class PowerData
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public PowerData()
        {
            // Status values start at zero until data is read from the device.
            PowerSupplyConnected = false;
            AccumulatorConnected = false;
            UsbMode = default(UsbPowerMode);
            ChargingState = default(ChargerState);
            ChargeLevel = 0;
            ChargeRemainingTime = 0;
            // Each editable setting starts unchanged, so only values the user later edits are
            // reported as changed.
            BacklightSupply = new SettingsProperty<uint>(0);
            BackLightBattery = new SettingsProperty<uint>(0);
            DeviceSupply = new SettingsProperty<uint>(0);
            DeviceBattery = new SettingsProperty<uint>(0);
            // TransSourceActive uses bool, which is IComparable, so changes are detected by
            // comparison rather than numeric conversion.
            TransSourceActive = new SettingsProperty<bool>(false);
        }

        /// <summary>
        /// Подключен блок питания
        /// </summary>
        public bool PowerSupplyConnected { get; set; }

        /// <summary>
        /// Подключен аккумулятор
        /// </summary>
        public bool AccumulatorConnected { get; set; }

        /// <summary>
        /// Режим питания по USB
        /// </summary>
        public UsbPowerMode UsbMode { get; set; }

        /// <summary>
        /// Состояние зарядки
        /// </summary>
        public ChargerState ChargingState { get; set; }

        /// <summary>
        /// Уровень заряда
        /// </summary>
        public int ChargeLevel { get; set; }

        /// <summary>
        /// Оставшееся время зарядки
        /// </summary>
        public int ChargeRemainingTime { get; set; }

        /// <summary>
        /// Подсветка при питании от блока питания
        /// </summary>
        public SettingsProperty<uint> BacklightSupply { get; set; }

        /// <summary>
        /// Подсветка при питании от аккумулятора
        /// </summary>
        public SettingsProperty<uint> BackLightBattery { get; set; }

        /// <summary>
        /// Прибор при питании от блока питания
        /// </summary>
        public SettingsProperty<uint> DeviceSupply { get; set; }

        /// <summary>
        /// Прибор при питании от аккумулятора
        /// </summary>
        public SettingsProperty<uint> DeviceBattery { get; set; }

        /// <summary>
        /// Источник питания преобразователя активен
        /// </summary>
        public SettingsProperty<bool> TransSourceActive { get; set; }
    }
}
