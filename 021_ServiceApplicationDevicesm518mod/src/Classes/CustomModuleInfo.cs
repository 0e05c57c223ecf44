/*
 * Maps a fixed byte image onto typed fields: eight float coefficients in bytes 0–31, four float
 * limits in bytes 32–47, a read-only firmware number at 48 and a 16-byte ASCII firmware date at
 * 52, for 68 bytes in all. Every property reads and writes the inherited Bytes buffer directly, so
 * the buffer is the only state and the properties and the coefficient array cannot disagree.
 * SaveData and LoadData move the coefficients and limits between that buffer and the XML Range
 * node with index 6; the firmware fields are never written to or read from XML.
 */
using System;
using System.Text;
using System.Xml;
using ServiceApplication.Types;
using System.Globalization;

namespace ServiceApplication.Devices.m518module.Classes
{
    [Serializable()]
    public class CustomModuleInfo : DataBytes
    {
        /// <summary>
        /// Holds no values of its own; its GetValue and SetValue events, wired in the constructor,
        /// route each indexed access to a 4-byte slot in Bytes.
        /// </summary>
        VirtualArray<float> mCoefficientsArray;

        public CustomModuleInfo()
        {
            // Marks the buffer as unwritten with 0xff before the setters below fill their own
            // slots; bytes 48–67 keep the fill, which FirmwareVersion reads as 0 and FirmwareDate
            // as DateTime.MinValue.
            for (int i = 0; i < 256; i++)
                Bytes[i] = 0xff;

            ZMin = 400.0f;
            ZMax = 600.0f;

            //Initialize k coefficients array
            mCoefficientsArray = new VirtualArray<float>();
            mCoefficientsArray.GetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mCoefficientsArray_GetValue);
            mCoefficientsArray.SetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mCoefficientsArray_SetValue);

            // Only indexes 0–7 change Bytes, zeroing bytes 0–31; ZMin and ZMax at 32–39 are not
            // touched, so setting them before this loop does not lose them.
            for (int i = 0; i < 30; i++)
                mCoefficientsArray[i] = 0.0f;
        }

        void mCoefficientsArray_SetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
        {
            // Only indexes 0–7 map to bytes. Higher indexes are ignored on both read and write.
            if (e.Index < 8)
            {
                byte[] v = BitConverter.GetBytes(e.Value);
                // Coefficient n occupies bytes n*4 to n*4+3 in BitConverter's machine byte order,
                // e.g. index 3 lands in bytes 12–15.
                Array.Copy(v, 0, Bytes, e.Index * 4, 4);
            }
        }

        void mCoefficientsArray_GetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
        {
            if (e.Index < 8)
            {
                e.Value = BitConverter.ToSingle(Bytes, e.Index * 4);
            }
        }

        public VirtualArray<float> AngleCoefficients
        {
            get
            {
                return mCoefficientsArray;
            }
        }

        #region Properties
        public float ZMin
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 32);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 32, 4);
            }
        }

        public float ZMax
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 36);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 36, 4);
            }
        }

        public float DeltaMin
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 40);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 40, 4);
            }
        }

        public float DeltaMax
        {
            get
            {
                return BitConverter.ToSingle(Bytes, 44);
            }

            set
            {
                byte[] v = BitConverter.GetBytes(value);
                Array.Copy(v, 0, Bytes, 44, 4);
            }
        }

        public int FirmwareVersion
        {
            get
            {
                int res = BitConverter.ToInt32(Bytes, 48);
                // On a little-endian machine bytes 50 and 51 are the high half of the value;
                // either being 0xff, or the value being negative, reads as 0. An untouched 0xff
                // buffer gives -1 and so 0.
                if (res < 0 || (Bytes[48 + 2] == (byte)0xff) || (Bytes[48 + 3] == (byte)0xff))
                        res = 0;

                return res;
            }
        }

        public DateTime FirmwareDate
        {
            get
            {
                DateTime fwDate;
                // Reads bytes 52–67 as ASCII; any text the invariant culture cannot parse,
                // including the 0xff fill, yields DateTime.MinValue.
                string sDate = Encoding.ASCII.GetString(Bytes, 52, 16);
                if (!DateTime.TryParse(sDate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out fwDate))
                    fwDate = DateTime.MinValue;
                
                return fwDate;
            }
        }
        #endregion

        public static int Size
        {
            get
            {
                // 68 is the end of the firmware date field: 52 plus 16.
                return 68;
            }
        }

        public void SaveData(XmlNode file)
        {
            XmlNode mp518Range = XmlDataHelper.GetDataNode(file, "Range", "index", 6);
            // Clears the children in place, keeping the node and its attributes, so only the eight
            // coefficients and four limits written below remain in it.
            while (mp518Range.HasChildNodes)
                mp518Range.RemoveChild(mp518Range.FirstChild);

            for (int i = 0; i < 8; i++)
                XmlDataHelper.AddChildValue(mp518Range, string.Format("k{0:D2}", i), AngleCoefficients[i]);

            XmlDataHelper.AddChildValue(mp518Range, "Zmax", ZMax);
            XmlDataHelper.AddChildValue(mp518Range, "Zmin", ZMin);
            XmlDataHelper.AddChildValue(mp518Range, "Dmax", DeltaMax);
            XmlDataHelper.AddChildValue(mp518Range, "Dmin", DeltaMin);
        }

        public void LoadData(XmlNode file)
        {
            XmlNode mp518Range = XmlDataHelper.GetDataNode(file, "Range", "index", 6);

            // Names up to k29 are tried, but the handlers store only indexes below 8.
            for (int i = 0; i < 30; i++)
                if (mp518Range[string.Format("k{0:D2}", i)] != null)
                    AngleCoefficients[i] = Convert.ToSingle(mp518Range[string.Format("k{0:D2}", i)].InnerText, CultureInfo.InvariantCulture);

            // Each limit is overwritten only when its element exists, so missing elements keep the
            // current bytes. Text Convert.ToSingle cannot parse throws out of this method, and
            // values read before it stay assigned.
            if (mp518Range["Zmax"] != null)
                ZMax = Convert.ToSingle(mp518Range["Zmax"].InnerText, CultureInfo.InvariantCulture);

            if (mp518Range["Zmin"] != null)
                ZMin = Convert.ToSingle(mp518Range["Zmin"].InnerText, CultureInfo.InvariantCulture);

            if (mp518Range["Dmax"] != null)
                DeltaMax = Convert.ToSingle(mp518Range["Dmax"].InnerText, CultureInfo.InvariantCulture);

            if (mp518Range["Dmin"] != null)
                DeltaMin = Convert.ToSingle(mp518Range["Dmin"].InnerText, CultureInfo.InvariantCulture);
        }
    }
}
