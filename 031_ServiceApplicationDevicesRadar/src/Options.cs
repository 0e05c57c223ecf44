/*
 * Holds radar monitoring settings as get/set properties over private fields, with defaults set in
 * the constructor. As a MarshalByRefObject, callers in another application domain reach one
 * instance through a proxy, not a copy.
 */
using System;

namespace ServiceApplication.Devices.Radar
{
	public class Options : MarshalByRefObject
	{
		#region Fields

		private string mMonitoringLogFileName;
		private int mMonitorLogFileFilterIndex;
		private int mMonitoringPoints;
		private string mDescriptionFormat;

		#endregion

		#region Constructors

		/// <summary>
		/// Defaults are empty strings, filter index 1 and 30 monitoring points.
		/// </summary>
		public Options()
		{
			mMonitoringLogFileName = string.Empty;
			mMonitorLogFileFilterIndex = 1;
			mMonitoringPoints = 30;
			mDescriptionFormat = string.Empty;
		}

		#endregion

		#region Properties

		public string MonitoringLogFileName
		{
			get { return mMonitoringLogFileName; }
			set { mMonitoringLogFileName = value; }
		}

		public int MonitorLogFileFilterIndex
		{
			get { return mMonitorLogFileFilterIndex; }
			set { mMonitorLogFileFilterIndex = value; }
		}

		/// <summary>
		/// The setter accepts any int, including zero or negative, unchecked.
		/// </summary>
		public int MonitoringPoints
		{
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
