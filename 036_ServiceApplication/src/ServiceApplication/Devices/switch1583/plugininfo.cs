using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.switch1583.Properties;

namespace ServiceApplication.Devices.switch1583
{
    /// <summary>
    /// Общая информация о плагине
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        /// <summary>
        /// Описание
        /// </summary>
        public string Description
        {
            get { return "Стенд поверки датчиков давления и манометров СПДМ-КОН"; }
        }

        /// <summary>
        /// Глобальный уникальный идентификатор
        /// </summary>
        public Guid Guid
        {
            // The value is fixed so the host recognises the same plugin across builds and
            // reinstalls. A new Guid object is built on each call, but it always holds the same
            // value.
            get { return new Guid("{553673f0-470c-4129-95b0-86509a93a5ed}"); }
        }

        /// <summary>
        /// Определяет имя плагина
        /// </summary>
        public string Name
        {
            get { return "СПДМ-КОН"; }
        }

        /// <summary>
        /// Определяет иконку плагина
        /// </summary>
        public Image Icon
        {
            get
            {
                // The image comes from the embedded resources of this assembly.
                return Resources.icon_1583_120_01;
            }
        }

        /// <summary>
        /// Возвращает версию плагина
        /// </summary>
        public Version Version
        {
            // Taken from the assembly metadata, so the version changes only when the assembly
            // version attribute does.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Возвращает полный путь к файлу данной сборки
        /// </summary>
        public string FileName
        {
            // This is the path the assembly was actually loaded from, not a configured path.
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        /// <summary>
        /// Загружает плагин
        /// </summary>
        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Every call creates a separate Switch1583 bound to the given host window. No instance
            // is cached or shared between calls.
            return new Switch1583(hostWindow);
        }

        /// <summary>
        /// Список тэгов для более удобного поиска плагина
        /// </summary>
        public List<string> Tags
        {
            // A fresh list is returned on every call, so changes made by a caller never reach
            // later calls.
            get { return new List<string>(new[] { "device", "switch", "contact tester", "stand board" }); }
        }

        /// <summary>
        /// Группа плагинов, к которой принадлежит плагин
        /// </summary>
        public string Group
        {
            get
            {
                return "Приборы";
            }
        }

        /// <summary>
        /// Сортировка в группе
        /// </summary>
        public SortingGroup Sorting
        {
            get
            {
                return SortingGroup.SelrorenDevice;
            }
        }
    }
}
