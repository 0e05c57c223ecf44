/*
 * Supplies the host with a fixed description of the industrial manometer plugin (text, identifier,
 * icon, tags, group and sort order), takes its version and file path from the assembly holding
 * this code, and creates a new IndustrialManometer bound to a given host window.
 */
namespace ServiceApplication.Devices.IndustrialManometer
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;
    using ServiceApplication.Core.Plugins;
    using ServiceApplication.Devices.IndustrialManometer.Properties;


    public class PluginInfo : IPluginInfo
    {
        #region IPluginInfo Members
        public string Description
        {
            get { return "Технический манометр"; }
        }


        public Guid Guid
        {
            // The Guid is parsed from the same literal on every read, so each call returns an
            // equal value.
            get { return new Guid("{210b23cb-240b-41cf-a815-f22b8f7f5df2}"); }
        }


        public string Name
        {
            get { return "Технический манометр"; }
        }


        public Image Icon
        {
            get { return Resources.mp4u; }
        }


        public Version Version
        {
            // Comes from the assembly's own version metadata, so it follows the build rather than
            // a constant here.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }


        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }


        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call creates a separate instance, returned as object.
            return new IndustrialManometer(hostWindow);
        }


        public List<string> Tags
        {
            get
            {
                // A new list is built on every read, so a caller changing it leaves later reads
                // unaffected.
                return new List<string>(new string[]
                                            {
                                                "checking device", 
                                                "use contacts", 
                                                "use always"
                                            });
            }
        }


        public string Group
        {
            get { return "Приборы"; }
        }


        public SortingGroup Sorting
        {
            get { return SortingGroup.Device; }
        }
        #endregion
    }
}
