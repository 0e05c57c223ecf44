using System.Xml;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.PACE5000.Classes
{
    /// <summary>
    /// Переменная контроллера: задаваемое и измеряемое давление Pstandard (Value - измеренное,
    /// Point - заданная точка, LRV/URV - границы поддиапазона при обходе точек).
    /// </summary>
    public class Variables
    {
        public Variables()
        {
            // Единицы - те, что драйвер умеет передать прибору (PaceData.HartUnitsToPaceUnits).
            Pstandard = new Variable(Variable.PressureId, "Pstandard", "Давление", new HartUnits[] {
                HartUnits.kilopascals,
                HartUnits.pascals,
                HartUnits.megapascals,
                HartUnits.bars,
                HartUnits.millibars,
                HartUnits.kilograms_per_square_centimeter,
                HartUnits.atmospheres,
                HartUnits.millimeters_of_mercury_per_0_degress_C,
                HartUnits.millimeters_of_water_per_68_degress_F,
                HartUnits.pounds_per_square_inch,
                HartUnits.torr });

            // Point is a plain sub-value. LRV and URV added below carry an extra "virtual"
            // parameter, which lets other code tell them apart.
            Pstandard.AddSubValue("Point");
            Pstandard.AddSubValue("LRV").Parameters.Add("virtual", true);
            Pstandard.AddSubValue("URV").Parameters.Add("virtual", true);

            // This is the default series until another document is assigned. It holds one
            // forward-only (back="False") range of 0 to 160 kPa, with one subrange containing a
            // single point at 0.
            Pstandard.XmlLoadSeries = new XmlDocument();
            Pstandard.XmlLoadSeries.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><xmldata><range value=""160"" urv=""160"" lrv=""0"" comment=""template"" back=""False"" units=""kilopascals""><subrange urv=""160"" lrv=""0""><point>0</point></subrange></range></xmldata>");
        }

        public Variable Pstandard { get; set; }
    }
}
