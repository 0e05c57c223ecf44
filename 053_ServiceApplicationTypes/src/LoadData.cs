using System;
using System.Collections.Generic;
using System.Text;

namespace ServiceApplication.Types;

/// <summary>
/// Класс определяет внутренний враапер поля диапазона 
/// </summary>
public class LoadRange
{
    /// <summary>
    /// A range holds either its own points or nested subranges. GetMin and GetMax look at subranges
    /// only when there are no points.
    /// </summary>
    private List<LoadPoint> mPoints;
    private List<LoadRange> mSubranges;
    private double mUrv;
    private double mLrv;
    private HartUnits mUnits;

    /// <summary>
    /// Конструктор диапазона
    /// </summary>
    public LoadRange()
    {
        mPoints = new List<LoadPoint>();
        mSubranges = new List<LoadRange>();
        mLrv = 0;
        mUrv = 0;
        mUnits = HartUnits.None;
    }

    /// <summary>
    /// Список точек для текущего диапазона
    /// </summary>
    public List<LoadPoint> Points
    {
        get { return mPoints; }
    }

    /// <summary>
    /// Лист диапазонов внутри текущего поддиапазона
    /// </summary>
    public List<LoadRange> Subranges
    {
        get { return mSubranges; }
    }

    /// <summary>
    /// Верхняя граница диапазона
    /// </summary>
    public double Urv
    {
        get { return mUrv; }
        set { mUrv = value; }
    }

    /// <summary>
    /// Нижняя граница диапазона
    /// </summary>
    public double Lrv
    {
        get { return mLrv; }
        set { mLrv = value; }
    }

    /// <summary>
    /// Единицы измерения нижней и верхней границ
    /// </summary>
    public HartUnits Units
    {
        get { return mUnits; }
        set { mUnits = value; }
    }


    /// <summary>
    /// Находит максимальное значение в листе точек диапазона, и точек в поддиапазонах текущего диапазона
    /// </summary>
    /// <returns></returns>
    public double GetMax()
    {
        // NaN is returned when there are neither points nor subranges. Point values are compared
        // raw, without unit conversion.
        double max = Double.NaN;

        if (this.mPoints.Count > 0)
        {
            max = Double.MinValue;

            foreach (LoadPoint loadPoint in this.mPoints)
            {
                if (loadPoint.Value > max) max = loadPoint.Value;
            }
        }
        else if (this.mSubranges.Count > 0)
        {
            max = Double.MinValue;

            foreach (LoadRange loadRange in this.mSubranges)
            {
                double subMax = loadRange.GetMax();

                // A subrange that yields NaN never wins the comparison, so empty subranges are
                // skipped. If all are empty, Double.MinValue is returned instead of NaN.
                if (subMax > max) max = subMax;
            }
        }

        return max;
    }

    /// <summary>
    /// Находит минимальное значение в списке точек локального диапазона, и точек в поддиапазонах текущего диапазона
    /// </summary>
    /// <returns></returns>
    public double GetMin()
    {
        double min = Double.NaN;

        if (this.mPoints.Count > 0)
        {
            min = Double.MaxValue;

            foreach (LoadPoint loadPoint in this.mPoints)
            {
                if (loadPoint.Value < min) min = loadPoint.Value;
            }
        }
        else if (this.mSubranges.Count > 0)
        {
            min = Double.MaxValue;

            foreach (LoadRange loadRange in this.mSubranges)
            {
                double subMin = loadRange.GetMin();

                // Likewise, if every subrange is empty, Double.MaxValue is returned instead of
                // NaN.
                if (subMin < min) min = subMin;
            }
        }

        return min;
    }
}

/// <summary>
/// Класс, определяющий точку нагрузки. Содержит текущее значение и единицы измерения
/// </summary>
public class LoadPoint
{
    private double mValue;
    private HartUnits mUnits;

    private string displaytext;
    /// <summary>
    /// Default constructor
    /// </summary>
    public LoadPoint()
    {
        mValue = 0;
        mUnits = HartUnits.None;
        displaytext = string.Empty;
    }
    /// <summary>
    /// Конструктор нагрузочной точки
    /// </summary>
    /// <param name="value"></param>
    /// <param name="units"></param>
    public LoadPoint(double value, HartUnits units)
        : this()
    {
        // The chained default constructor already set these fields. They are assigned here so the
        // value and units override its defaults.
        mValue = value;
        mUnits = units;
        displaytext = string.Empty;
    }

    /// <summary>
    /// Конструктор нагрузочной точки
    /// </summary>
    /// <param name="value"></param>
    /// <param name="units"></param>
    /// <param name="display_text"></param>
    public LoadPoint(double value, HartUnits units, string display_text)
        : this()
    {
        mValue = value;
        mUnits = units;
        displaytext = display_text;
    }

    /// <summary>
    /// Значение нагрузочной точки
    /// </summary>
    public double Value
    {
        get { return mValue; }
    }

    /// <summary>
    /// Единицы измерения нагрузочной точки
    /// </summary>
    public HartUnits Units
    {
        get { return mUnits; }
    }

    /// <summary>
    /// Alternate string for nominal value
    /// </summary>
    public string DisplayText
    {
        get { return displaytext; }
        set { displaytext = value; }
    }
    /// <summary>
    /// Сравнение двух точек an > bn
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator >(LoadPoint a, LoadPoint b)
    {
        // Comparison and arithmetic operators convert b into a's units, and results keep a's
        // units. For example, if the conversion gives 1000 for 1 in b's units, then a=500 is less
        // than b. These operators throw on a null operand.
        double a1 = a.Value;
        double b1 = UnitsConvertor.Convert(b.Value, b.Units, a.Units);

        return a1 > b1;
    }

    /// <summary>
    /// Оператор "меньше" для точек нагрузки 
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator <(LoadPoint a, LoadPoint b)
    {
        double a1 = a.Value;
        double b1 = UnitsConvertor.Convert(b.Value, b.Units, a.Units);

        return a1 < b1;
    }

    /// <summary>
    /// Определяет, равны ли два объекта
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator ==(LoadPoint a, LoadPoint b)
    {
        if (a is null && b is null) return true;
        if (a is null || b is null) return false;

        double a1 = a.Value;
        double b1 = UnitsConvertor.Convert(b.Value, b.Units, a.Units);

        // Points count as equal within an absolute tolerance of 1e-6 after conversion, whatever
        // the magnitude of the values.
        return Math.Abs(a1 - b1) <= 0.000001;
    }

    /// <summary>
    /// Определяет, не равны ли два объекта
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator !=(LoadPoint a, LoadPoint b)
    {
        if (a is null && b is null) return false;
        if (a is null || b is null) return true;

        double a1 = a.Value;
        double b1 = UnitsConvertor.Convert(b.Value, b.Units, a.Units);

        return Math.Abs(a1 - b1) > 0.000001;
    }

    /// <summary>
    /// Сравнение двух точек ан <= bn
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator <=(LoadPoint a, LoadPoint b)
    {

        double a1 = a.Value;
        double b1 = UnitsConvertor.Convert(b.Value, b.Units, a.Units);

        return a1 <= b1;
    }

    /// <summary>
    /// Сложение точек a + b
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static LoadPoint operator +(LoadPoint a, LoadPoint b)
    {
        double a1 = a.Value;
        double b1 = UnitsConvertor.Convert(b.Value, b.Units, a.Units);

        return new LoadPoint(a1 + b1, a.Units);
    }

    /// <summary>
    /// Деление точки на число a / x
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static LoadPoint operator /(LoadPoint a, double b)
    {
        // Division by zero follows double rules and yields infinity or NaN; no exception is
        // thrown.
        return new LoadPoint(a.Value / b, a.Units);
    }

    /// <summary>
    /// Умножение точки на число a * x
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static LoadPoint operator *(LoadPoint a, double b)
    {
        return new LoadPoint(a.Value * b, a.Units);
    }

    /// <summary>
    /// Вычитание точек a - b
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static LoadPoint operator -(LoadPoint a, LoadPoint b)
    {
        double a1 = a.Value;
        double b1 = UnitsConvertor.Convert(b.Value, b.Units, a.Units);

        return new LoadPoint(a1 - b1, a.Units);
    }

    /// <summary>
    /// Сравнение двух точек an >= bn
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator >=(LoadPoint a, LoadPoint b)
    {

        double a1 = a.Value;
        double b1 = UnitsConvertor.Convert(b.Value, b.Units, a.Units);

        return a1 >= b1;
    }

    /// <summary>
    /// Определяет, равен ли текущий объект переданному объекту
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        return obj is LoadPoint && this == (LoadPoint)obj;
    }

    /// <summary>
    /// Вычисляет хешкод объекта
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
        // The hash mixes the raw value bits and the units. Points that are equal by == but in
        // different units, or with values differing below 1e-6, can hash differently, so do not
        // use them as dictionary keys.
        byte[] src = BitConverter.GetBytes(this.Value);
        int result = 0;

        foreach (byte srcByte in src)
        {
            result = result << 1;
            result = result ^ srcByte;
        }

        result = result << 1;
        // Convert.ToByte throws if the enum value of the units exceeds 255.
        result = result ^ Convert.ToByte(this.mUnits);

        return result;
    }

    /// <summary>
    /// Возвращает данные об объекте в строке
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return String.Format("{0} {1}", this.mValue, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mUnits));
    }

    /// <summary>
    /// Displays the point with defined number of decimal digits
    /// </summary>
    /// <param name="decplaces">number of decimal places</param>
    /// <returns></returns>
    public string ToString(int decplaces)
    {
        // Rounding uses the default banker's rounding, so 2.5 with zero decimal places becomes 2.
        return String.Format("{0} {1}", Math.Round(this.mValue, decplaces), GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mUnits));
    }
}
