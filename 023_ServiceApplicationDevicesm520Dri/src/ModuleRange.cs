/*
 * Stores one range's settings in the 256-byte buffer inherited from DataBytes: 30 float
 * coefficients, then Zero, Scale, URV, two one-byte fields, a BCD TimeDate, LRV and ScaleReserve.
 * Each property reads or writes a fixed offset through BitConverter or DateTime517, and
 * Coefficients exposes the first 120 bytes through VirtualArray events handled here. SaveData and
 * LoadData move the same fields to and from a Range XML element selected by index.
 */
using System;
using System.Text;

namespace ServiceApplication.Devices.m520.Driver
{
  [Serializable]
  public class ModuleRange : DataBytes
  {
    private VirtualArray<float> mCoefficientsArray;

    public ModuleRange()
      : base(256)
    {
      // Bytes start as 0xFF, so any byte no property initialises below, such as ScaleReserve at
      // 144 to 147, keeps that pattern; four 0xFF bytes read as a float NaN.
      for(int index=0; index<256; index++)
      {
        this.Bytes[index] = 0xFF;
      }

      this.PChannelGain = 1;
      this.PUnits = 0;
      this.Scale = 1;
      // DateTime517 keeps only whole seconds and a two-digit year, so TimeDate reads back without
      // milliseconds.
      this.TimeDate = DateTime.Now;
      this.URV = 10;
      this.LRV = 0;
      this.Zero = 0;

      this.mCoefficientsArray = new VirtualArray<float>();
      // The handlers are attached before the loop below so that its writes through the indexer can
      // reach Bytes via mCoefficientsArray_SetValue.
      this.mCoefficientsArray.GetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mCoefficientsArray_GetValue);
      this.mCoefficientsArray.SetValue += new EventHandler<VirtualArray<float>.VirtualArrayChangeEventArgs>(mCoefficientsArray_SetValue);
      for (int index = 0; index < 30; index++)
      {
        this.mCoefficientsArray[index] = 0;
      }
    }

    /// <summary>
    /// Coefficient i maps to bytes i*4 to i*4+3, so k29 ends at byte 119; indices from 30 up are
    /// ignored and write nothing.
    /// </summary>
    void mCoefficientsArray_SetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
    {
      if (e.Index < 30)
      {
        byte[] value = BitConverter.GetBytes(e.Value);
        Array.Copy(value, 0, this.Bytes, (e.Index * 4), 4);
      }
    }

    /// <summary>
    /// For an index from 30 up, e.Value is left as the event supplied it, with no read from Bytes.
    /// </summary>
    void mCoefficientsArray_GetValue(object sender, VirtualArray<float>.VirtualArrayChangeEventArgs e)
    {
      if (e.Index < 30)
      {
        e.Value = BitConverter.ToSingle(this.Bytes, e.Index * 4);
      }
    }

    public VirtualArray<float> Coefficients
    {
      get { return this.mCoefficientsArray; }
    }

    /// <summary>
    /// Zero sits at 120, right after the 120 coefficient bytes; copying to a temporary array first
    /// yields the same float as reading in place.
    /// </summary>
    public float Zero
    {
      set
      {
        byte[] data = BitConverter.GetBytes(value);
        Array.Copy(data, 0, this.Bytes, (30 * 4), 4);
      }

      get
      {
        byte[] data = new byte[4];
        Array.Copy(this.Bytes, (30 * 4), data, 0, 4);

        return BitConverter.ToSingle(data, 0);
      }
    }

    /// <summary>
    /// The layout continues with Scale at 124, URV at 128, PChannelGain at 132, PUnits at 133,
    /// TimeDate at 134 to 139, LRV at 140 and ScaleReserve at 144.
    /// </summary>
    public float Scale
    {
      set
      {
        byte[] data = BitConverter.GetBytes(value);
        Array.Copy(data, 0, this.Bytes, (30 * 4) + 4, 4);
      }

      get
      {
        byte[] data = new byte[4];
        Array.Copy(this.Bytes, (30 * 4) + 4, data, 0, 4);

        return BitConverter.ToSingle(data, 0);
      }
    }

    public float URV
    {
      set
      {
        byte[] data = BitConverter.GetBytes(value);
        Array.Copy(data, 0, this.Bytes, (30 * 4) + 4 + 4, 4);
      }

      get
      {
        float res = BitConverter.ToSingle(this.Bytes, (30 * 4) + 4 + 4);
        return res;
      }
    }

    /// <summary>
    /// Stored as one byte; Convert.ToByte throws OverflowException for values outside 0 to 255, so
    /// the setter rejects them rather than truncating.
    /// </summary>
    public int PChannelGain
    {
      set
      {
        this.Bytes[(30 * 4) + 4 + 4 + 4] = Convert.ToByte(value);
      }

      get
      {
        int res = this.Bytes[(30 * 4) + 4 + 4 + 4];
        return res;
      }
    }

    public int PUnits
    {
      set
      {
        this.Bytes[(30 * 4) + 4 + 4 + 4 + 1] = Convert.ToByte(value);
      }

      get
      {
        int res = this.Bytes[(30 * 4) + 4 + 4 + 4 + 1];
        return res;
      }
    }

    /// <summary>
    /// Six BCD bytes; an unreadable stored date, such as the 0xFF fill, makes DateTime517.FromBytes
    /// return the current time.
    /// </summary>
    public DateTime TimeDate
    {
      set
      {
        byte[] data = DateTime517.ToBytes(value);
        Array.Copy(data, 0, this.Bytes, (30 * 4) + 4 + 4 + 4 + 1 + 1, 6);
      }

      get
      {
        DateTime res = DateTime517.FromBytes(this.Bytes, (30 * 4) + 4 + 4 + 4 + 1 + 1);
        return res;
      }
    }

    public float LRV
    {
      set
      {
        byte[] data = BitConverter.GetBytes(value);
        Array.Copy(data, 0, this.Bytes, (30 * 4) + 4 + 4 + 4 + 1 + 1 + 6, 4);
      }

      get
      {
        float res = BitConverter.ToSingle(this.Bytes, (30 * 4) + 4 + 4 + 4 + 1 + 1 + 6);
        return res;
      }
    }

    public float ScaleReserve
    {
      set
      {
        byte[] data = BitConverter.GetBytes(value);
        Array.Copy(data, 0, this.Bytes, (30 * 4) + 4 + 4 + 4 + 1 + 1 + 6 + 4, 4);
      }

      get
      {
        byte[] data = new byte[4];
        Array.Copy(this.Bytes, (30 * 4) + 4 + 4 + 4 + 1 + 1 + 6 + 4, data, 0, 4);

        return BitConverter.ToSingle(data, 0);
      }
    }

    /// <summary>
    /// Reports 164 bytes, more than the 148 the properties cover and less than the 256-byte buffer.
    /// </summary>
    public static int Size
    {
      get
      {
        return 164;
      }
    }

    /// <summary>
    /// Replaces the Range element with this index and writes the coefficients as k00 to k29, then
    /// each scalar field.
    /// </summary>
    public void SaveData(System.Xml.XmlNode file, System.Xml.XmlDocument calcParameters, int index)
    {
      System.Xml.XmlNode range = XmlDataHelper.GetDataNode(file, "Range", "index", index);
      file.RemoveChild(range);

      range = XmlDataHelper.GetDataNode(file, "Range", "index", index);

      for (int i = 0; i < 30; i++)
      {
        XmlDataHelper.AddChildValue(range, String.Format("k{0:D2}", i), this.Coefficients[i]);
      }
      XmlDataHelper.AddChildValue(range, "PChannelGain", this.PChannelGain);
      XmlDataHelper.AddChildValue(range, "PUnits", this.PUnits);
      XmlDataHelper.AddChildValue(range, "Scale", this.Scale);
      XmlDataHelper.AddChildValue(range, "TimeDate", this.TimeDate);
      XmlDataHelper.AddChildValue(range, "URV", this.URV);
      XmlDataHelper.AddChildValue(range, "LRV", this.LRV);
      XmlDataHelper.AddChildValue(range, "Zero", this.Zero);
      XmlDataHelper.AddChildValue(range, "ScaleReserve", this.ScaleReserve);
    }

    /// <summary>
    /// Missing elements keep their current values; PChannelGain and PUnits parse as bytes and the
    /// floats use the invariant culture, so malformed text throws and leaves the earlier fields
    /// already updated.
    /// </summary>
    public void LoadData(System.Xml.XmlNode file, int index)
    {
      System.Xml.XmlNode range = XmlDataHelper.GetDataNode(file, "Range", "index", index);

      for (int i = 0; i < 30; i++)
      {
        if (range[String.Format("k{0:D2}", i)] != null)
        {
          this.Coefficients[i] = System.Convert.ToSingle(range[String.Format("k{0:D2}", i)].InnerText, System.Globalization.CultureInfo.InvariantCulture);
        }
      }

      if (range["PChannelGain"] != null)
      {
        this.PChannelGain = System.Convert.ToByte(range["PChannelGain"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
      }

      if (range["PUnits"] != null)
      {
        this.PUnits = System.Convert.ToByte(range["PUnits"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
      }

      if (range["Scale"] != null)
      {
        this.Scale = System.Convert.ToSingle(range["Scale"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
      }

      if (range["TimeDate"] != null)
      {
        this.TimeDate = XmlDataHelper.ConvertToDateTime(range["TimeDate"].InnerText);
      }

      if (range["URV"] != null)
      {
        this.URV = System.Convert.ToSingle(range["URV"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
      }

      if (range["LRV"] != null)
      {
        this.LRV = System.Convert.ToSingle(range["LRV"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
      }

      if (range["Zero"] != null)
      {
        this.Zero = System.Convert.ToSingle(range["Zero"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
      }

      if (range["ScaleReserve"] != null)
      {
        this.ScaleReserve = System.Convert.ToSingle(range["ScaleReserve"].InnerText, System.Globalization.CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// With the constructor defaults this yields "0...10 (0)"; the floats format with the current
    /// culture.
    /// </summary>
    public override string ToString()
    {
      return $"{this.LRV}...{this.URV} ({this.PUnits})";
    }
  }
}
