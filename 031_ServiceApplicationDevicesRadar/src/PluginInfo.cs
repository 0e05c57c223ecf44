using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;

using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.Radar.Properties;

namespace ServiceApplication.Devices.Radar
{
    /// <summary>
    /// Описание модуля уровнемера для хоста: по нему плагин находится при просмотре папки
    /// программы и по тегу "checking device" предлагается как поверяемый прибор.
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        #region IPluginInfo Members

        public string Description
        {
            get { return "Уровнемер с электрическим выходом"; }
        }

        public Guid Guid
        {
            // Постоянный идентификатор: typeId поверяемых приборов в базе должен ему совпадать.
            get { return new Guid("{306ae0f5-c98f-4b69-8582-3b584303572a}"); }
        }

        public string Name
        {
            get { return "Уровнемер"; }
        }

        public Image Icon
        {
            get { return Resources.radar; }
        }

        public Version Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            return new Radar(hostWindow);
        }

        public List<string> Tags
        {
            get { return new List<string> { "checking device" }; }
        }

        public string Group
        {
            get { return "Приборы"; }
        }

        public SortingGroup Sorting
        {
            get { return SortingGroup.Device; }
        }
        #endregion
    }
}
