/*
 * Describes the OpenDocument document-builder plugin to the host through IPluginInfo. Its name,
 * description, identifier, tags, group and sorting are fixed, while version and path come from the
 * running assembly. The host calls GetPluginInstance with its window to create the working object.
 */
using System;
using System.Collections.Generic;
using ServiceApplication.Core.Plugins;
using System.Drawing;
using System.Reflection;

namespace ServiceApplication.Report.OpenDocument
{
    public class PluginInfo : IPluginInfo
    {
        #region IPluginInfo Members

        public string Description
        {
            get { return "Формат документа: OpenDocument"; }
        }

        public Guid Guid
        {
            // The same literal is parsed on every call, so the identifier stays stable across
            // calls and runs.
            get { return new System.Guid("{BB508C81-4571-4a57-9ACF-841D2CFE177D}"); }
        }

        public string Name
        {
            get { return "OpenDocument"; }
        }

        public Image Icon
        {
            get { return Properties.Resources.icon_default; }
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
            return new LibOpenDocument(hostWindow);
        }

        public List<string> Tags
        {
            // A new list is built on each call, so a caller's changes to it are not kept.
            get { return new List<string>() { "document builder", "use always" }; }
        }

        public string Group
        {
            get { return "Others"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.None; }
        }

        #endregion
    }
}
