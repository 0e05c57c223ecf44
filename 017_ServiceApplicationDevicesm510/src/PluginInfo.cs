using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m510
{
    /// <summary>
    /// Калибратор как измерительный прибор (ток, напряжение, сопротивление); доступ по коду,
    /// поэтому коды ведутся библиотекой серийных ключей ("code protected", маска из 25 знаков
    /// ключа SELROREN_510_PKM_SOFTWARE_SERIAL_LENGTH).
    /// </summary>
    public class PluginInfo : IPluginInfo, IAccessProtected
    {
        #region IPluginInfo Members

        public string Description
        {
            get { return "Калибратор многофункциональный"; }
        }

        public Guid Guid
        {
            // The Guid is built from a constant string, so every call returns the same identifier.
            get { return new Guid("{B4E1D3A6-0F52-4C8B-9A17-5D2E6C81F510}"); }
        }

        public string Name
        {
            get { return "Lorbefen-510"; }
        }

        public Image Icon
        {
            get { return Properties.Resources.selroren_510; }
        }

        public Version Version
        {
            // Version and path come from the executing assembly, the one holding this plugin.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call creates a new library instance bound to the given host window.
            return new Selroren510PKMLib(hostWindow);
        }

        public List<string> Tags
        {
            // A new list is returned on each call, so a caller changing it affects no one else.
            // "code protected" marks the plugin as needing access codes.
            get { return new List<string>() { "device", "measuring device", "code protected" }; }
        }

        public string Group
        {
            get { return "Приборы"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.SelrorenDevice; }
        }

        #endregion

        #region IAccessProtected Members

        public ExchangeResult CheckCodes(ISerialKeyProvider serials)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string Mask
        {
            get { return "AAAAA-AAAAA-AAAAA-AAAAA-AAAAA"; }
        }

        #endregion
    }
}
