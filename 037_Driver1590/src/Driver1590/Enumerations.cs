namespace Driver1590
{
    /// <summary>
    /// Команды для работы с прибором
    /// </summary>
    public enum Command : byte
    {
        GetAddress = 0x02,
        SetChannel = 0x0b,
        GetChannel = 0x0c,
        SetChannelsOff = 0x0d,
        SetModeI = 0x15,
        GetModeI = 0x16,
        SetModeU = 0x1f,
        GetModeU = 0x20,
        SetModeSound = 0x29,
        GetModeSound = 0x2a,
        GetMeasT = 0x3e,
        /// <summary>
        /// None uses 0xff, which no listed command code takes, so it can stand for "no command".
        /// </summary>
        None = 0xff,
    }

    /// <summary>
    /// Статусы команд для работы с прибором
    /// </summary>
    public enum CommandStatus : byte
    {
        Success = 0x00,
        Blocked = 0x02,
        InvalidArgument = 0x03,
        InvalidArgumentCount = 0x05
    }
}
