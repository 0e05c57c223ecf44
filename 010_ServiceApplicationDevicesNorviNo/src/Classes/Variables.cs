using System.Xml;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.NorviNo.Classes
{
    /// <summary>
    /// Переменные задатчика: задаваемое и измеряемое давление Pstandard с подзначениями точки и
    /// границ диапазона.
    /// </summary>
    public class Variables
    {
        public Variables()
        {
            Pstandard = new Variable(Variable.PressureId, "Pstandard", "Давление", new[] {
                HartUnits.kilopascals,
                HartUnits.megapascals,
                HartUnits.pascals,
                HartUnits.bars,
                HartUnits.millibars,
                HartUnits.kilograms_per_square_centimeter,
                HartUnits.millimeters_of_mercury_per_0_degress_C });

            Pstandard.AddSubValue("Point");
            SubValue lrv = Pstandard.AddSubValue("LRV");
            lrv.Parameters.Add("virtual", true);
            SubValue urv = Pstandard.AddSubValue("URV");
            urv.Parameters.Add("virtual", true);

            // Серия по умолчанию: 0...700 кПа, один поддиапазон с точками 0, 350 и 700 кПа.
            Pstandard.XmlLoadSeries = new XmlDocument();
            Pstandard.XmlLoadSeries.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><xmldata><range value=""700"" urv=""700"" lrv=""0"" comment=""template"" back=""False"" units=""kilopascals""><subrange urv=""700"" lrv=""0""><point>0</point><point>350</point><point>700</point></subrange></range></xmldata>");
        }

        public Variable Pstandard { get; set; }
    }
}
