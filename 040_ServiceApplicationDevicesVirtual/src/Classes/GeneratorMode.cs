namespace ServiceApplication.Devices.VirtualGen.Classes
{
    /// <summary>
    /// Задаваемый сигнал генератора
    /// </summary>
    public enum GeneratorMode
    {
        Current,
        Voltage
    }
}
