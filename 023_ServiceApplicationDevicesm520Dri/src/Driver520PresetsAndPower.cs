/*
 * Builds the request and answer message pairs for the preset-page and power command groups of the
 * m520 driver, plus a storage-less generic indexer. Each request sets its CommandCode and appends
 * any payload bytes to Data, and its CreateAnswer turns a received buffer into the matching answer
 * type. Each answer constructor sets defaults first. Only while the base class has left Parsed
 * true does it check the exact payload size and decode fields with BitConverter, in the host's
 * byte order. A size mismatch clears Parsed, so the defaults stay visible to callers. VirtualArray
 * forwards every indexed read and write to event handlers.
 */
using System;
using System.Collections.Generic;

namespace ServiceApplication.Devices.m520.Driver
{
    public class Driver520PresetsRequestGetMap : Driver520Request
    {
		public Driver520PresetsRequestGetMap()
		{
			Code = new CommandCode(CommandsPresets.GetMap);
		}

		/// <summary>
		/// Pairs this request with its answer type: the received array and length are passed
		/// unchanged to the answer constructor.
		/// </summary>
		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PresetsAnswerGetMap(driver, request, array, length);
		}
    }
    
    public class Driver520PresetsAnswerGetMap : Driver520Answer
    {
		internal Driver520PresetsAnswerGetMap(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			// Map starts as an empty PagesMap so callers get a non-null value even when the reply
			// is rejected.
			Map = new PagesMap();
			if (Parsed)
			{
				// Payload is two 16-bit counts followed by a bitmap; allMap is the bitmap size in
				// bytes after those 4 header bytes.
				int allMap = Data.Length - 4;
				// A payload of 4 bytes or fewer carries no bitmap and is rejected.
				if (allMap > 0)
				{
					int firstFree = Convert.ToInt32(BitConverter.ToUInt16(Data, 0));
					int lastFree = Convert.ToInt32(BitConverter.ToUInt16(Data, 2));
					int countBits = allMap * 8;
					// The two counts together may not exceed the bitmap's bit count; e.g. a
					// 36-byte payload gives allMap 32 and countBits 256, so firstFree + lastFree
					// above 256 clears Parsed and Map stays empty.
					if ((firstFree + lastFree) <= countBits)
					{
						// The bitmap is passed as Data with offset 4 and length allMap.
						Map = new PagesMap(firstFree, lastFree, Data, 4, allMap);
					}
					else
					{
						Parsed = false;
					}
				}
				else
				{
					Parsed = false;
				}
			}
		}

        public PagesMap Map { get; private set; }
    }

    public class Driver520PresetsRequestGetShortInfo : Driver520Request
    {
		public Driver520PresetsRequestGetShortInfo(int page)
		{
			Code = new CommandCode(CommandsPresets.GetShortInfo);
			// The page number is sent as 2 bytes; Convert.ToUInt16 throws OverflowException for a
			// page below 0 or above 65535, before anything is added.
			Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PresetsAnswerGetShortInfo(driver, request, array, length);
		}
    }

    public class Driver520PresetsAnswerGetShortInfo : Driver520Answer
    {
		internal Driver520PresetsAnswerGetShortInfo(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			// These defaults (no type, range 0..100, units 0) are what callers see when the reply
			// is malformed.
			Type = ArchiveDeviceType.None;
			Urv = 100;
			Lrv = 0;
			Units = 0;

			if (Parsed)
			{
				// Fixed 10-byte layout: byte 0 type, bytes 1-4 Urv as float, bytes 5-8 Lrv as
				// float, byte 9 units.
				if (Data.Length == 10)
				{
					// The cast accepts any byte value, including one with no named
					// ArchiveDeviceType member.
					Type = (ArchiveDeviceType)Data[0];
					Urv = BitConverter.ToSingle(Data, 1);
					Lrv = BitConverter.ToSingle(Data, 5);
					Units = Convert.ToInt32(Data[9]);
				}
				else
				{
					Parsed = false;
				}
			}
		}

        public ArchiveDeviceType Type { get; private set; }
		public float Urv { get; private set; }
        public float Lrv { get; private set; }
        public int Units { get; private set; }
    }

    public class Driver520PresetsRequestGetPage : Driver520Request
    {
		public Driver520PresetsRequestGetPage(int page)
		{
			Code = new CommandCode(CommandsPresets.GetPage);
			Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PresetsAnswerGetPage(driver, request, array, length);
		}
    }

    public class Driver520PresetsAnswerGetPage : Driver520Answer
    {
		internal Driver520PresetsAnswerGetPage(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
            DeviceInfo = new ArchiveDeviceInfo();

			if (Parsed)
			{
				// A page must be exactly 512 bytes; it is copied byte by byte into the newly
				// created DeviceInfo's Bytes.
				if (Data.Length == 512)
				{
					for (int i = 0; i < 512; i++)
					{
                        DeviceInfo.Bytes[i] = Data[i];
                    }
				}
				else
				{
					Parsed = false;
				}
			}
		}

		public ArchiveDeviceInfo DeviceInfo { get; private set; }
    }

    public class Driver520PresetsRequestSetPage : Driver520Request
    {
		public Driver520PresetsRequestSetPage(int page, ArchiveDeviceInfo info)
			: base()
		{
			Code = new CommandCode(CommandsPresets.SetPage);
			Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
            // Payload is the 2-byte page number followed by the whole info.Bytes block, so its
            // length follows the size of that block.
            Data.AddRange(info.Bytes);
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PresetsAnswerSetPage(driver, request, array, length);
		}
    }
    
    public class Driver520PresetsAnswerSetPage : Driver520Answer
    {
		internal Driver520PresetsAnswerSetPage(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			if (Parsed)
			{
				// This command's reply carries no data; any payload at all marks the answer as not
				// parsed.
				if (Data.Length != 0)
				{
					Parsed = false;
				}
			}
		}
    }

    public class Driver520PresetsRequestErasePage : Driver520Request
    {
		public Driver520PresetsRequestErasePage(int page)
			: base()
		{
			Code = new CommandCode(CommandsPresets.ClearPage);
			Data.AddRange(BitConverter.GetBytes(Convert.ToUInt16(page)));
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PresetsAnswerErasePage(driver, request, array, length);
		}
    }
    
    public class Driver520PresetsAnswerErasePage : Driver520Answer
    {
		internal Driver520PresetsAnswerErasePage(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			if (Parsed)
			{
				// Same rule as the set-page answer: only an empty reply counts as success.
				if (Data.Length != 0)
				{
					Parsed = false;
				}
			}
		}
    }

    public class Driver520PresetsRequestEraseAll : Driver520Request
    {
		public Driver520PresetsRequestEraseAll()
			: base()
		{
			Code = new CommandCode(CommandsPresets.ClearAll);
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PresetsAnswerEraseAll(driver, request, array, length);
		}
    }
    
    public class Driver520PresetsAnswerEraseAll : Driver520Answer
    {
		internal Driver520PresetsAnswerEraseAll(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			if (Parsed)
			{
				// Success is again an empty reply; any returned bytes clear Parsed.
				if (Data.Length != 0)
				{
					Parsed = false;
				}
			}
		}
    }
    
    /// <summary>
    /// Indexer with no storage of its own: reads and writes go to the GetValue and SetValue event
    /// handlers, which hold the backing data.
    /// </summary>
    public class VirtualArray<T>
	{
		#region nested classes
		public class VirtualArrayChangeEventArgs : EventArgs
		{
			T mValue;
			int mIndex;

			public VirtualArrayChangeEventArgs() 
                : base()
			{
				mValue = default(T);
				mIndex = 0;
			}
			public VirtualArrayChangeEventArgs(int index, T value) : base()
			{
				mValue = value;
				mIndex = index;
			}
			public T Value
			{
				get
				{
					return mValue;
				}
				set
				{
					mValue = value;
				}
			}
			public int Index
			{
				get
				{
					return mIndex;
				}
				set
				{
					mIndex = value;
				}
			}
		}
		#endregion

		#region events
		public event EventHandler<VirtualArrayChangeEventArgs> SetValue;
		public event EventHandler<VirtualArrayChangeEventArgs> GetValue;
		#endregion

		public T this[int index]
		{
			get
			{
				if (GetValue != null)
				{
					// The getter creates args with only Index set and expects a handler to fill
					// Value; if no handler assigns it, default(T) comes back. With several
					// subscribers all share this one args object, so the last assignment wins.
					VirtualArrayChangeEventArgs e = new VirtualArrayChangeEventArgs();
					e.Index = index;

					GetValue(this, e);
					return e.Value;
				}
				else
				{
					// Reading with no GetValue subscriber throws ArgumentNullException naming the
					// event instead of returning a default.
					throw new ArgumentNullException("GetValue", "Событие чтения значения не назначено");
				}
			}
			set
			{
				if (SetValue != null)
				{
					// Each write raises SetValue with the index and new value; nothing is kept in
					// this object.
					SetValue(this, new VirtualArrayChangeEventArgs(index, value));
				}
				else
				{
					throw new ArgumentNullException("SetValue", "Событие установки значения не назначено");
				}
			}
		}
    }

    public class Driver520PowerRequestGetSources : Driver520Request
    {
		public Driver520PowerRequestGetSources()
			: base()
		{
			Code = new CommandCode(CommandsPower.GetSources);
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PowerAnswerGetSources(driver, request, array, length);
		}
    }
    
    public class Driver520PowerAnswerGetSources : Driver520Answer
    {
		internal Driver520PowerAnswerGetSources(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			// Defaults report no supply or accumulator and SelfPowered USB when the reply is
			// rejected.
			PowerSupplyConnected = false;
			AccumulatorConnected = false;
            Usb = UsbPowerMode.SelfPowered;

			if (Parsed)
			{
				// Three bytes: supply flag and accumulator flag (any nonzero byte is true), then
				// the USB mode as a raw byte cast to UsbPowerMode.
				if (Data.Length == 3)
				{
					PowerSupplyConnected = (Data[0] != 0);
					AccumulatorConnected = (Data[1] != 0);
					Usb = (UsbPowerMode)Data[2];
				}
				else
				{
					Parsed = false;
				}
			}
		}

		public bool PowerSupplyConnected { get; private set; }
        public bool AccumulatorConnected { get; private set; }
        public UsbPowerMode Usb { get; private set; }
    }

    public class Driver520PowerRequestGetChargeLevel : Driver520Request
    {
		public Driver520PowerRequestGetChargeLevel()
			: base()
		{
			Code = new CommandCode(CommandsPower.GetCharge);
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PowerAnswerGetChargeLevel(driver, request, array, length);
		}
    }

    public class Driver520PowerAnswerGetChargeLevel : Driver520Answer
    {
		internal Driver520PowerAnswerGetChargeLevel(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			Code = 0;
			Voltage = 0;
			Percent = 0;
			RemainingTime = 0;
			State = ChargerState.Disabled;

			if (Parsed)
			{
				// Layout: bytes 0-1 Code, bytes 2-5 Voltage as float, byte 6 Percent, bytes 7-8
				// RemainingTime, byte 9 charger state.
				if (Data.Length == 10)
				{
					Code = BitConverter.ToUInt16(Data, 0);
					Voltage = BitConverter.ToSingle(Data, 2);
					Percent = Convert.ToInt32(Data[6]);
					RemainingTime = BitConverter.ToUInt16(Data, 7);

					// State byte mapping is 0 Disabled, 1 Enabled, anything else Failed; e.g. 2
					// and 255 both give Failed.
					switch (Data[9])
					{
						case 0:
							State = ChargerState.Disabled;
							break;
						case 1:
							State = ChargerState.Enabled;
							break;
						default:
							State = ChargerState.Failed;
							break;
					}
				}
				else
				{
					Parsed = false;
				}
			}
		}

		public ushort Code { get; private set; }
		public float Voltage { get; private set; }
        public int Percent { get; private set; }
        public ushort RemainingTime { get; private set; }
        public ChargerState State { get; private set; }
    }

    public class Driver520PowerRequestGetTransSource : Driver520Request
    {
		public Driver520PowerRequestGetTransSource()
			: base()
		{
			Code = new CommandCode(CommandsPower.GetTransSource);
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PowerAnswerGetTransSource(driver, request, array, length);
		}
    }
    
    public class Driver520PowerAnswerGetTransSource : Driver520Answer
    {
		internal Driver520PowerAnswerGetTransSource(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			SourceActive = false;

			if (Parsed)
			{
				// One byte; any nonzero value means active.
				if (Data.Length == 1)
				{
					SourceActive = (Data[0] != 0);
				}
				else
				{
					Parsed = false;
				}
			}
		}

		public bool SourceActive { get; private set; }
    }

    public class Driver520PowerRequestSetTransSource : Driver520Request
    {
        public Driver520PowerRequestSetTransSource(bool sourceActive)
			: base()
		{
			Code = new CommandCode(CommandsPower.SetTransSource);
			// Sends a single byte, 1 for active and 0 for inactive.
			Data.Add(Convert.ToByte(sourceActive ? 1 : 0));
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PowerAnswerSetTransSource(driver, request, array, length);
		}
    }
    
    public class Driver520PowerAnswerSetTransSource : Driver520Answer
    {
		internal Driver520PowerAnswerSetTransSource(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			if (Parsed)
			{
				if (Data.Length != 0)
				{
					Parsed = false;
				}
			}
		}
    }

    public class Driver520PowerRequestGetShutdownTime : Driver520Request
    {
		public Driver520PowerRequestGetShutdownTime()
			: base()
		{
			Code = new CommandCode(CommandsPower.GetShutdownTime);
		}

		internal override Driver520Answer CreateAnswer(Classes.IDriver520 driver, Driver520Request request, byte[] array, int length)
		{
			return new Driver520PowerAnswerGetShutdownTime(driver, request, array, length);
		}
    }
    
    public class Driver520PowerAnswerGetShutdownTime : Driver520Answer
    {
		internal Driver520PowerAnswerGetShutdownTime(Classes.IDriver520 driver, Driver520Request request, byte[] recvBuffer, int length)
			: base(driver, request, recvBuffer, length)
		{
			BacklightSupply = 0;
			BackLightBattery = 0;
			DeviceSupply = 0;
			DeviceBattery = 0;

			if (Parsed)
			{
				// Exactly 16 bytes, read as four 32-bit unsigned values at offsets 0, 4, 8 and 12
				// in the order of the properties below.
				if (Data.Length == 16)
				{
					BacklightSupply = BitConverter.ToUInt32(Data, 0);
					BackLightBattery = BitConverter.ToUInt32(Data, 4);
					DeviceSupply = BitConverter.ToUInt32(Data, 8);
					DeviceBattery = BitConverter.ToUInt32(Data, 12);
				}
				else
				{
					Parsed = false;
				}
			}
		}

		public uint BacklightSupply { get; private set; }
        public uint BackLightBattery { get; private set; }
        public uint DeviceSupply { get; private set; }
        public uint DeviceBattery { get; private set; }
    }
}
