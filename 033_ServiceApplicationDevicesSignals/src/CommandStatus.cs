namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary> Статус команды </summary>
    public enum CommandStatus : byte
    {
        /// <summary> Обработа успешно завершена </summary>
        Success = 0,

        /// <summary> Неверный адрес или номер команды </summary>
        Unsupported = 1,

        /// <summary> Неверный пароль или пароль изменяется </summary>
        Blocked = 2,

        /// <summary> Не соответствует формат аргкментов </summary>
        InvalidArgument = 3,

        /// <summary> Неверное количество аргументов </summary>
        InvalidArgumentCount = 5,

        /// <summary> Ошибка разбора </summary>
        ParseFailed = 6,

        /// <summary> Запрос выполняется, превышено время ответа </summary>
        Timeout = 7,
    }
}
