using System.Collections.Generic;
using System.Drawing;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Report.Html
{
    /// <summary>
    /// Plugin descriptor the host reads without creating the builder; GetPluginInstance is the only
    /// place a LibHtml is created from here.
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        #region Implementation of IPluginInfo

        /// <summary>
        /// Описание предоставляемой информации.
        /// </summary>
        public string Description
        {
            get { return "Формат документа: HTML"; }
        }

        /// <summary>
        /// Уникальный идентификатор плагина.
        /// </summary>
        public System.Guid Guid
        {
            // A new Guid is parsed on every read, but from a fixed literal, so the value never
            // changes; LibHtml copies it as its format identifier.
            get { return new System.Guid("{013216BC-01D9-4105-8B68-1BA11E38AC2F}"); }
        }

        /// <summary>
        /// Имя плагина.
        /// </summary>
        public string Name
        {
            get { return "HTML"; }
        }

        /// <summary>
        /// Иконка плагина.
        /// </summary>
        public Image Icon
        {
            get { return Properties.Resources.icon_default; }
        }

        /// <summary>
        /// Версия плагина.
        /// </summary>
        public System.Version Version
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Возвращает имя файла dll-библиотеки с реализацией плагина.
        /// </summary>
        public string FileName
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().Location; }
        }

        /// <summary>
        /// Возвращает экземпляр класса для данного плагина.
        /// </summary>
        /// <param name="hostWindow">Главное окно программы.</param>
        public object GetPluginInstance(IHostWindow hostWindow)
        {
            return new LibHtml(hostWindow);
        }

        /// <summary>
        /// Список плагин-тэгов.
        /// </summary>
        public List<string> Tags
        {
            // A new list is built on each read, so a caller changing it does not affect later
            // reads.
            get { return new List<string>(new string[] {"document builder", "use always"}); }
        }

        /// <summary>
        /// Группировка плагина.
        /// </summary>
        public string Group
        {
            get { return "Others"; }
        }

        /// <summary>
        /// Сортировка плагина.
        /// </summary>
        public SortingGroup Sorting
        {
            // 9999 is cast to SortingGroup whether or not such a member is declared; the enum
            // accepts any int value.
            get { return (SortingGroup) 9999; }
        }

        #endregion
    }
}
