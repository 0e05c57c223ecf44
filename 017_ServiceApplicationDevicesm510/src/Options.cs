namespace ServiceApplication.Devices.m510
{
    /// <summary>
    /// Сохраняемые настройки калибратора (SavedContainer&lt;Options&gt;): порт подключения.
    /// </summary>
    public class Options
    {
        public string PortName { get; set; }

        public Options()
        {
            PortName = "COM1";
        }
    }
}
