using System;
using ServiceApplication.Devices.m514mmp.Classes.Options;

namespace ServiceApplication.Devices.m514mmp.Classes.Options
{
    /// <summary>
    /// Derives from MarshalByRefObject, so callers in another application domain reach this
    /// instance by proxy instead of receiving a copy.
    /// </summary>
    public class Options : MarshalByRefObject
    {
        /// <summary>
        /// The four groups are made at construction and never null afterwards; the setters are
        /// public so that SavedContainer (XmlSerializer) can write and read them.
        /// </summary>
        public MonitoringOptions Monitoring { get; set; }
        public ConnectionOptions Connection { get; set; }
        public ChannelsOptions Channels { get; set; }
        public DeviceOptions Device { get; set; }

        public Options()
        {
            Connection = new ConnectionOptions();
            Monitoring = new MonitoringOptions();
            Channels = new ChannelsOptions();
            Device = new DeviceOptions();
        }
    }
}
