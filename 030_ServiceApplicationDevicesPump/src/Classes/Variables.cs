using System.Xml;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.Pump.Classes
{
    /// <summary>
    /// Переменные пресс-калибратора: задаваемое давление
    /// </summary>
    public class Variables
    {
        public Variables()
        {
            // Kilopascals comes first in the allowed units, and the default series below is also
            // in kilopascals.
            Pstandard = new Variable(Variable.PressureId, "Pstandard", "Давление",
                new HartUnits[] { HartUnits.kilopascals, HartUnits.pascals, HartUnits.megapascals });
            Pstandard.AddSubValue("Point");
            // LRV and URV carry the "virtual" parameter, while Point does not.
            Pstandard.AddSubValue("LRV").Parameters.Add("virtual", true);
            Pstandard.AddSubValue("URV").Parameters.Add("virtual", true);

            // Ряд по умолчанию: диапазон 0..160 кПа из одной точки 0
            Pstandard.XmlLoadSeries = new XmlDocument();
            // The template is loaded on every construction, so each new Variables starts from this
            // one-point series.
            Pstandard.XmlLoadSeries.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><xmldata><range value=""160"" urv=""160"" lrv=""0"" comment=""template"" back=""False"" units=""kilopascals""><subrange urv=""160"" lrv=""0""><point>0</point></subrange></range></xmldata>");
        }

        public Variable Pstandard { get; set; }
    }
}
