using System;
using System.Reflection;
using System.Collections.Generic;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Devices.m514mmp.Classes
{
    /// <summary>
    /// Plug-in descriptor the host reads before it creates an instance.
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        /// <summary>
        /// Описание плагина
        /// </summary>
        public string Description
        {
            get { return "Работа с мультиметром Метран 514-ММП"; }
        }

        /// <summary>
        /// Уникальный идентификатор плагина
        /// </summary>
        public Guid Guid
        {
            // Fixed identity of the plug-in; changing it makes the host see a different plug-in.
            get { return new Guid("{370B7A0C-F3DA-461f-9FBE-0B1DC04F21A1}"); }
        }

        /// <summary>
        /// Имя плагина
        /// </summary>
        public string Name
        {
            get { return "Метран-514-ММП"; }
        }

        /// <summary>
        /// Иконка плагина
        /// </summary>
        public System.Drawing.Image Icon
        {
            get { return ServiceApplication.Devices.m514mmp.Properties.Resources.m514mmp; }
        }

        /// <summary>
        /// Версия плагина
        /// </summary>
        public Version Version
        {
            // Taken from the assembly at run time, so it follows the assembly version attribute.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Полный путь к файлу плагина
        /// </summary>
        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        /// <summary>
        /// Получает экземпляр плагина
        /// </summary>
        /// <param name="hostWindow">Хост-окно в котором работает плагин</param>
        /// <returns>экземпляр плагина</returns>
        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call returns a new instance bound to the given host window.
            return new LibM514MMP(hostWindow);
        }

        /// <summary>
        /// Получает тэги плагина
        /// </summary>
        public List<string> Tags
        {
            // A new list is returned on each call, so changes a caller makes to it are not kept.
            get { return new List<string>(new string[] { "startpage item", "device", "measuring device", "switch" }); }
        }

        public string Group
        {
            get { return "Приборы";}
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.SelrorenDevice; }
        }
    }
}
