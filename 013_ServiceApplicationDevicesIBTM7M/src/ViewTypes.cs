namespace ServiceApplication.Devices.IBTM_7M
{
    /// <summary>
    /// Виды экрана; имя члена служит командой пункта меню.
    /// </summary>
    public enum ViewTypes
    {
        Home,
        Monitoring
    }
}
