/*
 * Describes the standard manometer plugin to the host: fixed name, description, group and tags, a
 * constant Guid, a resource icon, and version and path read from the executing assembly.
 * GetPluginInstance builds the device object bound to the host window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.StandartManometer.Properties;

namespace ServiceApplication.Devices.StandartManometer
{
    public class PluginInfo: IPluginInfo
    {
        #region Implementation of IPluginInfo

        public string Description
        {
            get { return "Образцовый манометр"; }
        }

        public Guid Guid
        {
            // A new Guid is parsed from a constant string on each read, so every read yields the
            // same value.
            get { return new Guid("{7f04fa56-3f9d-41d4-943f-4f9c20e2dc26}"); }
        }

        public string Name
        {
            get { return "Образцовый манометр"; }
        }

        public Image Icon
        {
            get { return Resources.standart_mamometer; }
        }

        public Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Nothing is cached: each call creates a separate StandartManometer.
            return new StandartManometer(hostWindow);
        }

        public List<string> Tags
        {
            // Each read returns a fresh list, so a caller's changes to it are not kept.
            get { return new List<string> { "checking device", "use always" }; }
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
