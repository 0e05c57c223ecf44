namespace ServiceApplication.Devices.m530.Driver
{
    /// <summary>
    /// Результат команды драйвера (как у драйверов задатчиков 010 и 025).
    /// </summary>
    public enum CommandStatus
    {
        CommonError,
        Ok,
        StringTooLong,
        NotConnected,
        ResponseReceived,
        TimeOut,
        ResponseParsingError,
        CommandFailed,
        InvalidArgument
    }
}
