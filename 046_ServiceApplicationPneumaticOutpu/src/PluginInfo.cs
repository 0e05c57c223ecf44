using System;
using System.Collections.Generic;

using ServiceApplication.Core.Plugins;
using ServiceApplication.PneumaticOutputCheck.Properties;
using System.Reflection;

namespace ServiceApplication.PneumaticOutputCheck
{ // PluginInfo
    public class PluginInfo : IPluginInfo          
    { // PluginInfo
        #region Реализация интерфейса IPluginInfo

        public string Description
        { // Description
            get { return "Поверка средств измерения"; }
        } // Description

        public Guid Guid
        { // Guid
            // Fixed identity of the plugin. It must stay the same across builds.
            get { return new Guid("{fe7df960-b8f2-11e0-a4dd-0800200c9a66}"); }
        } // Guid

        public string Name
        { // Name
            get { return "Поверка"; }
        } // Name

        public System.Drawing.Image Icon
        { // Icon
            get { return Resources.Check64; }
        } // Icon

        public Version Version
        { // Version
            // Version and Location are read from the assembly running this code, which is the
            // plugin file itself.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        } // Version

        public string FileName
        { // FileName
            get { return Assembly.GetExecutingAssembly().Location; }
        } // FileName

        /// <summary>
        /// Создает экземпляр плагина
        /// </summary>
        /// <param name="hostWindow">Умный интерфейс к главному окну приложения</param>
        /// <returns>Экземпляр плагина</returns>
        public object GetPluginInstance(IHostWindow hostWindow)
        { // GetPluginInstance
            // Each call constructs a new LibCheck bound to the given host window.
            return new LibCheck(hostWindow);
        } // GetPluginInstance

        public List<string> Tags
        { // Tags
            get 
            {
                // A new list is built on every read, so changes made by a caller are not kept. The
                // tag strings must stay exactly as written, including "singletone".
                List<string> tags = new List<string>(new string[] 
                {
                    "startpage item",
                    "singletone",
                    "use always"
                });
                return tags;
            }
        } // Tags

        public string Group
        { // Group
            get { return "Главное"; }
        } // Group

        public SortingGroup Sorting
        { // Sorting
            get { return SortingGroup.Application; }
        } // Sorting

        #endregion
    } // PluginInfo
} // PluginInfo
