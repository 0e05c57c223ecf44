/*
 * Presents a packed 60-byte module record in the inherited Bytes buffer as typed properties. The
 * serial number and name are 10-byte windows-1251 strings, two 6-byte timestamps go through
 * DateTime517, and floats and integers sit at unaligned offsets such as 30, 35 and 49. Every
 * property reads and writes the buffer directly, so the properties and Bytes always agree.
 * SaveData and LoadData mirror the same fields as child elements of a ModuleInfo node, and
 * LoadData goes through the setters, so their truncation and range rules apply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using ServiceApplication.Devices.SignalsBoard.Classes;
using System.Globalization;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Devices.SignalsBoard
{
	/// <summary>
	/// Byte layout: 0–9 serial number, 10 device type, 11 hardware revision, 12–21 name, 22 module
	/// type, 23–28 calibration time, 29 T gain, 30–33 URV, 34 units, 35–38 max pressure, 39–42
	/// overload count, 43–48 overload time, 49–52 error, 53 ranges count, 54 current range, 55–58
	/// LRV, 59 short address.
	/// </summary>
	public class ModuleInfo : DataBytes
	{
		#region Construction

		public ModuleInfo()
		{
			// The defaults below write all 60 record bytes, so only bytes 60–255 keep the 0xFF
			// fill.
			for (int i = 0; i < 256; ++i) Bytes[i] = 0xFF;
	 
			SerialNumber = "Sample";
			DeviceType = 1;
			HardwareRevision = 1;
			Name = "Name";
			ModuleType = 1;
			// DateTime.Now passes through DateTime517, so a new record carries its construction
			// time at bytes 23–28 and again at 43–48.
			CalibrationDateTime = DateTime.Now;
			TChannelGain = 2;
			ModuleURV = 160.0f;
			ModuleLRV = 0.0f;
			ModuleUnits = 0;
			MaxPressure = 200.0f;
			OverloadCount = 1;
			OverloadDateTime = DateTime.Now;
			Error = 0.05f;
			RangesCount = 4;
			CurrentRange = 0;
			ShortAddr = 2;

		}

		#endregion Construction

		#region Implementation

        /// <summary>
        /// Заводской серийный номер
        /// </summary>
        public string SerialNumber
        {
            get
            {
                // Zero bytes are trimmed from both ends, so a serial of exactly ten characters,
                // which has no terminator, still reads back whole.
                return Encoding.GetEncoding("windows-1251").GetString(Bytes, 0, 10).Trim('\0');
            }
            set
            {
                // Trim throws on null; longer values keep their first ten characters and shorter
                // ones are padded with '\0', so "AB123" becomes five characters plus five zero
                // bytes and always overwrites bytes 0–9 in full.
                var s = value.Trim();
                if (s.Length > 10)
                    s = s.Remove(10);
                else
                    s = s.PadRight(10, '\0');

                var b = Encoding.GetEncoding("windows-1251").GetBytes(s);
                Array.Copy(b, 0, Bytes, 0, b.Length);
            }
        }

        /// <summary>
        /// Тип устройства
        /// </summary>
        public int DeviceType
        {
            get
            {
                // Byte values above 4, including the 0xFF fill, read as 0; the setter still stores
                // any value from 0 to 255, so writing 7 reads back as 0, and Convert.ToByte throws
                // OverflowException outside that span.
                if (Bytes[10] >= 0x00 && Bytes[10] <= 0x04)
                    return Bytes[10];
                else return 0;
            }
            set
            {
                Bytes[10] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// Аппаратная версия
        /// </summary>
        public int HardwareRevision
        {
            get
            {
                return Bytes[11];
            }
            set
            {
                Bytes[11] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// Имя модуля
        /// </summary>
        public string Name
        {
            get
            {
                return Encoding.GetEncoding("windows-1251").GetString(Bytes, 12, 10).Trim('\0');
            }
            set
            {
                var s = value.Trim();
                // Unlike SerialNumber, at most nine characters are kept before padding to ten, so
                // byte 21 is always zero after a set; "ABCDEFGHIJK" is stored as "ABCDEFGHI" plus
                // one zero byte.
                if (s.Length >= 9)
                    s = s.Remove(9);
                s = s.PadRight(10, '\0');

                var b = Encoding.GetEncoding("windows-1251").GetBytes(s);
                Array.Copy(b, 0, Bytes, 12, b.Length);
            }
        }

        /// <summary>
        /// Тип модуля
        /// </summary>
        public int ModuleType
        {
            get
            {
                // Same rule as DeviceType, with 3 as the upper limit.
                if (Bytes[22] >= 0x00 && Bytes[22] <= 0x03)
                    return Bytes[22];
                else return 0;
            }
            set
            {
                Bytes[22] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// Дата время калибровки
        /// </summary>
        public DateTime CalibrationDateTime
        {
            get
            {
                // Six bytes from offset 23 are handed to DateTime517; the setter copies the first
                // six bytes of its output back.
                return Classes.DateTime517.FromBytes(Bytes, 23);
            }
            set
            {
                var b = Classes.DateTime517.ToBytes(value);
                Array.Copy(b, 0, Bytes, 23, 6);
            }
        }

        /// <summary>
        /// Усиление канала Т
        /// </summary>
        public int TChannelGain
        {
            get
            {
                return Bytes[29];
            }
            set
            {
                Bytes[29] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// Значение отдележния в единицах измерения выбранных для модуля
        /// </summary>
        public float ModuleURV
        {
            get
            {
                // The floats here start at offsets that are not multiples of four; BitConverter
                // reads them from any start index.
                return BitConverter.ToSingle(Bytes, 30);
            }
            set
            {
                var b = BitConverter.GetBytes(value);
                Array.Copy(b, 0, Bytes, 30, 4);
            }
        }

        /// <summary>
        /// Единицы измерения
        /// </summary>
        public int ModuleUnits
        {
            get
            {
                return Bytes[34];
            }
            set
            {
                Bytes[34] = Convert.ToByte(value);
            }
        }

        public float MaxPressure
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 35);
            }
            set
            {
                var b = BitConverter.GetBytes(value);
                Array.Copy(b, 0, Bytes, 35, 4);
            }
        }

        /// <summary>
        /// Счетчик числа перегрузок
        /// </summary>
        public int OverloadCount
        {
            get
            {
                return BitConverter.ToInt32(Bytes, 39);
            }
            set
            {
                var b = BitConverter.GetBytes(value);
                Array.Copy(b, 0, Bytes, 39, 4);
            }
        }

        /// <summary>
        /// Дата и время последней перегрузки.
        /// </summary>
        public DateTime OverloadDateTime
        {
            get
            {
                return Classes.DateTime517.FromBytes(Bytes, 43);
            }
            set
            {
                var b = Classes.DateTime517.ToBytes(value);
                Array.Copy(b, 0, Bytes, 43, 6);
            }
        }

        /// <summary>
        /// Погрешность измерения модуля
        /// </summary>
        public float Error
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 49);
            }
            set
            {
                var b = BitConverter.GetBytes(value);
                Array.Copy(b, 0, Bytes, 49, 4);
            }
        }

        /// <summary>
        /// Количество диапазонов в модуле
        /// </summary>
        public int RangesCount
        {
            get
            {
                return Bytes[53];
            }
            set
            {
                Bytes[53] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// Индекс текущего диапазона. Не используется
        /// </summary>
        public int CurrentRange
        {
            get
            {
                return Bytes[54];
            }
            set
            {
                Bytes[54] = Convert.ToByte(value);
            }
        }

        /// <summary>
        /// Нижняя граница текущего диапазона, выраженная в выбранных единицах (НвДИ)
        /// </summary>
        public float ModuleLRV
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 55);
            }
            set
            {
                var b = BitConverter.GetBytes(value);
                Array.Copy(b, 0, Bytes, 55, 4);
            }
        }

        /// <summary>
        /// Адрес для протокола обмена MODBUS
        /// </summary>
        public int ShortAddr
        {
            get
            {
                return Bytes[59];
            }
            set
            {
                Bytes[59] = Convert.ToByte(value);
            }
        }

		public static int Size
		{
			// The last field, ShortAddr, is at byte 59, so the record ends at 60.
			get { return 60; }
		}

		public void SaveData(XmlNode file)
		{
            XmlNode node = XmlDataHelper.GetDataNode(file, "ModuleInfo");
            // The node is removed and fetched again, so elements from an earlier save are
            // replaced, not added to.
            file.RemoveChild(node);

            node = XmlDataHelper.GetDataNode(file, "ModuleInfo");
			// Writes seventeen elements, one for each property, through the getters, so
			// out-of-range type bytes are saved as 0 and strings lose their zero padding.
			XmlDataHelper.AddChildValue(node, "CalibrationDateTime", CalibrationDateTime);
			XmlDataHelper.AddChildValue(node, "CurrentRange", CurrentRange);
			XmlDataHelper.AddChildValue(node, "DeviceType", DeviceType);
			XmlDataHelper.AddChildValue(node, "Error", Error);
			XmlDataHelper.AddChildValue(node, "HardwareRevision", HardwareRevision);
			XmlDataHelper.AddChildValue(node, "MaxPressure", MaxPressure);
			XmlDataHelper.AddChildValue(node, "ModuleType", ModuleType);
			XmlDataHelper.AddChildValue(node, "ModuleUnits", ModuleUnits);
            XmlDataHelper.AddChildValue(node, "ModuleLRV", ModuleLRV);
			XmlDataHelper.AddChildValue(node, "ModuleURV", ModuleURV);
			XmlDataHelper.AddChildValue(node, "Name", Name);
			XmlDataHelper.AddChildValue(node, "OverloadCount", OverloadCount);
			XmlDataHelper.AddChildValue(node, "OverloadDateTime", OverloadDateTime);
			XmlDataHelper.AddChildValue(node, "RangesCount", RangesCount);
			XmlDataHelper.AddChildValue(node, "SerialNumber", SerialNumber);
            XmlDataHelper.AddChildValue(node, "ShortAddr", ShortAddr);
			XmlDataHelper.AddChildValue(node, "TChannelGain", TChannelGain);
		}

		public void LoadData(XmlNode parent)
		{
			try
			{
                // Each element is optional and leaves its property unchanged when absent; elements
                // are applied in this order, so when one fails to convert the exception is logged,
                // the rest are skipped, and earlier ones stay applied.
                XmlNode node = XmlDataHelper.GetDataNode(parent, "ModuleInfo");

				if (node["CalibrationDateTime"] != null)
					CalibrationDateTime = XmlDataHelper.ConvertToDateTime(node["CalibrationDateTime"].InnerText);
				if (node["CurrentRange"] != null)
					CurrentRange = Convert.ToByte(node["CurrentRange"].InnerText, CultureInfo.InvariantCulture);
				if (node["DeviceType"] != null)
					DeviceType = Convert.ToByte(node["DeviceType"].InnerText, CultureInfo.InvariantCulture);
				if (node["Error"] != null)
					Error = Convert.ToSingle(node["Error"].InnerText, CultureInfo.InvariantCulture);
				if (node["HardwareRevision"] != null)
					HardwareRevision = Convert.ToByte(node["HardwareRevision"].InnerText, CultureInfo.InvariantCulture);
				if (node["MaxPressure"] != null)
					MaxPressure = Convert.ToSingle(node["MaxPressure"].InnerText, CultureInfo.InvariantCulture);
				if (node["ModuleType"] != null)
					ModuleType = Convert.ToByte(node["ModuleType"].InnerText, CultureInfo.InvariantCulture);
				if (node["ModuleUnits"] != null)
					ModuleUnits = Convert.ToByte(node["ModuleUnits"].InnerText, CultureInfo.InvariantCulture);
				if (node["ModuleLRV"] != null)
                    ModuleLRV = Convert.ToSingle(node["ModuleLRV"].InnerText, CultureInfo.InvariantCulture);
				if (node["ModuleURV"] != null)
					ModuleURV = Convert.ToSingle(node["ModuleURV"].InnerText, CultureInfo.InvariantCulture);
				// Name and SerialNumber pass through their setters, so long values are cut to nine
				// and ten characters.
				if (node["Name"] != null)
					Name = Convert.ToString(node["Name"].InnerText, CultureInfo.InvariantCulture);
				if (node["OverloadCount"] != null)
					OverloadCount = Convert.ToInt32(node["OverloadCount"].InnerText, CultureInfo.InvariantCulture);
				if (node["OverloadDateTime"] != null)
					OverloadDateTime = XmlDataHelper.ConvertToDateTime(node["OverloadDateTime"].InnerText);
				if (node["RangesCount"] != null)
					RangesCount = Convert.ToByte(node["RangesCount"].InnerText, CultureInfo.InvariantCulture);
				if (node["SerialNumber"] != null)
					SerialNumber = Convert.ToString(node["SerialNumber"].InnerText, CultureInfo.InvariantCulture);
				if (node["ShortAddr"] != null)
					ShortAddr = Convert.ToByte(node["ShortAddr"].InnerText, CultureInfo.InvariantCulture);
				if (node["TChannelGain"] != null)
					TChannelGain = Convert.ToByte(node["TChannelGain"].InnerText, CultureInfo.InvariantCulture);

			}
			catch (Exception e) { EventLogger.Instance.Log(e); }
		}

        public override string ToString()
        {
            return string.Format("S/N: {0}", SerialNumber);
        }
		#endregion Implementation

    }
}
