/*
 * Maps a 164-byte range record over the inherited Bytes buffer: thirty float coefficients fill
 * bytes 0–119 through a VirtualArray whose events read and write Bytes, followed by float and byte
 * fields at fixed offsets up to byte 147. The buffer is the only storage, so the Coefficients
 * array, the properties and SaveData see the same values. SaveData writes the coefficients and
 * fields to the Range node with the given index and can copy an extra parameters document into a
 * CalcParams child; LoadData reads the same elements back. ScaleReserve is neither saved nor
 * loaded, and CalcParams is only written.
 */
using System;
using System.Text;
using System.Xml;
using ServiceApplication.Types;
using System.Globalization;

namespace ServiceApplication.Devices.m518module.Classes
{
    [Serializable()]
    public class Range : DataBytes
    {
        VirtualArray<float> mCoefficientsArray;

        public Range()
        {
            // After the defaults and the coefficient loop, bytes 144–147 (ScaleReserve) and
            // 148–163 keep the 0xff fill; four 0xff bytes read as a float NaN.
            for (int i = 0; i < 256; i++)
                Bytes[i] = 0xff;

            PChannelGain = 1;
            PUnits = 0;
            Scale = 1.0f;
            TimeDate = DateTime.Now;
            URV = 10.0f;
            LRV = 0.0f;
            Zero = 0.0f;

            //Initialize k coefficients array
            mCoefficientsArray = new VirtualArray<float>();
            mCoefficientsArray.GetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mCoefficientsArray_GetValue);
            mCoefficientsArray.SetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mCoefficientsArray_SetValue);

            // All 30 indexes pass the handler check, so this zeroes bytes 0–119 and leaves
            // everything from Zero at 120 onward alone.
            for (int i = 0; i < 30; i++)
                mCoefficientsArray[i] = 0.0f;
        }

        void mCoefficientsArray_SetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
        {
            if (e.Index < 30)
            {
                byte[] v = BitConverter.GetBytes(e.Value);
                // Coefficient n sits in bytes n*4 to n*4+3, so k29 ends at byte 119, just before
                // Zero; indexes of 30 or more are ignored.
                Array.Copy(v, 0, Bytes, e.Index * 4, 4);
            }
        }

        void mCoefficientsArray_GetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
        {
            if (e.Index < 30)
            {
                e.Value = BitConverter.ToSingle(Bytes, e.Index * 4);
            }
        }

        public VirtualArray<float> Coefficients
        {
            get
            {
                return mCoefficientsArray;
            }
        }

        #region Properties
        public float Zero
        {
            get
            {
                byte[] value = new byte[4];
                // Copying to a separate 4-byte array first gives the same result as reading Bytes
                // at offset 120 directly.
                Array.Copy(Bytes, 120, value, 0, 4);

                return BitConverter.ToSingle(value, 0);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 120, 4);
            }
        }

        public float Scale
        {
            get
            {
                byte[] value = new byte[4];
                Array.Copy(Bytes, 124, value, 0, 4);

                return BitConverter.ToSingle(value, 0);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 124, 4);
            }
        }

        public float URV
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 128);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 128, 4);
            }
        }

        public int PChannelGain
        {
            get
            {
                return Bytes[132];
            }
            set
            {
                Bytes[132] = Convert.ToByte(value);
            }
        }

        public int PUnits
        {
            get
            {
                return Bytes[133];
            }
            set
            {
                Bytes[133] = Convert.ToByte(value);
            }
        }

        public DateTime TimeDate
        {
            get
            {
                // TimeDate uses the 6 bytes 134–139 via DateTime517, which places LRV at 140.
                return DateTime517.FromBytes(Bytes, 134);
            }
            set
            {
                byte[] v = DateTime517.ToBytes(value);
                Array.Copy(v, 0, Bytes, 134, 6);
            }
        }

        public float LRV
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 140);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 140, 4);
            }
        }

        public float ScaleReserve
        {
            get
            {
                byte[] value = new byte[4];
                Array.Copy(Bytes, 144, value, 0, 4);

                return BitConverter.ToSingle(value, 0);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 144, 4);
            }
        }

        #endregion

        public static int Size
        {
            get
            {
                // 164 reaches past ScaleReserve at 144–147; no property here maps bytes 148–163.
                return 164;
            }
        }

        public void SaveData(XmlNode file, XmlDocument calcParameters, int index)
        {
            XmlNode mp518Range = XmlDataHelper.GetDataNode(file, "Range", "index", index);
            // The node for this index is detached before the second lookup, so its old children,
            // including any CalcParams, are out of file; RemoveChild throws ArgumentException if
            // the found node is not a direct child of file.
            file.RemoveChild(mp518Range);

            mp518Range = XmlDataHelper.GetDataNode(file, "Range", "index", index);

            // All 30 coefficients are written as k00 to k29, the D2 format giving two-digit names.
            for (int i = 0; i < 30; i++)
                XmlDataHelper.AddChildValue(mp518Range, string.Format("k{0:D2}", i), Coefficients[i]);

            XmlDataHelper.AddChildValue(mp518Range, "PChannelGain", PChannelGain);
            XmlDataHelper.AddChildValue(mp518Range, "PUnits", PUnits);
            XmlDataHelper.AddChildValue(mp518Range, "Scale", Scale);
            XmlDataHelper.AddChildValue(mp518Range, "TimeDate", TimeDate);
            XmlDataHelper.AddChildValue(mp518Range, "URV", URV);
            XmlDataHelper.AddChildValue(mp518Range, "LRV", LRV);
            XmlDataHelper.AddChildValue(mp518Range, "Zero", Zero);

            // CalcParams is written only when calcParameters has a root element; only the root's
            // inner markup is copied, so the root's own name and attributes are not kept.
            if (calcParameters != null)
                if (calcParameters.DocumentElement != null)
                    if (calcParameters.DocumentElement.InnerXml != null)
                    {
                        // Reuses an existing CalcParams child if there is one, otherwise appends a
                        // new element created from the range node's own document.
                        XmlNode calcParam = mp518Range["CalcParams"];
                        if (calcParam == null)
                            calcParam = mp518Range.AppendChild(mp518Range.OwnerDocument.CreateElement("CalcParams"));
                        calcParam.InnerXml = calcParameters.DocumentElement.InnerXml;
                    }
        }

        public void LoadData(XmlNode file, int index)
        {
            XmlNode mp518Range = XmlDataHelper.GetDataNode(file, "Range", "index", index);

            // Only elements that exist overwrite their fields. A parse or overflow failure in
            // Convert throws out of the method, as there is no catch, leaving the fields already
            // read updated.
            for (int i = 0; i < 30; i++)
                if (mp518Range[string.Format("k{0:D2}", i)] != null)
                    Coefficients[i] = Convert.ToSingle(mp518Range[string.Format("k{0:D2}", i)].InnerText, CultureInfo.InvariantCulture);

            if (mp518Range["PChannelGain"] != null)
                PChannelGain = Convert.ToByte(mp518Range["PChannelGain"].InnerText, CultureInfo.InvariantCulture);

            if (mp518Range["PUnits"] != null) 
                PUnits = Convert.ToByte(mp518Range["PUnits"].InnerText, CultureInfo.InvariantCulture);

            if (mp518Range["Scale"] != null)
                Scale = Convert.ToSingle(mp518Range["Scale"].InnerText, CultureInfo.InvariantCulture);

            if (mp518Range["TimeDate"] != null)
                TimeDate = XmlDataHelper.ConvertToDateTime(mp518Range["TimeDate"].InnerText);

            if (mp518Range["URV"] != null)
                URV = Convert.ToSingle(mp518Range["URV"].InnerText, CultureInfo.InvariantCulture);

            if (mp518Range["LRV"] != null)
                LRV = Convert.ToSingle(mp518Range["LRV"].InnerText, CultureInfo.InvariantCulture);

            if (mp518Range["Zero"] != null)
                Zero = Convert.ToSingle(mp518Range["Zero"].InnerText, CultureInfo.InvariantCulture);
        }
    }
}
