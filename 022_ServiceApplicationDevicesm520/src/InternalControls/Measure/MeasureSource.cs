/*
 * Describes one m520 measurement source (pressure from a collected module, current or voltage) and
 * turns it into a display label, which for pressure carries the module's address, range, unit and
 * serial number.
 */
using System;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Types;
namespace ServiceApplication.Devices.m520.InternalControls.Measure
{
	internal class MeasureSource
	{
		public enum SourceType
		{
			Pressure,
			Current,
			Voltage
		}

		public MeasureSource.SourceType Type
		{
			get;
			private set;
		}

		public CollectedModuleInfo ModuleInfo
		{
			get;
			private set;
		}

		/// <summary>
		/// ModuleInfo stays null here, which suits Current and Voltage, because only the Pressure
		/// label reads ModuleInfo.
		/// </summary>
		public MeasureSource(MeasureSource.SourceType type)
		{
			this.Type = type;
			this.ModuleInfo = null;
		}

		public MeasureSource(MeasureSource.SourceType type, CollectedModuleInfo info)
		{
			this.Type = type;
			this.ModuleInfo = info;
		}

		public override string ToString()
		{
			switch (this.Type)
			{
			case MeasureSource.SourceType.Pressure:
			{
				// Narrows the module's unit code to 16 bits, which Convert.ToUInt16 rejects with
				// OverflowException if it is out of range, then maps it to a HART unit for its
				// display name.
				HartUnits unit = Units520Converter.From520(Convert.ToUInt16(this.ModuleInfo.BasicInfo.ModuleUnits));
				return string.Format("Давление [{0}] {1}...{2} {3}, S/N {4}", new object[]
				{
					this.ModuleInfo.BasicInfo.ShortAddr,
					this.ModuleInfo.BasicInfo.ModuleLRV,
					this.ModuleInfo.BasicInfo.ModuleURV,
					GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(unit),
					this.ModuleInfo.BasicInfo.SerialNumber
				});
			}
			case MeasureSource.SourceType.Current:
				return "Ток";
			case MeasureSource.SourceType.Voltage:
				return "Напряжение";
			// Reached only by a value cast outside the three enum members.
			default:
				return "???";
			}
		}
	}
}
