/*
 * Builds RTF reports by filling an RTF template, chosen per report key, with data from an XML
 * document, then asks where to save the result and opens it. Template choices are kept as
 * "key=path" strings in the shared SavedContainer<Options> list. GetTemplateFor reads that list,
 * both SelectTemplateFor overloads write it, and Dispose persists it. Build first gets the
 * template, prompting for one if needed. It then inserts tables from /data/pointsTable at an
 * @table...@ marker, replaces #xpath# placeholders with node text, inserts a PNG chart after
 * @chart@, and saves the file. The format members expose one format, RTF, under the id taken from
 * PluginInfo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core;
using ServiceApplication.Types;


namespace ServiceApplication.Report.Rtf
{
	public class LibRtf : LibraryControlBase, IReportBuilder
    {
	    /// <summary>
	    /// Format id reported by SupportedFormats and GetCurrentFormat and compared in
	    /// SelectFormatById. It is copied from PluginInfo.Guid, so it equals the id the plugin is
	    /// registered under.
	    /// </summary>
	    private Guid mRtfId;

	    public LibRtf(IHostWindow hostWindow): base(hostWindow)
	    {
            // The descriptor is stored in the base-class field before its Guid is read on the next
            // line.
            mPluginInfo = new PluginInfo();
            mRtfId = mPluginInfo.Guid;
	    }

        protected override Control MainControlCreate()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region IReportBuilder Members

	    /// <summary>
	    /// The options are saved after base disposal, so template choices made in this session
	    /// through SelectTemplateFor are persisted.
	    /// </summary>
	    public override void Dispose()
	    {
 	        base.Dispose();
            SavedContainer<Options>.Save();
	    }

	    public string FormatDescription
        {
	        get { return "Формат документа: RTF"; }
	    }

        /// <summary>
        /// Returns the path of the last entry starting with "key=", or an empty string when none
        /// matches. The trailing '=' keeps key "a" from matching an "ab=..." entry. Replace strips
        /// every "key=" in the entry, so "a=C:\r.rtf" yields "C:\r.rtf".
        /// </summary>
        public string GetTemplateFor(string key)
        {
            string template_path = string.Empty;
            foreach (string pair in SavedContainer<Options>.Instance.ReportTemplates)
                if (pair.StartsWith(key + "="))
                    template_path = pair.Replace(key + "=", "");

            return template_path;            
        }
        /// <summary>
        /// Removes the last existing entry for key, because repl_index ends at the highest matching
        /// index, and then appends "key=value" at the end. GetTemplateFor also takes the last
        /// match, so it sees the new value.
        /// </summary>
        public void SelectTemplateFor(string key, string value)
        {
            int repl_index = -1;
            for (int i = 0; i < SavedContainer<Options>.Instance.ReportTemplates.Count; i++)
                if (SavedContainer<Options>.Instance.ReportTemplates[i].StartsWith(key + "="))
                    repl_index = i;

            if (repl_index >= 0)
                SavedContainer<Options>.Instance.ReportTemplates.RemoveAt(repl_index);
            
            SavedContainer<Options>.Instance.ReportTemplates.Add(key + "=" + value);
        }
        /// <summary>
        /// Prompts for an existing .rtf file and stores it for key only when the dialog returns OK
        /// and the file exists; on cancel the stored entry is left as it was. The dialog opens in
        /// the current template's folder, or, when none is set, in the assembly folder or its
        /// Resources subfolder if that exists.
        /// </summary>
        public void SelectTemplateFor(string key)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            dlg.DefaultExt = ".rtf";
            dlg.Filter = "RTF files (*.rtf)|*.rtf";
            dlg.FilterIndex = 1;
            dlg.InitialDirectory = Application.ExecutablePath;
            dlg.RestoreDirectory = true;
            dlg.ShowReadOnly = true;
            dlg.Title = string.Format("Выбор шаблона для \"{0}\"", key);

            string templateFile = GetTemplateFor(key);
            if (string.IsNullOrEmpty(templateFile))
            {
                string reportTemplatesDir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                if (Directory.Exists(Path.Combine(reportTemplatesDir, "Resources")))
                    reportTemplatesDir = Path.Combine(reportTemplatesDir, "Resources");
                dlg.InitialDirectory = reportTemplatesDir;                
            }
            else
                dlg.InitialDirectory = Path.GetDirectoryName(templateFile);

            if (dlg.ShowDialog() == DialogResult.OK)
                if (File.Exists(dlg.FileName))
                    SelectTemplateFor(key, dlg.FileName);            

            dlg.Dispose();
        }

        /// <summary>
        /// Создание RTF документа на основе XML и шаблона отчёта, выбранного для ключа.
        /// </summary>
        public void Build(XmlDocument inputDocument, string key)
        {
            // A prompt appears only when no template is stored or the stored file is gone. The
            // path is read again afterwards because the prompt may have changed it. If the user
            // cancelled, nothing is built and no message is shown.
            string templateFile = GetTemplateFor(key);
            if ((string.IsNullOrEmpty(templateFile) || !File.Exists(templateFile)))
                SelectTemplateFor(key);

            templateFile = GetTemplateFor(key);
            if ((!string.IsNullOrEmpty(templateFile)) && File.Exists(templateFile))
            {
                // The whole template is held in one StringBuilder, and tables, placeholder values
                // and the chart are edited into it in that order before saving.
                StreamReader template = new StreamReader(templateFile);
                StringBuilder result = new StringBuilder(template.ReadToEnd());
                template.Close();
                template.Dispose();
                
                // Tables are inserted before placeholder substitution, and only when the input has
                // /data/pointsTable nodes; otherwise an @table marker stays in the text.
                XmlNodeList xml_data_tables = inputDocument.SelectNodes("/data/pointsTable");
                if (xml_data_tables.Count > 0)
                    WriteTables(xml_data_tables, ref result);

                // Поиск мест для подстановки значений из XML в документе
                Regex regex = new Regex(@"(?<=#)[a-zA-Z0-9/]+(?=#)");

                // Each placeholder is #path#, where path (letters, digits and '/') is run as an
                // XPath against the whole input, e.g. #data/name#. Matches are taken from a
                // snapshot of the text, so a path that appears twice is replaced everywhere on its
                // first match and later Replace calls find nothing.
                foreach (Match match in regex.Matches(result.ToString()))
                {
                    string path = match.Value;
                    XmlNode node = inputDocument.SelectSingleNode(path);
                    // A missing node, or one with empty text, becomes a single space, so no
                    // placeholder remains. Otherwise a node with children is written as its
                    // children's texts joined by commas: <p><i>1</i><i>2</i></p> gives "1,2". An
                    // element holding plain text has one text child, so <p>5</p> gives "5".
                    if (node != null)
                    {
                        if (node.InnerText != string.Empty)
                            if (node.HasChildNodes)
                            {
                                List<string> list = new List<string>();
                                for (XmlNode child = node.FirstChild; child != null; child = child.NextSibling)
                                    list.Add(child.InnerText);

                                result.Replace("#" + path + "#", RtfDataConverter.String2Ascii(string.Join(",", list.ToArray())));
                            }
                            else
                                result.Replace("#" + path + "#", RtfDataConverter.String2Ascii(node.InnerText));
                        else
                            result.Replace("#" + path + "#", RtfDataConverter.String2Ascii(" "));
                    }
                    else
                        result.Replace("#" + path + "#", RtfDataConverter.String2Ascii(" "));
                }

                // The snapshot is taken after substitution, so indexes found in it are valid in
                // result. The marker is acted on only past position 0, and the picture goes right
                // after the first '}' that follows @chart@.
                string document = result.ToString();
                int index_chart = document.IndexOf("@chart@");
                if (index_chart > 0)
                {
                    int position = document.IndexOf('}', index_chart) + 1;
                    // The chart is inserted only when /data/chart/hexdata exists, and its text
                    // becomes the body of a \pngblip picture, so it must be PNG bytes written as
                    // hex. The marker is removed whether or not a chart was inserted.
                    XmlNode chart = inputDocument.SelectSingleNode("/data/chart/hexdata");
                    if (chart != null)
                        result.Insert(position, "\\par \n\\pard\\plain\\absw8999\\absh-4499\\nowrap\\pvpara\\posyt\\phcol\\posxc{\\*\\flymaincnt0\\flyvert12385\\flyhorz43010\\flyanchor0\\flycntnt}{\\*\\shppict{\\pict\\picscalex100\\picscaley100\\piccropl0\\piccropr0\\piccropt0\\piccropb0\\picw600\\pich300\\picwgoal8999\\pichgoal4499\\pngblip\n" + chart.InnerText + "}}\n\\pard");
                    result.Replace("@chart@", "");
                }

                SaveFileDialog dlgSave = new SaveFileDialog();

                dlgSave.AddExtension = true;
                dlgSave.CheckPathExists = true;
                dlgSave.DefaultExt = ".rtf";
                dlgSave.Filter = "RTF files (*.rtf)|*.rtf";
                dlgSave.FilterIndex = 1;
                dlgSave.OverwritePrompt = true;
                dlgSave.RestoreDirectory = true;
                dlgSave.Title = string.Format("Сохранение документа \"{0}\"", key);

                // The file is written only when the chosen path does not contain the template
                // folder as a case-insensitive substring, which keeps outputs out of that folder;
                // the file is then opened with the shell. Cancelling writes nothing, and a refused
                // path shows a message and returns without writing.
                if (dlgSave.ShowDialog() == DialogResult.OK)
                {
                    string templatesPath = Path.GetDirectoryName(templateFile).ToLower();
                    
                    if (!dlgSave.FileName.ToLower().Contains(templatesPath))
                    { 
                    
                        StreamWriter output = new StreamWriter(dlgSave.FileName);
                        output.Write(result.ToString());
                        output.Close();
                        output.Dispose();

                        ServiceApplication.Core.AppOptions.OpenWithShell(dlgSave.FileName);
                        return;
                    }
                    else
                        MessageBox.Show(mHostWindow.Win, "Получившийся файл не может быть сохранён в каталог шаблонов.", "Сохранение документа", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
        /// <summary>
        /// Only one format, "RTF", is offered, with mRtfId as its id. SelectFormatById just reports
        /// whether the given id is that one and changes no state.
        /// </summary>
        public void SupportedFormats(out Guid[] guids, out string[] formats)
        {
            formats = new string[] { "RTF" };
            guids = new Guid[] { mRtfId };
        }
        public bool SelectFormatById(Guid formatId)
        {
 	        return (mRtfId == formatId);
        }
        public void GetCurrentFormat(out Guid id, out string format)
        {
            id = mRtfId;
            format = "RTF";
        }

        void WriteTables(XmlNodeList tables, ref StringBuilder sb)
        {
            // All four are always joined, so each cell gets a full single-line border.
            string left = @"\clbrdrl\brdrs\brdrw1\brdrcf1";
            string right = @"\clbrdrr\brdrs\brdrw1\brdrcf1";
            string top = @"\clbrdrt\brdrs\brdrw1\brdrcf1";
            string bottom = @"\clbrdrb\brdrs\brdrw1\brdrcf1";

            if (tables.Count > 0)
            {
                // Поиск мест для вставки таблиц по ключевому слову @table
                Regex rgxTableFlag = new Regex(@"@table[\s\w\d,_=]+@");
                // Only the first match is used, so with two markers all tables go to the first and
                // the second marker stays in the text.
                Match m = rgxTableFlag.Match(sb.ToString());
                if ((m != null) && m.Success)
                {
                    string tabl_flag = m.Value;
                    Regex regWidth = new Regex(@"(?<=table_width=)\d+(?=mm)");
                    Regex rgxCaptionFontSize = new Regex(@"(?<=caption_fs=)\d+");
                    Regex rgxTextFontSize = new Regex(@"(?<=text_fs=)\d+");
                    if (regWidth.IsMatch(tabl_flag))
                        if (rgxTextFontSize.IsMatch(tabl_flag))
                        {
                            if (rgxCaptionFontSize.IsMatch(tabl_flag))
                            {
                                // Вычисляем общую ширину таблицы
                                string str_width = regWidth.Match(tabl_flag).Value;
                                string str_catpion_font_size = rgxCaptionFontSize.Match(tabl_flag).Value;
                                string str_text_font_size = rgxTextFontSize.Match(tabl_flag).Value;

                                // mm2twip rounds the width to whole twips, so table_width=170mm
                                // gives 9638. The font size goes into \fs, which RTF reads in
                                // half-points, so text_fs=20 prints at 10 pt.
                                double full_table_width_mm = Convert.ToDouble(str_width, System.Globalization.CultureInfo.InvariantCulture);
                                double full_table_width_twip = RtfDataConverter.mm2twip(full_table_width_mm);
                                double table_This_RTF_Text_Size_fs = Convert.ToDouble(str_text_font_size, System.Globalization.CultureInfo.InvariantCulture);
                                double table_This_RTF_Caption_size_fs = Convert.ToDouble(str_catpion_font_size, System.Globalization.CultureInfo.InvariantCulture);

                                StringBuilder tables_rtf = new StringBuilder();
                                // Each table becomes an empty full-width row definition, then a
                                // bordered caption row spanning the full width in bold 12 pt
                                // (\fs24), then a row of column headings, then one row per
                                // rowset/row. Each row is closed by the \cell\row at the start of
                                // the next one, and the last row is closed by the final append.
                                foreach (XmlNode table in tables)
                                {
                                    // получаем заголовок
                                    string caption = table["caption"].InnerText;

                                    // рисуем начало таблицы
                                    tables_rtf.AppendFormat(@"\par \trowd\cellx{0}", Convert.ToInt32(full_table_width_twip)); tables_rtf.Append("\n");

                                    // Шапка
                                    tables_rtf.AppendFormat(@"\par \trowd{1}\cellx{0}", Convert.ToInt32(full_table_width_twip), left + right + top + bottom); tables_rtf.Append("\n");
                                    // Название таблицы
                                    tables_rtf.AppendFormat(@"\pard\intbl\pard\plain \intbl {{\fs24\lang1049\i0\b {0}}}", RtfDataConverter.String2Ascii(caption)); tables_rtf.Append("\n");

                                    // получаем узел с названиями столбцов
                                    XmlNode columns_names_node = table["columns"];
                                    // список тегов столбцов
                                    List<string> cols_tags = new List<string>();
                                    // список ширин столбцов
                                    List<double> cols_width_list = new List<double>();

                                    // Widths are percentages of the table width, collected only
                                    // from columns that have a width attribute, and are indexed by
                                    // column position below.
                                    for (int i = 0; i < columns_names_node.ChildNodes.Count; i++)
                                        if (columns_names_node.ChildNodes[i].Attributes["width"] != null)
                                            cols_width_list.Add(Convert.ToDouble(columns_names_node.ChildNodes[i].Attributes["width"].Value, System.Globalization.CultureInfo.InvariantCulture));

                                    // строка названий столбцов
                                    tables_rtf.Append("\\cell\\row\\pard ");

                                    tables_rtf.Append(@"\trowd");

                                    // определяем ширину для имеющихся столбцов
                                    double current_column_pos = 0;

                                    // A column with a listed width ends at the running sum of
                                    // percentages; any other column ends at its equal-share edge
                                    // (i+1)*W/n. For W=9638 and widths 20, 30, 50 the right edges
                                    // are 1928, 4819 and 9638. With three columns and no widths
                                    // they are 3213, 6425 and 9638.
                                    for (int i = 0; i < columns_names_node.ChildNodes.Count; i++)
                                    {
                                        double column_pos = (i + 1) * full_table_width_twip / columns_names_node.ChildNodes.Count;

                                        if (i < cols_width_list.Count)
                                        {
                                            current_column_pos += cols_width_list[i] * full_table_width_twip / 100.0;
                                            column_pos = current_column_pos;
                                        }

                                        tables_rtf.AppendFormat(@"{1}\cellx{0}", Convert.ToInt32(column_pos), left + right + top + bottom);
                                    }


                                    tables_rtf.Append("\n");
                                    // вывод таблицы 
                                    for (int j = 0; j < columns_names_node.ChildNodes.Count; j++)
                                    {
                                        // Column element names are collected here and later used
                                        // to find each row's child elements; the heading text is
                                        // the column element's own text.
                                        cols_tags.Add(columns_names_node.ChildNodes[j].Name);

                                        if (j == 0)
                                            tables_rtf.AppendFormat(@"\pard\intbl\pard\plain \intbl{{\fs{0}\i0\b0 {1}}}", table_This_RTF_Text_Size_fs, RtfDataConverter.String2Ascii(columns_names_node.ChildNodes[j].InnerText));
                                        else
                                            tables_rtf.AppendFormat(@"\cell\pard\plain \intbl{{\fs{0}\i0\b0 {1}}}", table_This_RTF_Text_Size_fs, RtfDataConverter.String2Ascii(columns_names_node.ChildNodes[j].InnerText));
                                        tables_rtf.Append("\n");
                                    }

                                    // получаем и обрабатываем строки таблицы
                                    XmlNodeList all_rows = table.SelectNodes("rowset/row");
                                    for (int i = 0; i < all_rows.Count; i++)
                                    {
                                        // полечили конкретную строку
                                        XmlNode row = all_rows[i];

                                        // новая строка таблицы
                                        tables_rtf.Append("\\cell\\row\\pard ");

                                        tables_rtf.Append(@"\trowd");

                                        // определяем ширину для имеющихся столбцов
                                        current_column_pos = 0;

                                        // Cell edges are recomputed for every row by the same rule
                                        // as the heading row, because each RTF row needs its own
                                        // definition before its cells.
                                        for (int j = 0; j < cols_tags.Count; j++)
                                        {
                                            double column_pos = (j + 1) * full_table_width_twip / cols_tags.Count;

                                            if (j < cols_width_list.Count)
                                            {
                                                current_column_pos += cols_width_list[j] * full_table_width_twip / 100.0;
                                                column_pos = current_column_pos;
                                            }

                                            tables_rtf.AppendFormat(@"{1}\cellx{0}", Convert.ToInt32(column_pos), left + right + top + bottom);

                                        }



                                        tables_rtf.Append("\n");
                                        // вывод таблицы 
                                        for (int j = 0; j < cols_tags.Count; j++)
                                        {
                                            string node_name = cols_tags[j];
                                            string value = " ";

                                            // A row with no child element named by the column tag
                                            // gets a single space in that cell.
                                            if (row[node_name] != null)
                                                value = row[node_name].InnerText;

                                            if (j == 0)
                                                tables_rtf.AppendFormat(@"\pard\intbl\pard\plain \intbl{{\fs{0}\i0\b0 {1}}}", table_This_RTF_Text_Size_fs, RtfDataConverter.String2Ascii(value));
                                            else
                                                tables_rtf.AppendFormat(@"\cell\pard\plain \intbl{{\fs{0}\i0\b0 {1}}}", table_This_RTF_Text_Size_fs, RtfDataConverter.String2Ascii(value));

                                            tables_rtf.Append("\n");


                                        }
                                    }

                                    // рисуем конец таблицы
                                    tables_rtf.AppendFormat(@"\cell\row\pard\n");
                                }

                                // вставляем таблцу в документ
                                string doc_str = sb.ToString();
                                // The fragment goes after the first '}' following the marker, and
                                // then the marker text is removed. Inserting first keeps pos
                                // pointing into unchanged text.
                                int pos = doc_str.IndexOf(m.Value);
                                pos = doc_str.IndexOf('}', pos) + 1;
                                sb.Insert(pos, tables_rtf.ToString());
                                sb.Replace(m.Value, "");
                            }
                        }
                }
            }


        }
        #endregion
    }

}
