using System;
using System.Windows.Forms;

using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.DB;

namespace ServiceApplication.Check.Common.DataViewFactories
{
  /// <summary>
  /// Тип создаваемого столбца
  /// </summary>
  public enum CreatingColumnTypes
	{
	  /// <summary>
	  /// Тип устройства
	  /// </summary>
	  DeviceType,
	  /// <summary>
	  /// Имя модели
	  /// </summary>
	  ModelName,
	  /// <summary>
	  /// Имя модели, которое выбрал пользователь
	  /// </summary>
	  ModelNameFromDataSource,
	  /// <summary>
	  /// Диапазон измерений
	  /// </summary>
	  Range,
	  /// <summary>
	  /// Единицы измерения для Hart устройств
	  /// </summary>
	  HartUnits,
	  /// <summary>
	  /// Класс точности
	  /// </summary>
	  Accuracy,
	  /// <summary>
	  /// Серийный номер
	  /// </summary>
	  SerialNumber,
	  /// <summary>
	  /// Инвентарный номер
	  /// </summary>
	  InventoryNumber,
	  /// <summary>
	  /// Место установки
	  /// </summary>
	  SiteName,
	  /// <summary>
	  /// Дата ввода в эксплуатацию
	  /// </summary>
	  ComissioningDate,
	  /// <summary>
	  /// Текст с доп информацией
	  /// </summary>
	  TextValue,
	  /// <summary>
	  /// Статус (в эксплуатации, припасе, ремонте, ...)
	  /// </summary>
	  IsUse,
	  /// <summary>
	  /// Интервал проведения поверки
	  /// </summary>
	  CheckInterval,
	  /// <summary>
	  /// Вариация выходов за диапазон
	  /// </summary>
	  Variation,
	  /// <summary>
	  /// Допустимое значение вариации выходного сигнала
	  /// </summary>
	  VariationLimit,
	  /// <summary>
	  /// Нижний предел измерений
	  /// </summary>
	  LRV,
	  /// <summary>
	  /// Верхний предел измерений
	  /// </summary>
	  URV,
	  /// <summary>
	  /// Объект выбран пользователем
	  /// </summary>
	  WorkSiteNameFromDataSource,
	  /// <summary>
	  /// Дата поверки
	  /// </summary>
	  CheckDate,
	  /// <summary>
	  /// Дата следующей поверки
	  /// </summary>
	  NextDate,
	  /// <summary>
	  /// Признак пригодности
	  /// </summary>
	  IsSuccessful,
	  /// <summary>
	  /// Место поверки
	  /// </summary>
	  CheckSiteName,
	  /// <summary>
	  /// Диапазон выходного сигнала
	  /// </summary>
	  OutputSignalRange,

	  /// <summary>
	  /// Id точки устройства
	  /// </summary>
	  PointId,
	  /// <summary>
	  /// Значение в контрольной точке
	  /// </summary>
	  PointValue,
	  /// <summary>
	  /// Действительное значение
	  /// </summary>
	  StandartValue,
	  /// <summary>
	  /// Значение входного эталонного сигнала
	  /// </summary>
	  StandartSignal,
	  /// <summary>
	  /// Значение выходного сигнала
	  /// </summary>
	  OutputValue,
	  /// <summary>
	  /// Иконка устройства
	  /// </summary>
	  DeviceIcon,
	  /// <summary>
	  /// Имя устройтства
	  /// </summary>
	  DeviceName,
	  /// <summary>
	  /// Тип установки
	  /// </summary>
	  Expression,
	  /// <summary>
	  /// Ошибка
	  /// </summary>
	  Error,
	  /// <summary>
	  /// Метод вычисления вариации
	  /// </summary>
	  VariationComputingMethod,
	  /// <summary>
	  /// Наиболее вероятное значение вариации
	  /// </summary>
	  MaxVariation,
	  /// <summary>
	  /// Максимальное значение погрешности
	  /// </summary>
	  MaxError,
	  /// <summary>
	  /// Способ установки значения входного сигнала
	  /// </summary>
	  Testing,
	  /// <summary>
	  /// Идентификатор поверки (скрытый)
	  /// </summary>
	  CheckGuid,
	  /// <summary>
	  /// Таблица точек поверки в XML (скрытый)
	  /// </summary>
	  PointsTableXml,
	  /// <summary>
	  /// Версия ПО прибора
	  /// </summary>
	  DeviceFirmwareVersion,
	  /// <summary>
	  /// Дата выпуска прибора
	  /// </summary>
	  DeviceProductDate
	};
}
