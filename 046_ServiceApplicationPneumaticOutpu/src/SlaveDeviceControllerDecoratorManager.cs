using System;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.PneumaticOutputCheck
    ///<summary>
    /// Обеспечивает подгрузку и управление плагинами для их использования в реализации алгоритма проверки пневматических датчиков.
    ///</summary>
{
    /// <summary>
    /// Менеджер устройства со встроенным в ComboBox проверок обеспечивает подгрузку и управление алгоритмами работы для устройств проверяемых в рамках стенда.
    /// </summary>
    public class SlaveDeviceControllerDecoratorManager : SlaveDeviceManager<DeviceControllerDecorator>
    {
        #region Methods

        /// <summary>
        /// Получить ссылку на элемент управления, реализующий алгоритм работы устройства.
        /// </summary>
        /// <returns>Ссылка на элемент управления библиотеки, реализующий алгоритм работы уже сконструированного устройства.</returns>
        protected override ILibraryControl GetLibraryControlInstance()
        {
            // The base instance is wrapped only when it implements IDeviceController. Any other
            // control, or null, gives null, so callers have to handle that result.
            IDeviceController deviceFactoryConstructed = base.GetLibraryControlInstance() as IDeviceController;
            return deviceFactoryConstructed == null ? null : new DeviceControllerDecorator(deviceFactoryConstructed);
        }

        #endregion

        #region Ctor

        /// <summary>
        /// All arguments go to the base manager unchanged. A null predicate means no library
        /// control is ignored by it.
        /// </summary>
        public SlaveDeviceControllerDecoratorManager(DeviceControllerDecorator device,
                                                     ComboBox selectingComboBox,
                                                     LibCheck libObject,
                                                     String[] requaredTags,
                                                     String[] illegalTags,
                                                     Predicate<ILibraryControl> ignoreLibraryControlPredicate = null)
            : base(device, selectingComboBox, libObject, requaredTags, illegalTags, ignoreLibraryControlPredicate)
        { }

        #endregion
    }
}
