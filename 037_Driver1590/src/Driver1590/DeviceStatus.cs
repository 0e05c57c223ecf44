using System;

namespace Driver1590
{
    /// <summary>
    /// Статус прибора.
    /// </summary>
    public class DeviceStatus
    {
        /// <summary>
        /// Выбранные каналы прибора.
        /// </summary>
        [Flags]
        public enum Channels
        {
            Channel1 = 0x01,
            Channel2 = 0x02,
            Channel3 = 0x04,
            Channel4 = 0x08,
            Channel5 = 0x10,
            Channel6 = 0x20,
            Channel7 = 0x40,
            Channel8 = 0x80
        }

        /// <summary>
        /// Индикация нажатых клавиш прибора.
        /// </summary>
        [Flags]
        public enum Keys
        {
            None = 0,
            Voltage = 1,
            Current = 2,
            Channel = 4
        }

        int mData;

        /// <summary>
        /// Инициализировать данные о состоянии.
        /// </summary>
        public DeviceStatus()
        {
            mData = 0;
        }

        /// <summary>
        /// Установить состояние прибора
        /// </summary>
        /// <param name="array">Массив из которого будет считываться статус устройства.</param>
        /// <param name="index">Индекс в массиве для начала считывания состояния.</param>
        public void SetData(byte[] array, int index)
        {
            // Reads four bytes in the platform's byte order, so the array must hold at least index
            // + 4 bytes; otherwise BitConverter throws.
            mData = BitConverter.ToInt32(array, index);
        }

        /// <summary>
        /// Версия прошивки прибора.
        /// </summary>
        public int Version
        {
            get 
            {
                // The firmware version is the lowest byte of the status word, in the range 0 to
                // 255.
                return (mData & 0x000000ff);
            }
        }

        /// <summary>
        /// Состояние каналов прибора.
        /// </summary>
        public Channels ChannelsState
        {
            get 
            {
                // The second byte holds one bit per channel, in the same order as the Channels
                // flags.
                int value = (mData & 0x0000FF00) >> 8;
                // The byte is inverted, so a cleared bit in the device word is reported as a set
                // flag; for example, 0xFE becomes 0x01, which is Channel1.
                value = value ^ 0xFF;
                return (Channels)value; 
            }
        }

        /// <summary>
        /// Текущий выбранный канал.
        /// </summary>
        public int CurrentChannel
        {
            get
            {
                // Bits 16 to 18 give a value from 0 to 7, with no offset applied.
                return (mData & 0x00070000) >> 16;
            }
        }

        /// <summary>
        /// Режим питания.
        /// </summary>
        public VoltageMode Voltage
        {
            get
            {
                var result = VoltageMode.Mode24V;

                // Bit 19 set means 36 V; when it is clear, the result is 24 V.
                if ((mData & 0x80000) != 0)
                {
                    result = VoltageMode.Mode36V;
                }

                return result;
            }
        }

        /// <summary>
        /// Режим тока.
        /// </summary>
        public CurrentMode Current
        {
            get
            {
                var result = CurrentMode.Mode4_20ma;

                // Bit 20 set means 0 to 5 mA; when it is clear, the result is 4 to 20 mA.
                if ((mData & 0x100000) != 0)
                {
                    result = CurrentMode.Mode0_5ma;
                }

                return result;
            }
        }

        /// <summary>
        /// Состояние клавиш прибора.
        /// </summary>
        public Keys KeysState
        {
            get
            {
                Keys result = Keys.None;

                // Bits 21 to 23 map directly onto the Voltage, Current and Channel flags; the mask
                // keeps the value within 0 to 7.
                result = (Keys)((mData >> 21) & 0x07);

                return result;
            }
        }
    }
}
