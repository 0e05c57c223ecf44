using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m530.Properties;

namespace ServiceApplication.Devices.m530.Classes
{
    /// <summary>
    /// Описание плагина задатчика давления 530: эталонный задатчик и измеритель давления
    /// для проверки (теги "signal controller", "measuring device").
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        public string Description
        {
            get { return "Задатчик давления"; }
        }

        public Guid Guid
        {
            // A new Guid is built on every call, but always from the same literal, so each call
            // returns the same identity.
            get { return new Guid("{5C3E8A41-7B52-4F0E-9D36-0A530E1C2B7D}"); }
        }

        public string Name
        {
            get { return "Lorbefen-530"; }
        }

        public Image Icon
        {
            get { return Resources.m530; }
        }

        public Version Version
        {
            // Version and location are those of the assembly that contains this class.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Every call creates a separate instance bound to the given host window.
            return new Selroren530(hostWindow);
        }

        /// <summary>
        /// A new list is returned on every call, so a caller that changes it affects no one else.
        /// </summary>
        public List<string> Tags { get { return new List<string>() { "device", "signal controller", "measuring device" }; } }

        public string Group { get { return "Приборы"; } }

        public SortingGroup Sorting { get { return SortingGroup.Device; } }
    }
}
