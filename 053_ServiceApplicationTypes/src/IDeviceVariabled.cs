using System;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Тип для устройства, имеющего переменные
    /// </summary>
    public interface IDeviceVariabled
    {
        /// <summary>
        /// Поддерживаемые сигналы.
        /// </summary>
        Guid[] SupportedSignals { get; }

        /// <summary>
        /// Возвращает Id переменной, реализуемой устройством.
        /// </summary>
        ///<param name="varId">Идентификатор запрашиваемой переменной.</param>
        Variable GetVariable(Guid varId);
    }
}
