namespace ServiceApplication.Devices.m514mmp.Classes.Options
{
    /// <summary>
    /// Параметры подключения; скорость и формат кадра прибора постоянны (9600 8N1, задаёт драйвер).
    /// </summary>
    public class ConnectionOptions
    {
        public string PortName { get; set; }

        public ConnectionOptions()
        {
            PortName = string.Empty;
        }
    }
}
