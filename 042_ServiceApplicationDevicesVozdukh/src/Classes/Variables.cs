/*
 * Builds the Pstandard pressure variable with three allowed units, three sub-values and a default
 * range series parsed from inline XML.
 */
namespace ServiceApplication.Devices.Vozdukh.Classes
{
    using System.Xml;
    using Types;

    public class Variables
    {
        public Variables()
        {
            Pstandard = new Variable(Variable.PressureId, "Pstandard", "Давление", new[] {
                HartUnits.kilopascals,
                HartUnits.pascals,
                HartUnits.megapascals });

            // Only LRV and URV get the "virtual" parameter set to true; Point gets no parameters
            // here.
            SubValue point = Pstandard.AddSubValue(@"Point");
            SubValue lrv = Pstandard.AddSubValue(@"LRV");
            lrv.Parameters.Add("virtual", true);
            SubValue urv = Pstandard.AddSubValue(@"URV");
            urv.Parameters.Add("virtual", true);

            Pstandard.XmlLoadSeries = new XmlDocument();
            // The template is one 0 to 160 kilopascal range whose single subrange holds point 0.
            Pstandard.XmlLoadSeries.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><xmldata><range value=""160"" urv=""160"" lrv=""0"" comment=""template"" back=""False"" units=""kilopascals""><subrange urv=""160"" lrv=""0""><point>0</point></subrange></range></xmldata>");
        }

        public Variable Pstandard { get; set; }
    }
}
