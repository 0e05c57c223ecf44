/*
 * Describes the 1590.211 switching device as a host plugin by returning fixed metadata
 * (description, identifier, name, icon, tags, group and sorting category) along with the version
 * and file location of the loaded assembly. It also creates the device object bound to a host
 * window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.Switch1590
{
    public class PluginInfo : IPluginInfo
    {
        public string Description
        {
            get { return "Устройство коммутации датчиков давления и электроконтактных манометров"; }
        }

        public Guid Guid
        {
            // The same literal is parsed on every read, so the identifier stays constant across
            // calls and runs.
            get { return new Guid("{527b2ed1-c896-4c62-9c65-72a56674da5b}"); }
        }

        public string Name
        {
            get { return "Коммутатор 1590.211"; }
        }

        public Image Icon
        {
            get { return Properties.Resources.icon_1590_211_0x; }
        }

        public Version Version
        {
            // Read from the assembly containing this code, so it follows whichever build is
            // loaded.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call creates a new Switch1590 for the given host window; nothing is cached.
            return new Switch1590(hostWindow);
        }

        public List<string> Tags
        {
            // A new list is built on every read, so a caller changing it does not affect later
            // reads.
            get { return new List<string> { "device", "switch", "contact tester" }; }
        }

        public string Group
        {
            get { return "Приборы"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.Device; }
        }
    }
}
