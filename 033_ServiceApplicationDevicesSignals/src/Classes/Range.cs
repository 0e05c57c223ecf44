/*
 * Holds one measurement range as a fixed binary image in the 256-byte buffer inherited from
 * DataBytes, and every property reads and writes its own slice of it. The 30 float coefficients
 * sit in bytes 0–119, then Zero at 120, Scale at 124, URV at 128, the gain byte at 132, the units
 * byte at 133, a BCD timestamp at 134–139 via DateTime517, LRV at 140 and ScaleReserve at 144. The
 * bytes are the only storage, so replacing Bytes changes every property at once. SaveData and
 * LoadData mirror these values into a Range element of an XML document through XmlDataHelper.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    /// <summary>
    /// Реализует поведение диапазона измерений
    /// </summary>
    [Serializable]
    public class Range : DataBytes
    {
        /// <summary>
        /// ctor
        /// </summary>
        public Range()
            : base()
        {
            // Bytes that get no default below stay 0xFF. In particular ScaleReserve at 144 then
            // reads all-ones bits, which as a float is NaN.
            for (int i = 0; i < 256; i++)
            {
                Bytes[i] = 0xFF;
            }

            PChannelGain = 1;
            PUnits = 0;
            Scale = 1f;
            TimeDate = DateTime.Now;
            URV = 10f;
            LRV = 0f;
            Zero = 0f;
            mCoefficientsArray = new VirtualArray<float>();
            // The handlers are attached before the loop below so that writing 0f to each
            // coefficient lands in bytes 0–119.
            mCoefficientsArray.GetValue += mCoefficientsArray_GetValue;
            mCoefficientsArray.SetValue += mCoefficientsArray_SetValue;

            for (int i = 0; i < 30; i++)
            { mCoefficientsArray[i] = (float)0; }
        }

        /// <summary>
        /// Coefficient i is stored as four bytes at offset i*4, in BitConverter's machine byte
        /// order. Indexes of 30 or more are ignored, so they never overwrite Zero at 120.
        /// </summary>
        void mCoefficientsArray_SetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
        {
            if (e.Index < 30)
            {
                byte[] bytes = BitConverter.GetBytes(e.Value);
                Array.Copy(bytes, 0, Bytes, e.Index * 4, 4);
            }
        }

        void mCoefficientsArray_GetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
        {
            // For an index of 30 or more, e.Value is left as the event arguments supplied it.
            if (e.Index < 30)
            { e.Value = BitConverter.ToSingle(Bytes, e.Index * 4); }
        }

        private VirtualArray<float> mCoefficientsArray;

        /// <summary>
        /// Получить коэффициенты
        /// </summary>
        public VirtualArray<float> Coefficients
        {
            get
            {
                return mCoefficientsArray;
            }
        }

        /// <summary>
        /// Получить или задать смещение
        /// </summary>
        public float Zero
        {
            get
            {
                byte[] data = new byte[4];
                // Each float field is a four-byte BitConverter image, so a value written and then
                // read back keeps the same bits.
                Array.Copy(Bytes, 120, data, 0, 4);
                return BitConverter.ToSingle(data, 0);
            }
            set
            {
                byte[] data = BitConverter.GetBytes(value);
                Array.Copy(data, 0, Bytes, 120, 4);
            }
        }

        /// <summary>
        /// Получить или задать коэффициент масштабирования
        /// </summary>
        public float Scale
        {
            get
            {
                byte[] data = new byte[4];
                Array.Copy(Bytes, 124, data, 0, 4);
                return BitConverter.ToSingle(data, 0);
            }
            set
            {
                byte[] data = BitConverter.GetBytes(value);
                Array.Copy(data, 0, Bytes, 124, 4);
            }
        }

        /// <summary>
        /// Получить или задать верхней предел диапазона
        /// </summary>
        public float URV
        {
            get { return BitConverter.ToSingle(Bytes, 128); }
            set
            {
                byte[] data = BitConverter.GetBytes(value);
                Array.Copy(data, 0, Bytes, 128, 4);
            }
        }

        /// <summary>
        /// Получить или задать коэффициент усиления
        /// </summary>
        public Int32 PChannelGain
        {
            // The gain is stored in a single byte. The setter's Convert.ToByte throws
            // OverflowException for values outside 0–255, and the same holds for PUnits.
            get { return Bytes[132]; }
            set
            { Bytes[132] = Convert.ToByte(value); }
        }

        /// <summary>
        /// Получить или задать единицы измерения
        /// </summary>
        public Int32 PUnits
        {
            get { return Bytes[133]; }
            set { Bytes[133] = Convert.ToByte(value); }
        }

        /// <summary>
        /// Получить или задать дату и время коеффициентов
        /// </summary>
        public DateTime TimeDate
        {
            // Only whole seconds survive the BCD encoding. An invalid stored record reads back as
            // the current time.
            get { return DateTime517.FromBytes(Bytes, 134); }
            set
            {
                byte[] data = DateTime517.ToBytes(value);
                Array.Copy(data, 0, Bytes, 134, 6);
            }
        }

        /// <summary>
        /// Получить или задать нижний предел диапазона
        /// </summary>
        public float LRV
        {
            get { return BitConverter.ToSingle(Bytes, 140); }
            set
            {
                byte[] data = BitConverter.GetBytes(value);
                Array.Copy(data, 0, Bytes, 140, 4);
            }
        }

        /// <summary>
        /// Получить или задать резервный коэффициент масштабирования
        /// </summary>
        public float ScaleReserve
        {
            get
            {
                byte[] data = new byte[4];
                Array.Copy(Bytes, 144, data, 0, 4);
                return BitConverter.ToSingle(data, 0);
            }
            set
            {
                byte[] data = BitConverter.GetBytes(value);
                Array.Copy(data, 0, Bytes, 144, 4);
            }
        }

        /// <summary>
        /// Получить размер поля
        /// </summary>
        public static int Size { get { return 164; } }

        /// <summary>
        /// Сохранить в xml
        /// </summary>
        /// <param name="file"></param>
        /// <param name="calcParameters"></param>
        /// <param name="index"></param>
        public void SaveData(XmlNode file, XmlDocument calcParameters, int index)
        {
            // GetDataNode finds Range[@index=N] or creates and appends it, so RemoveChild always
            // has a child to remove. The second call then appends a fresh empty element, which
            // discards keys and CalcParams left by earlier saves.
            XmlNode range = XmlDataHelper.GetDataNode(file, "Range", "index", index);
            file.RemoveChild(range);
            range = XmlDataHelper.GetDataNode(file, "Range", "index", index);

            //Сохраняем значения
            for (int column = 0; column < 30; column++)
            {
                // Coefficients are written as k00…k29 using the invariant culture, which is the
                // culture LoadData parses with.
                XmlDataHelper.AddChildValue(range, string.Format("k{0:D2}", column), Coefficients[column]);
            }
            XmlDataHelper.AddChildValue(range, "PChannelGain", PChannelGain);
            XmlDataHelper.AddChildValue(range, "PUnits", PUnits);
            XmlDataHelper.AddChildValue(range, "Scale", Scale);
            XmlDataHelper.AddChildValue(range, "TimeDate", TimeDate);
            XmlDataHelper.AddChildValue(range, "URV", URV);
            XmlDataHelper.AddChildValue(range, "LRV", LRV);
            XmlDataHelper.AddChildValue(range, "Zero", Zero);

            //Добавляем данные вычисленной калибровки
            if (calcParameters != null)
            {
                // Because range was just recreated, this lookup finds nothing, so a new CalcParams
                // element is appended each time.
                XmlNode calcParams = range["CalcParams"];
                if (calcParams == null)
                {
                    calcParams = range.AppendChild(range.OwnerDocument.CreateElement("CalcParams"));
                }
                // Only the children of calcParameters' root element are copied, not the root
                // element itself.
                calcParams.InnerXml = calcParameters.DocumentElement.InnerXml;
            }
        }

        /// <summary>
        /// Прочитать из xml
        /// </summary>
        /// <param name="file"></param>
        /// <param name="index"></param>
        public void LoadData(XmlNode file, int index)
        {
            // If no Range element with this index exists, GetDataNode appends an empty one to file
            // and every property keeps its current value.
            XmlNode range = XmlDataHelper.GetDataNode(file, "Range", "index", index);

            //Читаем значения
            for (int column = 0; column < 30; column++)
            {
                // Each element is optional, and a missing one leaves its property unchanged.
                // Malformed text throws FormatException out of this method, with the fields read
                // before it already applied.
                if (range[string.Format("k{0:D2}", column)] != null)
                {
                    Coefficients[column] = Convert.ToSingle(range[string.Format("k{0:D2}", column)].InnerText, CultureInfo.InvariantCulture);
                }
            }
            if (range["PChannelGain"] != null)
            {
                // The text is parsed as a byte, so a value outside 0–255 throws before the setter
                // runs.
                PChannelGain = Convert.ToByte(range["PChannelGain"].InnerText, CultureInfo.InvariantCulture);
            }
            if (range["PUnits"] != null)
            {
                PUnits = Convert.ToByte(range["PUnits"].InnerText, CultureInfo.InvariantCulture);
            }
            if (range["Scale"] != null)
            {
                Scale = Convert.ToSingle(range["Scale"].InnerText, CultureInfo.InvariantCulture);
            }
            if (range["TimeDate"] != null)
            {
                // ConvertToDateTime tries the invariant culture first and falls back to
                // DateTime.Parse with the current culture.
                TimeDate = XmlDataHelper.ConvertToDateTime(range["TimeDate"].InnerText);
            }
            if (range["URV"] != null)
            {
                URV = Convert.ToSingle(range["URV"].InnerText, CultureInfo.InvariantCulture);
            }
            if (range["LRV"] != null)
            {
                LRV = Convert.ToSingle(range["LRV"].InnerText, CultureInfo.InvariantCulture);
            }
            if (range["Zero"] != null)
            {
                Zero = Convert.ToSingle(range["Zero"].InnerText, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Отображение диапозона в строку
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The floats are formatted in the current culture. With the constructor defaults the
            // text is "0...10 (0)".
            return string.Format("{0}...{1} ({2})", LRV, URV, PUnits);
        }
    }
}
