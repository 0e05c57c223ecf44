/*
 * Persisted settings for the signals board: connection defaults of port COM1 and address 0,
 * monitoring options and a description format string. Options derives from MarshalByRefObject, so
 * it can be reached by reference across application domain boundaries.
 */
using ServiceApplication.Devices.SignalsBoard.Classes.Options;
using System;

namespace ServiceApplication.Devices.SignalsBoard.Classes.Options
{
	public class ConnectionOptions
	{
		public ConnectionOptions()
		{
			PortName = "COM1";
			Address = 0;
		}

		public string PortName { get; set; }

		public int Address { get; set; }
	}
}

namespace ServiceApplication.Devices.SignalsBoard.Classes.Options
{
	public class Options : MarshalByRefObject
	{
        public Options()
        {
            Connection = new ConnectionOptions();
            Monitoring = new MonitoringOptions();
            DescriptionFormat = string.Empty;
        }

        public ConnectionOptions Connection { get; set; }
        public MonitoringOptions Monitoring { get; set; }
        public String DescriptionFormat { get; set; }
    }
}
