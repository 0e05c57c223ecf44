using System.Xml;

namespace ServiceApplication.Devices.m520.Classes.Options
{
    /// <summary>
    /// Monitoring settings, including a preset store kept as an XML document.
    /// </summary>
    public class MonitoringOptions
    {
        #region Constructors

        public MonitoringOptions()
        {
            LogFileName = string.Empty;
            // The filter index is 1-based, as in the Windows Forms file dialogs.
            LogFileFilterIndex = 1;
            TimeDisplay = 30;
            TimeInterval = 1;
            DecimalDigits = 3;
            Damping = 1;
            XmlDocPresets = new XmlDocument();
            // Starts with an empty presets node so presets can be appended without first checking
            // that the node exists.
            XmlDocPresets.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                                  "<data>" +
                                  "<presets/>" +
                                  "</data>");
            // A fraction of TimeInterval.
            MonitoringTimeIntervalFraction = 0.5;
        }

        #endregion

        #region Properties

        public string LogFileName { get; set; }
        public int LogFileFilterIndex { get; set; }
        public int TimeDisplay { get; set; }
        public int TimeInterval { get; set; }
        public int DecimalDigits { get; set; }
        public int Damping { get; set; }
        public XmlDocument XmlDocPresets { get; set; }
        public double MonitoringTimeIntervalFraction { get; set; }

        #endregion
    }
}
