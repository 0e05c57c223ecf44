using System;
using System.Collections.Generic;

namespace ServiceApplication.Devices.m520.Driver
{
	public class CollectedBlockInfo
	{
		/// <summary>
		/// Defaults describe a block not yet read: a 16-byte chip id, guest access and no modules.
		/// </summary>
		public CollectedBlockInfo()
		{
			ChipId = new byte[16];
			ProgrammingDate = DateTime.MinValue;
			ChecksumCalculated = 0;
			SoftwareVersion = 0;
			SerialNumber = string.Empty;
			AccuracyCode = 0;
			Modifications = AlternateFlags.None;
			UpdateDate = DateTime.MinValue;
			Access = AccessLevel.Guest;
			Password = string.Empty;
			Modules = new CollectedModuleInfo[0];
		}
		/// <summary>
		/// Pointer to devices chip identifier
		/// </summary>
		public byte[] ChipId { get; set; }
		/// <summary>
		/// Дата изготовления блока
		/// </summary>
		public DateTime ProgrammingDate { get; set; }
		/// <summary>
		/// Дата поверки
		/// </summary>
		public DateTime CalibrationDate { get; set; }
		/// <summary>
		/// Расчетная контрольная сумма считанная из устройства
		/// </summary>
		public UInt32 ChecksumCalculated { get; set; }
		/// <summary>
		/// Контрольная сумма записанная в устройстве
		/// </summary>
		public UInt32 ChecksumWritten { get; set; }
		public int SoftwareVersion { get; set; }
		public string SerialNumber { get; set; }
		/// <summary>
		/// Информация поверки
		/// </summary>
		public int AccuracyCode { get; set; }
		/// <summary>
		/// Флаги модификаций
		/// </summary>
		public AlternateFlags Modifications { get; set; }
		/// <summary>
		/// Дата последнего обновления блока
		/// </summary>
		public DateTime UpdateDate { get; set; }
		/// <summary>
		/// Уровень доступа
		/// </summary>
		public AccessLevel Access { get; set; }
		/// <summary>
		/// Пароль
		/// </summary>
		public string Password { get; set; }
		/// <summary>
		/// Стуктуры описывающие диапазоны измерения
		/// </summary>
		public CollectedModuleInfo[] Modules { get; set; }
	}
	public class CollectedModuleInfo
	{
		public CollectedModuleInfo()
		{
			Ranges = new ModuleRange[0];
			UserRanges = new ModuleRangesList();
			CustomInfo = new ModuleCustomInfo();
			BasicInfo = new ModuleInfo();
			Crc = 0;
		}
		public ModuleRange[] Ranges { get; set; }
		public ModuleRangesList UserRanges { get; set; }
		public ModuleCustomInfo CustomInfo { get; set; }
		public ModuleInfo BasicInfo { get; set; }
		public UInt32 Crc { get; set; }

		/// <summary>
		/// Returns the index of the module range that contains the given subrange, or whatever
		/// FindRangeFromList reports when none matches.
		/// </summary>
		public int FindRealSubrangeIndex(Subrange518 subrange)
		{
			int result = -1;
			var list = new List<Subrange518>();
			// Bounded by both the declared range count and the array length, so a count larger
			// than the read ranges cannot index past the array.
			for (var i = 0; i < BasicInfo.RangesCount && i < Ranges.Length; ++i)
			{
				// Module type 1 sets the third Subrange518 argument for every range.
				list.Add(new Subrange518(Ranges[i].LRV, Ranges[i].URV, ((byte)BasicInfo.ModuleType) == 1));
			}
			double _lower, _upper;
			// High pressure is passed before low, and the upper and lower limits that come back
			// are discarded.
			result = Ranges518.FindRangeFromList(list.ToArray(), subrange.PressureHigh, subrange.PressureLow, BasicInfo.ModuleUnits, out _upper, out _lower);
			return result;
		}
	}
}
