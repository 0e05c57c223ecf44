using System;

namespace ServiceApplication.Types.Classes;

/// <summary>
/// Тип средства измерения
/// </summary>
[Serializable]
public class MeasureType
{
    /// <summary>
    /// Описание типа
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Список поддиапазонов
    /// </summary>
    public double[] Subranges { get; set; }

    /// <summary>
    /// Измеряемая величина
    /// </summary>
    public Guid MeasuringVariableGuid { get; set; }

    /// <summary>
    ///  Единицы измерения HART
    /// </summary>
    public HartUnits? HartUnits { get; set; }


    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public MeasureType() : this(string.Empty, Guid.Empty, null, null) { }

    /// <summary>
    /// Конструктор со всеми параметрами
    /// </summary>
    /// <param name="description"></param>
    /// <param name="measureVariableGuid"></param>
    /// <param name="hartUnits"></param>
    /// <param name="subranges"></param>
    public MeasureType(string description, Guid measureVariableGuid, HartUnits? hartUnits, double[] subranges)
    { 
        // Description, guid, HART units and every subrange value all take part in Equals, so
        // changing any of them changes equality.
        Description = description;
        MeasuringVariableGuid = measureVariableGuid;
        this.HartUnits = hartUnits;
        this.Subranges = subranges;
    }

    /// <summary>
    /// Возвращает описание типа
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return Description;
    }

    /// <summary>
    /// Сравнение с другим объектом MeasureType
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
        bool result = false;

        // Equality needs the same description and measuring variable guid, then the same HART
        // units (two nulls count as equal) and the same subrange values in the same order.
        if (obj is MeasureType && (obj as MeasureType).Description == this.Description && (obj as MeasureType).MeasuringVariableGuid == this.MeasuringVariableGuid)
        {
            // A null Subranges equals only another null Subranges.
            if ((obj as MeasureType).HartUnits == this.HartUnits && ((obj as MeasureType).Subranges == null || this.Subranges == null))
            {
                result = (obj as MeasureType).Subranges == this.Subranges;
            }
            else if ((obj as MeasureType).HartUnits == this.HartUnits && (obj as MeasureType).Subranges.Length == this.Subranges.Length)
            {
                result = true;
                for (int i = 0; i < (obj as MeasureType).Subranges.Length; i++)
                {
                    // Values are compared with exact double equality, so 0.1+0.2 and 0.3 count as
                    // different subranges.
                    if ((obj as MeasureType).Subranges[i] != this.Subranges[i])
                    {
                        result = false;
                        break;
                    }
                }
            }
        }
        
        return result;
    }
}
