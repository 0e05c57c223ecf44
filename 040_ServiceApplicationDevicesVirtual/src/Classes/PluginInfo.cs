using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.VirtualGen.Classes
{
    /// <summary>
    /// Общая информация о плагине виртуального генератора тока и напряжения
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        public string Description { get { return "Виртуальный генератор тока и напряжения (сигнал задаёт оператор)"; } }
        /// <summary>
        /// A new Guid object is built on every read, always with the same value.
        /// </summary>
        public Guid Guid { get { return new Guid("{03a657d1-c456-4361-ac27-464e6a3d272d}"); } }
        public string Name { get { return "Виртуальный генератор I/U"; } }
        public Image Icon { get { return Properties.Resources.icon_default; } }
        public Version Version { get { return Assembly.GetExecutingAssembly().GetName().Version; } }
        public string FileName { get { return Assembly.GetExecutingAssembly().Location; } }
        /// <summary>
        /// Every call creates a separate generator instance.
        /// </summary>
        public object GetPluginInstance(IHostWindow hostWindow) { return new VirtualGen(hostWindow); }
        /// <summary>
        /// A new list is built on each read, so changes made by a caller are not seen later.
        /// </summary>
        public List<string> Tags { get { return new List<string>(new string[] { "device", "signal controller" }); } }
        public string Group { get { return "Приборы"; } }
        public SortingGroup Sorting { get { return SortingGroup.Device; } }
    }
}
