/*
 * Decodes a 256-byte monitoring archive record. The record holds a header word, two channel
 * descriptions, seventeen 12-byte sample lines from offset 48 to 251, and a checksum at 252. Every
 * property is read-only and computed from Bytes when called. Lines builds its items on demand
 * through the GetValue handler that the constructor attaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServiceApplication.Devices.m520.Driver
{
	public class ArchiveMonitoringLine
	{
		public ArchiveMonitoringLine(float value1, float value2, DateTime timeStamp)
		{
			Value1 = value1;
			Value2 = value2;
			TimeStamp = timeStamp;
		}

		public float Value1 { get; private set; }
		public float Value2 { get; private set; }
		public DateTime TimeStamp { get; private set; }
	}

	public class ArchiveMonitoringRecord
	{
		public ArchiveMonitoringRecord()
		{
			Bytes = new byte[256];
			Lines = new VirtualArray<ArchiveMonitoringLine>();
			Lines.GetValue += new EventHandler<VirtualArray<ArchiveMonitoringLine>.VirtualArrayChangeEventArgs>(mLines_GetValue);
		}
		private void mLines_GetValue(object sender, ServiceApplication.Devices.m520.Driver.VirtualArray<ArchiveMonitoringLine>.VirtualArrayChangeEventArgs e)
		{
			// Only the 17 slots are decoded; for a higher index the handler leaves e.Value unset.
			// Each slot holds two floats and unsigned seconds added to the origin built below.
			// Index 2 starts at byte 72, and a stored 86400 gives one day after that origin.
			if (e.Index < 17)
			{
				var offset = 48 + e.Index * 12;
				var value1 = BitConverter.ToSingle(Bytes, offset + 0);
				var value2 = BitConverter.ToSingle(Bytes, offset + 4);
				var secsFrom1970 = System.Convert.ToInt64(BitConverter.ToUInt32(Bytes, offset + 8));
				var origin = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				origin = origin.AddSeconds(secsFrom1970);
				var line = new ArchiveMonitoringLine(value1, value2, origin);
				e.Value = line;
			}
		}

		public byte[] Bytes { get; set; }
		/// <summary>
		/// Четный
		/// </summary>
		public bool Even
		{
			get
			{
				// Bit 31 of the first word is the Even flag, and the remaining 31 bits are the
				// record number that Id reads. A word of 0x80000005 gives Even true and Id 5.
				var combined = BitConverter.ToUInt32(Bytes, 0);
				var result = ((combined & 0x80000000) != 0);
				return result;
			}
		}
		/// <summary>
		/// Номер записи
		/// </summary>
		public UInt32 Id
		{
			get
			{
				var combined = BitConverter.ToUInt32(Bytes, 0);
				return (combined & 0x7FFFFFFF);
			}
		}
		public string Name1
		{
			get
			{
				// The name has a 10-byte slot. Text after the first NUL is dropped, and a slot
				// with no NUL is returned whole.
				var value = BitConverterArrays.ToString(Bytes, 4, 10);
				if (value.Contains("\0"))
				{
					value = value.Remove(value.IndexOf("\0"));
				}
				return value;
			}
		}
		public string Name2
		{
			get
			{
				var value = BitConverterArrays.ToString(Bytes, 14, 10);
				if (value.Contains("\0"))
				{
					value = value.Remove(value.IndexOf("\0"));
				}
				return value;
			}
		}

		public float Lrv1
		{
			get
			{
				return BitConverter.ToSingle(Bytes, 24);
			}
		}
		public float Urv1
		{
			get
			{
				return BitConverter.ToSingle(Bytes, 28);
			}
		}
		public Units520 Units1
		{
			get
			{
				var value1 = (BitConverter.ToUInt32(Bytes, 32));
				var value = Convert.ToUInt32(value1);
				// Raw values 0 to 17 are cast straight to Units520; anything larger falls back to
				// kilopascals.
				if (value <= 17)
				{
					return (Units520)((int)value);
				}
				return Units520.kilopascals;
			}
		}
		public float Lrv2
		{
			get
			{
				return BitConverter.ToSingle(Bytes, 36);
			}
		}
		public float Urv2
		{
			get
			{
				return BitConverter.ToSingle(Bytes, 40);
			}
		}
		public Units520 Units2
		{
			get
			{
				var value1 = (BitConverter.ToUInt32(Bytes, 44));
				var value = Convert.ToUInt32(value1);
				if (value <= 17)
				{
					return (Units520)((int)value);
				}
				return Units520.kilopascals;
			}
		}
		public UInt32 LinesCount
		{
			get
			{
				uint lines = 0;
				// A slot counts as used when its timestamp word is not 0xFFFFFFFF. Used slots need
				// not be contiguous, and the Lines handler decodes marked slots as well.
				for (var i = 0; i < 17; ++i)
				{
					var combined = BitConverter.ToUInt32(Bytes, 48 + i * 12 + 8);
					if (combined != UInt32.MaxValue)
					{
						++lines;
					}
				}
				return lines;
			}
		}
		public VirtualArray<ArchiveMonitoringLine> Lines { get; private set; }
		public UInt32 InfoChecksum
		{
			get
			{
				return BitConverter.ToUInt32(Bytes, 252);
			}
		}
	}
}
