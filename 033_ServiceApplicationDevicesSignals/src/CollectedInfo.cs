using System;
using ServiceApplication.Core;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Представляет сведения о коде запрограммированного cnfvkz.
    /// </summary>
    public class FirmWareData
    {
        public FirmWareData()
        {
            // All numeric fields start at zero and dates at DateTime.MinValue, which stands for
            // "not read yet".
            ChecksumWritten = 0;
            Length = 0;
            SHA1 = String.Empty;
            CommitDate = DateTime.MinValue;
            CompileDate = DateTime.MinValue;
        }

        /// <summary>
        /// Контрольная сумма прошивки при записи.
        /// </summary>
        public uint ChecksumWritten { get; set; }

        /// <summary>
        /// Длина прошивки в байтах.
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// SHA-1 хеш прошивки при записи.
        /// </summary>
        public String SHA1 { get; set; }

        /// <summary>
        /// Дата коммита проекта
        /// </summary>
        public DateTime CommitDate { get; set; }

        /// <summary>
        /// Дата компиляции проекта
        /// </summary>
        public DateTime CompileDate { get; set; }
    }

    /// <summary>
    /// Представляет данные о запрограммированном блоке измерения.
    /// </summary>
    public class CollectedBlockInfo
    {
        public CollectedBlockInfo()
        {
            // Sixteen bytes are preallocated, so the array is never null even before a read.
            ChipId = new byte[16];
            Firmware = new FirmWareData();
            ProgrammingDate = DateTime.MinValue;
            ChecksumCalculated = 0;
            SoftwareVersion = 0;
            SerialNumber = 0;
            // SerialNumber is assigned twice; both assignments set zero.
            SerialNumber = 0;
            CalibrationDate = DateTime.MinValue;
            // Starts at the guest level with an empty password until a connection sets them.
            Access = AccessLevel.Guest;
            Password = String.Empty;
        }

        /// <summary>
        /// CHIP-ID процессора.
        /// </summary>
        public byte[] ChipId { get; set; }

        /// <summary>
        /// Сведения о прошивке микроконтроллера блока измерения.
        /// </summary>
        public FirmWareData Firmware { get; set; }

        /// <summary>
        /// Дата программирования прибора
        /// </summary>
        public DateTime ProgrammingDate { get; set; }

        /// <summary>
        /// Контрольная сумма программного кода блока, рассчитанная при запросе инспектора.
        /// </summary>
        public uint ChecksumCalculated { get; set; }

        /// <summary>
        /// Версия ПО блока измерения.
        /// </summary>
        public uint SoftwareVersion { get; set; }

        /// <summary>
        /// Заводской номер блока измерения.
        /// </summary>
        public uint SerialNumber { get; set; }

        /// <summary>
        /// Дата выполнения калибровки блока измерения.
        /// </summary>
        public DateTime CalibrationDate { get; set; }

        /// <summary>
        /// Уровень доступа, с которым выполнено подключение к cnfvkz.
        /// </summary>
        public AccessLevel Access { get; set; }

        /// <summary>
        /// Пароль, под которым выполняется подключение к cnfvkz.
        /// </summary>
        public string Password { get; set; }
    }
}
