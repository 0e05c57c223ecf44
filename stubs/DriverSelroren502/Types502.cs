// Stand-in for the m502 calibrator's driver assembly DriverSelroren502: its units, status codes and
// the records it exchanges, with the fields 016 (libm502.cs, ControlMemory.cs) uses.
using System;

namespace DriverSelroren502
{
    /// <summary>Единицы калибратора в порядке списка "Текущие ед. изм." (ControlMemory).</summary>
    public enum M502Units : byte
    {
        kPa, MPa, Bar, Kgfcm, Atm, Psi, mmHg, mmWa, Pa
    }

    public enum M502Status
    {
        ESUCCESS,
        /// <summary>Неверный параметр запроса.</summary>
        EINVPAR,
        /// <summary>Калибратор не открыт кодом доступа (Unlock) или ключ неверен.</summary>
        ELOCKED,
        /// <summary>Записей архива больше нет.</summary>
        ENOMOREREC,
        /// <summary>Калибратор не ответил (нет прибора, другой адрес или параметры порта).</summary>
        ETIMEOUT,
        /// <summary>Порт не открыт.</summary>
        ENOTOPEN
    }

    public enum M502ModTypes : byte
    {
        Dif, Man, Vac
    }

    /// <summary>Настройки калибратора.</summary>
    public struct M502SETT
    {
        public int DevNum;
        public int DevAddr;
        public bool R2Relay;
        public bool Autocharge;
        public byte Beep;
        public float DeltaT;
        public byte DempCoeff;
        public DateTime DT;
        public ushort FullCharge;
        public ushort FullLoad;
        public byte LightTime;
        public M502Units mu;
        public string password;
        public byte TempRead;
    }

    /// <summary>Настройки модуля: LRV/URV - номера поддиапазонов в списке Subranges, степени
    /// полинома и число калибровочных точек, контрольная сумма коэффициентов KQcrc.</summary>
    public struct M502MODSETT
    {
        public byte Gain;
        public ushort KQcrc;
        public byte LRV;
        public byte URV;
        public byte pCount;
        public byte tCount;
        public byte pScale;
        public byte tScale;
        public float UGain;
        public float Zero;
        public DateTime CalDate;
        public byte OvrldCnt;
        public DateTime OvrldMaxD;
        public float OvrldMax;
        public byte[] TCState;
    }

    public struct M502MODINFO
    {
        public short lrv;
        public short urv;
        public byte MCode;
        public M502ModTypes ModuleType;
        public string Name;
        public byte RangeCount;
        public M502Units Units;
    }

    /// <summary>Коды АЦП давления и температуры; PCal - калибровочная точка давления.</summary>
    public struct M502CODES
    {
        public short PCal;
        public float PCode;
        public float TCode;
    }

    public struct M502PRESSURE
    {
        public float Pressure;
        public M502Units MeasUnits;
    }

    /// <summary>Поддиапазон модуля: нижний и верхний пределы в единицах модуля.</summary>
    public struct M502RANGE
    {
        public short Lrv;
        public short Urv;
    }

    /// <summary>Дескриптор архива: число записей и модуль.</summary>
    public struct ACAT
    {
        public int Length;
        public byte ModuleNumber;
        public string ModuleString;
        public bool IsValid;
    }

    /// <summary>Минимум и максимум архива.</summary>
    public struct MMREC
    {
        public bool IsValid;
        public byte ModuleNumber;
        public float Min;
        public float Max;
    }

    /// <summary>Состояние двух контактов и давления их последнего срабатывания.</summary>
    public struct M502CONTACTS
    {
        public bool IsValid;
        public bool State1;
        public bool State2;
        public float Pressure1;
        public float Pressure2;
    }
}
