/*
 * Groups the settings into a connection section and a device section, both created by the
 * constructor so neither starts out null.
 */
using System;


namespace ServiceApplication.Devices.PACE5000.Classes.Options
{
    public class Options : MarshalByRefObject
    {
		public ConnectionOptions Connection {get; set;}
		public DeviceOptions Device { get; set; }

        public Options()
        {
            Connection = new ConnectionOptions();
            Device = new DeviceOptions();
        }
    }
}
