/*
 * Builds HTML reports from an XML document by running a user-chosen XSLT template, remembering one
 * template path per report key in the persisted SavedContainer<Options> list as "key=path"
 * entries. Build looks up the template through GetTemplateFor and asks for one through the
 * file-picking SelectTemplateFor when it is missing. It then transforms the document into a file
 * the user picks in a save dialog, writes an optional chart image next to it and opens the result
 * with the shell. The format-selection members all report the single GUID taken from PluginInfo,
 * and Dispose saves the template list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml;
using System.Xml.Xsl;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Report.Html
{
    public class LibHtml : LibraryControlBase, IReportBuilder
    {
        /// <summary>
        /// Fixed plugin GUID copied from PluginInfo; it is the only format id this builder reports
        /// or accepts.
        /// </summary>
        private Guid mHtmlId;

        public LibHtml(IHostWindow hostWindow)
            : base(hostWindow)
        {
            // PluginInfo.Guid returns the same constant on every call, so mHtmlId always equals
            // the id PluginInfo advertises.
            mPluginInfo = new PluginInfo();
            mHtmlId = mPluginInfo.Guid;
        }

        protected override Control MainControlCreate()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void Dispose()
        {
            base.Dispose();

            // Persists the template list after base cleanup, so paths chosen through
            // SelectTemplateFor are kept for the next run.
            SavedContainer<Options>.Save();
        }

        #region Implementation of IReportBuilder

        #region Implementation of IFormatDescription

        /// <summary>
        /// Описание формата.
        /// </summary>
        public string FormatDescription
        {
            get { return "Формат документа: HTML"; }
        }

        /// <summary>
        /// Returns the path stored for a key, or an empty string if none. Matching is on "key=", so
        /// key "A" does not match "AB=..."; the last match wins. Only "key=" is removed.
        /// </summary>
        public string  GetTemplateFor(string key)
        {
            var first = string.Empty;

            foreach (var item in SavedContainer<Options>.Instance.ReportTemplates)
            {
                if (item.StartsWith(key + "="))
                {
                    first = item.Replace(key+"=", "");
                }
            }
            return first;
        }

        /// <summary>
        /// Replaces at most one entry, the last one whose text starts with "key=", then appends
        /// "key=value"; earlier entries for the same key stay in the list.
        /// </summary>
        public void SelectTemplateFor(string key, string value)
        {
            int index = -1;
            for (var i = 0; i < SavedContainer<Options>.Instance.ReportTemplates.Count; i++)
            {
                if (SavedContainer<Options>.Instance.ReportTemplates[i].StartsWith(key + "="))
                    index = i;
            }
            // Example: with entries ["A=x", "A=y"], selecting A=z removes "A=y" and appends "A=z",
            // giving ["A=x", "A=z"]; GetTemplateFor still returns z because it keeps the last
            // match.
            if (index >= 0)
                SavedContainer<Options>.Instance.ReportTemplates.RemoveAt(index);
            SavedContainer<Options>.Instance.ReportTemplates.Add(key + "=" + value);
        }
        /// <summary>
        /// Lets the user pick an .xslt file for key and stores it; cancelling, or a name that does
        /// not exist when the dialog closes, leaves the stored entry as it was.
        /// </summary>
        public void SelectTemplateFor(string key)
        {
            var openFileDialog = new OpenFileDialog();


            openFileDialog.CheckFileExists = true;

            openFileDialog.CheckPathExists = true;

            openFileDialog.DefaultExt = ".xslt";

            openFileDialog.Filter = "XSLT files (*.xslt)|*.xslt";

            openFileDialog.FilterIndex = 1;

            openFileDialog.InitialDirectory = Application.ExecutablePath; ;


            openFileDialog.RestoreDirectory = true;

            openFileDialog.ShowReadOnly = true;

            openFileDialog.Title = string.Format("Выбор шаблона для \"{0}\"", key);

            var fileName = GetTemplateFor(key);
            // With no stored template the dialog starts in the assembly folder, or its Resources
            // subfolder when that exists, preselecting html_report.xslt; otherwise it opens in the
            // folder of the stored template.
            if (string.IsNullOrEmpty(fileName))
            {
                var executable = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (Directory.Exists(Path.Combine(executable, "Resources")))
                    executable = Path.Combine(executable, "Resources");
                openFileDialog.InitialDirectory = executable;
                openFileDialog.FileName = "html_report.xslt";
            }
            else
                openFileDialog.InitialDirectory = Path.GetDirectoryName(fileName);
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(openFileDialog.FileName))
                {
                    SelectTemplateFor(key, openFileDialog.FileName);
                }
            }
            openFileDialog.Dispose();
        }

        /// <summary>
        /// Формирование документа на основе входящих данных.
        /// </summary>
        /// <param name="inputDocument">Входящие данные.</param>
        public void Build(XmlDocument inputDocument, string key)
        {
            // If the stored path is empty or the file is gone, the user is prompted, and the path
            // is read again because the prompt may have changed it. If it is still empty Build
            // produces nothing; a stale path that is kept makes the load below fail, and the catch
            // logs it.
            var fileName = GetTemplateFor(key);
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                SelectTemplateFor(key);
            }
            fileName = GetTemplateFor(key);
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    var document = inputDocument;
                    // true enables XSLT debugging support; the stylesheet is read as UTF-8, and
                    // both readers are closed once Load has compiled it.
                    var transform = new XslCompiledTransform(true);
                    var reader = new StreamReader(fileName, System.Text.Encoding.UTF8);
                    var xtrReader = XmlReader.Create(reader);
                    transform.Load(xtrReader);
                    xtrReader.Close();
                    reader.Close();
                    // The template is read a second time as plain text for the regex scan below.
                    var streamReader = new StreamReader(fileName);
                    var template = streamReader.ReadToEnd();
                    streamReader.Close();
                    // Matches the text between href=" and a closing quote when it ends in .css, so
                    // href="css/report.css" yields css/report.css.
                    var regex = new System.Text.RegularExpressions.Regex("(?<=href=\").+?\\.css(?=\")");
                    var cssFiles = new List<string>();
                    foreach (System.Text.RegularExpressions.Match cssFile in regex.Matches(template))
                    {
                        cssFiles.Add(cssFile.Value);
                    }
                    using (var saveFileDialog = new SaveFileDialog())
                    {
                        saveFileDialog.AddExtension = true;

                        saveFileDialog.CheckPathExists = true;

                        saveFileDialog.DefaultExt = ".html";

                        saveFileDialog.Filter = "HTML files (*.html;*.htm)|*.html;*.htm";
                        saveFileDialog.FilterIndex = 1;

                        saveFileDialog.OverwritePrompt = true;

                        saveFileDialog.RestoreDirectory = true;

                        saveFileDialog.Title = string.Format("Сохранение документа \"{0}\"", key);

                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // Saving into the template folder is refused: both paths are
                            // lower-cased and compared by substring, so C:\Tpl\out.html is
                            // rejected when the template lives in C:\Tpl.
                            var templateFolder = Path.GetDirectoryName(fileName).ToLower();
                            if (!saveFileDialog.FileName.ToLower().Contains(templateFolder))
                            {
                                XmlWriter writer = new XmlTextWriter(saveFileDialog.FileName, System.Text.Encoding.UTF8);
                                // The first chart element, if any, gets a child file element
                                // holding the image name (report.html gives report.png) before the
                                // transform, so the stylesheet can link the image. The element is
                                // added to the caller's own document, since document is the same
                                // reference.
                                var node = document.SelectSingleNode("//chart");
                                var image = Path.ChangeExtension(saveFileDialog.FileName, ".png");
                                if (node != null)
                                {
                                    node.AppendChild(document.CreateElement("file")).InnerText = Path.GetFileName(image);
                                }
                                transform.Transform(document, writer);
                                writer.Close();
                                if (node != null)
                                {
                                    // hexdata holds the image as two hex digits per byte, so
                                    // "89AB" becomes bytes 0x89 and 0xAB. An odd trailing digit is
                                    // dropped by the integer division, and a non-hex pair throws
                                    // FormatException, which the catch logs.
                                    var hexdata = node.SelectSingleNode("hexdata");
                                    if (hexdata != null)
                                    {
                                        var value = hexdata.InnerText;
                                        var stream = new FileStream(image, FileMode.Create);
                                        var result = new byte[value.Length/2];
                                        for (var i = 0; i < result.Length; i++)
                                        {
                                            result[i] = byte.Parse(value.Substring(i*2, 2),System.Globalization.NumberStyles.HexNumber);
                                        }
                                        stream.Write(result, 0, result.Length);
                                        stream.Close();
                                    }
                                }
                                // Reached only after the transform and any image write have
                                // finished without an exception.
                                ServiceApplication.Core.AppOptions.OpenWithShell(saveFileDialog.FileName);
                            }
                            else
                                MessageBox.Show(mHostWindow.Win, "Получившийся файл не может быть сохранён в каталог шаблонов.", "Сохранение документа", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure in loading, transforming or writing is logged and not rethrown,
                    // so the caller gets no signal that the report was not produced.
                    EventLogger.Instance.Log(e);
                }
            }
        }

        #endregion

        #region Implementation of IPluginTransport

        /// <summary>
        /// Поддерживаемые форматы.
        /// </summary>
        /// <param name="guids">Внутренние идентификаторы.</param>
        /// <param name="formats">Наименования форматов.</param>
        public void SupportedFormats(out Guid[] guids, out string[] formats)
        {
            formats = new[] { "HTML" };
            guids = new[] { mHtmlId };
        }

        /// <summary>
        /// Выбор формата по идентификатору.
        /// </summary>
        /// <param name="formatId">Внутренний идентификатор формата.</param>
        public bool SelectFormatById(Guid formatId)
        {
            // Only the GUID from PluginInfo selects this builder; any other id returns false.
            return mHtmlId == formatId;
        }

        /// <summary>
        /// Возвращает выбранный формат.
        /// </summary>
        /// <param name="id">Идентификатор формата.</param>
        /// <param name="format">Описание формата.</param>
        public void GetCurrentFormat(out Guid id, out string format)
        {
            id = mHtmlId;
            format = "HTML";
        }

        #endregion

        #endregion
    }
}
