using System;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m515sa.Classes.Options
{
    /// <summary>
    /// Represents options for the module
    /// </summary>
    public class Options : MarshalByRefObject
    {
        /// <summary>
        /// Each section is created once here and callers change its fields; the setters are
        /// public only so that the saved file can be read back (SavedContainer).
        /// </summary>
        public ConnectionOptions Connection { get; set; }
        public MonitoringOptions Monitoring { get; set; }
        public HermTestOptions HermTest { get; set; }
        public DeviceOptions Device { get; set; }
        public SetupOptions Setup { get; set; }

        /// <summary>
        /// The saved options (SavedContainer), the same object ControlSetup uses.
        /// </summary>
        public static Options Instance
        {
            get { return SavedContainer<Options>.Instance; }
        }

        /// <summary>
        /// Every section is built eagerly, so no property is ever null after construction.
        /// </summary>
        public Options()
        {
            Connection = new ConnectionOptions();
            Monitoring = new MonitoringOptions();
            HermTest = new HermTestOptions();
            Device = new DeviceOptions();
            Setup = new SetupOptions();
        }
    }
}
