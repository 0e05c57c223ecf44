/*
 * Describes the RTF report plugin to the host: a fixed name, description, group, tags and a
 * constant Guid, plus the executing assembly's version and file path. GetPluginInstance creates a
 * LibRtf bound to the given host window. LibRtf reads this same Guid as its format id, so the two
 * stay matched.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Report.Rtf.Properties;

namespace ServiceApplication.Report.Rtf
{
    public class PluginInfo : IPluginInfo
    {
        public string Description
        {
            get { return "Формат документа: RTF"; }
        }

        public Guid Guid
        {
            // A new Guid is built from the same constant string on each read, so every read yields
            // an equal id.
            get { return new Guid("{3DD812E0-FD21-4a98-9359-0CE38B0BAA00}"); }
        }

        public string Name
        {
            get { return "RTF"; }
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

        /// <summary>
        /// Each call returns a new LibRtf.
        /// </summary>
        public object GetPluginInstance(IHostWindow hostWindow)
        {
            return new LibRtf(hostWindow);
        }

        public List<string> Tags
        {
            get
            {
                // A new list is built on each read, so a caller that changes it does not affect
                // later reads.
                return new List<string>(new string[] { "document builder", "use always" });
            }
        }

        public string Group
        {
            get { return "Others"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.None; }
        }
    }
}
