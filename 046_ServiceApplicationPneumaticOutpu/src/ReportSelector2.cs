/*
 * A WinForms control that lets the user pick an output format and produce a verification report, a
 * certificate or a notification for a checked device through a "report broker" plugin library. The
 * constructor takes the first plugin with that custom info, gets its library from the host window,
 * fills the format combo box from the builder's supported formats and preselects the current
 * format. One OnClick handler serves the combo box and all four buttons. A format change passes
 * the chosen id to the builder. The build buttons draw the device's points as a chart, add it to
 * the device's report XML as hex text of a PNG, and call Build. The ellipsis buttons call
 * SelectTemplateFor with a document name. The library obtained in the constructor is disposed
 * through BeforeDisposing when the control is disposed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Data;

using ServiceApplication.Core;
using ServiceApplication.Hart;
using ServiceApplication.Check.Common;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Элемент слежения за изменением результатов счёта и формированием отчёта.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ReportSelector2 : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button bMakeReport;
        private ComboBox cbFormatsList;
        private Button bMakeNotification;
        private Button bSelectReportTemplate;
        private Button bSelectNotificationTemplate;
        /// <summary>
        /// Check library object; its HostWindow supplies the report library in the constructor.
        /// </summary>
        private LibCheck mLibObject;
        /// <summary>
        /// Device that supplies the check result, the chart points and the report XML for each
        /// document type.
        /// </summary>
        private ICheckingDevice mCheckingDevice;
        /// <summary>
        /// Report library from the plugin; it stays null when no report broker plugin is found, and
        /// then OnClick does nothing.
        /// </summary>
        private Core.Plugins.ILibraryControl mLibReport;
        /// <summary>
        /// Read once in the constructor; it decides between certificate and notification wording,
        /// so later changes to the check result are not seen.
        /// </summary>
        private bool mCheckedDeviceSuitable;
        private ToolTip mToolTips;
        /// <summary>
        /// Backing table for the combo box with columns id (Guid) and format (name); it stays null
        /// when no usable formats are returned.
        /// </summary>
        private DataTable mTableFormats;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Runs before the disposing check, so the report library is disposed whatever value
            // disposing has.
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            cbFormatsList = new System.Windows.Forms.ComboBox();
            bMakeReport = new System.Windows.Forms.Button();
            bMakeNotification = new System.Windows.Forms.Button();
            bSelectReportTemplate = new System.Windows.Forms.Button();
            bSelectNotificationTemplate = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 7);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(109, 13);
            label1.TabIndex = 0;
            label1.Text = "Формат документа:";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.Controls.Add(cbFormatsList, 1, 0);
            tableLayoutPanel1.Controls.Add(bMakeReport, 0, 1);
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(bMakeNotification, 0, 2);
            tableLayoutPanel1.Controls.Add(bSelectReportTemplate, 2, 1);
            tableLayoutPanel1.Controls.Add(bSelectNotificationTemplate, 2, 2);
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(264, 81);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // cbFormatsList
            // 
            cbFormatsList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            tableLayoutPanel1.SetColumnSpan(cbFormatsList, 2);
            cbFormatsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbFormatsList.FormattingEnabled = true;
            cbFormatsList.Location = new System.Drawing.Point(118, 3);
            cbFormatsList.Name = "cbFormatsList";
            cbFormatsList.Size = new System.Drawing.Size(143, 21);
            cbFormatsList.TabIndex = 3;
            // 
            // bMakeReport
            // 
            bMakeReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            bMakeReport.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanel1.SetColumnSpan(bMakeReport, 2);
            bMakeReport.Cursor = System.Windows.Forms.Cursors.Default;
            bMakeReport.Location = new System.Drawing.Point(3, 30);
            bMakeReport.Name = "bMakeReport";
            bMakeReport.Size = new System.Drawing.Size(226, 21);
            bMakeReport.TabIndex = 1;
            bMakeReport.Text = "Сформировать протокол поверки";
            bMakeReport.UseVisualStyleBackColor = true;
            bMakeReport.Click += new System.EventHandler(OnClick);
            // 
            // bMakeNotification
            // 
            bMakeNotification.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            bMakeNotification.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanel1.SetColumnSpan(bMakeNotification, 2);
            bMakeNotification.Cursor = System.Windows.Forms.Cursors.Default;
            bMakeNotification.Location = new System.Drawing.Point(3, 57);
            bMakeNotification.Name = "bMakeNotification";
            bMakeNotification.Size = new System.Drawing.Size(226, 21);
            bMakeNotification.TabIndex = 1;
            bMakeNotification.Text = "Сформировать свидетельство о поверке";
            bMakeNotification.UseVisualStyleBackColor = true;
            bMakeNotification.Click += new System.EventHandler(OnClick);
            // 
            // bSelectReportTemplate
            // 
            bSelectReportTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            bSelectReportTemplate.BackColor = System.Drawing.Color.Transparent;
            bSelectReportTemplate.Cursor = System.Windows.Forms.Cursors.Default;
            bSelectReportTemplate.Location = new System.Drawing.Point(235, 30);
            bSelectReportTemplate.Name = "bSelectReportTemplate";
            bSelectReportTemplate.Size = new System.Drawing.Size(26, 21);
            bSelectReportTemplate.TabIndex = 4;
            bSelectReportTemplate.Text = "...";
            bSelectReportTemplate.UseVisualStyleBackColor = true;
            bSelectReportTemplate.Click += new System.EventHandler(OnClick);
            // 
            // bSelectNotificationTemplate
            // 
            bSelectNotificationTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            bSelectNotificationTemplate.BackColor = System.Drawing.Color.Transparent;
            bSelectNotificationTemplate.Cursor = System.Windows.Forms.Cursors.Default;
            bSelectNotificationTemplate.Location = new System.Drawing.Point(235, 57);
            bSelectNotificationTemplate.Name = "bSelectNotificationTemplate";
            bSelectNotificationTemplate.Size = new System.Drawing.Size(26, 21);
            bSelectNotificationTemplate.TabIndex = 5;
            bSelectNotificationTemplate.Text = "...";
            bSelectNotificationTemplate.UseVisualStyleBackColor = true;
            bSelectNotificationTemplate.Click += new System.EventHandler(OnClick);
            // 
            // ReportSelector2
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Controls.Add(tableLayoutPanel1);
            Name = "ReportSelector2";
            Size = new System.Drawing.Size(267, 84);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
        /// <summary>
        /// Инициализация элемента.
        /// </summary>
        /// <param name="libObject">Объект библиотеки проверки.</param>
        /// <param name="checkingDevice">Объект проверяемого устройства.</param>
        public ReportSelector2(LibCheck libObject, ICheckingDevice checkingDevice)
        {
            // Must run first: the later steps set tooltips, data binding and Controls.Clear on the
            // controls created here.
            this.InitializeComponent();
            mLibObject = libObject;
            mCheckingDevice = checkingDevice;
            mCheckedDeviceSuitable = mCheckingDevice.CheckData.ResultsInfo.Success;
            mToolTips = new ToolTip();
            mToolTips.SetToolTip(bMakeReport, "Вывод протокола поверки");
            mToolTips.SetToolTip(bMakeNotification, "Вывод свидетельства/извещения");
            mToolTips.SetToolTip(bSelectReportTemplate, "Выбор шаблона протокола поверки");
            mToolTips.SetToolTip(bSelectNotificationTemplate, "Выбор шаблона свидетельства/извещения");
            // When several plugins match, only the first one is used.
            Core.Plugins.IPluginInfo[] pis = Core.Plugins.Plugins.Instance.GetByCustomInfo("report broker");
            if (pis != null && pis.Length > 0)
            {
                Core.Plugins.IPluginInfo pi = pis[0];
                mLibReport = mLibObject.HostWindow.GetLibrary(pi);
                // The library is expected to implement IReportBuilder, because b is used here
                // without a null check.
                Types.IReportBuilder b = mLibReport as Types.IReportBuilder;
                Guid[] ids;
                string[] names;
                b.SupportedFormats(out ids, out names);
                // The ids and names are paired by index, so both arrays must be non-empty and of
                // equal length; for example, 3 ids with 2 names go to the else branch.
                if (ids.Length > 0 && names.Length > 0 && ids.Length == names.Length)
                {
                    mTableFormats = new DataTable("formats");
                    mTableFormats.Columns.Add("id", typeof(Guid));
                    mTableFormats.Columns.Add("format", typeof(string));
                    for (int i = 0; i < ids.Length; i++)
                    {
                        mTableFormats.Rows.Add(ids[i], names[i]);
                    }
                    cbFormatsList.DataSource = mTableFormats;
                    cbFormatsList.DisplayMember = "format";
                    cbFormatsList.ValueMember = "id";
                    // Sorting the view reorders the list by name, so positions no longer match the
                    // array order; the current format is therefore selected by value, not by
                    // index.
                    mTableFormats.DefaultView.Sort = "format asc";
                    Guid currentId;
                    string currentName;
                    b.GetCurrentFormat(out currentId, out currentName);
                    cbFormatsList.SelectedValue = currentId;
                    // Attached only after the initial selection, so preselecting the current
                    // format does not send SelectFormatById back to the builder.
                    cbFormatsList.SelectedIndexChanged += new EventHandler(OnClick);
                }
                else
                {
                    // Removes the designed layout, so only the message label is shown; mLibReport
                    // stays set in this branch.
                    Controls.Clear();
                    Label label = new Label();
                    label.Text = "Библиотеки форматов вывода не обнаружены.\nВывод отчётов невозможен.";
                    label.AutoSize = true;
                    label.Parent = this;
                }
            }
            else
            {
                // mLibReport stays null here, so any later OnClick call does nothing.
                Controls.Clear();
                Label label = new Label();
                label.Text = "Базовая библиотека вывода не обнаружена.\nВывод отчётов невозможен.";
                label.AutoSize = true;
                label.Parent = this;
            }
        }
        void BeforeDisposing()
        {
            // Null when no report broker plugin was found.
            if (mLibReport != null)
            {
                mLibReport.Dispose();
            }
        }
        /// <summary>
        /// void OnClick(object sender, EventArgs e)
        /// Обработчик нажатия на кнопку.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            if (mLibReport != null)
            {
                Types.IReportBuilder b = mLibReport as Types.IReportBuilder;
                // A combo box change only switches the format; all other senders go to the
                // document and template branch.
                if (sender == cbFormatsList && cbFormatsList.SelectedIndex >= 0)
                {
                    Guid id = Guid.Empty;
                    // Both forms SelectedValue can take, a DataRowView or a Guid, are converted
                    // through their string form; any other value leaves id empty and no format is
                    // selected.
                    if (cbFormatsList.SelectedValue is DataRowView)
                    {
                        DataRowView rw = cbFormatsList.SelectedValue as DataRowView;
                        id = new Guid(Convert.ToString(rw["id"]));
                    }
                    if (cbFormatsList.SelectedValue is Guid)
                    {
                        id = new Guid(Convert.ToString(cbFormatsList.SelectedValue));
                    }
                    if (id != Guid.Empty)
                    {
                        b.SelectFormatById(id);
                    }
                }
                else
                {
                    // Stays empty for the template buttons and when the device returns no points,
                    // so no hexdata is added in those cases.
                    StringBuilder hexStr = new StringBuilder();
                    #region Построение графического представления результатов поверки
                    if (sender == bMakeReport || sender == bMakeNotification)
                    {
                        XmlDocument data = new XmlDocument();
                        data.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><data/>");
                        // Fills the root with one child per series; it reads color and name
                        // attributes, plus point children with x and y attributes.
                        mCheckingDevice.GetPoints(data.DocumentElement);
                        if (data.DocumentElement.HasChildNodes)
                        {
                            MChart2.MChartControl2 graph = new MChart2.MChartControl2();
                            graph.Width = 600;
                            graph.Height = 300;
                            graph.ShowLegend = true;
                            graph.BackColor = System.Drawing.Color.White;
                            graph.AxisX.Format = "{0:F1}";
                            // The line width grows by one for each series: the first is drawn at
                            // 1, the second at 2, the third at 3.
                            float width = 1.0f;
                            foreach (XmlNode pointsNode in data.DocumentElement.ChildNodes)
                            {
                                MChart2.ChartSerie serie = new MChart2.ChartSerie(System.Drawing.Color.FromName(pointsNode.Attributes["color"].Value), 1.0f);
                                serie.Legend = pointsNode.Attributes["name"].Value;
                                serie.Width = width;
                                foreach (XmlNode pointNode in pointsNode.ChildNodes)
                                {
                                    // The invariant culture makes "1.5" parse with a dot whatever
                                    // the system locale is.
                                    double x = Convert.ToDouble(pointNode.Attributes["x"].Value, System.Globalization.CultureInfo.InvariantCulture);
                                    double y = Convert.ToDouble(pointNode.Attributes["y"].Value, System.Globalization.CultureInfo.InvariantCulture);
                                    serie.Add(x, y);
                                }
                                graph.AddSerie(serie);
                                width += 1.0f;
                            }
                            // Forces the series to render before the control is copied into the
                            // bitmap.
                            graph.Invalidate();
                            graph.Refresh();
                            using (System.Drawing.Bitmap bm = new System.Drawing.Bitmap(graph.Width, graph.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                            {
                                graph.DrawToBitmap(bm, new System.Drawing.Rectangle(0, 0, graph.Width, graph.Height));
                                using (System.IO.MemoryStream pngMs = new System.IO.MemoryStream())
                                {
                                    bm.Save(pngMs, System.Drawing.Imaging.ImageFormat.Png);
                                    pngMs.Seek(0, System.IO.SeekOrigin.Begin);
                                    byte[] pngImgBuf = pngMs.ToArray();
                                    pngMs.Close();
                                    pngMs.Dispose();
                                    // Each byte becomes two uppercase hex digits; for example,
                                    // 0x89 gives "89", so a 1000-byte PNG gives 2000 characters.
                                    foreach (byte value in pngImgBuf)
                                    {
                                        hexStr.AppendFormat("{0:X2}", value);
                                    }
                                    graph.Dispose();
                                }
                            }
                        }
                    }
                    #endregion
                    // конец блока построения графического представления результатов поверки в двоичном виде для вывода в отчёт
                    string dev = string.Empty;
                    // When the device is a plugin library, its plugin name becomes a prefix, as in
                    // "Name, Протокол поверки". This gives each device type its own document name
                    // for Build and SelectTemplateFor.
                    if (mCheckingDevice is ServiceApplication.Core.Plugins.ILibraryControl)
                    {
                        dev = (mCheckingDevice as ServiceApplication.Core.Plugins.ILibraryControl).PluginInfo.Name +
                              ", ";
                    }
                    // конец кода определения для отчёта типа оборудования
                    if (sender == bMakeReport)
                    {
                        XmlReportDocument rpt;
                        rpt = mCheckingDevice.GetReportData(ReportType.Report);
                        XmlDocument doc = rpt.Document;
                        XmlNode rootnNode = doc.DocumentElement;
                        // Marks the document type before empty nodes are cleared.
                        rootnNode.AppendChild(doc.CreateElement("type")).InnerText = "report";
                        // The absolute path only matches when the root element is named data and
                        // has a chart child; otherwise no chart data is attached.
                        XmlNode curveNode = rootnNode.SelectSingleNode("/data/chart");
                        if (curveNode != null)
                        {
                            // The hex text is attached only when it is longer than 10 characters;
                            // an empty chart gives length 0 and is skipped.
                            if (hexStr.Length > 10)
                            {
                                XmlNode bcdNode = curveNode.AppendChild(doc.CreateElement("hexdata"));
                                bcdNode.InnerText = hexStr.ToString();
                            }
                        }
                        // Runs after type and hexdata are appended; both have text, so neither is
                        // removed as empty.
                        rpt.ClearEmptyNodes();
                        b.Build(doc, dev + "Протокол поверки");
                    }
                    if (sender == bMakeNotification)
                    {
                        XmlReportDocument rpt;
                        rpt = mCheckingDevice.GetReportData(ReportType.Notification);
                        XmlDocument doc = rpt.Document;
                        XmlNode rootnNode = doc.DocumentElement;
                        // Here empty nodes are cleared before the type element is appended.
                        rpt.ClearEmptyNodes();
                        XmlNode typeNode = rootnNode.AppendChild(doc.CreateElement("type"));
                        // Uses the result captured in the constructor: success gives a
                        // certificate, otherwise a notification of unsuitability.
                        if (mCheckedDeviceSuitable)
                        {
                            typeNode.InnerText = "certificate";
                            b.Build(doc, dev + "Свидетельство о поверке");
                        }
                        else
                        {
                            typeNode.InnerText = "notification";
                            b.Build(doc, dev + "Извещение о непригодности");
                        }
                    }
                    if (sender == bSelectReportTemplate)
                    {
                        // Uses the same name string that Build receives for the verification
                        // report.
                        b.SelectTemplateFor(dev + "Протокол поверки");
                    }
                    if (sender == bSelectNotificationTemplate)
                    {
                        // Picks the template name with the same success rule that
                        // bMakeNotification uses for Build.
                        if (mCheckedDeviceSuitable)
                        {
                            b.SelectTemplateFor(dev + "Свидетельство о поверке");
                        }
                        else
                        {
                            b.SelectTemplateFor(dev + "Извещение о непригодности");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates or refills a checkerInfo element under the root with four values (checker name
        /// and job, director name and job) from the saved check configuration.
        /// </summary>
        void AppendCheckerInfoNode(XmlDocument doc)
        {
            XmlNode root = doc.DocumentElement;
            // The indexer returns the first child element with this name, or null when there is
            // none.
            XmlNode checkerNode = root["checkerInfo"];
            if (checkerNode == null)
            {
                checkerNode = root.AppendChild(doc.CreateElement("checkerInfo"));
            }
            else
            {
                // RemoveAll clears the old children and attributes, so repeated calls leave
                // exactly one set of four values.
                checkerNode.RemoveAll();
            }
            checkerNode.AppendChild(doc.CreateElement("checkerName")).InnerText = SavedContainer<Data.CheckConfiguration>.Instance.CheckerName;
            checkerNode.AppendChild(doc.CreateElement("checkerJob")).InnerText = SavedContainer<Data.CheckConfiguration>.Instance.CheckerJob;
            checkerNode.AppendChild(doc.CreateElement("directorName")).InnerText = SavedContainer<Data.CheckConfiguration>.Instance.DirectorName;
            checkerNode.AppendChild(doc.CreateElement("directorJob")).InnerText = SavedContainer<Data.CheckConfiguration>.Instance.DirectorJob;
        }
    }
}
