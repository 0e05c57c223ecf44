namespace ServiceApplication.Devices.m518module.Driver {
    /// <summary>
    /// One-byte command codes sent to the module.
    /// </summary>
    public enum ModuleCommands : byte {
        // Команды

        GetPV = 0x01,

        /// <summary>
        /// Возвращает значения коэффициентов преобразования кода АЦП в единицы давления для активного и выбранного диапазонов.
        /// </summary>
        GetRangeInfo = 0x0E,

        /// <summary>
        /// Возвращает значения сгенерированных измерительной схемой кодов для температуры и давления.
        /// </summary>
        GetAdcCodes = 0x21,

        /// <summary>
        /// Запрос результата измерения ускорения.
        /// </summary>
        GetAdxlCodes = 0x22,

        /// <summary>
        /// Устанавливает значение индекса диапазона, к которому происходит переход. Значение вступит в силу после рестарта модуля.
        /// </summary>
        SetRangeIndex = 0x23,

        /// <summary>
        /// Модуль уходит на перезагрузку. Все выполняемые задачи будут остановлены. Ни на какой код ответа модулем не генерируется.
        /// </summary>
        RestartDevice = 0x2A,

        /// <summary>
        /// Устанавливает смещение результата для текущего уровня давления.
        /// </summary>
        SetOffset = 0x2B,

        /// <summary>
        /// Устанавливает масштаб результата для текущего уровня давления.
        /// </summary>
        SetScale = 0x2C,

        /// <summary>
        /// Memory read and write commands.
        /// </summary>
        GetMemory = 0x8C,
        SetMemory = 0x8D,

        GetChecksum = 0x8E,
        
        /// <summary>
        /// 0xFF marks no command.
        /// </summary>
        None = 0xFF
    }
}
