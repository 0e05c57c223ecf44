using System;

namespace ServiceApplication.Core.Classes.Options
{
    /// <summary>
    /// Выбранный слой базы данных (имя плагина "database layer").
    /// </summary>
    public class DatabaseOptions : MarshalByRefObject
    {
        public DatabaseOptions()
        {
            DatabaseProvider = "SQLite";
        }

        public String DatabaseProvider { get; set; }
    }
}
