/*
 * Holds four settings for the virtual device plugin, each a public read-write property over a
 * private field, with defaults set in the constructor. Because the class derives from
 * MarshalByRefObject, code in another application domain works with an instance through a proxy
 * rather than a copy.
 */
namespace ServiceApplication.Devices.VirtualGen.Classes
{
	using System;
	using System.Xml.Serialization;

    public class Options : MarshalByRefObject {
        private string mMonitoringLogFileName;
        private int mMonitorLogFileFilterIndex;
        private int mMonitoringPoints;
	    private string mDescriptionFormat;
        
	    /// <summary>
	    /// Defaults are empty strings for both text settings, filter index 1 and 30 monitoring
	    /// points; the setters store any value without range or null checks.
	    /// </summary>
	    public Options()
		{
            mMonitoringLogFileName = string.Empty;
            mMonitorLogFileFilterIndex = 1;
            mMonitoringPoints = 30;
            mDescriptionFormat = string.Empty;
		}

        #region Свойства
        public string MonitoringLogFileName {
            get { return mMonitoringLogFileName; }
            set { mMonitoringLogFileName = value; }
        }

        public int MonitorLogFileFilterIndex {
            get { return mMonitorLogFileFilterIndex; }
            set { mMonitorLogFileFilterIndex = value; }
        }

        public int MonitoringPoints {
            get { return mMonitoringPoints; }
            set { mMonitoringPoints = value; }
        }

		public string DescriptionFormat
		{
			get { return mDescriptionFormat; }
			set { mDescriptionFormat = value; }
		}
        #endregion
    }
}
