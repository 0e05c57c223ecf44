using System;
using System.Collections.Generic;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using System.Reflection;
using ServiceApplication.Core;

namespace ServiceApplication.Devices.m520.Classes
{
    /// <summary>
    /// Информация о плагине
    /// </summary>
    public class PluginInfo : IPluginInfo, IAccessProtected
    {
        /// <summary>
        /// Описание
        /// </summary>
        public string Description
        {
            get { return "Калибратор давления Lorbefen-520"; }
        }

        /// <summary>
        /// Guid
        /// </summary>
        public Guid Guid
        {
            // The Guid identifies the plugin, so it must stay the same across builds for the host
            // to keep recognising it.
            get { return new Guid("{66FFE674-5989-496E-9F84-193F9DB9EC85}");}
        }

        /// <summary>
        /// Имя
        /// </summary>
        public string Name
        {
            get { return "Lorbefen-520"; }
        }

        /// <summary>
        /// Иконка
        /// </summary>
        public System.Drawing.Image Icon
        {
            get { return ServiceApplication.Devices.m520.Properties.Resources.pkd; }
        }

        /// <summary>
        /// Версия
        /// </summary>
        public Version Version
        {
            // Version and FileName describe the assembly this class is compiled into, not the
            // calling host.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        /// <summary>
        /// Имя файла
        /// </summary>
        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        /// <summary>
        /// Функция создания экземпляра класса интерфейса
        /// </summary>
        /// <param name="hostWindow">Главное окно приложения</param>
        /// <returns>Объект, реализующий интерфейс плагина</returns>
        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call creates a new plugin instance bound to the given host window.
            return new Selroren520(hostWindow);
        }

        /// <summary>
        /// Теги
        /// </summary>
        public List<string> Tags
        {
            get
            {
                // A new list is built on each read, so callers may change it without affecting
                // later reads.
                List<string> l = new List<string>(new string[] { "startpage item", "device", "target device", "code protected", "measuring device", "calibration device", "use hart" });
                return l;
            }
        }

        /// <summary>
        /// Группа
        /// </summary>
        public string Group
        {
            get { return "Приборы"; }
        }

        /// <summary>
        /// Сортировка
        /// </summary>
        public SortingGroup Sorting
        {
            // Places this device among the other start page items.
            get { return SortingGroup.SelrorenDevice; }
        }

        #region IAccessProtected Members

        /// <summary>
        /// Проверка заявок
        /// </summary>
        /// <param name="serials">Сериийные коды для проверки</param>
        /// <returns>Результат проверки</returns>
        public ExchangeResult CheckCodes(ISerialKeyProvider serials)
        {
            // This method always throws, so hosts must not call it for this plugin.
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Маска для ввода кода
        /// </summary>
        public string Mask
        {
            // Sixteen characters in four groups of four, separated by dashes.
            get { return "AAAA-AAAA-AAAA-AAAA"; }
        }

        #endregion
    }
}
