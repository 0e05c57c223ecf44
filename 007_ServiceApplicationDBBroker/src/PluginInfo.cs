using System;
using System.Collections.Generic;
using ServiceApplication.Core.Plugins;
using System.Drawing;
using System.Reflection;
using ServiceApplication.DB.Broker.Properties;

namespace ServiceApplication.DB.Broker
{
    /// <summary>
    /// Описание плагина настройки базы данных: пункт стартовой страницы, единственный экземпляр,
    /// доступен всегда.
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        public string Description
        {
            get { return ("Выбор и настройка базы данных программы"); }
        }

        public Guid Guid
        {
            // Every read parses the same literal, so the identifier is equal across calls and
            // runs.
            get { return new Guid("{7e6d1603-cb0b-4b82-aab2-c05ad9180354}"); }
        }

        public string Name
        {
            get { return ("Настройка базы данных"); }
        }

        public Image Icon
        {
            get { return Resources.icon_64; }
        }

        public System.Version Version
        {
            // The version and the file come from the assembly holding this class, not from the
            // host executable.
            get { return (Assembly.GetExecutingAssembly().GetName().Version); }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call creates a new LibBroker.
            return new LibBroker(hostWindow);
        }

        public List<string> Tags
        {
            get
            {
                // A new list is built on every read, so a caller's changes are not seen by later
                // reads.
                return new List<string>(new string[] { "startpage item", "singletone", "use always" });
            }
        }

        public string Group
        {
            get { return "Настройки"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.Settings; }
        }
    }
}
