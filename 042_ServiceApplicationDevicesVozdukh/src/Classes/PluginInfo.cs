/*
 * Supplies the host with this plugin's fixed metadata and, through GetPluginInstance, a new
 * Vozdukh device object tied to the host window; the version and file path are read from the
 * executing assembly on each access.
 */
namespace ServiceApplication.Devices.Vozdukh.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Core.Plugins;

    public class PluginInfo : IPluginInfo
    {
        public string Description => "Калибратор пневматический серии \"Метран 500\", ГПМ";

        /// <summary>
        /// A new Guid is parsed from the same constant on each read, so every call yields an equal
        /// identifier.
        /// </summary>
        public Guid Guid => new Guid("{1AB66C9B-705B-4434-8167-C5C8A211A863}");

        public string Name => "Эталон давления";

        public System.Drawing.Image Icon => Properties.Resources.icon_vozdukh;

        public Version Version => Assembly.GetExecutingAssembly().GetName().Version;

        public string FileName => Assembly.GetExecutingAssembly().Location;

        /// <param name="hostWindow">Main host window</param>
        /// <returns>Plugin instance</returns>
        public object GetPluginInstance(IHostWindow hostWindow) => new Vozdukh(hostWindow);

        public List<string> Tags => new List<string>(new[] {"device", "signal controller", "measuring device", "calibration device" });

        public string Group => "Приборы";

        public SortingGroup Sorting => SortingGroup.Device;
    }
}
