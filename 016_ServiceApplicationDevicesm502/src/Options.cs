namespace ServiceApplication.Devices.m502
{
    /// <summary>
    /// Сохраняемые настройки калибратора (SavedContainer&lt;Options&gt;): порт и формат описания.
    /// </summary>
    public class Options
    {
        public string PortName { get; set; }
        public string DescriptionFormat { get; set; }

        public Options()
        {
            PortName = "COM1";
            DescriptionFormat = string.Empty;
        }
    }
}
