/*
 * Gathers the separate option groups and a description format string into one settings object.
 * Deriving from MarshalByRefObject lets other application domains reach it by reference through a
 * proxy instead of receiving a copy.
 */
using System;
using System.Runtime.Remoting;
using ServiceApplication.Devices.m518module.Classes.Options;


namespace ServiceApplication.Devices.m520.Classes.Options
{
	public class Options : MarshalByRefObject
	{
		/// <summary>
		/// Every group starts non-null, so readers need no null checks unless a setter later
		/// assigns null.
		/// </summary>
		public Options()
		{
			Connection = new ConnectionOptions();
			Monitoring = new MonitoringOptions();
			Generation = new GenerationOptions();
			Bootloader = new BootloaderOptions();
			Screenshots = new ScreenshotOptions();
			Remote = new RemoteOptions();
			Adc = new AdcOptions();
			DescriptionFormat = String.Empty;
		}

		public ConnectionOptions Connection { get; set; }
		public MonitoringOptions Monitoring { get; set; }
		public GenerationOptions Generation { get; set; }
		public BootloaderOptions Bootloader { get; set; }
		public ScreenshotOptions Screenshots { get; set; }
		public RemoteOptions Remote { get; set; }
		public AdcOptions Adc { get; set; }
		public string DescriptionFormat { get; set; }
	}
}
