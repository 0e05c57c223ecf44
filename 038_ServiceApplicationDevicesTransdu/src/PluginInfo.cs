/*
 * Supplies the host's plugin loader with fixed metadata for the Transducer device and a factory
 * for it. Version and file path are read at call time from the assembly that contains this class,
 * and GetPluginInstance builds a Transducer bound to the host window it is given.
 */
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.Transducer.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace ServiceApplication.Devices.Transducer
{
    public class PluginInfo : IPluginInfo
    {

        public string Description
        {
            get
            {
                return "Датчик давления с электрическим выходом";
            }
        }

        public Guid Guid
        {
            get
            {
                // Each read constructs a new Guid, but always with the same literal value, so the
                // plugin's identifier stays fixed across builds.
                return new Guid("{AD48CA37-563C-453d-987D-62EBBB4B5842}");
            }
        }

        public string Name
        {
            get
            {
                return "Датчик давления";
            }
        }

        public Image Icon
        {
            get
            {
                return Resources.transducer;
            }
        }

        public Version Version
        {
            get
            {
                // GetExecutingAssembly resolves to this plugin's assembly, so the version follows
                // its build attributes.
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        public string FileName
        {
            get
            {
                return Assembly.GetExecutingAssembly().Location;
            }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Every call creates a fresh Transducer; nothing is cached between calls.
            return new Transducer(hostWindow);
        }

        public List<string> Tags
        {
            get
            {
                // A new list is returned on every read, so a caller that edits it does not change
                // later results.
                return new List<string> { "checking device", "use electric", "use always", "use HART" };
            }
        }



        public string Group
        {
            get
            {
                return "Приборы";
            }
        }



        public SortingGroup Sorting
        {
            get
            {
                return SortingGroup.Device;
            }
        }


    }
}
