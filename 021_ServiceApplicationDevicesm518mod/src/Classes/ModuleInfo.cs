/*
 * Lays out a 60-byte module record over the inherited Bytes buffer: each property reads or writes
 * its own fixed offset, from the 10-byte serial number at 0 to the short address at 59, with
 * floats, 6-byte dates and a 32-bit count packed at unaligned offsets. The constructor fills the
 * buffer with 0xff and then writes defaults through every setter, which between them cover all 60
 * bytes. SaveData writes every property as a child element of a ModuleInfo node, and LoadData
 * reads the same element names back through the setters, so the length and range limits the
 * setters apply also hold for loaded values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace ServiceApplication.Devices.m518module.Classes
{
    public class ModuleInfo : DataBytes
    {
        public ModuleInfo()
        {
            // The 0xff fill in bytes 0–59 is overwritten by the setters that follow; bytes from 60
            // on keep it.
            for (int i = 0; i < 256; i++)
                Bytes[i] = 0xff;

            SerialNumber = "Sample";
            DeviceType = 1;
            HardwareRevision = 1;
            Name = "Name";
            ModuleType = 1;
            // DateTime517 stores this in the 6 bytes at 23, so a new instance carries the time it
            // was built.
            CalibrationDateTime = DateTime.Now;
            TChannelGain = 2;
            ModuleURV = 160.0f;
            ModuleLRV = 0.0f;
            ModuleUnits = 0;
            MaxPressure = 200;
            OverloadCount = 1;
            OverloadDateTime = DateTime.Now;
            Error = 0.05f;
            RangesCount = 4;
            CurrentRange = 0;
            ShortAddr = 2;
        }

        #region Properties
        public string SerialNumber
        {
            get
            {
                // Code page 1251 maps each character to one byte, so 10 bytes give 10 characters;
                // only NUL padding is trimmed, so any other stored byte comes back as a character.
                return Encoding.GetEncoding(1251).GetString(Bytes, 0, 10).Trim('\0');
            }

            set
            {
                // A null value throws here. Text longer than 10 characters is cut to 10 and
                // shorter text is padded with NUL, so all 10 bytes are rewritten, e.g. "AB12"
                // becomes AB12 followed by six NULs.
                string tmpVal = value.Trim();

                if (tmpVal.Length > 10)
                    tmpVal = tmpVal.Remove(10);
                else
                    tmpVal = tmpVal.PadRight(10, '\0');

                byte[] v = Encoding.GetEncoding(1251).GetBytes(tmpVal);
                Array.Copy(v, 0, Bytes, 0, v.Length);
            }
        }

        public int DeviceType
        {
            get
            {
                // Values outside 0–6, such as an unwritten 0xff, read as 0.
                if ((Bytes[10] >= 0) && (Bytes[10] <= 6))
                    return Bytes[10];
                else
                    return 0;
            }
            set
            {
                // Convert.ToByte throws OverflowException for values outside 0–255; values 7–255
                // are stored but the getter reports them as 0.
                Bytes[10] = Convert.ToByte(value);
            }
        }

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

        public string Name
        {
            get
            {
                return Encoding.GetEncoding(1251).GetString(Bytes, 12, 10).Trim('\0');
            }

            set
            {
                string tmpVal = value.Trim();

                // Unlike SerialNumber, at most 9 characters are kept, so byte 21 is always NUL
                // after this setter: "ABCDEFGHIJK" is stored as ABCDEFGHI plus one NUL.
                if (tmpVal.Length >= 9)
                    tmpVal = tmpVal.Remove(9);

                tmpVal = tmpVal.PadRight(10, '\0');

                byte[] v = Encoding.GetEncoding(1251).GetBytes(tmpVal);
                Array.Copy(v, 0, Bytes, 12, v.Length);
            }
        }

        public int ModuleType
        {
            get
            {
                // Only 0–3 are returned as stored; any other byte, such as the 0xff fill, reads as
                // 0.
                if ((Bytes[22] >= 0) && (Bytes[22] <= 3))
                    return Bytes[22];
                else
                    return 0;
            }
            set
            {
                // Values 4–255 are stored without complaint even though the getter will report
                // them as 0.
                Bytes[22] = Convert.ToByte(value);
            }
        }

        public DateTime CalibrationDateTime
        {
            get
            {
                return DateTime517.FromBytes(Bytes, 23);
            }

            set
            {
                byte[] v = DateTime517.ToBytes(value);
                // Each date field takes exactly 6 bytes, here 23–28, which places TChannelGain at
                // 29.
                Array.Copy(v, 0, Bytes, 23, 6);
            }
        }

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

        public float ModuleURV
        {
            get
            {
                // Float fields in this record start at offsets such as 35 and 49 that are not
                // multiples of 4; BitConverter reads them from any offset, in the machine's byte
                // order.
                return BitConverter.ToSingle(Bytes, 30);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 30, 4);
            }
        }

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
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 35, 4);
            }
        }

        public int OverloadCount
        {
            get
            {
                // A signed 32-bit count in bytes 39–42; four 0xff bytes would read as -1.
                return BitConverter.ToInt32(Bytes, 39);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 39, 4);
            }
        }

        public DateTime OverloadDateTime
        {
            get
            {
                return DateTime517.FromBytes(Bytes, 43);
            }

            set
            {
                byte[] v = DateTime517.ToBytes(value);
                Array.Copy(v, 0, Bytes, 43, 6);
            }
        }

        public float Error
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 49);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 49, 4);
            }
        }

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

        public float ModuleLRV
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 55);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 55, 4);
            }
        }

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
            get
            {
                // 60 is one past ShortAddr at 59, the last byte any property here touches.
                return 60;
            }
        }
        #endregion

        public void SaveData(XmlNode file)
        {
            // RemoveChild requires the node from the first lookup to be a direct child of file,
            // otherwise it throws ArgumentException; once removed, the old node and its children
            // are out of file before the second lookup.
            XmlNode mp518ModuleInfo = XmlDataHelper.GetDataNode(file, "ModuleInfo", null, null);
            file.RemoveChild(mp518ModuleInfo);

            mp518ModuleInfo = XmlDataHelper.GetDataNode(file, "ModuleInfo", null, null);

            // Element names here must match those LoadData reads. Values go through the getters,
            // so DeviceType and ModuleType are written as 0 when their byte is out of range.
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "CalibrationDateTime", CalibrationDateTime);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "CurrentRange", CurrentRange);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "DeviceType", DeviceType);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "Error", Error);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "HardwareRevision", HardwareRevision);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "MaxPressure", MaxPressure);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "ModuleType", ModuleType);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "ModuleUnits", ModuleUnits);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "ModuleLRV", ModuleLRV);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "ModuleURV", ModuleURV);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "Name", Name);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "OverloadCount", OverloadCount);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "OverloadDateTime", OverloadDateTime);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "RangesCount", RangesCount);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "SerialNumber", SerialNumber);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "ShortAddr", ShortAddr);
            XmlDataHelper.AddChildValue(mp518ModuleInfo, "TChannelGain", TChannelGain);
        }

        public void LoadData(XmlNode parent)
        {
            try
            {
                // One try covers every field, so the first conversion failure is logged, fields
                // after it keep their current values and those before it stay updated; e.g.
                // CurrentRange text of 300 overflows Convert.ToByte and nothing from DeviceType on
                // is read.
                XmlNode mp518ModuleInfo = XmlDataHelper.GetDataNode(parent, "ModuleInfo", null, null);

                if (mp518ModuleInfo["CalibrationDateTime"] != null)
                    CalibrationDateTime = XmlDataHelper.ConvertToDateTime(mp518ModuleInfo["CalibrationDateTime"].InnerText);

                if (mp518ModuleInfo["CurrentRange"] != null)
                    CurrentRange = Convert.ToByte(mp518ModuleInfo["CurrentRange"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["DeviceType"] != null)
                    DeviceType = Convert.ToByte(mp518ModuleInfo["DeviceType"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["Error"] != null)
                    Error = Convert.ToSingle(mp518ModuleInfo["Error"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["HardwareRevision"] != null)
                    HardwareRevision = Convert.ToByte(mp518ModuleInfo["HardwareRevision"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["MaxPressure"] != null)
                    MaxPressure = Convert.ToSingle(mp518ModuleInfo["MaxPressure"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["ModuleType"] != null)
                    ModuleType = Convert.ToByte(mp518ModuleInfo["ModuleType"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["ModuleUnits"] != null)
                    ModuleUnits = Convert.ToByte(mp518ModuleInfo["ModuleUnits"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["ModuleLRV"] != null)
                    ModuleLRV = Convert.ToSingle(mp518ModuleInfo["ModuleLRV"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["ModuleURV"] != null)
                    ModuleURV = Convert.ToSingle(mp518ModuleInfo["ModuleURV"].InnerText, CultureInfo.InvariantCulture);

                // Name and SerialNumber go through their setters, so a loaded name of 12
                // characters is cut to 9 and a serial number to 10.
                if (mp518ModuleInfo["Name"] != null)
                    Name = Convert.ToString(mp518ModuleInfo["Name"].InnerText, CultureInfo.InvariantCulture);

                // OverloadCount is read with Convert.ToInt32; the byte fields reject text outside
                // 0–255, which ends the load through the catch below.
                if (mp518ModuleInfo["OverloadCount"] != null)
                    OverloadCount = Convert.ToInt32(mp518ModuleInfo["OverloadCount"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["OverloadDateTime"] != null)
                    OverloadDateTime = XmlDataHelper.ConvertToDateTime(mp518ModuleInfo["OverloadDateTime"].InnerText);

                if (mp518ModuleInfo["RangesCount"] != null)
                    RangesCount = Convert.ToByte(mp518ModuleInfo["RangesCount"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["SerialNumber"] != null)
                    SerialNumber = Convert.ToString(mp518ModuleInfo["SerialNumber"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["ShortAddr"] != null)
                    ShortAddr = Convert.ToByte(mp518ModuleInfo["ShortAddr"].InnerText, CultureInfo.InvariantCulture);

                if (mp518ModuleInfo["TChannelGain"] != null)
                    TChannelGain = Convert.ToByte(mp518ModuleInfo["TChannelGain"].InnerText, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) { ServiceApplication.Core.Logger.EventLogger.Instance.Log(ex); }
        }
    }
}
