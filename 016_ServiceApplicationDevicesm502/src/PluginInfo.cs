/*
 * Describes one device module to a plugin host through fixed text, an identifier, grouping values,
 * an icon and a tag list, while version and file path are read from the assembly holding this
 * code. The host calls GetPluginInstance with its window to get the working device object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;

using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m502
{
    public class PluginInfo : IPluginInfo, IAccessProtected
    {
        #region IPluginInfo Members

        public string Description
        {
            get { return "Калибратор давления портативный"; }
        }

        public Guid Guid
        {
            // The Guid is parsed from the same literal on every read, so every call returns an
            // equal value.
            get { return new Guid("{6151B532-5678-4bf9-98CC-36861A76CF8F}"); }
        }

        public string Group
        {
            get { return "Приборы"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.SelrorenDevice; }
        }

        public string Name
        {
            get { return "Lorbefen-502"; }
        }

        public Image Icon
        {
            get { return Properties.Resources.M502; }
        }

        public Version Version
        {
            // The executing assembly here is the one containing this class, so the version tracks
            // this module's build, not the host's.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Nothing is cached: each call constructs a new LibM502 bound to the given window.
            return new LibM502(hostWindow);
        }

        public List<string> Tags
        {
            get 
            {
                // A new list is built on every read, so a caller that edits the returned tags does
                // not change later results.
                List<string> tags = new List<string>(
                    new string[] {
                        "startpage item",
                        "device",
                        "measuring device",
                        "contact tester",
                        "target device",
                        "code protected",
                        "calibration device"});

                return tags;
            }
        }

        #endregion

        #region IAccessProtected Members

        public ExchangeResult CheckCodes(ISerialKeyProvider serials)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string Mask
        {
            get { return "0000-0000-0000-000"; }
        }

        #endregion
    }
}
