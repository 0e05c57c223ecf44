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
        /// Setters are private: each section is created once here and callers change its fields,
        /// never swap the object.
        /// </summary>
        public ConnectionOptions Connection { get; private set; }
        public MonitoringOptions Monitoring { get; private set; }
        public HermTestOptions HermTest { get; private set; }
        public DeviceOptions Device { get; private set; }
        public SetupOptions Setup { get; private set; }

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
