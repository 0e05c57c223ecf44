/*
 * Holds the monitoring settings with their default values, set in the constructor. It also holds
 * an XML document for presets, which starts with an empty presets list. Options creates one
 * instance, and callers change its properties.
 */
using System.Xml;

namespace ServiceApplication.Devices.m515sa.Classes.Options
{
    /// <summary>
    /// Represents options for module testing screen
    /// </summary>
    public class MonitoringOptions
    {
        public string LogFileName { get; set; }
        public int FileFilterIndex { get; set; }

        public int TimeDisplay { get; set; }
        public int TimeInterval { get; set; }
        public int DecimalDigits { get; set; }
        public int Damping { get; set; }

        public XmlDocument XmlDocPresets { get; set; }

        public MonitoringOptions()
        {
            LogFileName = string.Empty;
            FileFilterIndex = 1;

            TimeDisplay = 30;
            TimeInterval = 1;
            DecimalDigits = 3;
            Damping = 1;

            XmlDocPresets = new XmlDocument();
            // A data root with an empty presets child gives the document a fixed shape before any
            // preset is added.
            XmlDocPresets.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data><presets/></data>");
        }
    }
}
