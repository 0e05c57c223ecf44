using System;
using System.Xml;

namespace ServiceApplication.Types
{
    /// <summary>
    /// Шаблонизатор. Преобразует переданный объект в конкретные формат, используя шаблоны.
    /// Шаблонизатор сам занимается формированием файлов отчётов полей и переводом их в необходимые формат.
    /// </summary>
    public interface IReportBuilder
    {
        /// <summary>
        /// Запрашивает шаблон для данного ключа.
        /// </summary>
        string GetTemplateFor(string key);
        /// <summary>
        /// Устанавливает файл шаблона для данного ключа.
        /// </summary>
        void SelectTemplateFor(string key, string filename);
        /// <summary>
        /// Выводит диалог выбора шаблона.
        /// </summary>
        void SelectTemplateFor(string key);

        /// <summary>
        /// Формирует данные для отчёта.
        /// </summary>
        void Build(XmlDocument inputDocument, string key);

        /// <summary>
        /// Запрашивает поддерживаемые форматы во временные массивы.
        /// </summary>
        void SupportedFormats(out Guid[] guids, out string[] formats);

        /// <summary>
        /// Выбирает формат отчёта по GUID Id
        /// </summary>
        /// <param name="formatId">GUID Id требуемого формата.</param>
        bool SelectFormatById(Guid formatId);

        /// <summary>
        /// Запрашивает идентификатор Id и описание формата.
        /// </summary>
        /// <param name="id">GUID-идентификатор.</param>
        /// <param name="format">Описание формата.</param>
        void GetCurrentFormat(out Guid id, out string format);
    }
}
