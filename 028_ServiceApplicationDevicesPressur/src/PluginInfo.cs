/*
 * Describes the pressure relay plugin to the host through IPluginInfo: fixed names, group, tags
 * and GUID, version and path taken from the assembly holding this code, and a factory for the
 * device object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.PressureRelay.Properties;

using System.Drawing;

namespace ServiceApplication.Devices.PressureRelay
{
    public class PluginInfo : IPluginInfo
    {
        #region | IPluginInfo |

        public string Description
        {
            get { return "Реле давления"; }
        }

        public Guid Guid
        {
            // A new Guid is parsed on each read, but always with the same value.
            get { return new Guid("{ebefdb9f-cdec-4fe0-9783-58e244436e85}"); }
        }

        public string Name
        {
            get { return "Реле давления"; }
        }

        public Image Icon
        {
            get { return Resources.icon_default; }
        }

        public Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call creates a separate PressureRelay bound to the given host window.
            return new PressureRelay(hostWindow);
        }

        public List<string> Tags
        {
            get {
                // A fresh list on each read, so a caller changing it does not affect later reads.
                return new List<String>() { "checking device", "use contacts", "use always" };
            }
        }

        public string Group
        {
            get { return @"Приборы"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.Device; }
        }
        #endregion
    }
}
