/*
 * Describes a pressure sensor device plugin to the host's plugin system. Most values are fixed,
 * while the version and file path are read from the executing assembly on each call. The host
 * passes its window to GetPluginInstance to get a PressureSensor bound to that window.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.PressureSensor
{
    public class PluginInfo : IPluginInfo
    {
        #region IPluginInfo Members

        public string Description
        {
            get { return "Сенсор для модуля давления"; }
        }

        public Guid Guid
        {
            // The same identifier is parsed anew on each read, so the literal must stay unchanged
            // to keep identifying this plugin.
            get { return new Guid("{680EFF2A-814C-4a15-97F3-CAF50A02DF94}"); }
        }

        public String Name
        {
            get { return "Сенсор"; }
        }

        public Image Icon
        {
            get { return Properties.Resources.Module64; }
        }

        public Version Version
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call builds a separate sensor instance.
            return new PressureSensor(hostWindow);
        }

        public List<string> Tags
        {
            // A new list is built on each read, so changes a caller makes to it are not kept.
            get { return new List<string>(new string[] { "device", "target device", "summary support" }); }
        }

        public string Group
        {
            get { return "Приборы"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.Device; }
        }
        #endregion
    }
}
