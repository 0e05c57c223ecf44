/*
 * Holds the pressure relay settings: a monitoring log file name and filter index, a count of
 * monitoring points and a description format.
 */
using System;

namespace ServiceApplication.Devices.PressureRelay
{
    /// <summary>
    /// As a MarshalByRefObject, it can be used across application domains through a proxy instead
    /// of being copied.
    /// </summary>
    public class Options : MarshalByRefObject
    {
        private String mMonitoringLogFileName;
        private Int32 mMonitorLogFileFilterIndex;
        private Int32 mMonitoringPoints;
        private String mDescriptionFormat;

        /// <summary>
        /// Starts with empty strings, filter index 1 and 30 points; the setters store any value
        /// unchecked.
        /// </summary>
        public Options()
        {
            mMonitoringLogFileName      = String.Empty;
            mMonitorLogFileFilterIndex  = 1;
            mMonitoringPoints           = 30;
            mDescriptionFormat          = String.Empty;
        }

        public String MonitoringLogFileName
        {
            get { return mMonitoringLogFileName; }
            set { mMonitoringLogFileName = value; }
        }

        public Int32 MonitorLogFileFilterIndex
        {
            get { return mMonitorLogFileFilterIndex; }
            set { mMonitorLogFileFilterIndex = value; }
        }

        public Int32 MonitoringPoints
        {
            get { return mMonitoringPoints; }
            set { mMonitoringPoints = value; }
        }

        public String DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set { mDescriptionFormat = value; }
        }
    }
}
