using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.Roulette.Classes
{
    /// <summary>
    /// Общая информация о плагине виртуальной рулетки
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        public string Description { get { return "Виртуальная рулетка: измеритель расстояния для тестов"; } }
        /// <summary>
        /// A fixed literal, distinct from the pump plugin's Guid, so the two plugins never share an
        /// identifier.
        /// </summary>
        public Guid Guid { get { return new Guid("{979433df-496e-487d-91d0-0f22e241564a}"); } }
        public string Name { get { return "Виртуальная рулетка"; } }
        public Image Icon { get { return Properties.Resources.icon_default; } }
        /// <summary>
        /// Version and FileName come from the executing assembly, which is this plugin's own file.
        /// </summary>
        public Version Version { get { return Assembly.GetExecutingAssembly().GetName().Version; } }
        public string FileName { get { return Assembly.GetExecutingAssembly().Location; } }
        /// <summary>
        /// Each call creates a new VirtualRoulette, and its constructor opens its own emulator
        /// window.
        /// </summary>
        public object GetPluginInstance(IHostWindow hostWindow) { return new VirtualRoulette(hostWindow); }
        /// <summary>
        /// Each read builds a new list, so a caller changing it does not affect later reads.
        /// </summary>
        public List<string> Tags { get { return new List<string>(new string[] { "device", "measuring device" }); } }
        public string Group { get { return "Приборы"; } }
        public SortingGroup Sorting { get { return SortingGroup.Device; } }
    }
}
