/*
 * Describes the about plugin to the host through IPluginInfo, with a fixed name, description and
 * group, a resource icon, and version and path read from the executing assembly. GetPluginInstance
 * creates a new LibAbout for the given host window.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using ServiceApplication.About.Properties;

namespace ServiceApplication.About
{
    public class PluginInfo : IPluginInfo
    {
        #region IPluginInfo Members

        public string Description
        {
            get { return "Просмотр информации о программе"; }
        }

        public Guid Guid
        {
            get
            {
                // The Guid is a constant, so the plugin has the same identity on every run.
                return new Guid("{462dcf48-2354-435f-99f8-a04dee8ab8e3}");
            }
        }

        public string Name
        {
            get { return "О программе"; }
        }

        public Image Icon
        {
            get { return Resources.icon_64; }
        }

        public Version Version
        {
            // The version comes from the assembly metadata, so it follows the build rather than a
            // constant.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            return new LibAbout(hostWindow);
        }

        public List<string> Tags
        {
            get
            {
                // A new list is built on each read, so a caller that changes it leaves later reads
                // untouched.
                return new List<string>(new string[] { "startpage item", "singletone", "use always" });
            }
        }

        public string Group
        {
            get
            {
                return "Справка";
            }
        }

        public SortingGroup Sorting
        {
            get
            {
                return SortingGroup.Information;
            }
        }

        #endregion
    }
}
