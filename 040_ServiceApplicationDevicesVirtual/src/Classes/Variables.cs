using System.Xml;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.VirtualGen.Classes
{
    /// <summary>
    /// Переменные генератора: задаваемые ток и напряжение
    /// </summary>
    public class Variables
    {
        public Variables()
        {
            Igen = new Variable(Variable.CurrentId, "Igen", "Генерация тока", new HartUnits[] { HartUnits.milliamperes });
            Igen.AddSubValue("Point");
            // Only LRV and URV are marked virtual; Point is not.
            Igen.AddSubValue("LRV").Parameters.Add("virtual", true);
            Igen.AddSubValue("URV").Parameters.Add("virtual", true);
            // Ряд по умолчанию: 4..20 мА
            Igen.XmlLoadSeries = new XmlDocument();
            // One forward subrange with three points: 4, 12 and 20 mA.
            Igen.XmlLoadSeries.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><xmldata><range value=""20"" urv=""20"" lrv=""4"" comment=""template"" back=""False"" units=""milliamperes""><subrange urv=""20"" lrv=""4""><point>4</point><point>12</point><point>20</point></subrange></range></xmldata>");

            Ugen = new Variable(Variable.VoltageId, "Ugen", "Генерация напряжения", new HartUnits[] { HartUnits.volts });
            Ugen.AddSubValue("Point");
            Ugen.AddSubValue("LRV").Parameters.Add("virtual", true);
            Ugen.AddSubValue("URV").Parameters.Add("virtual", true);
            // Ряд по умолчанию: 0..10 В
            Ugen.XmlLoadSeries = new XmlDocument();
            // One forward subrange with three points: 0, 5 and 10 V.
            Ugen.XmlLoadSeries.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><xmldata><range value=""10"" urv=""10"" lrv=""0"" comment=""template"" back=""False"" units=""volts""><subrange urv=""10"" lrv=""0""><point>0</point><point>5</point><point>10</point></subrange></range></xmldata>");
        }

        public Variable Igen { get; private set; }
        public Variable Ugen { get; private set; }
    }
}
