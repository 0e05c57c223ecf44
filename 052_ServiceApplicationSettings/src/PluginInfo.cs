/*
 * Describes the settings plugin to the host: a fixed name, description, group, sorting and tags,
 * the icon from embedded resources, and a version and file path read from this assembly.
 * GetPluginInstance creates the LibSettings that supplies the page.
 */
using System;
using System.Collections.Generic;
using ServiceApplication.Core.Plugins;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core;
using ServiceApplication.Settings.Properties;

namespace ServiceApplication.Settings
{
    public class PluginInfo: IPluginInfo
    {
        public string Description
        {
            get { return ("Общие настройки программы"); }
        }

        public Guid Guid
        {
            // The same value is returned on every call, so the plugin keeps one identity.
            get { return new Guid("{cc20b462-a769-49c0-ad6e-dd0d9e3746f3}"); }
        }

        public string Name
        {
            get { return ("Настройки"); }
        }

        public Image Icon
        {
            get { return Resources.icon_64; }
        }


        public System.Version Version
        {
            // Read from the executing assembly, which is this plugin's own.
            get { return (Assembly.GetExecutingAssembly().GetName().Version); }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            return new LibSettings(hostWindow);
        }

        public List<string> Tags
        {
            get
            {
                // A fresh list is built on each call, so a caller that changes it does not affect
                // later reads.
                return new List<string>(new string[] { "startpage item", "singletone", "use always" });
            }
        }

        public string Group
        {
            get {return "Настройки";}
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.Settings; }
        }
    }
}
