using System;
using System.ComponentModel;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Список единиц в сетке свойств ограничен единицами переменной (Variable.AvailableUnits);
    /// отображение - через EnumTypeConverter (локализованные описания).
    /// </summary>
    public class AvailableHartUnitsTypeConverter : EnumTypeConverter
    {
        public AvailableHartUnitsTypeConverter()
            : base(typeof(HartUnits))
        {
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Only the offered units can be chosen; free text is not accepted in the grid.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // When the edited object is not a Variable or has no unit list, all HartUnits members
            // are offered.
            Variable var = context == null ? null : context.Instance as Variable;
            if (var != null && var.AvailableUnits != null)
            {
                return new StandardValuesCollection(var.AvailableUnits);
            }
            return base.GetStandardValues(context);
        }
    }
}
