using System;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Устройство, задающее сигнал. (ПГ-0..2.5 и БУГ)
    /// </summary>
    public interface IDeviceController : IDeviceCommon, IDeviceVariabled
    {
        /// <summary>
        /// Устанавливает выходной утройства значение и диапазон.
        /// </summary>
        /// <param name="urv">Верхний предел измерения в ЕИ</param>
        /// <param name="lrv">Нижний предел измерения в ЕИ</param>
        /// <param name="value">Значение на выходе</param>
        bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value);

        /// <summary>
        /// Изменяет выходное значение.
        /// </summary>
        /// <param name="fromValue">Значение с которого нужно изменить.</param>
        /// <param name="toValue">Выходное значение.</param>
        /// <param name="quickly">Скорость установки значения. true, если нужно максимально быстро установить значение.</param>
        bool ChangeValue(LoadPoint fromValue, LoadPoint toValue, bool quickly);

        /// <summary>
        /// Clears the controller's current state. SetValue or ChangeValue is then needed before a
        /// signal is output again.
        /// </summary>
        void Purge();

        /// <summary>
        /// Выводит на выход устройства сигнал, который должен быть установлен когда устройство будет готово.
        /// </summary>
        /// <returns>Если true - устройство в данный момент готово к использованию.</returns>
        bool GetReady();

        /// <summary>
        /// Holds the readiness last reported by GetReady. Calling GetReady refreshes it.
        /// </summary>
        bool Ready { get; }

        /// <summary>
        /// Reads the variable identified by varId from the controller, and returns false if the
        /// exchange fails.
        /// </summary>
        bool GetValue(Guid varId);

        /// <summary>
        /// A set of flags that can be combined, for example ManualControlHidden |
        /// UserActionBlocked.
        /// </summary>
        SignalControllerOptions ControllerOptions { get; set; }

        /// <summary>
        /// Resets Enum to the first point, so it must be called before the first SetupNextPoint.
        /// </summary>
        void InitializeEnumerator();

        /// <summary>
        /// Moves to the next load point and puts its value in SetupPointValue. It returns false
        /// once no points are left.
        /// </summary>
        bool SetupNextPoint();

        Variable SetupPointValue { get; }

        /// <summary>
        /// Applies the point chosen by SetupNextPoint to the output.
        /// </summary>
        bool GotoNextPoint();

        /// <summary>
        /// Stops the point sequence that is running, so no further points are set.
        /// </summary>
        void Abort();

        RangesEnumerator Enum { get; }

        /// <summary>
        /// Raised when a point is chosen. PointSelectedSource tells whether the program or the user
        /// chose it.
        /// </summary>
        event EventHandler<PointSelectedEventArgs> PointSelected;

        /// <summary>
        /// Sets urv and lrv for one variable only, without changing the output value.
        /// </summary>
        bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv);

        /// <summary>
        /// Разрешает или запрещает готовность (поверка запрещает её, пока задатчик переходит к
        /// следующей точке): при запрете Ready и GetReady дают false. Прежняя готовность сохраняется.
        /// </summary>
        void SetReady(bool isReadyEnabled);

        /// <summary>
        /// То же; при isReadyKept = false прежняя готовность забывается: Ready станет true только
        /// после следующего GetReady.
        /// </summary>
        void SetReady(bool isReadyEnabled, bool isReadyKept);
    }

    /// <summary>
    /// Values are single bits, so further options must use the next free power of two.
    /// </summary>
    [Flags]
    public enum SignalControllerOptions
    {
        /// <summary>
        /// No flags set, so manual control is shown and user actions are allowed.
        /// </summary>
        None = 0,
        ManualControlHidden = 0x01,
        UserActionBlocked = 0x02,
    }
}
