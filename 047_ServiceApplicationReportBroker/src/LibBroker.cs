using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using System.Text.RegularExpressions;
using System.Globalization;

namespace ServiceApplication.Report.Broker
{
    /// <summary>
    /// Реализация Брокера отчетов
    /// </summary>
    public class LibBroker : LibraryControlBase, IReportBuilder
    {
        /// <summary>
        /// интерфейс библиотеки - сборщика отчётов
        /// </summary>
        private ILibraryControl mLibReport;
        /// <summary>
        /// ассоциативный массив, связывающий форматы поддерживаемые библиотеками-генераторами отчётов и 
        /// идентификаторы форматов
        /// </summary>
        private Dictionary<Guid, string> mFormatsIdName;
        /// <summary>
        /// ассоциативный массив, связывающий идентификаторы форматов с библиотеками-генераторами отчётов
        /// </summary>
        private Dictionary<Guid, Guid> mLibFormatRelations;

        public LibBroker(IHostWindow hostWindow)
            : base(hostWindow)
        {
            // mPluginInfo and mHostWindow come from the base class; mHostWindow is set by
            // base(hostWindow) before this body runs.
            mPluginInfo = new PluginInfo();
            IPluginInfo[] pluginInfos = Plugins.Instance.GetByCustomInfo("document builder");
            mLibReport = null;
            mFormatsIdName = new Dictionary<Guid, string>();
            mLibFormatRelations = new Dictionary<Guid, Guid>();
            foreach (IPluginInfo info in pluginInfos)
            {
                // Each builder is loaded only to read its formats, then disposed right away; an
                // active builder is loaded separately below.
                object libObject = mHostWindow.GetLibrary(info);
                Guid[] guids;
                string[] formats;
                (libObject as IReportBuilder).SupportedFormats(out guids, out formats);
                for (int i = 0; i < guids.Length; i++)
                {
                    // Dictionary.Add throws on a duplicate key, so two builders reporting the same
                    // format Guid make construction fail.
                    mLibFormatRelations.Add(guids[i], info.Guid);
                    // Both maps are filled with the same keys, so a key in mFormatsIdName always
                    // has an entry in mLibFormatRelations.
                    mFormatsIdName.Add(guids[i], formats[i]);
                }
                (libObject as ILibraryControl).Dispose();
            }
            mLibReport = null;
            Guid guid = Guid.Empty;
            // A missing or malformed saved value falls back to Guid.Empty, which is not a key in
            // the maps, so no builder is loaded.
            try
            {
                guid = new Guid(SavedContainer<Options>.Instance.DocumentGenerator);
            }
            catch
            {
                guid = Guid.Empty;
            }
            // The saved value is read here as a format id and mapped to its builder library.
            if (mLibFormatRelations.ContainsKey(guid))
            {
                Guid libGuid = mLibFormatRelations[guid];
                IPluginInfo info = Plugins.Instance.GetById(libGuid);
                if (info != null)
                {
                    mLibReport = mHostWindow.GetLibrary(info);
                    // The builder starts in its first format, so the saved one is handed to it.
                    (mLibReport as IReportBuilder).SelectFormatById(guid);
                }
            }
        }

        #region Visual Library control

        /// <summary>
        /// The host calls this to get the visual part; the control keeps a reference to this broker
        /// to swap builders.
        /// </summary>
        protected override Control MainControlCreate()
        {
            return new MainLibInterface(this);
        }

        #endregion

        /// <summary>
        /// Библиотека - сборщик отчётов
        /// </summary>
        public IReportBuilder ReportBuilder
        {
            get
            {
                // Null when no builder is loaded or the loaded library does not implement
                // IReportBuilder.
                return mLibReport as IReportBuilder;
            }
            set
            {
                mLibReport = value as ILibraryControl;
            }
        }

        public ILibraryControl LibReport
        {
            get { return mLibReport; }
            set { mLibReport = value; }
        }

        /// <summary>
        /// Очистка занятых ресурсов
        /// </summary>
        public override void Dispose()
        {
            // The active builder is released first; the options are saved last so the current
            // selection persists.
            if (mLibReport != null)
            {
                mLibReport.Dispose();
                mLibReport = null;
            }
            base.Dispose();
            SavedContainer<Options>.Save();
        }

        #region IDocumentBuilder Members

        /// <summary>
        /// Возвращает имя шаблона для ключа
        /// </summary>
        /// <param name="key">ключ</param>
        /// <returns>имя шаблона</returns>
        public string GetTemplateFor(string key)
        {
            // With no builder selected there is no template, as a builder answers for an unknown key.
            if (ReportBuilder != null)
                return ReportBuilder.GetTemplateFor(key);
            return string.Empty;
        }

        /// <summary>
        /// Устанавливает имя шаблона для ключа
        /// </summary>
        /// <param name="key">ключ</param>
        /// <param name="value">имя шаблона</param>
        public void SelectTemplateFor(string key, string value)
        {
            if (ReportBuilder != null)
                ReportBuilder.SelectTemplateFor(key, value);
        }

        /// <summary>
        /// Выбирает имя шаблона для ключа
        /// </summary>
        /// <param name="key">ключ</param>
        public void SelectTemplateFor(string key)
        {
            if (ReportBuilder != null)
                ReportBuilder.SelectTemplateFor(key);
        }

        /// <summary>
        /// Генерирует отчет, в соответствии с настройками или пользовательскими переопределениями
        /// </summary>
        /// <param name="inputDocument">xml-источник данных</param>
        /// <param name="key">шаблон</param>
        public void Build(XmlDocument inputDocument, string key)
        {
            if (ReportBuilder != null)
            {
                // Both rewrites change the caller's XmlDocument in place before it is passed to
                // the builder.
                ReplaceDateFormats(inputDocument);
                ReplaceUnits(inputDocument);
                ReportBuilder.Build(inputDocument, key);
            }
            else
                MessageBox.Show(mHostWindow.Win,
                    "Не возможно сформировать документ, т.к. не выбран формат вывода.\nВыберите формат вывода документа.", 
                    "Ошибка", MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
        }
        #endregion

        #region IFormatSelector Members

        /// <summary>
        /// Получает перечень поддерживаемых и выбранных форматов
        /// </summary>
        /// <param name="guids">идентификаторы форматов</param>
        /// <param name="formats">наименования формата</param>
        public void SupportedFormats(out Guid[] guids, out string[] formats)
        {
            List<Guid> guidList = new List<Guid>();
            List<string> formatList = new List<string>();
            // Order follows dictionary enumeration; the two arrays line up index for index.
            foreach (KeyValuePair<Guid, string> kvp in mFormatsIdName)
            {
                guidList.Add(kvp.Key);
                formatList.Add(kvp.Value);                
            }
            guids = guidList.ToArray();
            formats = formatList.ToArray();
        }

        /// <summary>
        /// Выбор формата документа по идентификатору формата
        /// </summary>
        /// <param name="formatId">идентификатор формата</param>
        /// <returns>true в случае успешной установки</returns>
        public bool SelectFormatById(Guid formatId)
        {
            bool res = false;
            if (mFormatsIdName.ContainsKey(formatId))
            {
                // Safe lookup: both maps always share the same keys.
                Guid guid = mLibFormatRelations[formatId];
                // The previous builder is disposed before the lookup, so if the plugin is not
                // found no builder stays loaded.
                if (mLibReport != null)
                {
                    mLibReport.Dispose();
                    mLibReport = null;
                }
                IPluginInfo pluginInfo = Plugins.Instance.GetById(guid);
                if (pluginInfo != null)
                {
                    mLibReport = mHostWindow.GetLibrary(pluginInfo);
                    (mLibReport as IReportBuilder).SelectFormatById(formatId);
                    // The saved value is written only after the builder accepts the format.
                    SavedContainer<Options>.Instance.DocumentGenerator = Convert.ToString(formatId);
                    res = true;
                }
                else
                    res = false;
            }            
            return res;
        }

        /// <summary>
        /// Возвращает тукущий выбранный формат документов
        /// </summary>
        /// <param name="id">идентификатор формата, если выбран</param>
        /// <param name="format">наименование формата, если выбран</param>
        public void GetCurrentFormat(out Guid id, out string format)
        {
            // Returns Guid.Empty and an empty name when no builder is loaded; otherwise the format
            // the loaded builder has selected.
            id = new Guid();
            format = string.Empty;
            if (mLibReport != null)
            {
                ReportBuilder.GetCurrentFormat(out id, out format);
            }
        }
        #endregion
        private void ReplaceDateFormats(XmlDocument doc)
        {
            // Visits every element below the root; the root itself is not checked.
            XmlNodeList nodes = doc.DocumentElement.SelectNodes("//descendant::*");
            // Needs an ISO-like prefix such as 2020-03-15T10:30:00; the rest of the text is left
            // to TryParse.
            Regex r = new Regex(@"^\d\d\d\d-\d\d-\d\dT\d\d:\d\d:\d\d");
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes[i];
                DateTime dtimp = DateTime.Now;
                // Only elements without child elements are rewritten, so a parent whose first
                // child holds a date keeps its child markup.
                if (node.SelectSingleNode("*") == null && r.IsMatch(node.InnerText) &&
                    DateTime.TryParse(node.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out dtimp))
                {
                    // The long date uses the current culture and drops the time of day.
                    node.InnerText = dtimp.ToLongDateString();
                }
            }
        }
        private void ReplaceUnits(XmlDocument doc)
        {
            // Matches elements named units anywhere in the document.
            XmlNodeList nodes = doc.SelectNodes("//units");
            for (int i = 0; i < nodes.Count; i++)
            {
                string v = nodes[i].InnerText;
                if (!string.IsNullOrEmpty(v))
                {
                    // Converts the stored code to the enum and back to its display text; a value
                    // the converter rejects makes Build throw.
                    HartUnits hu = (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertFromInvariantString(v);
                    nodes[i].InnerText = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(hu);
                }
            }
        }

    }
}
