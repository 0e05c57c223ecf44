using System;
using System.Text;
using System.Xml;
using System.Globalization;

namespace ServiceApplication.Devices.m520.Driver
{
    /// <summary>
    /// One entry of the range table. It is 6 bytes on the device: a float value, then one byte for
    /// precision and one byte for units.
    /// </summary>
    [Serializable]
    public class RangePoint
    {
        float mValue;
        byte mPrecision;
        byte mUnits;

        public RangePoint()
        {
            mValue = 12;
            mPrecision = 1;
            mUnits = 0;
        }

        public RangePoint(double value, int units, int precision)
        {
            mValue = Convert.ToSingle(value);
            // Convert.ToByte throws OverflowException for values outside 0–255.
            mPrecision = Convert.ToByte(precision);
            mUnits = Convert.ToByte(units);
        }

        public float Value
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

        public byte Precision
        {
            get
            {
                return mPrecision;
            }
            set
            {
                mPrecision = value;
            }
        }
        
        public byte Units
        {
            get
            {
                return mUnits;
            }
            set
            {
                mUnits = value;
            }
        }

        public static int Size
        {
            get
            {
                return 6;
            }
        }
    }

    /// <summary>
    /// Table of 32 RangePoints, each 6 bytes, giving 192 bytes. Entry i starts at i * 6. For
    /// example, entry 5 is at bytes 30–35.
    /// </summary>
    [Serializable()]
    public class ModuleRangesList : DataBytes
    {
        public ModuleRangesList()
        {
            for (int i = 0; i < 256; i++)
                Bytes[i] = 0xff;

            for (int i = 0; i < 32; i++)
                this[i] = new RangePoint();
        }

        /// <summary>
        /// The getter builds a new RangePoint from the bytes. Changing the returned object does not
        /// change the table until it is assigned back.
        /// </summary>
        public RangePoint this[int index]
        {
            get
            {
                RangePoint res = new RangePoint();
                byte[] value = new byte[4];
                Array.Copy(Bytes, index * 6, value, 0, 4);
                res.Value = BitConverter.ToSingle(value, 0);

                res.Precision = Bytes[index * 6 + 4];
                res.Units = Bytes[index * 6 + 5];

                return res;
            }
            set
            {
                byte[] v = BitConverter.GetBytes(value.Value);
                Array.Copy(v, 0, Bytes, index * 6, 4);
                Bytes[index * 6 + 4] = value.Precision;
                Bytes[index * 6 + 5] = value.Units;
            }
        }

        public static int Size
        {
            get
            {
                return 192;
            }
        }

        public void SaveData(XmlNode file)
        {
            XmlNode mp518Ranges = XmlDataHelper.GetDataNode(file, "RangesList", null, null);
            file.RemoveChild(mp518Ranges);

            mp518Ranges = XmlDataHelper.GetDataNode(file, "RangesList", null, null);

            for (int i = 0; i < 32; i++)
            {
                // Each point is saved under its own element, Range0 to Range31, with value, units
                // and precision as attributes.
                XmlNode mp518Range = XmlDataHelper.GetDataNode(mp518Ranges, string.Format("Range{0}", i), null, null);
                XmlDataHelper.SetAttributeValue(mp518Range, "value", this[i].Value);
                XmlDataHelper.SetAttributeValue(mp518Range, "units", this[i].Units);
                XmlDataHelper.SetAttributeValue(mp518Range, "precision", this[i].Precision);
            }
        }

        public void LoadData(XmlNode file)
        {
            try
            {
                XmlNode mp518Ranges = XmlDataHelper.GetDataNode(file, "RangesList", null, null);

                for (int i = 0; i < 32; i++)
                {
                    XmlNode mp518Range = XmlDataHelper.GetDataNode(mp518Ranges, string.Format("Range{0}", i), null, null);
                    if (mp518Range != null)
                    {
                        // Read-modify-write, so attributes that are missing keep their current
                        // bytes.
                        RangePoint tmpRange = this[i];
                        if (mp518Range.Attributes["value"] != null)
                            tmpRange.Value = Convert.ToSingle(mp518Range.Attributes["value"].Value, CultureInfo.InvariantCulture);

                        if (mp518Range.Attributes["precision"] != null)
                            tmpRange.Precision = Convert.ToByte(mp518Range.Attributes["precision"].Value, CultureInfo.InvariantCulture);

                        if (mp518Range.Attributes["units"] != null)
                            tmpRange.Units = Convert.ToByte(mp518Range.Attributes["units"].Value, CultureInfo.InvariantCulture);

                        this[i] = tmpRange;
                    }
                }
            }
            catch { }
        }
    }
}
