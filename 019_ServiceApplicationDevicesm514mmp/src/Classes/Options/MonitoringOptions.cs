/*
 * Holds monitoring settings with defaults set in the constructor, including an XML document for
 * presets.
 */
using System.Xml;

namespace ServiceApplication.Devices.m514mmp.Classes.Options
{
    public class MonitoringOptions
    {
        public string LogFileName { get; set; }
        public int LogFileFilterIndex { get; set; }
        public int TimeDisplay { get; set;  }
        public int TimeInterval { get; set; }
        public int DecimalDigits { get; set; }
        public XmlDocument XmlDocPresets { get; set; }

        public MonitoringOptions()
        {
            LogFileName = string.Empty;
            LogFileFilterIndex = 1;
            TimeDisplay = 30;
            TimeInterval = 1;
            DecimalDigits = 3;
            XmlDocPresets = new XmlDocument();
            // Loading this skeleton gives a new instance a data root with an empty presets
            // element, so presets can be looked up without first checking that a root exists.
            XmlDocPresets.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><data><presets/></data>");
        }
    }
}
