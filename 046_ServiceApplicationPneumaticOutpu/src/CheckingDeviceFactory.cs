using System;
using ServiceApplication.Check.Common;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;
using ServiceApplication.PneumaticOutputCheck.Extensions;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Создаёт поверяемые приборы из их плагинов (тип прибора = Guid плагина "checking device").
    /// </summary>
    public class CheckingDeviceFactory
    {
        private LibCheck mLibObject;

        public CheckingDeviceFactory(LibCheck libObject)
        {
            mLibObject = libObject;
        }

        /// <summary>
        /// Новый прибор заданного типа без данных; null, если плагина нет.
        /// </summary>
        public ICheckingDevice CreateEmpty(Guid typeId)
        {
            IPluginInfo pluginInfo = Plugins.Instance.GetById(typeId);
            return pluginInfo == null ? null : mLibObject.HostWindow.GetLibrary(pluginInfo) as ICheckingDevice;
        }

        /// <summary>
        /// Новый прибор того типа, что записан в базе данных у прибора deviceId.
        /// </summary>
        public ICheckingDevice CreateEmptyFromDeviceGuid(Guid deviceId)
        {
            Guid typeId = Guid.Empty;
            if (Database.Instance.Open(this))
            {
                typeId = (Guid)Database.Instance.GetCheckingDeviceDataRow(deviceId)["typeId"];
                Database.Instance.Close(this);
            }
            return CreateEmpty(typeId);
        }
    }
}
