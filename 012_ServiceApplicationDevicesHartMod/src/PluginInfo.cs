/*
 * Gives the host's plugin loader fixed metadata for the HART modem device plugin and creates the
 * HartModem object bound to the host window. Name, Description and Group are constant strings,
 * while Version and FileName are read from the executing assembly at each call.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.HartModem.Properties;
using System;

namespace ServiceApplication.Devices.HartModem
{
    public class PluginInfo : IPluginInfo
    {
        #region IPluginInfo Members

        public string Description
        {
            get { return "Модем для подключения датчиков по протоколу HART"; }
        }

        public Guid Guid
        {
            // A new Guid object is built on each call but always has the same value, so the
            // plugin's identity stays stable.
            get { return new Guid("{53a12e76-ee60-4037-ad6a-41f1e3e54f01}"); }
        }

        public string Name
        {
            get { return "HART-модем USB-RS232"; }
        }

        public Image Icon
        {
            get { return Resources.HartModem_icon; }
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
            // Each call creates a separate HartModem instance for the given host window.
            return new HartModem(hostWindow);
        }

        public List<string> Tags
        {
            // A new list is returned on every call, so changes a caller makes to it do not carry
            // over to later calls.
            get { return new List<string> { "startpage item", "device", "use hart" }; }
        }

        public string Group { get { return "Приборы";}}  
            
        public SortingGroup Sorting { get { return SortingGroup.Device;} }

        #endregion
    }
}
