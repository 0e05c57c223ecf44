/*
 * Describes the report broker plugin to the host: fixed names, id and icon, plus version and file
 * path read from the assembly this code runs in. The host gets a working broker through
 * GetPluginInstance, which builds a LibBroker tied to the given host window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Report.Broker
{
    /// <summary>
    /// Информация о плагине - Мейкера отчётов
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        /// <summary>
        /// Значение
        /// </summary>
        public string Description
        {
            get { return "Настройка создания отчётов"; }
        }

        /// <summary>
        /// Уникальный идентификатор плагина
        /// </summary>
        public Guid Guid
        {
            // A new Guid is parsed from the same fixed text on each read, so equal values come
            // back every time.
            get { return new Guid("{17F8CF6C-4BDD-4244-985F-4B181F2A5548}"); }
        }

        /// <summary>
        /// Имя плагина
        /// </summary>
        public string Name
        {
            get { return "Создание отчётов"; }
        }

        /// <summary>
        /// Иконка
        /// </summary>
        public Image Icon
        {
            get { return Properties.Resources.report; }
        }

        /// <summary>
        /// Версия плагина
        /// </summary>
        public Version Version
        {
            // Taken from the executing assembly, so it follows whatever version this build is
            // stamped with.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        /// <summary>
        /// Создание экземпляра плагина
        /// </summary>
        /// <param name="hostWindow">плагин-хозяин</param>
        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call builds a separate broker; its constructor queries every document builder
            // plugin and reloads the saved format.
            return new LibBroker(hostWindow);
        }

        public List<string> Tags
        {
            // A new list is made on each read, so changes a caller makes to it are not kept.
            get { return new List<string>(new string[] { "report broker", "use always" }); }
        }

        public string Group
        {
            get { return "Others"; }
        }

        public SortingGroup Sorting
        {
            get
            {
                return SortingGroup.None;
            }
        }
    }
}
