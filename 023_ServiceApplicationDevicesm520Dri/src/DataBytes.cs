using System;

namespace ServiceApplication.Devices.m520.Driver
{
    /// <summary>
    /// Реализует всю бинарную информацию о параметрах диапазонов
    /// </summary>
    public class DataBytes
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public DataBytes()
        {
            // Every range is a fixed 256-byte image; the properties of derived classes read and
            // write it at fixed offsets.
            mBytes = new Byte[256];
        }

        /// <summary>
        /// Конструктор образа заданного размера (ModuleRange - 256 байт, IUmeasCalibrationData - 512 байт)
        /// </summary>
        public DataBytes(int size)
        {
            mBytes = new Byte[size];
        }

        private Byte[] mBytes;

        /// <summary>
        /// Получить или задать bin-представление данных
        /// </summary>
        public Byte[] Bytes
        {
            get { return mBytes; }
            // The new array is used as is, so it must be at least as long as the highest offset
            // read from it.
            set { mBytes = value; }
        }
    }
}
