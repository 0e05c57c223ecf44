/*
 * Stores a calibration table in the byte buffer inherited from DataBytes: for each of three
 * temperature ranges, eleven points that each hold a float value and two unsigned codes, followed
 * by a float shift and scale. Every accessor computes a fixed offset into Bytes and converts with
 * BitConverter, so the buffer is the only state, and the XML load and save both go through the
 * same accessors. SaveData writes the table under a range element with index 0, and LoadData reads
 * it back, keeping the current value wherever an element is missing.
 */
using System;
using System.Xml;
using System.Globalization;

namespace ServiceApplication.Devices.m520.Driver
{
  [Serializable]
  public class IUmeasCalibrationData : DataBytes
  {
    /// <summary>
    /// The accessors test only for Middle and High, so any other value, including a cast number, is
    /// handled as Low at offset 0.
    /// </summary>
    public enum TemperatureRange
    {
      Low = 0,
      Middle = 1,
      High = 2
    }

    /// <summary>
    /// The 512-byte buffer holds the 404 bytes the layout uses (see Size); the defaults are values
    /// 1 to 11 at each point, zero codes, shift 0 and scale 1.
    /// </summary>
    public IUmeasCalibrationData()
      : base(512)
    {
      for (int index = 0; index < 11; index++)
      {
        this.SetValue(TemperatureRange.Low, index, System.Convert.ToSingle(1 + index));
        this.SetCodePrimary(TemperatureRange.Low, index, 0);
        this.SetCodeSecondary(TemperatureRange.Low, index, 0);

        this.SetValue(TemperatureRange.Middle, index, System.Convert.ToSingle(1 + index));
        this.SetCodePrimary(TemperatureRange.Middle, index, 0);
        this.SetCodeSecondary(TemperatureRange.Middle, index, 0);

        this.SetValue(TemperatureRange.High, index, System.Convert.ToSingle(1 + index));
        this.SetCodePrimary(TemperatureRange.High, index, 0);
        this.SetCodeSecondary(TemperatureRange.High, index, 0);
      }

      this.Shift = 0.0f;
      this.Scale = 1.0f;
    }

    /// <summary>
    /// Values occupy bytes 0 to 131 at 44 bytes per range and 4 per point, so High point 3 reads
    /// offset 88 + 12 = 100; an index above 10 throws IndexOutOfRangeException.
    /// </summary>
    public float GetValue(TemperatureRange temperature, int index)
    {
      if (index > 10)
      {
        throw new IndexOutOfRangeException(string.Format("Точки с индексом {0} нет. Максимальный индекс 5", index));
      }

      int deltaIndex = 0;

      if (temperature == TemperatureRange.Middle)
      {
        deltaIndex = 11 * 4;
      }
      if (temperature == TemperatureRange.High)
      {
        deltaIndex = 11 * 4 * 2;
      }

      float res = System.BitConverter.ToSingle(this.Bytes, deltaIndex + (index * 4));
      return res;
    }

    /// <summary>
    /// Writes the four BitConverter bytes at the same offset GetValue reads, so the two round-trip.
    /// </summary>
    public void SetValue(TemperatureRange temperature, int index, float value)
    {
      if (index > 10)
      {
        throw new IndexOutOfRangeException(string.Format("Точки с индексом {0} нет. Максимальный индекс 5", index));
      }

      int deltaIndex = 0;

      if (temperature == TemperatureRange.Middle)
      {
        deltaIndex = 11 * 4;
      }
      if (temperature == TemperatureRange.High)
      {
        deltaIndex = 11 * 4 * 2;
      }

      byte[] data = System.BitConverter.GetBytes(value);
      System.Array.Copy(data, 0, this.Bytes, deltaIndex + (index * 4), 4);
    }

    /// <summary>
    /// Primary codes follow the 132 value bytes in the same per-range order, so High point 3 is at
    /// 132 + 88 + 12 = 232.
    /// </summary>
    public uint GetCodePrimary(TemperatureRange temperature, int index)
    {
      if (index > 10)
      {
        throw new IndexOutOfRangeException(string.Format("Точки с индексом {0} нет. Максимальный индекс 5", index));
      }

      int deltaIndex = 0;

      if (temperature == TemperatureRange.Middle)
      {
        deltaIndex = 11 * 4;
      }
      if (temperature == TemperatureRange.High)
      {
        deltaIndex = 11 * 4 * 2;
      }

      uint res = System.BitConverter.ToUInt32(this.Bytes, (11 * 4 * 3) + deltaIndex + (index * 4));
      return res;
    }

    /// <summary>
    /// Mirrors GetCodePrimary; the offset arithmetic must stay identical in both so reads and
    /// writes hit the same four bytes.
    /// </summary>
    public void SetCodePrimary(TemperatureRange temperature, int index, uint value)
    {
      if (index > 10)
      {
        throw new IndexOutOfRangeException(string.Format("Точки с индексом {0} нет. Максимальный индекс 5", index));
      }

      int deltaIndex = 0;

      if (temperature == TemperatureRange.Middle)
      {
        deltaIndex = 11 * 4;
      }
      if (temperature == TemperatureRange.High)
      {
        deltaIndex = 11 * 4 * 2;
      }

      byte[] data = System.BitConverter.GetBytes(value);
      System.Array.Copy(data, 0, this.Bytes, (11 * 4 * 3) + deltaIndex + (index * 4), 4);
    }

    /// <summary>
    /// Secondary codes start at 264 (11 * 4 * 6), after both the value and the primary blocks, so
    /// Low point 0 sits at 264.
    /// </summary>
    public uint GetCodeSecondary(TemperatureRange temperature, int index)
    {
      if (index > 10)
      {
        throw new IndexOutOfRangeException(string.Format("Точки с индексом {0} нет. Максимальный индекс 5", index));
      }

      int deltaIndex = 0;

      if (temperature == TemperatureRange.Middle)
      {
        deltaIndex = 11 * 4;
      }
      if (temperature == TemperatureRange.High)
      {
        deltaIndex = 11 * 4 * 2;
      }

      uint res = System.BitConverter.ToUInt32(this.Bytes, (11 * 4 * 6) + deltaIndex + (index * 4));
      return res;
    }

    /// <summary>
    /// Writes at the GetCodeSecondary offset; the highest byte reached is 264 + 88 + 40 + 3 = 395,
    /// just below Shift.
    /// </summary>
    public void SetCodeSecondary(TemperatureRange temperature, int index, uint value)
    {
      if (index > 10)
      {
        throw new IndexOutOfRangeException(string.Format("Точки с индексом {0} нет. Максимальный индекс 5", index));
      }

      int deltaIndex = 0;

      if (temperature == TemperatureRange.Middle)
      {
        deltaIndex = 11 * 4;
      }
      if (temperature == TemperatureRange.High)
      {
        deltaIndex = 11 * 4 * 2;
      }

      byte[] data = System.BitConverter.GetBytes(value);
      System.Array.Copy(data, 0, this.Bytes, (11 * 4 * 6) + deltaIndex + (index * 4), 4);
    }

    /// <summary>
    /// Shift lives at 396 (11 * 12 * 3, equal to 3 * 132), directly after the value and the two
    /// code blocks.
    /// </summary>
    public float Shift
    {
      set 
      {
        byte[] data = System.BitConverter.GetBytes(value);
        System.Array.Copy(data, 0, this.Bytes, (11 * 12 * 3), 4);
      }

      get 
      {
        float res = System.BitConverter.ToSingle(this.Bytes, (11 * 12 * 3));
        return res;
      }
    }

    /// <summary>
    /// Scale follows Shift at bytes 400 to 403, the last bytes in the layout.
    /// </summary>
    public float Scale
    {
      set 
      {
        byte[] data = System.BitConverter.GetBytes(value);
        System.Array.Copy(data, 0, this.Bytes, (11 * 12 * 3) + 4, 4);
      }

      get 
      {
        float res = System.BitConverter.ToSingle(this.Bytes, (11 * 12 * 3) + 4);
        return res;
      }
    }

    /// <summary>
    /// 404 is the extent of the layout up to the end of Scale; these accessors never touch the rest
    /// of the 512-byte buffer.
    /// </summary>
    public static int Size
    {
      get
      {
        return (11 * 12 * 3) + 4 + 4;
      }
    }

    /// <summary>
    /// Writes the whole table as XML under range index 0: one temperature node each for low, middle
    /// and high, eleven point elements holding value, codeP and codeS, then a correction node with
    /// shift and scale.
    /// </summary>
    public void SaveData(XmlNode file)
    {
      //Удаляем из файла существующий узел с таким индексом
      XmlNode range = XmlDataHelper.GetDataNode(file, "range", "index", 0);
      file.RemoveChild(range);

      //Создаем узлы, если требуется
      range = XmlDataHelper.GetDataNode(file, "range", "index", 0);
      XmlNode temperatureLow = XmlDataHelper.GetDataNode(range, "temperature", "index", "low");
      XmlNode temperatureMiddle = XmlDataHelper.GetDataNode(range, "temperature", "index", "middle");
      XmlNode temperatureHigh = XmlDataHelper.GetDataNode(range, "temperature", "index", "high");
      XmlNode correction = XmlDataHelper.GetDataNode(range, "correction", null, null);

      //Заполняем
      for (int index = 0; index < 11; index++)
      {
        // Points are looked up by their index attribute, 0 to 10, the same keys LoadData reads
        // them by.
        XmlNode pointLow = XmlDataHelper.GetDataNode(temperatureLow, "point", "index", index);

        XmlDataHelper.AddChildValue(pointLow, "value", this.GetValue(TemperatureRange.Low, index));
        XmlDataHelper.AddChildValue(pointLow, "codeP", this.GetCodePrimary(TemperatureRange.Low, index));
        XmlDataHelper.AddChildValue(pointLow, "codeS", this.GetCodeSecondary(TemperatureRange.Low, index));

        XmlNode pointMiddle = XmlDataHelper.GetDataNode(temperatureMiddle, "point", "index", index);

        XmlDataHelper.AddChildValue(pointMiddle, "value", this.GetValue(TemperatureRange.Middle, index));
        XmlDataHelper.AddChildValue(pointMiddle, "codeP", this.GetCodePrimary(TemperatureRange.Middle, index));
        XmlDataHelper.AddChildValue(pointMiddle, "codeS", this.GetCodeSecondary(TemperatureRange.Middle, index));

        XmlNode pointHigh = XmlDataHelper.GetDataNode(temperatureHigh, "point", "index", index);

        XmlDataHelper.AddChildValue(pointHigh, "value", this.GetValue(TemperatureRange.High, index));
        XmlDataHelper.AddChildValue(pointHigh, "codeP", this.GetCodePrimary(TemperatureRange.High, index));
        XmlDataHelper.AddChildValue(pointHigh, "codeS", this.GetCodeSecondary(TemperatureRange.High, index));
      }

      // Shift and scale are saved once per table, not per temperature range.
      XmlDataHelper.AddChildValue(correction, "shift", this.Shift);
      XmlDataHelper.AddChildValue(correction, "scale", this.Scale);
    }

    /// <summary>
    /// Reads the layout SaveData writes; each missing value, codeP, codeS, shift or scale element
    /// leaves the current buffer contents, such as the constructor defaults, in place.
    /// </summary>
    public void LoadData(XmlNode file)
    {
      XmlNode range = XmlDataHelper.GetDataNode(file, "range", "index", 0);
      XmlNode temperatureLow = XmlDataHelper.GetDataNode(range, "temperature", "index", "low");
      XmlNode temperatureMiddle = XmlDataHelper.GetDataNode(range, "temperature", "index", "middle");
      XmlNode temperatureHigh = XmlDataHelper.GetDataNode(range, "temperature", "index", "high");
      XmlNode correction = XmlDataHelper.GetDataNode(range, "correction", null, null);

      //Заполняем
      for (int index = 0; index < 11; index++)
      {
        XmlNode pointLow = XmlDataHelper.GetDataNode(temperatureLow, "point", "index", index);
        if (pointLow["value"] != null)
        {
          // Text is parsed with the invariant culture, so "1.5" works on any locale; malformed
          // text or a negative code makes Convert throw and stops the load part-way, with the
          // earlier points already updated.
          this.SetValue(TemperatureRange.Low, index, System.Convert.ToSingle(pointLow["value"].InnerText, CultureInfo.InvariantCulture));
        }
        if (pointLow["codeP"] != null)
        {
          this.SetCodePrimary(TemperatureRange.Low, index, System.Convert.ToUInt32(pointLow["codeP"].InnerText, CultureInfo.InvariantCulture));
        }
        if (pointLow["codeS"] != null)
        {
          this.SetCodeSecondary(TemperatureRange.Low, index, System.Convert.ToUInt32(pointLow["codeS"].InnerText, CultureInfo.InvariantCulture));
        }

        XmlNode pointMiddle = XmlDataHelper.GetDataNode(temperatureMiddle, "point", "index", index);
        if (pointMiddle["value"] != null)
        {
          this.SetValue(TemperatureRange.Middle, index, System.Convert.ToSingle(pointMiddle["value"].InnerText, CultureInfo.InvariantCulture));
        }
        if (pointMiddle["codeP"] != null)
        {
          this.SetCodePrimary(TemperatureRange.Middle, index, System.Convert.ToUInt32(pointMiddle["codeP"].InnerText, CultureInfo.InvariantCulture));
        }
        if (pointMiddle["codeS"] != null)
        {
          this.SetCodeSecondary(TemperatureRange.Middle, index, System.Convert.ToUInt32(pointMiddle["codeS"].InnerText, CultureInfo.InvariantCulture));
        }

        XmlNode pointHigh = XmlDataHelper.GetDataNode(temperatureHigh, "point", "index", index);
        if (pointHigh["value"] != null)
        {
          this.SetValue(TemperatureRange.High, index, System.Convert.ToSingle(pointHigh["value"].InnerText, CultureInfo.InvariantCulture));
        }
        if (pointHigh["codeP"] != null)
        {
          this.SetCodePrimary(TemperatureRange.High, index, System.Convert.ToUInt32(pointHigh["codeP"].InnerText, CultureInfo.InvariantCulture));
        }
        if (pointHigh["codeS"] != null)
        {
          this.SetCodeSecondary(TemperatureRange.High, index, System.Convert.ToUInt32(pointHigh["codeS"].InnerText, CultureInfo.InvariantCulture));
        }
      }

      // Correction is read after all points, so a bad point value throws before shift and scale
      // are reached.
      if (correction["shift"] != null)
      {
        this.Shift = System.Convert.ToSingle(correction["shift"].InnerText, CultureInfo.InvariantCulture);
      }
      if (correction["scale"] != null)
      {
        this.Scale = System.Convert.ToSingle(correction["scale"].InnerText, CultureInfo.InvariantCulture);
      }
    }
  }
}
