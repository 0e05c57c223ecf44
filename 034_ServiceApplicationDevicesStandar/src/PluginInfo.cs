using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.StandardResistor
{
    /// <summary>
    /// Описание меры сопротивления для хоста: измерительный прибор, дающий ток
    /// по напряжению на мере, измеренному выбранным вольтметром.
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        public string Description { get { return "Мера сопротивления для измерения тока вольтметром"; } }
        /// <summary>
        /// Постоянный идентификатор модуля.
        /// </summary>
        public Guid Guid { get { return new Guid("{29e505ff-8cfd-43dc-ae86-442e99552fc8}"); } }
        public string Name { get { return "Мера сопротивления"; } }
        public Image Icon { get { return Properties.Resources.icon_default; } }
        /// <summary>
        /// Version and path come from the assembly holding this class, not from the host
        /// executable.
        /// </summary>
        public Version Version { get { return Assembly.GetExecutingAssembly().GetName().Version; } }
        public string FileName { get { return Assembly.GetExecutingAssembly().Location; } }
        /// <summary>
        /// Every call creates a separate StandardResistor bound to the given host window.
        /// </summary>
        public object GetPluginInstance(IHostWindow hostWindow) { return new StandardResistor(hostWindow); }
        /// <summary>
        /// A new list is built on each call, so a caller that changes it does not affect later
        /// calls.
        /// </summary>
        public List<string> Tags { get { return new List<string>(new string[] { "device", "measuring device" }); } }
        public string Group { get { return "Приборы"; } }
        public SortingGroup Sorting { get { return SortingGroup.Device; } }
    }
}
