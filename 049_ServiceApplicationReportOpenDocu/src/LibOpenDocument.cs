/*
 * Fills an OpenDocument text template with values from an XML document and saves the result as an
 * ODT file or, after rebuilding the template's paragraphs with iTextSharp, as a PDF file.
 * SelectFormatById sets mPDFmode before Build runs. Build resolves the template path stored as a
 * "key=path" entry in the saved options, asking the user when it is missing, loads it into
 * mReportDoc and, in PDF mode, opens mDoc on a temporary file. ProcessContentCollection then walks
 * the template content recursively: it substitutes #path# placeholders through ReplaceXmlData,
 * swaps "@table name=...@" and "@chart@" paragraphs for generated tables and images, and in PDF
 * mode rebuilds each paragraph as chunks styled by FormatParagraph and FormatChunk, with tab stops
 * imitated by ProcessTabs. The style lists, the tab stop collection, the pending tab and the
 * held-back phrase are fields these calls share for the paragraph being built, and the files
 * collected in mTempFiles are deleted when Build ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using System.Drawing;
using System.Text.RegularExpressions;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Report;
using ServiceApplication.Report.OpenDocument;
using AODL.Document.Content.Draw;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace ServiceApplication.Report.OpenDocument
{
    /// <summary>
    /// Библиотека форматирования отчётов
    /// </summary>
    public class LibOpenDocument : LibraryControlBase ,IReportBuilder
    {
        /// <summary>
        /// Identifiers of the two output formats: SupportedFormats lists them in the same order as
        /// the names "ODT" and "PDF", SelectFormatById compares against them, and GetCurrentFormat
        /// maps mPDFmode back to one of them.
        /// </summary>
        private const string ODTGuid = "{37BC66A4-9151-43a3-9C81-947C938428DE}";
        private const string PDFGuid = "{EA9C6E48-6B1C-41e1-BA17-A0AAD45D190E}";
        /// <summary>
        /// Parallel lists filled by FindParagraphProperties, with one entry per paragraph style in
        /// a parent chain, so index i of mPPs and index i of mTPs belong to the same style;
        /// FormatParagraph clears and refills them for every PDF paragraph.
        /// </summary>
        List<AODL.Document.Styles.Properties.ParagraphProperties> mPPs;
        List<AODL.Document.Styles.Properties.TextProperties> mTPs;
        /// <summary>
        /// Files to delete when Build finishes: chart images and, when the save dialog is
        /// cancelled, the unsaved PDF. Build clears the list at the start of each run.
        /// </summary>
        List<string> mTempFiles;
        /// <summary>
        /// Template being filled: Build loads it, ProcessContentCollection changes it in place, and
        /// the style lookups read its Styles and CommonStyles, so those lookups only work after
        /// Build has loaded it.
        /// </summary>
        AODL.Document.TextDocuments.TextDocument mReportDoc;
        /// <summary>
        /// Tab stops of the PDF paragraph being built; FormatParagraph replaces the collection for
        /// every paragraph, and ProcessTabs reads it to place text.
        /// </summary>
        AODL.Document.Styles.TabStopStyleCollection mTSSCol;
        /// <summary>
        /// PDF document being written; it is open only between mDoc.Open and mDoc.Close in Build,
        /// and ProcessContentCollection adds paragraphs, tables and images to it in template order.
        /// </summary>
        iTextSharp.text.Document mDoc;
        /// <summary>
        /// Kind of pending tab stop. Center and Right hold back the following text in mT2Tphrase
        /// until the next tab or the end of the paragraph, when its width is known.
        /// </summary>
        enum TabType { None, Left, Right, Center }

        /// <summary>
        /// Tab whose placement is still open; Build resets it to None before a PDF run, ProcessTabs
        /// sets and clears it, and CreateChunk reads it to decide where text goes.
        /// </summary>
        TabType mPendingTab;
        /// <summary>
        /// Text held back after a center or right tab; null when no such text is being collected.
        /// </summary>
        Phrase mT2Tphrase;
        /// <summary>
        /// Chosen output format, set by SelectFormatById; false selects ODT, which stays the format
        /// until PDF is selected.
        /// </summary>
        private bool mPDFmode;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="hostWindow">Ссылка на приложение</param>
        public LibOpenDocument(IHostWindow hostWindow): base(hostWindow)
        {
            // Starts in ODT mode with an empty temporary file list; mPPs, mTPs and mDoc are
            // created only when Build runs in PDF mode.
            mPluginInfo = new PluginInfo();
            mTempFiles = new List<string>();
            mPDFmode = false;
        }
        public override void Dispose()
        {
            base.Dispose();
            // Saves the options container that holds the ReportTemplates entries changed by
            // SelectTemplateFor.
            SavedContainer<Options>.Save();
        }

        #region Implement LibraryControlBase
        /// <summary>
        /// Создание основного диалога
        /// </summary>
        /// <returns></returns>
        protected override Control MainControlCreate()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
        #region Implement IReportBuilder
        /// <summary>
        /// Описание формата библиотеки
        /// </summary>
        public string FormatDescription
        {
            get
            {
                return "Форматы документа: Open Document, Portable Document";
            }
        }
        /// <summary>
        /// Looks up the template path stored for a key. Entries have the form "key=path", and the
        /// text after "key=" is returned; for example, the entry "act=C:\tpl\act.odt" gives
        /// "C:\tpl\act.odt" for key "act". Every entry is checked, so with duplicates the last one
        /// wins, and an empty string means no template is set.
        /// </summary>
        public string GetTemplateFor(string key)
        {
            string result = string.Empty;
            foreach (var item in SavedContainer<Options>.Instance.ReportTemplates)
            {
                if (item.StartsWith(key + "="))
                {
                    result = item.Replace(key + "=", "");
                }
            }
            return result;
        }

        /// <summary>
        /// Stores value as the template for key: the last existing entry for key is removed and
        /// "key=value" is appended to the end of the list, so GetTemplateFor returns the new value
        /// even if older duplicates remain.
        /// </summary>
        public void SelectTemplateFor(string key, string value)
        {
            // -1 means no entry for key exists, in which case only the append below happens.
            int idx = -1;
            for (int i = 0; i < SavedContainer<Options>.Instance.ReportTemplates.Count; i++)
			{
                // The test includes "=", so key "act" does not match an entry for "action". Only
                // the last match is removed.
                if (SavedContainer<Options>.Instance.ReportTemplates[i].StartsWith(key + "="))
                {
                    idx = i;
                }
            }
            if (idx >= 0)
            {
                SavedContainer<Options>.Instance.ReportTemplates.RemoveAt(idx);
            }
            SavedContainer<Options>.Instance.ReportTemplates.Add(key + "=" + value);
        }

        /// <summary>
        /// Lets the user pick a .odt template for key in a file dialog and stores it; cancelling,
        /// or choosing a file that does not exist, leaves the stored template as it was.
        /// </summary>
        public void SelectTemplateFor(string key)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.DefaultExt = ".odt";
            ofd.Filter = "Шаблоны OpenDocument (*.odt)|*.odt;";
            ofd.FilterIndex = 1;
            // This start folder is replaced in both branches below.
            ofd.InitialDirectory = Application.ExecutablePath;
            ofd.RestoreDirectory = true;
            ofd.ShowReadOnly = true;
            ofd.Title = string.Format("Выбор шаблона для \"{0}\"", key);
            string templateFile = GetTemplateFor(key);
            // No template yet: the dialog starts in the folder of this assembly, or in its
            // Resources subfolder when that exists.
            if (string.IsNullOrEmpty(templateFile))
            {
                string templDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (Directory.Exists(Path.Combine(templDir, "Resources")))
                {
                    templDir = Path.Combine(templDir, "Resources");
                }
                ofd.InitialDirectory = templDir;
            }
            else
            {
                // Otherwise the dialog starts in the folder of the current template.
                ofd.InitialDirectory = Path.GetDirectoryName(templateFile);
            }
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(ofd.FileName))
                {
                    SelectTemplateFor(key, ofd.FileName);
                }
            }
            // The dialog is disposed whether or not a file was chosen.
            ofd.Dispose();
        }

        /// <summary>
        /// Создать документ
        /// </summary>
        /// <param name="inputDocument">Шаблон отчётной формы, заполненный данными в формате Xml</param>
        /// <param name="key">Тип документа</param>
        public void Build(XmlDocument inputDocument, string key)
        {
            // Resolves the template: if none is stored, or the stored file is gone, the user is
            // asked for one and the value is read again afterwards. When there is still no usable
            // template, Build returns without building anything and without showing a message.
            string templateFile = GetTemplateFor(key);
            if ((string.IsNullOrEmpty(templateFile)) ||
                (!File.Exists(templateFile)))
            {
                SelectTemplateFor(key);
            }
            templateFile = GetTemplateFor(key);
            if (!string.IsNullOrEmpty(templateFile) && File.Exists(templateFile))
            {
                try
                {
                    // GetTempFileName creates an empty file; in PDF mode the PdfWriter writes into
                    // it, and after saving it is moved to the chosen name.
                    string tempFile = Path.GetTempFileName();
                    mReportDoc = new AODL.Document.TextDocuments.TextDocument();
                    // Placeholders are replaced inside this loaded document, so in ODT mode the
                    // saved report is the changed template.
                    mReportDoc.Load(templateFile);
                    if (mPDFmode)
                    {
                        // Registers the fonts in the Windows Fonts folder so that
                        // FontFactory.GetFont can find fonts by the names used in the template
                        // styles, such as "Times New Roman".
                        string windir = Environment.GetEnvironmentVariable("windir");
                        FontFactory.RegisterDirectory(Path.Combine(windir, "Fonts"));
                        mPPs = new List<AODL.Document.Styles.Properties.ParagraphProperties>();
                        mTPs = new List<AODL.Document.Styles.Properties.TextProperties>();
                        // No tab is pending at the start of a document.
                        mPendingTab = TabType.None;
                        // A4 page with margins of 35 points left, 30 right, 35 top and 30 bottom,
                        // in the order the iTextSharp Document constructor takes them.
                        mDoc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 35, 30, 35, 30);
                        // The writer is bound to the temporary file; content added to mDoc goes
                        // there, and mDoc.Close below finishes the file.
                        PdfWriter.GetInstance(mDoc, new FileStream(tempFile, FileMode.Create));
                        mDoc.AddTitle(key);
                        mDoc.AddAuthor(Application.CompanyName);
                        mDoc.AddCreationDate();
                        mDoc.AddCreator(Application.CompanyName);
                        mDoc.AddSubject("поверка");
                        // Open must happen before ProcessContentCollection adds anything to mDoc.
                        mDoc.Open();
                    }
                    // Temporary files are collected per build, and all of them are deleted after
                    // this run.
                    mTempFiles.Clear();
                    // Walks the top-level content; the same walk fills the ODT in place and, in
                    // PDF mode, also writes mDoc.
                    ProcessContentCollection(inputDocument, mReportDoc, mReportDoc.Content);
                    if (mPDFmode)
                    {
                        // The PDF is completed before the save dialog opens, so the temporary file
                        // is whole when it is moved.
                        mDoc.Close();
                    }
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.AddExtension = true;
                    sfd.CheckPathExists = true;
                    if (mPDFmode)
                    {
                        sfd.DefaultExt = ".pdf";
                        sfd.Filter = "Документ Portable Document (*.pdf)|*.pdf";
                    }
                    else
                    {
                        sfd.DefaultExt = ".odt";
                        sfd.Filter = "Документ Open Document (*.odt)|*.odt";
                    }
                    sfd.FilterIndex = 1;
                    sfd.OverwritePrompt = true;
                    sfd.RestoreDirectory = true;
                    sfd.Title = string.Format("Сохранение документа \"{0}\"", key);
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        bool write = false;
                        try
                        {
                            // Saving into the template folder is refused. The check is a
                            // case-insensitive substring test, so with a template in
                            // C:\Rep\Resources, a target of C:\Rep\Resources\out.pdf, or any file
                            // in a subfolder of that folder, is rejected, and the error reaches
                            // the message box below.
                            string path = Path.GetDirectoryName(templateFile).ToLower();
                            if (sfd.FileName.ToLower().Contains(path))
                            {
                                throw new Exception("Файл не может быть сохранён в каталог шаблонов.");
                            }
                            if (mPDFmode)
                            {
                                // File.Move throws when the target exists; the save dialog has
                                // already asked about overwriting, so the old file is deleted
                                // first.
                                if (File.Exists(sfd.FileName))
                                {
                                    File.Delete(sfd.FileName);
                                }
                                File.Move(tempFile, sfd.FileName);
                            }
                            else
                            {
                                // ODT mode writes the changed template directly to the chosen
                                // name.
                                mReportDoc.SaveTo(sfd.FileName);
                            }
                            write = true;
                        }
                        catch (Exception ex)
                        {
                            // A failed save shows its reason; write stays false, so nothing is
                            // opened.
                            MessageBox.Show(mHostWindow.Win, string.Format("Не удалось сохранить документ ({0}).", ex.Message), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // Only a file that was written and exists is passed to OpenWithShell.
                        if (write && File.Exists(sfd.FileName))
                        {
                            ServiceApplication.Core.AppOptions.OpenWithShell(sfd.FileName);
                        }
                    }
                    else if (mPDFmode)
                    {
                        // Cancelled save in PDF mode: the finished PDF is deleted along with the
                        // other temporary files below.
                        mTempFiles.Add(tempFile);
                    }
                }
                catch (Exception ex)
                {
                    // Any error while loading or filling the template ends the build with this
                    // message; the cleanup below still runs.
                    MessageBox.Show(mHostWindow.Win, string.Format("Не удалось сформировать документ ({0}).", ex.Message), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Runs after success, failure and cancel alike; a file that cannot be deleted is
                // skipped.
                foreach (string file in mTempFiles)
                {
                    try
                    {
                        if (File.Exists(file))
                        {
                            // подчищаем за собой
                            File.Delete(file);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Получить список поддерживаемых форматов
        /// </summary>
        /// <param name="guids">Идентификаторы библиотек, поддерживающих форматы</param>
        /// <param name="formats">Список описаний форматов</param>
        public void SupportedFormats(out Guid[] guids, out string[] formats)
        {
            // The two arrays are index-aligned: formats[i] names the format identified by
            // guids[i].
            formats = new string[] { "ODT", "PDF" };
            guids = new Guid[] { new Guid(ODTGuid), new Guid(PDFGuid) };
        }
        /// <summary>
        /// Switches between ODT and PDF output; an unknown id returns false and keeps the current
        /// mode.
        /// </summary>
        public bool SelectFormatById(Guid formatId)
        {
            if (formatId.CompareTo(new Guid(ODTGuid)) == 0)
            {
                mPDFmode = false;
            }
            else
                if (formatId.CompareTo(new Guid(PDFGuid)) == 0)
                {
                    mPDFmode = true;
                }
                else
                {
                    return false;
                }
            return true;
        }

        /// <summary>
        /// Получить информацию о текущем выбранном формате
        /// </summary>
        /// <param name="id">Идентификатор формата</param>
        /// <param name="format">Описание формата</param>
        public void GetCurrentFormat(out Guid id, out string format)
        {
            // Mirrors SelectFormatById: both the id and the name follow mPDFmode.
            id = new Guid(mPDFmode ? PDFGuid : ODTGuid);
            format = mPDFmode ? "PDF" : "ODT";
        }
        #endregion
        #region utility functions
        /// <summary>
        /// Подстановка в текст данных из Xml документа
        /// </summary>
        /// <param name="data">Данные в формате Xml</param>
        /// <param name="parEl">Строка параграфа</param>
        /// <returns>Заменённая строка параграфа</returns>
        private string ReplaceXmlData(XmlDocument data, string parEl)
        {
            // Replaces each #path# token with data from the XML. The regex takes letters, digits
            // and slashes between two # signs and uses them as an XPath evaluated from the
            // document node; for example, "Sum: #report/sum#" with <report><sum>150</sum></report>
            // gives "Sum: 150". A path that selects nothing, or a node with empty text, removes
            // the token, and a null input is returned as null.
            string result = parEl;
            Regex re = new Regex(@"(?<=#)[a-zA-Z0-9/]+(?=#)");
            if(parEl!=null)
            {
                MatchCollection mc = re.Matches(parEl);
                if (mc != null)
                {
                    foreach (Match m in mc)
                    {
                        // Replace changes every occurrence of the token at once, so a path used
                        // twice in one piece gives the same value in both places.
                        string par = m.Value;
                        XmlNode xn = data.SelectSingleNode(par);
                        if (xn != null)
                        {
                            if(!string.IsNullOrEmpty(xn.InnerText))
                            {
                                // An element holding only text has one text child, so the join
                                // gives that text unchanged; with element children, as in
                                // <names><n>A</n><n>B</n></names>, their texts are joined as
                                // "A,B".
                                if (xn.HasChildNodes)
                                {
                                    // Имеются дочерние узлы, соединим текст через запятую для замены
                                    List<string> text = new List<string>();
                                    for (XmlNode child = xn.FirstChild; child != null; child = child.NextSibling)
                                    {
                                        text.Add(child.InnerText);
                                    }
                                    result = result.Replace("#" + par + "#", string.Join(",",text.ToArray()));
                                }
                                else
                                {
                                    result = result.Replace("#" + par + "#", xn.InnerText);
                                }
                            }
                            else
                            {
                                result = result.Replace("#" + par + "#", "");
                            }
                        }
                        else
                        {
                            result = result.Replace("#" + par + "#", "");
                        }
                    }
                }
            }
            return result;
        }

        private void ReplaceParagraphText(XmlDocument inputDocument, AODL.Document.Content.Text.IText t)
        {
        }

        /// <summary>
        /// Finds the text properties of a text style by name. The document's Styles are searched
        /// first, and CommonStyles only if nothing matched; within one collection the last match
        /// wins. Returns the template's own object, or null when no text style has that name;
        /// FormatChunk copies it before changing anything.
        /// </summary>
        private AODL.Document.Styles.Properties.TextProperties FindTextProperties(string stylename)
        {
            AODL.Document.Styles.Properties.TextProperties result = null;
            foreach (AODL.Document.Styles.IStyle st in mReportDoc.Styles)
            {
                if (st.StyleName == stylename && (st is AODL.Document.Styles.TextStyle))
                {
                    result = (st as AODL.Document.Styles.TextStyle).TextProperties;
                }
            }
            if (result == null)
            {
                foreach (AODL.Document.Styles.IStyle st in mReportDoc.CommonStyles)
                {
                    if (st.StyleName == stylename && (st is AODL.Document.Styles.TextStyle))
                    {
                        result = (st as AODL.Document.Styles.TextStyle).TextProperties;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects a paragraph style and its ancestors. The properties of the style named
        /// stylename are appended to mTPs and mPPs, both entries even if one is null, which keeps
        /// the lists aligned; the call then repeats for its ParentStyle and ends at the first name
        /// that matches no paragraph style. For "P1" with parent "Standard", the lists end up as
        /// [P1, Standard].
        /// </summary>
        private void FindParagraphProperties(string stylename)
        {
            AODL.Document.Styles.Properties.TextProperties txsty = null;
            AODL.Document.Styles.Properties.ParagraphProperties prpty = null;
            foreach (AODL.Document.Styles.IStyle st in mReportDoc.Styles)
            {
                if (st.StyleName == stylename && (st is AODL.Document.Styles.ParagraphStyle))
                {
                    txsty = (st as AODL.Document.Styles.ParagraphStyle).TextProperties;
                    prpty = (st as AODL.Document.Styles.ParagraphStyle).ParagraphProperties;
                }
            }
            // CommonStyles are searched only when the document's Styles held no paragraph style of
            // this name.
            if ((txsty == null) && (prpty == null))
            {
                foreach (AODL.Document.Styles.IStyle st in mReportDoc.CommonStyles)
                {
                    if (st.StyleName == stylename && (st is AODL.Document.Styles.ParagraphStyle))
                    {
                        txsty = (st as AODL.Document.Styles.ParagraphStyle).TextProperties;
                        prpty = (st as AODL.Document.Styles.ParagraphStyle).ParagraphProperties;
                    }
                }
            }
            if ((txsty != null) || (prpty != null))
            {
                /*
                 * Здесь только строим список настроек стилей
                 * */
                mTPs.Add(txsty);
                mPPs.Add(prpty);
                if (stylename != null)
                {
                    FindParagraphProperties((txsty.Style as AODL.Document.Styles.ParagraphStyle).ParentStyle);
                }
            }

        }

        /// <summary>
        /// Resolves a paragraph style for PDF output. The chain from FindParagraphProperties is
        /// reversed so the root comes first, and each level's non-empty values then overwrite those
        /// of its parents. The last alignment found is applied to par, mTSSCol receives the tab
        /// stops of the nearest style that has a tab stop collection, and the merged text
        /// properties are returned as defaults for the paragraph's chunks, or null when the style
        /// was not found.
        /// </summary>
        private AODL.Document.Styles.Properties.TextProperties FormatParagraph(string paragraphStyle, ref iTextSharp.text.Paragraph par)
        {
            AODL.Document.Styles.Properties.TextProperties txsty = null;
            mPPs.Clear();
            mTPs.Clear();
            FindParagraphProperties(paragraphStyle);
            // A new collection is made for each paragraph, so tab stops from the previous
            // paragraph never carry over; it stays empty when no style in the chain has tab stops.
            mTSSCol = new AODL.Document.Styles.TabStopStyleCollection(mReportDoc);
            // After reversing, index 0 is the root style and the last index is the paragraph's own
            // style, so later passes of the loop below win.
            mPPs.Reverse();
            mTPs.Reverse();
            string alignment = null;
            string backcolor = null;
            if (mPPs.Count > 0)
            {
                // The merged properties are a new object on the root's Style, so the loop below
                // does not change the template's own properties.
                txsty = new AODL.Document.Styles.Properties.TextProperties(mTPs[0].Style);
            }
            for (int i = 0; i < mPPs.Count; i++)
            {
                if (!string.IsNullOrEmpty(mPPs[i].Alignment)) { alignment = mPPs[i].Alignment; }
                if (!string.IsNullOrEmpty(mPPs[i].BackgroundColor)) { backcolor = mPPs[i].BackgroundColor; }
                if (!string.IsNullOrEmpty(mPPs[i].Border)) { string p = mPPs[i].Border; }
                if (!string.IsNullOrEmpty(mPPs[i].BreakAfter)) { string p = mPPs[i].BreakAfter; }
                if (!string.IsNullOrEmpty(mPPs[i].BreakBefore)) { string p = mPPs[i].BreakBefore; }
                if (!string.IsNullOrEmpty(mPPs[i].LineSpacing)) { string p = mPPs[i].LineSpacing; }
                if (!string.IsNullOrEmpty(mPPs[i].MarginLeft)) { string p = mPPs[i].MarginLeft; }
                if (!string.IsNullOrEmpty(mPPs[i].Padding)) { string p = mPPs[i].Padding; }
                if (mPPs[i].TabStopStyleCollection != null)
                {
                    // Tab stops are not merged: a level with its own collection replaces all stops
                    // taken from its parents.
                    mTSSCol.Clear();
                    foreach (AODL.Document.Styles.TabStopStyle ts in mPPs[i].TabStopStyleCollection)
                    {
                        mTSSCol.Add(ts);
                    }
                }
                if (!string.IsNullOrEmpty(mTPs[i].BackgroundColor)) { txsty.BackgroundColor = mTPs[i].BackgroundColor; }
                if (!string.IsNullOrEmpty(mTPs[i].Bold)) { txsty.Bold = mTPs[i].Bold; }
                if (!string.IsNullOrEmpty(mTPs[i].FontColor)) { txsty.FontColor = mTPs[i].FontColor; }
                if (!string.IsNullOrEmpty(mTPs[i].FontName)) { txsty.FontName = mTPs[i].FontName; }
                if (!string.IsNullOrEmpty(mTPs[i].FontSize)) { txsty.FontSize = mTPs[i].FontSize; }
                if (!string.IsNullOrEmpty(mTPs[i].Italic)) { txsty.Italic = mTPs[i].Italic; }
                if (!string.IsNullOrEmpty(mTPs[i].Outline)) { txsty.Outline = mTPs[i].Outline; }
                if (!string.IsNullOrEmpty(mTPs[i].Position)) { txsty.Position = mTPs[i].Position; }
                if (!string.IsNullOrEmpty(mTPs[i].Shadow)) { txsty.Shadow = mTPs[i].Shadow; }
                if (!string.IsNullOrEmpty(mTPs[i].TextLineThrough)) { txsty.TextLineThrough = mTPs[i].TextLineThrough; }
                if (!string.IsNullOrEmpty(mTPs[i].Underline)) { txsty.Underline = mTPs[i].Underline; }
                if (!string.IsNullOrEmpty(mTPs[i].UnderlineColor)) { txsty.UnderlineColor = mTPs[i].UnderlineColor; }
                if (!string.IsNullOrEmpty(mTPs[i].UnderlineWidth)) { txsty.UnderlineWidth = mTPs[i].UnderlineWidth; }
            }
            // The last non-empty alignment of the chain is handed to iTextSharp as its ODF text,
            // for example "center".
            if (!string.IsNullOrEmpty(alignment)) { par.SetAlignment(alignment); }
            if (!string.IsNullOrEmpty(backcolor)) { }
            return txsty;
        }

        /// <summary>
        /// Sets chu.Font from a text style layered over the paragraph defaults. Each property is
        /// the text style's own value when that is non-empty, otherwise defTextProp's, and whatever
        /// is still missing falls back to Times New Roman at 12 points. For example, text style
        /// "T1" with Bold "bold" and no size, in a paragraph with FontSize "10pt", gives a bold
        /// 10-point font.
        /// </summary>
        private void FormatChunk(string textStyle, AODL.Document.Styles.Properties.TextProperties defTextProp, ref iTextSharp.text.Chunk chu)
        {
            AODL.Document.Styles.Properties.TextProperties txsty = FindTextProperties(textStyle);
            if (txsty != null)
            {
                // The style's values, with the defaults for the empty ones, go into a new
                // TextProperties, so the template's style object is left as it is.
                AODL.Document.Styles.Properties.TextProperties own = txsty;
                txsty = new AODL.Document.Styles.Properties.TextProperties(own.Style);
                // A paragraph whose style was not found gives no defaults.
                if (defTextProp == null) { defTextProp = new AODL.Document.Styles.Properties.TextProperties(own.Style); }
                txsty.BackgroundColor = string.IsNullOrEmpty(own.BackgroundColor) ? defTextProp.BackgroundColor : own.BackgroundColor;
                txsty.Bold = string.IsNullOrEmpty(own.Bold) ? defTextProp.Bold : own.Bold;
                txsty.FontColor = string.IsNullOrEmpty(own.FontColor) ? defTextProp.FontColor : own.FontColor;
                txsty.FontName = string.IsNullOrEmpty(own.FontName) ? defTextProp.FontName : own.FontName;
                txsty.FontSize = string.IsNullOrEmpty(own.FontSize) ? defTextProp.FontSize : own.FontSize;
                txsty.Italic = string.IsNullOrEmpty(own.Italic) ? defTextProp.Italic : own.Italic;
                txsty.Outline = string.IsNullOrEmpty(own.Outline) ? defTextProp.Outline : own.Outline;
                txsty.Position = string.IsNullOrEmpty(own.Position) ? defTextProp.Position : own.Position;
                txsty.Shadow = string.IsNullOrEmpty(own.Shadow) ? defTextProp.Shadow : own.Shadow;
                txsty.TextLineThrough = string.IsNullOrEmpty(own.TextLineThrough) ? defTextProp.TextLineThrough : own.TextLineThrough;
                txsty.Underline = string.IsNullOrEmpty(own.Underline) ? defTextProp.Underline : own.Underline;
                txsty.UnderlineColor = string.IsNullOrEmpty(own.UnderlineColor) ? defTextProp.UnderlineColor : own.UnderlineColor;
                txsty.UnderlineWidth = string.IsNullOrEmpty(own.UnderlineWidth) ? defTextProp.UnderlineWidth : own.UnderlineWidth;
            }
            else
            {
                // No text style: the paragraph's properties object itself is used, so the font
                // name and size normalisation below is written into it, and later chunks of the
                // same paragraph see the changed values.
                txsty = defTextProp;
            }
            if (txsty == null)
            {
                // Neither the text style nor the paragraph style was found: the last fallback is
                // used.
                chu.Font = iTextSharp.text.FontFactory.GetFont("Times New Roman", BaseFont.IDENTITY_H, true, 12, 0);
                return;
            }
            if (string.IsNullOrEmpty(txsty.FontName)) { txsty.FontName = "Times New Roman"; }
            // Only "pt" is removed, so "11pt" becomes "11"; a size in another unit cannot be
            // parsed and ends up as 12 below.
            if (!string.IsNullOrEmpty(txsty.FontSize))
            {
                // отбросим слова
                txsty.FontSize = txsty.FontSize.Replace("pt", "");
            }
            float fontSize = 0;
            // TryParse leaves 0 when the text cannot be read, so a missing, unreadable or zero
            // size all become 12 points.
            float.TryParse(txsty.FontSize, out fontSize);
            if (fontSize == 0)
            {
                fontSize = 12;
            }
            int style = 0;
            // Style bits are combined with OR. Any bold or italic value that does not contain
            // "normal" counts, such as "bold" or "600"; line-through and underline count unless
            // the value contains "none", such as "solid".
            if (!string.IsNullOrEmpty(txsty.Bold) && !txsty.Bold.ToLower().Contains("normal")) { style |= (int)iTextSharp.text.Font.BOLD; }
            if (!string.IsNullOrEmpty(txsty.Italic) && !txsty.Italic.ToLower().Contains("normal")) { style |= (int)iTextSharp.text.Font.ITALIC; }
            if (!string.IsNullOrEmpty(txsty.TextLineThrough) && !txsty.TextLineThrough.ToLower().Contains("none")) { style |= (int)iTextSharp.text.Font.STRIKETHRU; }
            if (!string.IsNullOrEmpty(txsty.Underline) && !txsty.Underline.ToLower().Contains("none")) { style |= (int)iTextSharp.text.Font.UNDERLINE; }
            iTextSharp.text.BaseColor cc = new iTextSharp.text.BaseColor(0);
            if (!string.IsNullOrEmpty(txsty.FontColor))
            {
                // конвертируем цвет
                cc = new iTextSharp.text.BaseColor(0);
            }
            iTextSharp.text.BaseColor back = new iTextSharp.text.BaseColor(0);
            if (!string.IsNullOrEmpty(txsty.UnderlineColor))
            {
                // конвертируем цвет
                back = new iTextSharp.text.BaseColor(0);
            }
            // Position values are read in the form "sub 58%" or "super 58%": the letters, spaces
            // and % are trimmed, and the rest is the size percentage. A value with no number, such
            // as plain "sub", fails to parse and leaves size and rise unchanged.
            if (!string.IsNullOrEmpty(txsty.Position))
            {
                if (txsty.Position.Contains("sub"))
                {
                    // субшрифт
                    float subpc;
                    if (float.TryParse(txsty.Position.Trim(new char[] { ' ', 's', 'u', 'b', '%' }), out subpc))
                    {
                        // With 12 points and "sub 58%", the size drops by 12 × 0.42 = 5.04 to
                        // 6.96, and the text is lowered by half the new size, which is 3.48
                        // points.
                        fontSize -= fontSize * (1 - subpc / 100f);
                        chu.SetTextRise(-fontSize / 2);
                    }
                }
                if (txsty.Position.Contains("super"))
                {
                    // суперфонт
                    float spc;
                    if (float.TryParse(txsty.Position.Trim(new char[] { ' ', 's', 'u', 'p', 'e', 'r', '%' }), out spc))
                    {
                        // With 12 points and "super 58%", the rise is taken from the old size, 12
                        // × 0.42 = 5.04 points, and the size then drops to 6.96.
                        chu.SetTextRise(fontSize * (1 - spc / 100f));
                        fontSize -= fontSize * (1 - spc / 100f);
                    }
                }
            }
            // IDENTITY_H is iTextSharp's Unicode encoding, and true asks for the font to be
            // embedded; the result is assigned only when GetFont returns a font.
            iTextSharp.text.Font font = iTextSharp.text.FontFactory.GetFont(txsty.FontName, BaseFont.IDENTITY_H, true, fontSize, style);
            if (font != null)
            {
                chu.Font = font;
            }
        }

        private AODL.Document.Content.Tables.Table CreateODFTable(XmlDocument inputDocument, AODL.Document.TextDocuments.TextDocument reportDoc, string tableDescription)
        {
            AODL.Document.Content.Tables.Table result = null;
            // Требуется разбор параметров
            // сперва ищем в обрабатываемом XML документе секцию с именем таблицы
            Regex r = new Regex(@"(?<=name=)\w+");
            if (r.IsMatch(tableDescription))
            {
                string tableName = r.Match(tableDescription).Value;
                XmlNode xnTable = inputDocument.SelectSingleNode(string.Format("//{0}", tableName));
                if (xnTable != null)
                {
                    // Each child of columns is one column: its text is the column title, and its
                    // element name is looked up in every row, so
                    // <columns><val>Value</val></columns> with <row><val>7</val></row> puts 7
                    // under "Value".
                    XmlNode xnColumns = xnTable.SelectSingleNode("columns");
                    XmlNodeList xnlRows = xnTable.SelectNodes("rowset/row");
                    if (xnColumns != null && xnlRows != null)
                    {
                        // Rows are created for the data plus two more, and the first of them is
                        // moved into the row header below.
                        AODL.Document.Content.Tables.Table tab = AODL.Document.Content.Tables.TableBuilder.CreateTextDocumentTable(reportDoc, tableName, tableName, xnlRows.Count + 2, xnColumns.ChildNodes.Count, 0d, true, true);
                        string caption = string.Empty;
                        if (xnTable["caption"] != null)
                        {
                            caption = xnTable["caption"].InnerText;
                        }
                        // After this move, header row 0 holds the caption merged over all columns,
                        // and header row 1 holds the column titles.
                        tab.RowHeader.RowCollection.Add(tab.Rows[0]);
                        tab.Rows.Remove(tab.Rows[0]);
                        // Объединим заголовок таблицы в одну ячейку
                        tab.RowHeader.RowCollection[0].MergeCells(reportDoc, 0, xnColumns.ChildNodes.Count, false);
                        // Вставим в него Caption
                        AODL.Document.Content.Text.Paragraph pcap = AODL.Document.Content.Text.ParagraphBuilder.CreateParagraphWithCustomStyle(reportDoc, "tableheader");
                        AODL.Document.Content.Text.FormatedText ft = new AODL.Document.Content.Text.FormatedText(reportDoc, "tableheader", caption);
                        pcap.Content.Add(ft);
                        pcap.ParagraphStyle.ParagraphProperties.Alignment = AODL.Document.Styles.Properties.TextAlignments.center.ToString();
                        pcap.ParagraphStyle.TextProperties.Bold = "bold";
                        pcap.ParagraphStyle.TextProperties.FontSize = "14pt";
                        tab.RowHeader.RowCollection[0].Cells[0].Content.Add(pcap);
                        int nRowCount = 0;
                        int nColumnCount = 0;
                        foreach (XmlNode xn in xnColumns.ChildNodes)
                        {
                            AODL.Document.Content.Text.Paragraph p = AODL.Document.Content.Text.ParagraphBuilder.CreateParagraphWithCustomStyle(reportDoc, "header");
                            p.TextContent.Add(new AODL.Document.Content.Text.FormatedText(reportDoc, "tableheader", xn.InnerText));
                            p.ParagraphStyle.TextProperties.Bold = "bold";
                            p.ParagraphStyle.ParagraphProperties.Alignment = AODL.Document.Styles.Properties.TextAlignments.center.ToString();
                            tab.RowHeader.RowCollection[1].Cells[nColumnCount].Content.Add(p);
                            // Rows are counted from the first body row again for every column, so
                            // the table is filled column by column.
                            nRowCount = 0;
                            foreach (XmlNode rn in xnlRows)
                            {
                                // A row without this column's element leaves its cell empty, but
                                // the counter still advances, so later values stay in their own
                                // rows.
                                if (rn[xn.Name] != null)
                                {
                                    AODL.Document.Content.Text.Paragraph rp = AODL.Document.Content.Text.ParagraphBuilder.CreateParagraphWithCustomStyle(reportDoc, "tablecontents");
                                    rp.TextContent.Add(new AODL.Document.Content.Text.SimpleText(reportDoc, rn[xn.Name].InnerText));
                                    rp.ParagraphStyle.ParagraphProperties.Alignment = AODL.Document.Styles.Properties.TextAlignments.center.ToString();
                                    tab.Rows[nRowCount].Cells[nColumnCount].Content.Add(rp);
                                }
                                nRowCount++;
                            }
                            nColumnCount++;
                        }
                        result = tab;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the PDF version of the table described in CreateODFTable. It uses the same lookup
        /// rules.
        /// </summary>
        private iTextSharp.text.Table CreatePDFTable(XmlDocument inputDocument, string tableDescription)
        {
            iTextSharp.text.Table result = null;
            // Требуется разбор параметров
            // сперва ищем в обрабатываемом XML документе секцию с именем таблицы
            Regex r = new Regex(@"(?<=name=)\w+");
            if (r.IsMatch(tableDescription))
            {
                string tableName = r.Match(tableDescription).Value;
                XmlNode xnTable = inputDocument.SelectSingleNode(string.Format("//{0}", tableName));
                if (xnTable != null)
                {
                    XmlNode xnColumns = xnTable.SelectSingleNode("columns");
                    XmlNodeList xnlRows = xnTable.SelectNodes("rowset/row");
                    if (xnColumns != null && xnlRows != null)
                    {
                        // iTextSharp table with one column per columns child and the row count
                        // plus two rows: row 0 holds the caption spanning all columns, row 1 the
                        // bold column titles, and rows 2 onward the data, each placed by explicit
                        // row and column.
                        iTextSharp.text.Table itstable = new iTextSharp.text.Table(xnColumns.ChildNodes.Count, xnlRows.Count + 2);
                        string caption = string.Empty;
                        itstable.Cellpadding = 2;
                        itstable.Cellspacing = 2;
                        itstable.Width = 100;
                        if (xnTable["caption"] != null)
                        {
                            caption = xnTable["caption"].InnerText;
                        }
                        Chunk cap = new Chunk(caption, FontFactory.GetFont("Times New Roman", BaseFont.IDENTITY_H, true, 14, iTextSharp.text.Font.BOLD));
                        Cell capc = new Cell(cap);
                        capc.Header = true;
                        capc.Colspan = xnColumns.ChildNodes.Count;
                        capc.HorizontalAlignment = Element.ALIGN_CENTER;
                        capc.VerticalAlignment = Element.ALIGN_MIDDLE;
                        itstable.AddCell(capc);
                        itstable.EndHeaders();
                        int nRowCount = 0;
                        int nColumnCount = 0;
                        foreach (XmlNode xn in xnColumns.ChildNodes)
                        {
                            // Row counting restarts at 1 for every column: the title goes to row 1
                            // and the row values to rows 2 onward.
                            nRowCount = 1;
                            cap = new Chunk(xn.InnerText, FontFactory.GetFont("Times New Roman", BaseFont.IDENTITY_H, true, 12, iTextSharp.text.Font.BOLD));
                            capc = new Cell(cap);
                            capc.Header = true;
                            capc.HorizontalAlignment = Element.ALIGN_CENTER;
                            capc.VerticalAlignment = Element.ALIGN_MIDDLE;
                            itstable.AddCell(capc, nRowCount, nColumnCount);
                            if (nRowCount == 1)
                            {
                                itstable.EndHeaders();
                            }
                            nRowCount++;
                            foreach (XmlNode rn in xnlRows)
                            {
                                // A missing value leaves the cell out, but the row counter still
                                // advances, so later values keep their rows.
                                if (rn[xn.Name] != null)
                                {
                                    cap = new Chunk(rn[xn.Name].InnerText, FontFactory.GetFont("Times New Roman", BaseFont.IDENTITY_H, true, 12));
                                    capc = new Cell(cap);
                                    capc.VerticalAlignment = Element.ALIGN_MIDDLE;
                                    capc.HorizontalAlignment = Element.ALIGN_CENTER;
                                    itstable.AddCell(capc, nRowCount, nColumnCount);
                                }
                                nRowCount++;
                            }
                            nColumnCount++;
                        }
                        result = itstable;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Imitates an ODF tab in the PDF with space chunks. It measures the current line width in
        /// par, converts each stop position from cm to points and takes the first stop beyond that
        /// width. Text held back for a pending center or right tab is placed before that stop
        /// first, and the current tab is then applied to the first stop beyond the new position: a
        /// left stop pads with spaces up to it, a center or right stop starts a new held-back
        /// phrase, and other types add nothing.
        /// </summary>
        private void ProcessTabs(iTextSharp.text.Paragraph par, AODL.Document.Styles.Properties.TextProperties tprop, string textStyle)
        {
            float curpos = 0;
            float width = 0;
            int spaces = 0;
            iTextSharp.text.Chunk itc = null;
            foreach (iTextSharp.text.Chunk ic in par.Chunks)
            {
                // A line break starts a new line, so the width is counted from zero at the last
                // Newline chunk, to which the break's own width is then added.
                if (ic.Content == iTextSharp.text.Chunk.Newline.Content)
                {
                    curpos = 0;
                }
                curpos += ic.GetWidthPoint();
            }
            // Stops are walked in collection order; a stop whose position does not parse is
            // skipped, and the search ends once a stop beyond the current width has been handled.
            if (mTSSCol.Count > 0)
            {
                foreach (AODL.Document.Styles.TabStopStyle ts in mTSSCol)
                {
                    string pss = ts.Position.Replace("cm", "");
                    float pos = 0;
                    if (float.TryParse(pss, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out pos))
                    {
                        // Centimetres to points: 72 / 2.54 = 28.346457, so a stop at "5cm" lies at
                        // 141.73 points.
                        pos *= 28.346457f;
                        if (pos > curpos)
                        {
                            // Example: held text 30 points wide, current width 100, right stop at
                            // 5cm (141.73). The text starts at 111.73; with a 3-point space,
                            // (111.73 − 100) / 3 = 3.9 truncates to 3, plus one gives 4 spaces,
                            // and the position becomes 141.73. A center stop would start the same
                            // text 15 points later, at 126.73.
                            if (mPendingTab == TabType.Right || mPendingTab == TabType.Center)
                            {
                                foreach (iTextSharp.text.Chunk ic in mT2Tphrase.Chunks)
                                {
                                    width += ic.GetWidthPoint();
                                }
                                float toffset = 0;
                                switch (mPendingTab)
                                {
                                    case TabType.Center:
                                        toffset = pos - width / 2;
                                        break;
                                    case TabType.Right:
                                        toffset = pos - width;
                                        break;
                                }
                                // When the text is wider than the room between the current
                                // position and the stop, it starts at the stop itself.
                                if (toffset < curpos) { toffset = pos; }
                                itc = new iTextSharp.text.Chunk(' ');
                                FormatChunk(textStyle, tprop, ref itc);
                                // Truncating and adding one means the padding is never shorter
                                // than the gap.
                                spaces = (int)((toffset - curpos) / itc.GetWidthPoint()) + 1;
                                iTextSharp.text.Chunk itc2 = new iTextSharp.text.Chunk(new string(' ', spaces));
                                FormatChunk(textStyle, tprop, ref itc2);
                                par.Add(itc2);
                                // The position moves past the placed text, so the current tab is
                                // applied to a stop after it.
                                curpos = toffset + width;
                                mPendingTab = TabType.None;
                                par.Add(mT2Tphrase);
                                mT2Tphrase = null;
                            }
                            // Checked again because placing held-back text may have moved the
                            // position past this stop, in which case the loop goes on to a later
                            // stop.
                            if (pos > curpos)
                            {
                                switch (ts.Type)
                                {
                                    // Left stop: spaces pad the line up to the stop by the same
                                    // truncate-plus-one rule, and text that follows is added to
                                    // the paragraph normally.
                                    case "left":
                                        {
                                            itc = new iTextSharp.text.Chunk(' ');
                                            FormatChunk(textStyle, tprop, ref itc);
                                            spaces = (int)((pos - curpos) / itc.GetWidthPoint()) + 1;
                                            iTextSharp.text.Chunk itc1 = new iTextSharp.text.Chunk(new string(' ', spaces));
                                            FormatChunk(textStyle, tprop, ref itc1);
                                            par.Add(itc1);
                                            mPendingTab = TabType.Left;
                                            mT2Tphrase = null;
                                        }
                                        break;
                                    // Center or right stop: the text that follows is collected in
                                    // a new phrase until its width is known.
                                    case "center":
                                        {
                                            mPendingTab = TabType.Center;
                                            mT2Tphrase = new iTextSharp.text.Phrase();
                                        }
                                        break;
                                    case "right":
                                        {
                                            mT2Tphrase = new iTextSharp.text.Phrase();
                                            mPendingTab = TabType.Right;
                                        }
                                        break;
                                    // Other stop types, such as "char", add no padding but still
                                    // end the search.
                                    default:
                                        break;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Without tab stops in the paragraph style, a tab becomes eight spaces.
                par.Add(new iTextSharp.text.Chunk("        "));
            }
        }

        /// <summary>
        /// Adds a chunk for a text piece, in the named text style, to the paragraph. While a center
        /// or right tab is waiting, the chunk goes into mT2Tphrase instead, so it can be placed when
        /// the next tab is processed or the paragraph ends.
        /// </summary>
        private void CreateChunk(iTextSharp.text.Paragraph par, AODL.Document.Content.Text.IText t, AODL.Document.Styles.Properties.TextProperties tprop, string textStyle)
        {
            iTextSharp.text.Chunk itc = new iTextSharp.text.Chunk(t.Text);
            FormatChunk(textStyle, tprop, ref itc);
            // Text is routed by the pending tab only; after a left tab it goes straight into the
            // paragraph, because the padding is already in place.
            if ((mPendingTab == TabType.Center) || (mPendingTab == TabType.Right))
            {
                if (mT2Tphrase != null)
                {
                    mT2Tphrase.Add(itc);
                }
            }
            else
            {
                par.Add(itc);
            }

        }

        /// <summary>
        /// Processes one content collection, which is the document body or a table cell, and calls
        /// itself for nested tables. Paragraphs get their placeholders replaced and, in PDF mode,
        /// are rebuilt as iTextSharp paragraphs; table and chart markers are turned into content.
        /// Replacements of marker paragraphs are only recorded during the loop and are applied
        /// after it, so the collection is not changed while foreach enumerates it.
        /// </summary>
        private void ProcessContentCollection(XmlDocument inputDocument, AODL.Document.TextDocuments.TextDocument reportDoc, AODL.Document.Content.ContentCollection collection)
        {
            // The key is the index of a marker paragraph in collection, and the value is the table
            // that replaces it.
            Dictionary<int, AODL.Document.Content.Tables.Table> newtables = new Dictionary<int, AODL.Document.Content.Tables.Table>();
            // chartindex, fs and img belong to this call, so each collection, including each cell,
            // handles its own chart marker; with several markers in one collection, only the index
            // of the last one is kept.
            int chartindex = 0;
            FileStream fs = null;
            string img = null;
            foreach (AODL.Document.Content.IContent ic in collection)
            {
                if (ic is AODL.Document.Content.Text.Paragraph)
                {
                    if (((AODL.Document.Content.Text.Paragraph)ic).TextContent != null)
                    {
                        // Обрабатываем параграфы
                        // разбор подстановок из XML выполняется только внутри параграфов, а не для всего отчётного листа!!!
                        AODL.Document.Content.Text.ITextCollection it = ((AODL.Document.Content.Text.Paragraph)ic).TextContent;
                        iTextSharp.text.Paragraph par = new iTextSharp.text.Paragraph();
                        AODL.Document.Styles.Properties.TextProperties tprop = null;
                        // Style resolution also resets mTSSCol, so each PDF paragraph sees only
                        // its own tab stops.
                        if (mPDFmode)
                        {
                            tprop = FormatParagraph(ic.StyleName, ref par);
                        }
                        foreach (AODL.Document.Content.Text.IText i in it)
                        {
                            if (i is AODL.Document.Content.Text.SimpleText)
                            {
                                if (!string.IsNullOrEmpty(i.Text))
                                {
                                    // подстановка данных
                                    i.Text = ReplaceXmlData(inputDocument, i.Text);
                                    if (mPDFmode)
                                    {
                                        // Each text piece becomes a chunk in the piece's own text
                                        // style, layered over the paragraph defaults.
                                        CreateChunk(par, i, tprop, i.StyleName);
                                    }
                                }
                            }
                            if (i is AODL.Document.Content.Text.FormatedText)
                            {
                                AODL.Document.Content.Text.FormatedText ft = i as AODL.Document.Content.Text.FormatedText;
                                // Formatted text is entered one level deep, and its pieces are
                                // styled with the formatted text's style name.
                                foreach (AODL.Document.Content.Text.IText ti in ft.TextContent)
                                {
                                    if (!string.IsNullOrEmpty(ti.Text))
                                    {
                                        // подстановка данных
                                        ti.Text = ReplaceXmlData(inputDocument, ti.Text);
                                        if (mPDFmode)
                                        {
                                            CreateChunk(par, ti, tprop, i.StyleName);
                                        }
                                    }
                                    // A tab inside formatted text advances to the next tab stop in
                                    // the PDF, just like a tab directly in the paragraph below.
                                    if (ti is AODL.Document.Content.Text.TextControl.TabStop && mPDFmode)
                                    {
                                        ProcessTabs(par, tprop, i.StyleName);
                                    }
                                }
                            }
                            if (i is AODL.Document.Content.Text.TextControl.TabStop && mPDFmode)
                            {
                                ProcessTabs(par, tprop, i.StyleName);
                            }
                            if (i is AODL.Document.Content.Text.TextControl.LineBreak && mPDFmode)
                            {
                                // A line break becomes a Newline chunk, which ProcessTabs also
                                // uses to restart its width count.
                                par.Add(iTextSharp.text.Chunk.Newline);
                            }
                            // The marker checks run on every text piece, including pieces already
                            // filled in by ReplaceXmlData.
                            if (i.Text != null)
                            {
                                // парсинг таблиц
                                Regex r = new Regex(@"@table[\s\w\d,_=]+@");
                                Match m = r.Match(i.Text.ToString());
                                if (m != null && m.Success)
                                {
                                    AODL.Document.Content.Tables.Table tab = CreateODFTable(inputDocument, reportDoc, m.Value);
                                    if (tab != null)
                                    {
                                        // Two table markers in pieces of the same paragraph give
                                        // the same key, and Dictionary.Add then throws, which ends
                                        // the build through the catch in Build.
                                        newtables.Add(collection.IndexOf(ic), tab);
                                    }
                                    if (mPDFmode)
                                    {
                                        iTextSharp.text.Table itt = CreatePDFTable(inputDocument, m.Value);
                                        if (itt != null)
                                        {
                                            mDoc.Add(itt);
                                            // In the PDF the table goes straight into mDoc, and
                                            // starting a new paragraph drops the chunks collected
                                            // so far, including the marker text, so the marker is
                                            // not printed; when no table is built, the marker text
                                            // stays.
                                            par = new iTextSharp.text.Paragraph();
                                        }
                                    }
                                }
                                if (i.Text.IndexOf("@chart@") != -1)
                                {
                                    try
                                    {
                                        // The temporary image file is registered for deletion at
                                        // once, whether or not data is written to it.
                                        img = Path.GetTempFileName();
                                        mTempFiles.Add(img);
                                        XmlNode xedata = inputDocument.SelectSingleNode("//chart");
                                        if (xedata != null)
                                        {
                                            XmlNode xc = xedata.SelectSingleNode("hexdata");
                                            if (xc != null)
                                            {
                                                string idata = xc.InnerText;
                                                fs = new FileStream(img, FileMode.Create);
                                                // Two hex digits make one byte, so "FF0A" gives 255
                                                // and 10; with an odd length the last digit is
                                                // ignored. Any error in this block is swallowed.
                                                byte[] rd = new byte[idata.Length / 2];
                                                for (int j = 0; j < rd.Length; j++)
                                                {
                                                    rd[j] = byte.Parse(idata.Substring(j * 2, 2), System.Globalization.NumberStyles.HexNumber);
                                                }
                                                fs.Write(rd, 0, rd.Length);
                                                fs.Close();
                                            }
                                        }
                                    }
                                    catch { }
                                    // The index is taken in collection, where the paragraph is
                                    // replaced, also inside a table cell.
                                    chartindex = collection.IndexOf(ic);
                                    if (mPDFmode)
                                    {
                                        // Without chart data there is no image to put in the PDF.
                                        if (fs != null)
                                        {
                                            // The image is added to mDoc at the marker's place,
                                            // and the current paragraph is restarted, which drops
                                            // the marker text.
                                            iTextSharp.text.Image itim = iTextSharp.text.Image.GetInstance(img);
                                            itim.Alignment = Element.ALIGN_MIDDLE;
                                            mDoc.Add(itim);
                                        }
                                        par = new iTextSharp.text.Paragraph();
                                    }
                                }
                            }
                        }
                        if (mPDFmode)
                        {
                            // Text held back for a center or right tab with no tab after it is
                            // placed at that tab's stop when the paragraph ends.
                            if (mT2Tphrase != null) { ProcessTabs(par, tprop, null); }
                            // Every processed paragraph is added to mDoc, including one left with
                            // no chunks.
                            mDoc.Add(par);
                        }
                    }
                }
                // Template tables are entered so that placeholders in their cells are replaced
                // too; in PDF mode the cell paragraphs are written to mDoc one after another, not
                // as a table.
                if (ic is AODL.Document.Content.Tables.Table)
                {
                    AODL.Document.Content.Tables.Table itab = ic as AODL.Document.Content.Tables.Table;
                    if (itab.RowHeader != null)
                    {
                        foreach (AODL.Document.Content.Tables.Row irow in itab.RowHeader.RowCollection)
                        {
                            foreach (AODL.Document.Content.Tables.Cell icell in irow.Cells)
                            {
                                ProcessContentCollection(inputDocument, reportDoc, icell.Content);
                            }
                        }
                    }
                    if (itab.Rows != null)
                    {
                        foreach (AODL.Document.Content.Tables.Row irow in itab.Rows)
                        {
                            foreach (AODL.Document.Content.Tables.Cell icell in irow.Cells)
                            {
                                ProcessContentCollection(inputDocument, reportDoc, icell.Content);
                            }
                        }
                    }
                }
            }
            // Each marker paragraph is swapped for its table at the same index, so other content
            // keeps its position.
            foreach (KeyValuePair<int, AODL.Document.Content.Tables.Table> kvp in newtables)
            {
                collection.RemoveAt(kvp.Key);
                collection.Insert(kvp.Key, kvp.Value);
            }
            // разместим в документе графики, если есть
            AODL.Document.Content.Text.Paragraph p = AODL.Document.Content.Text.ParagraphBuilder.CreateStandardTextParagraph(reportDoc);
            // img is set when a "@chart@" paragraph was found, fs only when chart data was written;
            // without data the marker paragraph is replaced by an empty one.
            if (img != null)
            {
                p = AODL.Document.Content.Text.ParagraphBuilder.CreateStandardTextParagraph(reportDoc);
                if (fs != null)
                    p.Content.Add(new Frame(reportDoc, "frame1", "Chart", img));
                // Only the last chart marker of this collection is replaced; the Frame refers to
                // the temporary image file.
                collection.RemoveAt(chartindex);
                collection.Insert(chartindex, p);
            }
        }
        #endregion
    }
}
