using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.IBTM_7M.Properties;

namespace ServiceApplication.Devices.IBTM_7M
{
    /// <summary>
    /// Плагин измерителя влажности и температуры ИВТМ-7 М. Тег "ambient conditions measuring device"
    /// делает его измерителем условий окружающей среды в проверке.
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        public string Description
        {
            get { return "Работа с измерителем влажности и температуры ИВТМ-7 М"; }
        }
        public Guid Guid
        {
            // The Guid is parsed from a fixed literal, so every call returns an equal value.
            get { return new Guid("{9125ED63-0BF6-4E3F-A98F-958622E23D95}"); }
        }
        public string Name
        {
            get { return "ИВТМ-7 М"; }
        }
        public Image Icon
        {
            get { return Resources.ivtm_7m; }
        }
        public Version Version
        {
            // Version and FileName both come from the assembly holding this class, not from the
            // host.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }
        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }
        public object GetPluginInstance(IHostWindow hostWindow)
        {
            return new IBTM_7MLib(hostWindow);
        }
        public List<string> Tags
        {
            // A new list is built on each get, so a caller that changes it does not change later
            // results. Per the class summary, the last tag makes this device the ambient
            // conditions meter in a check.
            get { return new List<string>(new string[] { "startpage item", "device", "ambient conditions measuring device" }); }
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
