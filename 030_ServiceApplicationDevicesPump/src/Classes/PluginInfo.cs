using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.Pump.Classes
{
    /// <summary>
    /// Общая информация о плагине пресс-калибратора (ручной задатчик давления)
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        public string Description { get { return "Пресс-калибратор 'ПГД-2500' (давление задаёт оператор)"; } }
        /// <summary>
        /// A fixed literal, so the plugin Guid is the same on every call and every build; each read
        /// builds a new Guid value from it.
        /// </summary>
        public Guid Guid { get { return new Guid("{8749d3d3-151b-4820-9409-3fea11aacf03}"); } }
        public string Name { get { return "Пресс-калибратор ПГД-2500"; } }
        public Image Icon { get { return Properties.Resources.icon_pump; } }
        /// <summary>
        /// Version and FileName both come from the executing assembly, which is this plugin's own
        /// file.
        /// </summary>
        public Version Version { get { return Assembly.GetExecutingAssembly().GetName().Version; } }
        public string FileName { get { return Assembly.GetExecutingAssembly().Location; } }
        /// <summary>
        /// Each call creates a new Pump bound to the given host window.
        /// </summary>
        public object GetPluginInstance(IHostWindow hostWindow) { return new Pump(hostWindow); }
        /// <summary>
        /// Each read builds a new list, so a caller changing it does not affect later reads.
        /// </summary>
        public List<string> Tags { get { return new List<string>(new string[] { "device", "signal controller" }); } }
        public string Group { get { return "Приборы"; } }
        public SortingGroup Sorting { get { return SortingGroup.Device; } }
    }
}
