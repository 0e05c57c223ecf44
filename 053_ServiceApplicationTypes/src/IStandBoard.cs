using System;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using System.Windows.Forms;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Управление платой стенда.
    /// </summary>
    public interface IStandBoard
    {
        #region Функции для работы с описаниями устройств

        /// <summary>
        /// Инициализация платы-стенда
        /// </summary>
        ExchangeResult StandInitialize();

        /// <summary>
        /// Проверка состояния платы-стенда в конце этапа. Необходимо вызвать один раз при закрытии диалога прохождения этапа.
        /// </summary>
        ExchangeResult StandCheckEnd();

        /// <summary>
        /// Подготовка платы-стенда к поверке
        /// </summary>
        /// <param name="typeId">Тип поверяемого устройства</param>
        void PrepareForDeviceChecking(Guid typeId);

        /// <summary>
        /// Подготовка платы-стенда к подаче выходного сигнала
        /// </summary>
        /// <param name="signalId">Тип сигнала.</param>
        void PrepareForDeviceOutputSignal(Guid signalId);

        /// <summary>
        /// Returns the control that shows and operates the board.
        /// </summary>
        Control GetBoardControl();

        /// <summary>
        /// Сборка пневмозвена для установки давления.
        /// </summary>
        /// <param name="value">Значения давления.</param>
        /// <param name="units">Единицы измерения давления.</param>
        void PreparePressureSetup(double value, HartUnits units);

        /// <summary>
        /// True while the board reports an alarm state, which callers should check before going on
        /// with a stage.
        /// </summary>
        bool AlarmOn { get; }
        #endregion
    }
}
