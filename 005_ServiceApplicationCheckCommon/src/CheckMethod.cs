using System;

using ServiceApplication.Core;
using ServiceApplication.Check.Common.Properties;

namespace ServiceApplication.Check.Common
{
	/// <summary>
	/// Метод поверки
	/// </summary>
	[Flags]
	[global::System.ComponentModel.TypeConverter(typeof(global::ServiceApplication.Types.EnumTypeConverter))]
	public enum CheckMethod
	{
		/// <summary>
		/// По результатам поверки
		/// </summary>
		[LocalDescription(typeof(Resources), "CheckMethod_ByChecking")]
		ByChecking = 4,
		/// <summary>
		/// По погрешности
		/// </summary>
		[LocalDescription(typeof(Resources), "CheckMethod_ByStandard")]
		ByStandart = 1,
		/// <summary>
		/// По разности погрешности
		/// </summary>
		[LocalDescription(typeof(Resources), "CheckMethod_ByErrorDifference")]
		ByErrorDifference = 2,
	}

	/// <summary>
	/// Виды словарей
	/// </summary>
	public enum Vocabulary
	{
		/// <summary>
		/// Словарь проверяемых сред
		/// </summary>
		Medium = 1,
		/// <summary>
		/// Словарь моделей
		/// </summary>
		Models = 2,
		/// <summary>
		/// Словарь мест установки
		/// </summary>
		Sites = 3,
		/// <summary>
		/// Словарь результатов герметичности
		/// </summary>
		Hermetical = 4,
		/// <summary>
		/// Словарь результатов работоспособности
		/// </summary>
		Operability = 5,
		/// <summary>
		/// Словарь результатов изменений физических свойств
		/// </summary>
		Revision = 6,
		/// <summary>
		/// Словарь для результата нулевого сигнала у электрических преобразователей
		/// </summary>
		Zero = 7,
		/// <summary>
		/// Словарь для имен поверивших
		/// </summary>
		CheckerName = 8,
		/// <summary>
		/// Словарь для должностей поверивших
		/// </summary>
		CheckerJob = 9,
		/// <summary>
		/// Словарь для имен заведующих
		/// </summary>
		DirectorName = 10,
		/// <summary>
		/// Словарь для должностей заведующих
		/// </summary>
		DirectorJob = 11
	}

  /// <summary>
  /// Тип отчёта
  /// </summary>
  public enum ReportType
	{
	  /// <summary>
	  ///  Отчёт
	  /// </summary>
	  Report = 0,

	  /// <summary>
	  ///  Извещение
	  /// </summary>
	  Notification
	}

	/// <summary>
	/// Stages of a check: NotStarted, then the hermetic test, then data reading, ending in
	/// Completed or NotCompleted.
	/// </summary>
	public enum CurrentCheckState
	{
		NotStarted = 0,
		HermTest,
		ReadData,
		Completed,
		NotCompleted,
	}
}
