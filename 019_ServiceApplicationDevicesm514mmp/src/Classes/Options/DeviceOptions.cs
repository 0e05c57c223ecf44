using System.Xml.Serialization;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m514mmp.Driver;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m514mmp.Classes.Options 
{
    /// <summary>
    /// Параметры прибора
    /// </summary>
	public class DeviceOptions
	{
        /// <summary>
        /// Класс точности по току
        /// </summary>
		public double AccuracyCurrent { get; set; }

        /// <summary>
        /// Класс точности по напряжению
        /// </summary>
		public double AccuracyVoltage { get; set; }

        /// <summary>
        /// Канал
        /// </summary>
		public int Channel { get; set; }

        /// <summary>
        /// Формат строки описания прибора 
        /// </summary>
		public string DescriptionFormat { get; set; }

		/// <summary>
		/// Defaults used until saved settings are loaded; the driver reads AccuracyCurrent,
		/// AccuracyVoltage, Channel and DescriptionFormat from here at construction.
		/// </summary>
		public DeviceOptions()
		{
			AccuracyCurrent = 6.5E-3;
			AccuracyVoltage = 5E-3;
			Channel = 1;
			// Empty here makes the driver build its own default description format at startup.
			DescriptionFormat = string.Empty;
		}
	}
    
    /// <summary>
    /// Параметры каналов
    /// </summary>
	public class ChannelsOptions
	{
        /// <summary>
        /// Сигнал
        /// </summary>
		public SignalType[] Signals { get; set; }
        
        /// <summary>
        /// Диапазоны напряжения
        /// </summary>
		public bool[] VoltRanges { get; set; }

        /// <summary>
        /// Диапазоны тока
        /// </summary>
		public bool[] CurrRanges { get; set; }

        /// <summary>
        /// Диапазоны измерения сопротивления
        /// </summary>
		public bool[] ResRanges { get; set; }
        
		public bool[] ResTypeIs3 { get; set; }

        /// <summary>
        /// Тип термопары
        /// </summary>
		public CoupleType[] CoupleTypes { get; set; }
        
        /// <summary>
        /// Температуры термопар
        /// </summary>
		public double[] CoupleTemperatures { get; set; }
        
        
        /// <summary>
        /// Диапазон измерений терморезистора
        /// </summary>
		public PairType[] TResRanges { get; set; }
        
        /// <summary>
        /// Номинальное сопротивление терморезистора
        /// </summary>
		public double[] TResNominals { get; set; }

		public bool[] TResTypeIs3 { get; set; }

		/// <summary>
		/// Every array has eight entries, one per instrument channel, indexed from zero while
		/// channels are numbered one to eight.
		/// </summary>
		public ChannelsOptions()
		{
            // Enum arrays start at each enum's zero value; the boolean arrays start all true and
            // nominals at 100.
            Signals = new SignalType[8];
			VoltRanges = new[] { true, true, true, true, true, true, true, true };
			CurrRanges = new[] { true, true, true, true, true, true, true, true };
			ResRanges = new[] { true, true, true, true, true, true, true, true };
			ResTypeIs3 = new[] { true, true, true, true, true, true, true, true };
			CoupleTypes = new CoupleType[8];
			CoupleTemperatures = new double[8];
			TResRanges = new PairType[8];
			TResNominals = new[] { 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0 };
			TResTypeIs3 = new[] { true, true, true, true, true, true, true, true };
		}
	}
}
