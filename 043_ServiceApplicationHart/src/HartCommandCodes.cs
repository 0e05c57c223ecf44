namespace ServiceApplication.Hart {
    /// <summary>
    /// Each member's value is the command number sent to the device, so the numbers must not be
    /// renumbered.
    /// </summary>
    public enum HartCommandCodes {
        Cmd0_GetUniqueId = 0,
        Cmd1_GetPV = 1,
        Cmd2_GetIandRangePercent = 2,
        Cmd6_SetAddress = 6,
        Cmd11_GetUniqueIdByTag = 11,
        Cmd12_GetMessage = 12,
        Cmd13_GetTagDescriptorDate = 13,
        Cmd14_GetRange = 14,
        Cmd15_GetOutputRange = 15,
        Cmd17_SetMessage = 17,
        Cmd18_SetTagDescriptorDate = 18,
        Cmd35_SetRange = 35,
        Cmd36_SetHigh = 36,
        Cmd37_SetLow = 37,
        Cmd38_ResetFlagConfigChanged = 38,
        Cmd40_SetFixedCurrent = 40,
        Cmd41_RunSelfTest = 41,		// Проверка работоспособности. Обязательно, Уровень устройства
        Cmd42_ResetMainDevice = 42,
        Cmd43_SetZeroPV = 43,		// Установка нуля выходного сигнала. Необязательно, Прибор
        Cmd44_SetUnitsPV = 44,
        Cmd45_SetDacZero = 45,		// Калибровка нуля токового выхода. Необязательно, Прибор
        Cmd46_SetDacScale = 46	// Калибровка шкалы токового выхода. Необязательно, Прибор
    }
}
