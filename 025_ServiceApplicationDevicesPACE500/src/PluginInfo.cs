using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.PACE5000.Properties;

namespace ServiceApplication.Devices.PACE5000
{
    /// <summary>
    /// Сведения о подключаемом модуле контроллера давления PACE5000 для главного окна.
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        public string Description
        {
            get { return "Работа с контроллером давления PACE5000"; }
        }

        public Guid Guid
        {
            // A new Guid object is built on every read, but its value is always the same. The host
            // can therefore recognise the plugin across builds.
            get { return new Guid("{25C2BC43-D7A0-438F-B498-388C2528748B}"); }
        }

        public string Name
        {
            get { return "PACE5000"; }
        }

        public Image Icon
        {
            get { return Resources.pace5000; }
        }

        public Version Version
        {
            // Version and FileName both come from the assembly running this code, which is this
            // plugin's own file.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Every call creates a separate Pace5k bound to the given host window; nothing is
            // cached here.
            return new Pace5k(hostWindow);
        }

        public List<string> Tags
        {
            // A fresh list on every read, so a caller that changes it does not affect later reads.
            get { return new List<string>(new[] { "device", "signal controller", "measuring device" }); }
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
