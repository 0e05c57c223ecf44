using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;

using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.PneumaticOutputTransduser.Properties;

namespace ServiceApplication.Devices.PneumaticOutputTransduser
{
    /// <summary>
    /// Описание модуля преобразователя с пневматическим выходом: по тегу "checking device"
    /// он предлагается как поверяемый прибор.
    /// </summary>
    public class PluginInfo : IPluginInfo
    {
        #region IPluginInfo Members

        /// <summary>
        /// Description, Name and Group are shown as they stand, so changing the text changes what
        /// the user sees.
        /// </summary>
        public string Description
        {
            get { return "Преобразователь давления с пневматическим выходом"; }
        }

        public Guid Guid
        {
            // Постоянный идентификатор: typeId поверяемых приборов в базе должен ему совпадать.
            get { return new Guid("{dd251bae-2936-4484-a4ad-833c4244a9da}"); }
        }

        public string Name
        {
            get { return "Пневматический преобразователь"; }
        }

        public Image Icon
        {
            get { return Resources.pneumaticOutputTransdicer; }
        }

        public Version Version
        {
            // Version and FileName describe the assembly running this code, which is this plugin's
            // own file.
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }

        public string FileName
        {
            get { return Assembly.GetExecutingAssembly().Location; }
        }

        public object GetPluginInstance(IHostWindow hostWindow)
        {
            // Each call creates a separate device instance for the given host window. No instance
            // is shared between calls.
            return new PneumaticOutputTransduserLib(hostWindow);
        }

        public List<string> Tags
        {
            // The only tag is "checking device". A new list is returned on every read, so edits by
            // a caller do not last.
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
