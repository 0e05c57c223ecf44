/*
 * Holds the device identifier for a connection; the constructor gives it a default value.
 */
namespace ServiceApplication.Devices.m520.Classes.Options
{
	public class ConnectionOptions
	{
		public ConnectionOptions()
		{
			DeviceId = "0000";
		}
		public string DeviceId { get; set; }
	}
}
