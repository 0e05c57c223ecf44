namespace ServiceApplication.Devices.m520.Classes.Options
{
    /// <summary>
    /// Настройки удалённого доступа: порт сервера и адрес, который опрашивает клиент.
    /// </summary>
    public class RemoteOptions
    {
        public RemoteOptions()
        {
            ServerPort = 8086;
            ClientUri = "tcp://localhost:8086";
        }

        public int ServerPort { get; set; }
        public string ClientUri { get; set; }
    }
}
