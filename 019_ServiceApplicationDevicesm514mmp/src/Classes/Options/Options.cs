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
        /// Setters are private: the four groups are fixed at construction and never null
        /// afterwards.
        /// </summary>
        public MonitoringOptions Monitoring { get; private set; }
        public ConnectionOptions Connection { get; private set; }
        public ChannelsOptions Channels { get; private set; }
        public DeviceOptions Device { get; private set; }

        public Options()
        {
            Connection = new ConnectionOptions();
            Monitoring = new MonitoringOptions();
            Channels = new ChannelsOptions();
            Device = new DeviceOptions();
        }
    }
}
