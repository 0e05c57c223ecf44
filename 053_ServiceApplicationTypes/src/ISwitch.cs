using ServiceApplication.Core;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Управление включением сигнала на стенде.
    /// </summary>
    public interface ISwitch
    {
        /// <summary>
        /// Количество каналов.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Номер текущего канала.
        /// </summary>
        int Current { get; }

        /// <summary>
        /// Устанавливает номер кналала.
        /// </summary>
        ExchangeResult Select(int channel);

        /// <summary>
        /// Locks the switch so only one user changes channels at a time. It returns false if the
        /// lock is not taken within millisecondsTimeout.
        /// </summary>
        bool Wait(int millisecondsTimeout, string whoLock);

        /// <summary>
        /// Releases a lock taken by Wait, and must be called once for each successful Wait.
        /// </summary>
        int Release();
    }
}
