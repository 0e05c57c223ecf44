using System.ComponentModel;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Импорт архива - файла, выгруженного "Экспортом..." (ExportCheckSelection): тот же разбор
    /// файла и та же отметка уже имеющихся в БД приборов и поверок, что у импорта из файла.
    /// </summary>
    [ToolboxItem(false)]
    public class ImportArchive : ImportFromFileInDatabase
    {
        public ImportArchive(LibCheck libObject)
            : base(libObject)
        {
            Text = "Импорт архива";
        }
    }
}
