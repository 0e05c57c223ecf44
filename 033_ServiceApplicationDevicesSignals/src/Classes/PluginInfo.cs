using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Devices.SignalsBoard.Properties;

namespace ServiceApplication.Devices.SignalsBoard.Classes
{
    /// <summary>
    /// Describes the signal-board plugin to the host: fixed display strings, an icon, a version and
    /// file path taken from the running assembly, tags and grouping for sorting, and a factory that
    /// builds the TestSignalsBoard for a host window.
    /// </summary>
    public class PluginInfo : IPluginInfo, IAccessProtected
    {
        private List<string> mTags;

        public string Description
        {
            get { return "Формирователь испытательных сигналов"; }
        }

        public Guid Guid
        {
            // Parsed on each call but always the same value, so the host sees a stable plugin
            // identity.
            get { return new Guid("29159937-2d77-4a0d-a764-9ea15498a2be"); }
        }

        public string Name
        {
            get { return "Испытательные сигналы"; }
        }

        public Image Icon
        {
            get { return Resources.board; }
        }

        public Version Version
        {
            // Version and location come from the assembly that contains this class, whatever host
            // loads it.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call creates a new board bound to the given window; nothing is cached here.
            return new TestSignalsBoard(hostWindow);
        }

        #region IPluginInfo Members


        public List<string> Tags
        {
            get
            {
                // A fresh list is built on every call, so a caller that edits the returned list
                // doesn't change what later calls return.
                List<string> val = new List<string>(new string[] {
                                                            "startpage item",
                                                            "device",
                                                            "measuring device",
                                                    "code protected",
                                                    "signal controller",
                                                "calibration device"});
                return val;
            }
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

        #region IAccessProtected Members

        public ExchangeResult CheckCodes(ISerialKeyProvider serials)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string Mask
        {
            // Key pattern for this plugin: four hyphen-separated groups of four characters.
            get { return "AAAA-AAAA-AAAA-AAAA"; }
        }

        #endregion

    }
}
