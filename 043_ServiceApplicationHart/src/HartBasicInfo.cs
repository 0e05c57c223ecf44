using System;

using ServiceApplication.Types;

namespace ServiceApplication.Hart
{
    /// <summary>
    /// Базовый класс хранения полученной по HART информации
    /// </summary>
    public class HartBasicInfo
    {        
        /// <summary>
        /// Признак получения всей информации
        /// </summary>
        public bool Parsed { get; private set; }
        /// <summary>
        /// Информация, содержащаяся в статусных битах
        /// </summary>
        public HartAnswerStatus Status { get; private set; }

        /// <summary>
        /// Базовый конструктор
        /// </summary>
        public HartBasicInfo()
        {
            // Default instance marks data as not received; Status is still non-null so readers
            // need no null check.
            Parsed = false;
            Status = new HartAnswerStatus();
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Status">Информация из ответа с HART устройства, содержащаяся в статусных битах</param>
        public HartBasicInfo(HartAnswerStatus Status)
        {
            // Any object built from a reply is marked parsed, even when its status bits carry
            // errors; Status is stored as given, without a null check.
            Parsed = true;
            this.Status = Status;
        }
    }        

    /// <summary>
    /// Класс описывает ответ команды 3 и 9
    /// </summary>
    public class PrimaryValue : HartBasicInfo
    {
        /// <summary>
        /// Значение первичной переменной
        /// </summary>
        public float Value { get; private set; }
        /// <summary>
        /// Единица первичной переменной
        /// </summary>
        public HartUnits Units { get; private set; }
        
        /// <summary>
        /// Базовый конструктор
        /// </summary>
        public PrimaryValue()
        {
            // Zero value with Unknown units stands for no reading; check Parsed rather than the
            // value.
            Value = 0.0f;
            Units = HartUnits.Unknown;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="value">Значение первичной переменной</param>
        /// <param name="units">Единица измерения первичной переменной</param>
        /// <param name="Status">Информация, полученная из статусных битов ответа</param>
        public PrimaryValue(float value, HartUnits units, HartAnswerStatus Status) : base(Status)
        {
            Value = value;
            Units = units;
        }
    }

    /// <summary>
    /// Класс описывает уникальный ID ответа на команду 0
    /// </summary>
    public class UniqueId : HartBasicInfo
    {
        /// <summary>
        /// Длинный адрес устройства
        /// </summary>
        public UInt64 LongId { get; private set; }
        /// <summary>
        /// Код производителя
        /// </summary>
        public byte ManufacturerCode { get; private set; }
        /// <summary>
        /// Тип устройства
        /// </summary>
        public byte DeviceType { get; private set; }
        /// <summary>
        /// Количество байт секунды преамбул запроса
        /// </summary>
        public byte PreamblesCount { get; private set; }
        /// <summary>
        /// Версия устройства универальных команд
        /// </summary>
        public byte UniversalCommandsVersion { get; private set; }
        /// <summary>
        /// Версия устройства команд датчика
        /// </summary>
        public byte SpecificCommandsVersion { get; private set; }
        /// <summary>
        /// Версия прошивки устройства
        /// </summary>
        public byte SoftwareVersion { get; private set; }
        /// <summary>
        /// Версия аппаратной части устройства
        /// </summary>
        public byte HardwareVersion { get; private set; }
        /// <summary>
        /// Серийный номер устройства
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// Базовый конструктор
        /// </summary>
        public UniqueId()
        {
            LongId = 0;
            ManufacturerCode = 0;
            DeviceType = 0;
            // Default preamble count of 6 matches the count HartRequestBase puts in front of every
            // request frame, so a device not yet identified is still addressed with that many.
            PreamblesCount = 6;
            UniversalCommandsVersion = 0;
            SpecificCommandsVersion = 0;
            SoftwareVersion = 0;
            HardwareVersion = 0;
            Number = 0;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="LongId">Длинний адрес устройства</param>
        /// <param name="ManufacturerCode">Код производителя устройства</param>
        /// <param name="DeviceType">Тип устройства</param>
        /// <param name="PreamblesCount">Количество байт секунды преамбул запроса</param>
        /// <param name="UniversalCommandsVersion">Версия устройства универальных команд</param>
        /// <param name="SpecificCommandsVersion">Версия устройства команд датчика</param>
        /// <param name="SoftwareVersion">Версия прошивки устройства</param>
        /// <param name="HardwareVersion">Версия аппаратной части устройства</param>
        /// <param name="Number">Серийный номер устройства</param>
        /// <param name="Status">Информация, полученная из статусных битов ответа</param>
        public UniqueId(UInt64 LongId, byte ManufacturerCode, byte DeviceType, byte PreamblesCount
            , byte UniversalCommandsVersion, byte SpecificCommandsVersion, byte SoftwareVersion, byte HardwareVersion
            , int Number, HartAnswerStatus Status) : base(Status)
        {
            // Fields are stored exactly as passed; no range check is done on versions or the
            // serial number.
            this.LongId = LongId;
            this.ManufacturerCode = ManufacturerCode;
            this.DeviceType = DeviceType;
            this.PreamblesCount = PreamblesCount;
            this.UniversalCommandsVersion = UniversalCommandsVersion;
            this.SpecificCommandsVersion = SpecificCommandsVersion;
            this.SoftwareVersion = SoftwareVersion;
            this.HardwareVersion = HardwareVersion;
            this.Number = Number;
        }
    }

    /// <summary>
    /// Класс описывает ответ на команду 12
    /// </summary>
    public class RangeInfo : HartBasicInfo
    {
        /// <summary>
        /// Единица измерения диапазона
        /// </summary>
        public HartUnits Units { get; private set; }
        /// <summary>
        /// ВПИ
        /// </summary>
        public float Urv { get; private set; } 
        /// <summary>
        /// НПИ
        /// </summary>
        public float Lrv { get; private set; }

        /// <summary>
        /// Базовый конструктор
        /// </summary>
        public RangeInfo()
        {
            Units = HartUnits.Unknown;
            // Default range is -1..1 so Urv stays above Lrv before a real reply arrives; the
            // zeroed range in HartInfo does not keep this order.
            Urv = 1.0f;
            Lrv = -1.0f;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="Units">Единица измерения диапазона</param>
        /// <param name="Urv">ВПИ</param>
        /// <param name="Lrv">НПИ</param>
        /// <param name="Status">Информация, полученная из статусных битов ответа</param>
        public RangeInfo(HartUnits Units, float Urv, float Lrv, HartAnswerStatus Status) : base(Status)
        {
            // Urv and Lrv are taken in the order given; nothing here checks that Urv is greater
            // than Lrv.
            this.Units = Units;
            this.Urv = Urv;
            this.Lrv = Lrv;
        }
    }
}
