/*
 * Maps a 68-byte calibration record onto the inherited Bytes buffer. Eight angle coefficients are
 * stored as floats at bytes 0–31, ZMin at 32, ZMax at 36, DeltaMin at 40 and DeltaMax at 44. A
 * firmware version integer sits at 48 and a 16-character ASCII firmware date at 52–67. The
 * coefficient array is wired by its get and set events to the same buffer, so the array and the
 * typed properties share one store. SaveData and LoadData move the coefficients and the four range
 * floats to and from the Range node with index 6, while the firmware fields are read-only.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.SignalsBoard.Classes
{
	[Serializable]
	public class CustomModuleInfo : DataBytes
	{
		/// <summary>
		/// Indices 0–7 are served by the handlers below from Bytes at offset index × 4; the
		/// handlers do nothing for higher indices.
		/// </summary>
		private VirtualArray<float> mCoefficientsArray;

		public CustomModuleInfo()
		{
			// Every byte starts as 0xFF; DeltaMin and DeltaMax are not assigned here, so their
			// four 0xFF bytes decode as a float NaN.
			for (int i = 0; i < 256; ++i)
				Bytes[i] = 0xFF;

			ZMin = 400.0f;
			ZMax = 600.0f;

            // The handlers must be attached before the zeroing loop below, or the 0.0 values would
            // never reach Bytes 0–31.
            mCoefficientsArray = new VirtualArray<float>();
            mCoefficientsArray.GetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mCoefficientsArray_GetValue);
            mCoefficientsArray.SetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mCoefficientsArray_SetValue);

			// Writes zero to indices 0–29, but only 0–7 land in Bytes because the set handler
			// skips index 8 and up.
			for (int i = 0; i < 10 + 20; ++i)
                mCoefficientsArray[i] = 0.0f;
		}

        private void mCoefficientsArray_SetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
        {
            // Index 3 goes to bytes 12–15; offsets from 32 on belong to ZMin and the later fields,
            // so index 8 and above are not copied.
            if (e.Index < 8)
            {
                var bytes = BitConverter.GetBytes(e.Value);
                Array.Copy(bytes, 0, Bytes, e.Index * sizeof(float), sizeof(float));
            }
        }

        private void mCoefficientsArray_GetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
        {
            // For index 8 and above e.Value is left as the handler received it.
            if (e.Index < 8)
                e.Value = BitConverter.ToSingle(Bytes, e.Index * sizeof(float));
        }

        /// <summary>
        /// Массив коэффициентов для вычисления угла
        /// </summary>
        public VirtualArray<float> AngleCoefficients
        {
            get { return mCoefficientsArray; }
        }

        /// <summary>
        /// Значение НвПИ В N (единицы протокола)
        /// </summary>
        public float ZMin
        {
            get { return BitConverter.ToSingle(Bytes, 8 * sizeof(float)); }
            set { 
				var bytes = BitConverter.GetBytes(value); 
                Array.Copy(bytes, 0, Bytes, 8 * sizeof(float), sizeof(float));
            }
        }

        /// <summary>
        /// Значение ВзПИ ∆ N (единицы протокола)
        /// </summary>
        public float ZMax
        {
            get { return BitConverter.ToSingle(Bytes, 9 * sizeof(float)); }
            set { 
                var bytes = BitConverter.GetBytes(value);
                Array.Copy(bytes, 0, Bytes, 9 * sizeof(float), sizeof(float));
            }
        }

        /// <summary>
        /// Целевое значение текущего выходного сигнала 4-20 мА
        /// </summary>
        public float DeltaMin
        {
            get { return BitConverter.ToSingle(Bytes, 10 * sizeof(float)); }
            set
            {
                var bytes = BitConverter.GetBytes(value);
                Array.Copy(bytes, 0, Bytes, 10 * sizeof(float), sizeof(float));
            }
        }
		
        /// <summary>
        /// Целевое значение текущего выходного сигнала 20-4 мА
        /// </summary>
        public float DeltaMax
        {
            get { return BitConverter.ToSingle(Bytes, 11 * sizeof(float)); }
            set
            {
                var bytes = BitConverter.GetBytes(value);
                Array.Copy(bytes, 0, Bytes, 11 * sizeof(float), sizeof(float));
            }
        }

        /// <summary>
        /// Версия прошивки
        /// </summary>
        public int FirmwareVersion
        {
            get 
			{
				int version = BitConverter.ToInt32(Bytes, 48);
				// Reports 0 when the value is negative or byte 50 or 51 still holds 0xFF; a fresh
				// object has 0xFF at 48–51, which reads as -1 and so yields 0.
				if (version < 0 || Bytes[50] == 0xFF || Bytes[51] == 0xFF) version = 0;
				return version;
			}
        }

        /// <summary>
        /// Дата прошивки
        /// </summary>
        public DateTime FirmwareDate
        {
            get 
            {
				DateTime d;
                var s = Encoding.ASCII.GetString(Bytes, 52, 16);
                // Text that does not parse under the invariant culture, such as the 0xFF fill,
                // yields DateTime.MinValue instead of an exception.
                return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out d) ? d : DateTime.MinValue;
            }
        }

		public static int Size
		{
			// 32 coefficient bytes + 16 bytes of range floats + 4 version bytes + 16 date bytes =
			// 68.
			get { return 68; }
		}

		public void SaveData(XmlNode file)
		{
			var node = XmlDataHelper.GetDataNode(file, "Range", "index", 6);

			// Old children are cleared so the node holds only what this call writes; names use two
			// digits, e.g. index 3 becomes "k03".
			while (node.HasChildNodes)
				node.RemoveChild(node.FirstChild);

			for (int i = 0; i < 8; ++i) 
                XmlDataHelper.AddChildValue(node, string.Format("k{0:D2}", i), AngleCoefficients[i]);

			XmlDataHelper.AddChildValue(node, "Zmax", ZMax);
			XmlDataHelper.AddChildValue(node, "Zmin", ZMin);
			XmlDataHelper.AddChildValue(node, "Dmax", DeltaMax);
			XmlDataHelper.AddChildValue(node, "Dmin", DeltaMin);
		}

		public void LoadData(XmlNode file)
		{
            var node = XmlDataHelper.GetDataNode(file, "Range", "index", 6);

            // Reads k00 to k29 when present, but only k00–k07 reach Bytes; absent elements keep
            // current values, and non-numeric text makes Convert.ToSingle throw, which is not
            // caught here.
            for (int i = 0; i < 30; ++i)
            {
                if (node[string.Format("k{0:D2}", i)] != null)
                {
                    AngleCoefficients[i] = Convert.ToSingle(node[string.Format("k{0:D2}", i)].InnerText, CultureInfo.InvariantCulture);
                }
            }

            if (node["Zmax"] != null)
                ZMax = Convert.ToSingle(node["Zmax"].InnerText, CultureInfo.InvariantCulture);

            if (node["Zmin"] != null)
                ZMin = Convert.ToSingle(node["Zmin"].InnerText, CultureInfo.InvariantCulture);

            if (node["Dmax"] != null)
                DeltaMax = Convert.ToSingle(node["Dmax"].InnerText, CultureInfo.InvariantCulture);

            if (node["Dmin"] != null)
                DeltaMin = Convert.ToSingle(node["Dmin"].InnerText, CultureInfo.InvariantCulture);

		}

        public override string ToString()
        {
            return string.Format("v{0}, {1}", FirmwareVersion, FirmwareDate);
        }
    }
}
