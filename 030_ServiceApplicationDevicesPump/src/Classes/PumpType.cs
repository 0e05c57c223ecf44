namespace ServiceApplication.Devices.Pump.Classes
{
    /// <summary>
    /// Тип задатчика давления
    /// </summary>
    public enum PumpType
    {
        Pump
    }
}
