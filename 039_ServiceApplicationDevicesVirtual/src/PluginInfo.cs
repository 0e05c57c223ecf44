using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.VirtualDistanceController
{
    /// <summary>
    /// Общая информация о плагине виртуального задатчика расстояния
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        public string Description { get { return "Виртуальный задатчик расстояния (расстояние задаёт оператор)"; } }
        /// <summary>
        /// A new Guid object is built on every read, always with the same value, so comparisons by
        /// value hold.
        /// </summary>
        public Guid Guid { get { return new Guid("{af318836-b396-42dc-aeeb-4b82ba8373b9}"); } }
        public string Name { get { return "Виртуальный задатчик расстояния"; } }
        public Image Icon { get { return Properties.Resources.icon_default; } }
        /// <summary>
        /// Version and path of the assembly that contains this class.
        /// </summary>
        public Version Version { get { return Assembly.GetExecutingAssembly().GetName().Version; } }
        public string FileName { get { return Assembly.GetExecutingAssembly().Location; } }
        /// <summary>
        /// Every call creates a separate device instance.
        /// </summary>
        public object GetPluginInstance(IHostWindow hostWindow) { return new VirtualDistanceControllerLib(hostWindow); }
        /// <summary>
        /// A new list is built on each read, so changes made by a caller are not seen by later
        /// reads.
        /// </summary>
        public List<string> Tags { get { return new List<string>(new string[] { "device", "signal controller" }); } }
        public string Group { get { return "Приборы"; } }
        public SortingGroup Sorting { get { return SortingGroup.Device; } }
    }
}
