/*
 * Maps fixed byte layouts of archive check blocks onto typed properties, reading and writing at
 * fixed offsets through BitConverter and the BitConverterArrays helpers. ArchiveCheckConditions
 * owns its own 256-byte buffer. ArchiveCheckData is a bare 256-byte buffer that the transducer,
 * manometer and relay views wrap and read in different ways. The views keep no copy of the fields:
 * each getter decodes from the wrapped data's Bytes when called and each setter writes straight
 * back, so several views over one ArchiveCheckData see each other's changes. The row classes are
 * plain value holders that the indexers fill on read and flatten on write.
 */
using System;
using System.Linq;
using System.Text;

namespace ServiceApplication.Devices.m520.Driver
{
	/// <summary>
	/// Журнал регулярных проверок
	/// </summary>
	public class ArchiveCheckConditions
	{
		public ArchiveCheckConditions()
		{
			// The properties below map only bytes 0 to 91; the rest of the 256-byte block passes
			// through untouched. If Bytes is replaced with a shorter array, the getters at higher
			// offsets throw from BitConverter.
			Bytes = new byte[256];
		}

		public byte[] Bytes { get; set; }

		/// <summary>
		/// Дата и время записи
		/// </summary>
		public DateTime CheckDateTime
		{
			get
			{
				// The date takes the four bytes 0 to 3, since Temperature starts at offset 4.
				return BitConverterArrays.ToDateTime(Bytes, 0);
			}
			set
			{
				BitConverterArrays.ToArray(value, Bytes, 0);
			}
		}
		/// <summary>
		/// Температура
		/// </summary>
		public float Temperature
		{
			get
			{
				// BitConverter reads these floats in host byte order; Temperature, Humidity and
				// AtmPressure sit back to back at offsets 4, 8 and 12.
				return BitConverter.ToSingle(Bytes, 4);
			}
			set
			{
				BitConverterArrays.Copy(Bytes, 4, BitConverter.GetBytes(value));
			}
		}
		/// <summary>
		/// Влажность
		/// </summary>
		public float Humidity
		{
			get
			{
				return BitConverter.ToSingle(Bytes, 8);
			}
			set
			{
				BitConverterArrays.Copy(Bytes, 8, BitConverter.GetBytes(value));
			}
		}
		/// <summary>
		/// Атмосферное давление
		/// </summary>
		public float AtmPressure
		{
			get
			{
				return BitConverter.ToSingle(Bytes, 12);
			}
			set
			{
				BitConverterArrays.Copy(Bytes, 12, BitConverter.GetBytes(value));
			}
		}
		public int AtmPressureUnits
		{
			get
			{
				// The stored value is an unsigned 32-bit word. Convert.ToInt32 throws
				// OverflowException if it exceeds int.MaxValue, and the setter's Convert.ToUInt32
				// throws the same exception for a negative value.
				return Convert.ToInt32(BitConverter.ToUInt32(Bytes, 16));
			}
			set
			{
				BitConverterArrays.Copy(Bytes, 16, BitConverter.GetBytes(Convert.ToUInt32(value)));
			}
		}
		/// <summary>
		/// Метод проверки
		/// </summary>
		public ArchiveCheckMethod CheckMethod
		{
			get
			{
				var method = BitConverter.ToUInt32(Bytes, 20);
				// Only the raw values 0, 1 and 2 are recognized; any other stored number, for
				// example 7, falls to the default branch and reads as ByStandard.
				switch (method)
				{
					case 0:
						return ArchiveCheckMethod.ByStandard;
					case 1:
						return ArchiveCheckMethod.ByCheckingDevice;
					case 2:
						return ArchiveCheckMethod.ByError;
					default:
						return ArchiveCheckMethod.ByStandard;
				}
			}
			set
			{
				// Writes the enum's numeric value as a 32-bit word at offset 20, the same slot the
				// getter decodes.
				BitConverterArrays.Copy(Bytes, 20, BitConverter.GetBytes(Convert.ToUInt32(value)));
			}
		}
		public string CheckPlace
		{
			get
			{
				// The place text has a 64-byte slot covering offsets 24 to 87, which ends exactly
				// where Checksum begins at 88.
				return BitConverterArrays.ToString(Bytes, 24, 64);
			}
			set
			{
				BitConverterArrays.ToArray(value, Bytes, 24, 64);
			}
		}
		/// <summary>
		/// Контрольная сумма блока
		/// </summary>
		public uint Checksum
		{
			get
			{
				// Stored as a plain value at offset 88; nothing in this class computes it or
				// checks it against the other bytes.
				return BitConverter.ToUInt32(Bytes, 88);
			}
			set
			{
				BitConverterArrays.Copy(Bytes, 88, BitConverter.GetBytes(Convert.ToUInt32(value)));
			}
		}
	}

	/// <summary>
	/// Журнал регулярных проверок
	/// </summary>
	public sealed class ArchiveCheckData
	{
		/// <summary>
		/// A raw 256-byte block with no meaning of its own; the view classes below decide whether
		/// it holds transducer rows, manometer rows or a relay record.
		/// </summary>
		public ArchiveCheckData()
		{
			Bytes = new byte[256];
		}

		public byte[] Bytes { get; set; }
	}

	/// <summary>
	/// Строка проверки сборки "измеритель + преобразователь"
	/// </summary>
	public class ArchiveCheckDataTransducerRow
	{
		public ArchiveCheckDataTransducerRow()
		{
			// Starts from zeros and DateTime.MinValue, so two rows that were never filled compare
			// equal under ==.
			Point = 0;
			DeviceValue = 0;
			StandardPressure = 0;
			DeviceOutput = 0;
			Time = DateTime.MinValue;
			Error = 0;
			Variation = 0;
		}
		/// <summary>
		/// Точка проверки
		/// </summary>
		public float Point { get; set; }
		/// <summary>
		/// Выход прибора в точке проверки
		/// </summary>
		public float DeviceValue { get; set; }
		/// <summary>
		/// Эталонное давление в точке
		/// </summary>
		public float StandardPressure { get; set; }
		/// <summary>
		/// Сопроотивление
		/// </summary>
		public float DeviceOutput { get; set; }
		/// <summary>
		/// Время измерения
		/// </summary>
		public DateTime Time { get; set; }
		/// <summary>
		/// Погрешность
		/// </summary>
		public float Error { get; set; }
		/// <summary>
		/// Вариация
		/// </summary>
		public float Variation { get; set; }

		/// <summary>
		/// Compares field by field. Each float counts as equal when the difference is under
		/// 0.00001, and Time must match exactly. For example, Point 1.0 against 1.000005 differs by
		/// about 0.000005 and passes. Both operands are dereferenced, so a null on either side
		/// throws NullReferenceException.
		/// </summary>
		public static bool operator ==(ArchiveCheckDataTransducerRow value1, ArchiveCheckDataTransducerRow value2)
		{
			float precision = 0.00001f;
			var result = true;
			result &= Math.Abs(value1.Point - value2.Point) < precision;
			result &= Math.Abs(value1.DeviceValue - value2.DeviceValue) < precision;
			result &= Math.Abs(value1.StandardPressure - value2.StandardPressure) < precision;
			result &= Math.Abs(value1.DeviceOutput - value2.DeviceOutput) < precision;
			result &= value1.Time == value2.Time;
			result &= Math.Abs(value1.Error - value2.Error) < precision;
			result &= Math.Abs(value1.Variation - value2.Variation) < precision;
			return result;
		}

		/// <summary>
		/// Applies the opposite test to each field with |=: any float that differs by 0.00001 or
		/// more, or any difference in Time, makes the rows unequal.
		/// </summary>
		public static bool operator !=(ArchiveCheckDataTransducerRow value1, ArchiveCheckDataTransducerRow value2)
		{
			float precision = 0.00001f;
			var result = false;
			result |= Math.Abs(value1.Point - value2.Point) >= precision;
			result |= Math.Abs(value1.DeviceValue - value2.DeviceValue) >= precision;
			result |= Math.Abs(value1.StandardPressure - value2.StandardPressure) >= precision;
			result |= Math.Abs(value1.DeviceOutput - value2.DeviceOutput) >= precision;
			result |= value1.Time != value2.Time;
			result |= Math.Abs(value1.Error - value2.Error) >= precision;
			result |= Math.Abs(value1.Variation - value2.Variation) >= precision;
			return result;
		}
	}
	public class ArchiveCheckDataTransducer
	{
		/// <summary>
		/// The view keeps a reference to the shared block and reads mData.Bytes on every access, so
		/// it also sees a Bytes array that was replaced on that object.
		/// </summary>
		private ArchiveCheckData mData;

		public ArchiveCheckDataTransducer(ArchiveCheckData data)
		{
			mData = data;
		}

		/// <summary>
		/// Each row takes 28 bytes starting at 28 * index, with Point, DeviceValue,
		/// StandardPressure, DeviceOutput, Time, Error and Variation at +0 to +24 in steps of four.
		/// Index 2, for example, covers bytes 56 to 83. Rows 0 to 8 fill bytes 0 to 251, and the
		/// checksum follows at 252.
		/// </summary>
		public ArchiveCheckDataTransducerRow this[ int index ]
		{
			get
			{
				// The getter builds a new row on every call, so changing the returned row alters
				// nothing until it is assigned back through the setter.
				var row = new ArchiveCheckDataTransducerRow();
				row.Point = BitConverter.ToSingle(mData.Bytes, 28 * index);
				row.DeviceValue = BitConverter.ToSingle(mData.Bytes, 28 * index + 4);
				row.StandardPressure = BitConverter.ToSingle(mData.Bytes, 28 * index + 8);
				row.DeviceOutput = BitConverter.ToSingle(mData.Bytes, 28 * index + 12);
				row.Time = BitConverterArrays.ToDateTime(mData.Bytes, 28 * index + 16);
				row.Error = BitConverter.ToSingle(mData.Bytes, 28 * index + 20);
				row.Variation = BitConverter.ToSingle(mData.Bytes, 28 * index + 24);
				return row;
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 28 * index, BitConverter.GetBytes(value.Point));
				BitConverterArrays.Copy(mData.Bytes, 28 * index + 4, BitConverter.GetBytes(value.DeviceValue));
				BitConverterArrays.Copy(mData.Bytes, 28 * index + 8, BitConverter.GetBytes(value.StandardPressure));
				BitConverterArrays.Copy(mData.Bytes, 28 * index + 12, BitConverter.GetBytes(value.DeviceOutput));
				BitConverterArrays.ToArray(value.Time, mData.Bytes, 28 * index + 16);
				BitConverterArrays.Copy(mData.Bytes, 28 * index + 20, BitConverter.GetBytes(value.Error));
				BitConverterArrays.Copy(mData.Bytes, 28 * index + 24, BitConverter.GetBytes(value.Variation));
			}
		}

		public uint Checksum
		{
			get
			{
				// The checksum takes the last four bytes, 252 to 255, right after the ninth row.
				return BitConverter.ToUInt32(mData.Bytes, 252);
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 252, BitConverter.GetBytes(Convert.ToUInt32(value)));
			}
		}
	}

	/// <summary>
	/// Строка проверки сборки "манометр + преобразователь"
	/// </summary>
	public class ArchiveCheckDataManometerRow
	{
		public ArchiveCheckDataManometerRow()
		{
			Point = 0;
			DeviceValue = 0;
			StandardPressure = 0;
			Time = DateTime.MinValue;
			Error = 0;
			Variation = 0;
		}
		/// <summary>
		/// Точка проверки
		/// </summary>
		public float Point { get; set; }
		/// <summary>
		/// Выход прибора в точке проверки
		/// </summary>
		public float DeviceValue { get; set; }
		/// <summary>
		/// Эталонное давление в точке
		/// </summary>
		public float StandardPressure { get; set; }
		/// <summary>
		/// Время измерения
		/// </summary>
		public DateTime Time { get; set; }
		/// <summary>
		/// Погрешность
		/// </summary>
		public float Error { get; set; }
		/// <summary>
		/// Вариация
		/// </summary>
		public float Variation { get; set; }

		/// <summary>
		/// Uses the same tolerance rule as the transducer row, over six fields instead of seven.
		/// </summary>
		public static bool operator ==(ArchiveCheckDataManometerRow value1, ArchiveCheckDataManometerRow value2)
		{
			float precision = 0.00001f;
			var result = true;
			result &= Math.Abs(value1.Point - value2.Point) < precision;
			result &= Math.Abs(value1.DeviceValue - value2.DeviceValue) < precision;
			result &= Math.Abs(value1.StandardPressure - value2.StandardPressure) < precision;
			result &= value1.Time == value2.Time;
			result &= Math.Abs(value1.Error - value2.Error) < precision;
			result &= Math.Abs(value1.Variation - value2.Variation) < precision;
			return result;
		}

		public static bool operator !=(ArchiveCheckDataManometerRow value1, ArchiveCheckDataManometerRow value2)
		{
			float precision = 0.00001f;
			var result = false;
			result |= Math.Abs(value1.Point - value2.Point) >= precision;
			result |= Math.Abs(value1.DeviceValue - value2.DeviceValue) >= precision;
			result |= Math.Abs(value1.StandardPressure - value2.StandardPressure) >= precision;
			result |= value1.Time != value2.Time;
			result |= Math.Abs(value1.Error - value2.Error) >= precision;
			result |= Math.Abs(value1.Variation - value2.Variation) >= precision;
			return result;
		}
	}

	public class ArchiveCheckDataManometer
	{
		private ArchiveCheckData mData;

		public ArchiveCheckDataManometer(ArchiveCheckData data)
		{
			mData = data;
		}

		/// <summary>
		/// Manometer rows have no DeviceOutput, so each row is 24 bytes, with Point, DeviceValue,
		/// StandardPressure, Time, Error and Variation at +0 to +20. Index 3 starts at byte 72, and
		/// rows 0 to 8 end at byte 215.
		/// </summary>
		public ArchiveCheckDataManometerRow this[int index]
		{
			get
			{
				var row = new ArchiveCheckDataManometerRow();
				row.Point = BitConverter.ToSingle(mData.Bytes, 24 * index);
				row.DeviceValue = BitConverter.ToSingle(mData.Bytes, 24 * index + 4);
				row.StandardPressure = BitConverter.ToSingle(mData.Bytes, 24 * index + 8);
				row.Time = BitConverterArrays.ToDateTime(mData.Bytes, 24 * index + 12);
				row.Error = BitConverter.ToSingle(mData.Bytes, 24 * index + 16);
				row.Variation = BitConverter.ToSingle(mData.Bytes, 24 * index + 20);
				return row;
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 24 * index, BitConverter.GetBytes(value.Point));
				BitConverterArrays.Copy(mData.Bytes, 24 * index + 4, BitConverter.GetBytes(value.DeviceValue));
				BitConverterArrays.Copy(mData.Bytes, 24 * index + 8, BitConverter.GetBytes(value.StandardPressure));
				BitConverterArrays.ToArray(value.Time, mData.Bytes, 24 * index + 12);
				BitConverterArrays.Copy(mData.Bytes, 24 * index + 16, BitConverter.GetBytes(value.Error));
				BitConverterArrays.Copy(mData.Bytes, 24 * index + 20, BitConverter.GetBytes(value.Variation));
			}
		}

		public uint Checksum
		{
			get
			{
				// The checksum follows the ninth row at offset 216 = 24 * 9, where the transducer
				// layout puts it at 252.
				return BitConverter.ToUInt32(mData.Bytes, 216);
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 216, BitConverter.GetBytes(Convert.ToUInt32(value)));
			}
		}
	}

	public class ArchiveCheckDataRelay
	{
		private ArchiveCheckData mData;

		public ArchiveCheckDataRelay(ArchiveCheckData data)
		{
			mData = data;
		}
		/// <summary>
		/// The relay record is one fixed structure rather than rows: a point, then two sets of
		/// pressure, error and time at offsets 4 to 15 and 16 to 27, then Variation and the
		/// checksum. It uses only bytes 0 to 35.
		/// </summary>
		public float Point
		{
			get
			{
				return BitConverter.ToSingle(mData.Bytes, 0);
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 0, BitConverter.GetBytes(value));
			}
		}
		public float Pressure1
		{
			get
			{
				return BitConverter.ToSingle(mData.Bytes, 4);
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 4, BitConverter.GetBytes(value));
			}
		}
		public float Error1
		{
			get
			{
				return BitConverter.ToSingle(mData.Bytes, 8);
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 8, BitConverter.GetBytes(value));
			}
		}
		public DateTime Time1
		{
			get
			{
				return BitConverterArrays.ToDateTime(mData.Bytes, 12);
			}
			set
			{
				BitConverterArrays.ToArray(value, mData.Bytes, 12);
			}
		}
		public float Pressure2
		{
			get
			{
				return BitConverter.ToSingle(mData.Bytes, 16);
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 16, BitConverter.GetBytes(value));
			}
		}
		public float Error2
		{
			get
			{
				return BitConverter.ToSingle(mData.Bytes, 20);
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 20, BitConverter.GetBytes(value));
			}
		}
		public DateTime Time2
		{
			get
			{
				return BitConverterArrays.ToDateTime(mData.Bytes, 24);
			}
			set
			{
				BitConverterArrays.ToArray(value, mData.Bytes, 24);
			}
		}
		public float Variation
		{
			get
			{
				return BitConverter.ToSingle(mData.Bytes, 28);
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 28, BitConverter.GetBytes(value));
			}
		}
		public uint Checksum
		{
			get
			{
				return BitConverter.ToUInt32(mData.Bytes, 32);
			}
			set
			{
				BitConverterArrays.Copy(mData.Bytes, 32, BitConverter.GetBytes(Convert.ToUInt32(value)));
			}
		}
	}
}
