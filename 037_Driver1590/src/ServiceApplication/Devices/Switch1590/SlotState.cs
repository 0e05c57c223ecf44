namespace ServiceApplication.Devices.Switch1590
{
    /// <summary>
    /// Состояние ячейки прибора.
    /// </summary>
    public enum SlotState
    {
        /// <summary>
        /// Не известно по какой причине недоступно.
        /// </summary>
        Unknown,
        /// <summary>
        /// Ячейка пуста.
        /// </summary>
        Empty,
        /// <summary>
        /// Ячейка выбрана.
        /// </summary>
        Selected,
        /// <summary>
        /// Ячейка подключена к источнику питания.
        /// </summary>
        Powered
    }
}
