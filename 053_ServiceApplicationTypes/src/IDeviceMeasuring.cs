using System;
using System.Collections.Generic;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Устройство, измеряющее. (Метран-44 и БУГ)
    /// </summary>
    public interface IDeviceMeasuring : IDeviceCommon, IDeviceVariabled
    {
        #region Функции опроса устройства

        /// <summary>
        /// Возвращает значение в ЕИ
        /// </summary>
        /// <param name="varId">Идентификатор переменной, отвечающей за получение измеренного значения.</param>
        bool GetValue(Guid varId);

        /// <summary>
        /// Сбрасывает на ноль показания прибора
        /// </summary>
        bool SetZero(Guid varId);

        /// <summary>
        /// Обращается к последнему значению доступному после вызова функции GetValue.
        /// </summary>
        bool GetLastValue();

        /// <summary>
        /// Changes the engineering units used by later GetValue results.
        /// </summary>
        bool SetUnits(HartUnits units);

        /// <summary>
        /// Sets the measuring range of one variable, with urv as the upper limit and lrv as the
        /// lower limit.
        /// </summary>
        bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv);
        /// <summary>
        /// Puts the accuracy in the out value and adds explanatory lines to descriptions, so the
        /// caller must supply a list that is not null.
        /// </summary>
        bool GetAccuracy(Guid varId, out double accuracy, List<String> descriptions);

        /// <summary>
        /// Gives a text description of the measuring device.
        /// </summary>
        String GetDescription();

        #endregion
    }
}
