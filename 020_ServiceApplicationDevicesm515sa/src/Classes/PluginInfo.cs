using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m515sa.Classes
{
    /// <summary>
    /// Калибратор давления с пультом: экран на стартовой странице, доступ по коду (маска из 25
    /// знаков, коды ведёт библиотека серийных ключей).
    /// </summary>
    public class PluginInfo : IPluginInfo, IAccessProtected
    {
        #region IPluginInfo Members

        public string Description
        {
            get { return "Калибратор давления портативный"; }
        }

        public Guid Guid
        {
            // Returns the same Guid on every call.
            get { return new Guid("{7C3A5E21-9D4B-4F6A-B515-3E8D2A61C501}"); }
        }

        public string Name
        {
            get { return "Lorbefen-515"; }
        }

        public Image Icon
        {
            get { return Properties.Resources.m_515_501; }
        }

        public Version Version
        {
            // Version and FileName describe the assembly that contains this class.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call creates a new plugin instance bound to the given host window.
            return new Selroren515(hostWindow);
        }

        public List<string> Tags
        {
            // A new list is built on every call, so a caller changing it affects no other caller.
            get { return new List<string>() { "startpage item", "code protected" }; }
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
            // 25 characters in five groups of five, separated by hyphens.
            get { return "AAAAA-AAAAA-AAAAA-AAAAA-AAAAA"; }
        }

        #endregion
    }
}
