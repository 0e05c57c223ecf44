using System;
using System.Collections.Generic;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using System.Drawing;
using ServiceApplication.Devices.m518module.Properties;
using ServiceApplication.Types;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m518module.Classes
{
    /// <summary>
    /// Plugin information interface implementation
    /// </summary>
    public class PluginInfo : IPluginInfo, IAccessProtected
    {
        #region IPluginInfo Members

        /// <summary>
        /// Get module description
        /// </summary>
        public string Description
        {
            get { return "Модуль давления эталонный"; }
        }

        /// <summary>
        /// Get module GUID
        /// </summary>
        public Guid Guid
        {
            // The fixed GUID identifies this plugin to the host; changing it makes the host treat
            // it as a different plugin.
            get { return new Guid("{D97BE61C-2524-406f-ADF1-B05D50B287BA}"); }
        }

        /// <summary>
        /// Module name
        /// </summary>
        public string Name
        {
            get { return "Lorbefen-518"; }
        }

        /// <summary>
        /// Module icon
        /// </summary>
        public Image Icon
        {
            get { return Resources.Module64; }
        }

        /// <summary>
        /// Version of module
        /// </summary>
        public Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Path and name of module file
        /// </summary>
        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        /// <summary>
        /// Создает экземпляр плагина
        /// </summary>
        public object GetPluginInstance(IHostWindow hostWindow)
        {
            return new Selroren518Module(hostWindow);
        }

        /// <summary>
        /// Плагин является объектом для запуска на экране приложения
        /// </summary>
        public List<string> Tags { get { return new List<string>() { "startpage item", "device", "target device", "code protected", "measuring device", "calibration device"}; } }

        /// <summary>
        /// Плагин принадлежит к компонентам устройств
        /// </summary>
        public string Group { get { return "Приборы"; } }

        /// <summary>
        /// Плагин является объектом для запуска на экране приложения
        /// </summary>
        public SortingGroup Sorting { get { return SortingGroup.Device; } }

        /// <summary>
        /// Any call to this method throws, so the host must not rely on it for code checks.
        /// </summary>
        public ExchangeResult CheckCodes(ISerialKeyProvider serials)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        /// <summary>
        /// Маска серийного номера плагина.
        /// </summary>
        public string Mask { get { return "AAAAA-AAAAA-AAAAA-AAAAA-AAAAA"; } }
    }
}
