using System;
using System.Collections.Generic;
using DriverSelroren502;

namespace ServiceApplication.Devices.m502
{
    /// <summary>
    /// Содержимое памяти калибратора для чтения и записи (ReadData502/WriteData502): настройки
    /// калибратора, сведения и настройки модуля, коэффициенты и калибровочные коды. Флаги Use*
    /// выбирают, что из этого записывается в прибор.
    /// </summary>
    public class Data502
    {
        private M502MODSETT mModuleSettings;
        private M502CODES[] mCalData;
        private M502RANGE[] mRanges;

        public M502SETT DeviceSettings { get; set; }
        public M502MODINFO ModuleInfo { get; set; }
        public float[] ModuleCoeffts { get; set; }
        public short[] CalPoints { get; set; }

        public bool UseDeviceSettings { get; set; }
        public bool UseModuleSettings { get; set; }
        public bool UseCoeffts { get; set; }
        public bool UseCalData { get; set; }

        /// <summary>
        /// Настройки модуля; действительны, только если были заданы (прочитаны или собраны).
        /// </summary>
        public M502MODSETT ModuleSettings
        {
            get { return mModuleSettings; }
            set
            {
                mModuleSettings = value;
                ModuleSettingsValid = true;
            }
        }

        public bool ModuleSettingsValid { get; private set; }

        /// <summary>
        /// Калибровочные коды в порядке температура за температурой: t * pCount + p.
        /// </summary>
        public M502CODES[] CalData
        {
            get { return mCalData; }
            set { mCalData = value; }
        }

        public float[] PCalData
        {
            get { return Array.ConvertAll(mCalData ?? new M502CODES[0], c => c.PCode); }
        }

        public float[] TCalData
        {
            get { return Array.ConvertAll(mCalData ?? new M502CODES[0], c => c.TCode); }
        }

        public short[] PCalPoints
        {
            get { return Array.ConvertAll(mCalData ?? new M502CODES[0], c => c.PCal); }
        }

        /// <summary>
        /// Поддиапазоны модуля; LRanges и URanges - их различные нижние и верхние пределы по
        /// возрастанию.
        /// </summary>
        public M502RANGE[] Ranges
        {
            get { return mRanges; }
            set { mRanges = value; }
        }

        public List<int> LRanges
        {
            get { return Limits(false); }
        }

        public List<int> URanges
        {
            get { return Limits(true); }
        }

        private List<int> Limits(bool upper)
        {
            List<int> result = new List<int>();
            foreach (M502RANGE r in mRanges ?? new M502RANGE[0])
            {
                int value = upper ? r.Urv : r.Lrv;
                if (!result.Contains(value))
                {
                    result.Add(value);
                }
            }
            result.Sort();
            return result;
        }

        /// <summary>
        /// Место в URanges (upper) или LRanges предела поддиапазона с номером index, как его
        /// хранят настройки модуля (LRV, URV).
        /// </summary>
        public int SubrangeIndex(byte index, bool upper)
        {
            M502RANGE r = mRanges[index];
            return upper ? URanges.IndexOf(r.Urv) : LRanges.IndexOf(r.Lrv);
        }
    }
}
