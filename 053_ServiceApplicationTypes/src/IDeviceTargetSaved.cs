using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Тип, который объединяет эти две функции в классе Calibration.
    /// </summary>
    public interface IDeviceTargetSaved : IDeviceCommon, IDeviceVariabled, IDeviceSaved
    {
        /// <summary>
        /// Проверяет необходимость обработки точки и обрабатывает точку.
		/// Точки должны быть назначены через SetDeviceControllers и SetDeviceMeasurer.
        /// </summary>
        bool ProcessPoint();
        /// <summary>
        /// Устанавливает связь с устройством, задающим сигнал.
        /// </summary>
        /// <param name="device">Устройство, генерирующее первичный сигнал.</param>
        bool UseController(IDeviceController device);
        /// <summary>
        /// Устанавливает связь с устройством, измеряющим прервичный сигнал.
        /// </summary>
        /// <param name="device">Устройство, измеряющее первичный сигнал.</param>
        bool UseMeasurerDevice(IDeviceMeasuring device);

        /// <summary>
        /// Используемые переменные прибора. Устройство опрашивается без использования диапазонов.
        /// </summary>
        Variable[] TargetVars { get; }

        /// <summary>
        /// Инициализация прибора перед проведением поверки
        /// </summary>
        bool InitializeCalibration();

        /// <summary>
        /// Набор данных, считанный из БД. Используется для описания всех действий и типов поверяемого устройства.
        /// </summary>
        XmlDataBlock DeviceRowset { get; set; }

        /// <summary>
        /// Считывает все настройки из XmlDataBlock
        /// </summary>
        bool ReadVars();

        /// <summary>
        /// Сравнивает значение и число пришедшее из порта если нужно обработать точку - возвращает true, если точка уже обработана - false
        /// </summary>
        bool PointNeedToProcess(Variable value);
    }
}
