/*
 * Tests the report broker and the HTML, OpenDocument/PDF and RTF report builders by running their
 * real build path, including the file dialogs and message boxes they open. Host adds the plug-ins
 * to the Plugins singleton's list and returns a stub main window. Report supplies the sample
 * report XML, and Template copies the shipped ODT template and patches its XML parts. A
 * ReportsDialogs instance must be alive around each Build call, because its timer ticks inside the
 * modal dialog loops and answers them. Saved options live in SavedContainer singletons that all
 * tests share, so each test sets or clears what it depends on first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Report.Broker;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    /// <summary>
    /// Answers the file dialogs and message boxes a builder opens, from a WinForms timer that ticks
    /// inside their modal loop: each file dialog takes the next answer (a path to type, null to take
    /// what it offers, "cancel"); the folder and name it offered are kept.
    /// </summary>
    internal sealed class ReportsDialogs : IDisposable
    {
        /// <summary>
        /// Answers are taken in the order the file dialogs appear; once the queue is empty, every
        /// further file dialog is cancelled.
        /// </summary>
        private readonly Queue<string> mAnswers;
        /// <summary>
        /// A WinForms timer ticks on this thread's message loop, which a modal dialog keeps
        /// pumping, so OnTick runs while Build is blocked inside ShowDialog.
        /// </summary>
        private readonly Timer mTimer = new Timer { Interval = 150 };
        /// <summary>
        /// The directory combo's text for each file dialog, in the order the dialogs appeared;
        /// index 0 is the first dialog.
        /// </summary>
        public readonly List<string> Folders = new List<string>();
        /// <summary>
        /// The file name each dialog offered before any answer was typed.
        /// </summary>
        public readonly List<string> Offered = new List<string>();
        /// <summary>
        /// Title and text of each form that was closed as a message box; tests join these into the
        /// assertion message to show why no output was written.
        /// </summary>
        public readonly List<string> Messages = new List<string>();

        /// <summary>
        /// The timer starts here, so the object must be created before Build and disposed after it.
        /// For example, new ReportsDialogs(null, output) accepts the offered name in the first
        /// dialog and types output into the second.
        /// </summary>
        public ReportsDialogs(params string[] answers)
        {
            mAnswers = new Queue<string>(answers);
            mTimer.Tick += OnTick;
            mTimer.Start();
        }

        /// <summary>
        /// Depth-first, pre-order walk over every descendant of c, not including c itself.
        /// </summary>
        private static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x)) yield return y;
            }
        }

        /// <summary>
        /// OpenForms is copied with ToArray because Close changes the collection during the loop.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                // Hidden forms are skipped, such as the host's own never-shown owner form.
                if (!f.Visible) continue;
                // A form counts as a file dialog only if it holds a control whose type is named
                // DirComboBox; any other visible form is treated as a message box.
                Control dir = All(f).FirstOrDefault(c => c.GetType().Name == "DirComboBox");
                if (dir == null)
                {
                    // The message text is read from a private field by reflection; if the field is
                    // absent, only the title is recorded.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Messages.Add(f.Text + ": " + (text == null ? "" : text.GetValue(f)));
                    f.Close();
                    continue;
                }
                // The file name box is the first editable (DropDown) combo other than the
                // directory combo; First throws if there is none.
                ComboBox name = All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown && c != dir);
                // The folder and name are recorded before the answer is applied, so Folders and
                // Offered also include dialogs that get cancelled.
                Folders.Add(dir.Text);
                Offered.Add(name.Text);
                // Running out of answers cancels the dialog rather than leaving it open, so Build
                // cannot block forever.
                string answer = mAnswers.Count > 0 ? mAnswers.Dequeue() : "cancel";
                if (answer == "cancel")
                {
                    All(f).OfType<Button>().First(b => b.Text == "Cancel").PerformClick();
                    continue;
                }
                // A null answer leaves the offered name in place, so the dialog accepts its own
                // suggestion.
                if (answer != null)
                    name.Text = answer;
                // Clicks whichever of Save or Open the dialog shows.
                All(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            }
        }

        public void Dispose()
        {
            // After Stop, a dialog that is still open gets no more answers.
            mTimer.Stop();
            mTimer.Dispose();
        }
    }

    /// <summary>
    /// Each test builds its own host with Host(), and its outputs go to a new folder from Dir().
    /// </summary>
    public class ReportsTests
    {
        /// <summary>
        /// Templates are remembered per key; this is the key under which most tests select and look
        /// up their template.
        /// </summary>
        private const string Key = "Манометр, Протокол поверки";
        /// <summary>
        /// Format ids as the builders report them; the broker test checks the PDF id against the
        /// names from SupportedFormats.
        /// </summary>
        private static readonly Guid Html = new Guid("{013216BC-01D9-4105-8B68-1BA11E38AC2F}");
        private static readonly Guid Odt = new Guid("{37BC66A4-9151-43a3-9C81-947C938428DE}");
        private static readonly Guid Pdf = new Guid("{EA9C6E48-6B1C-41e1-BA17-A0AAD45D190E}");
        private static readonly Guid Rtf = new Guid("{3DD812E0-FD21-4a98-9359-0CE38B0BAA00}");
        /// <summary>
        /// Chart image bytes; Report embeds them as hex, and the builder tests compare the written
        /// image with them byte for byte.
        /// </summary>
        private static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAEAQMAAACJA+yzAAAABGdBTUEAALGPC/xhBQAAACBjSFJNAAB6JgAAgIQAAPoAAACA6AAAdTAAAOpgAAA6mAAAF3CculE8AAAABlBMVEX/AAD///9BHTQRAAAAAWJLR0QB/wIt3gAAAAtJREFUCNdjYIAAAAAIAAEvIN0xAAAAAElFTkSuQmCC");

        /// <summary>
        /// The Resources folder next to the broker's assembly; it holds html_report.xslt,
        /// odt_report.odt and rtf_report.rtf.
        /// </summary>
        private static readonly string Shipped = Path.Combine(Path.GetDirectoryName(typeof(LibBroker).Assembly.Location), "Resources");

        /// <summary>
        /// The main window as the builders see it: libraries are created as MainControl does for
        /// "use always" plug-ins; message boxes get a hidden form as owner.
        /// </summary>
        private sealed class ReportsHost : IHostWindow
        {
            /// <summary>
            /// Never shown; it only serves as the owner window for dialogs, and because Visible
            /// stays false, ReportsDialogs skips it.
            /// </summary>
            private readonly Form mForm = new Form();
            public ReportsHost()
            {
                Win = new Win32Window(mForm);
                DialogInvoker = new DialogInvoker(mForm);
            }
            /// <summary>
            /// Each call creates a new plug-in instance through its info object.
            /// </summary>
            public ILibraryControl GetLibrary(IPluginInfo info) { return info.GetPluginInstance(this) as ILibraryControl; }
            /// <summary>
            /// Navigation calls are accepted and ignored.
            /// </summary>
            public void ShowLibrary(IPluginInfo info) { }
            public void ShowLibrary(ILibraryControl lib) { }
            public void BlockNavigation(bool value) { }
            public Win32Window Win { get; private set; }
            public DialogInvoker DialogInvoker { get; private set; }
            /// <summary>
            /// The accessors drop subscribers, so this event never fires.
            /// </summary>
            public event EventHandler<Core.Classes.DeviceChangeEventArgs> DeviceChange { add { } remove { } }
        }

        /// <summary>
        /// The program's scan finds the broker and the builders in its folder; here they are put
        /// into the same list once.
        /// </summary>
        private static IHostWindow Host()
        {
            // The Plugins singleton's private list is reached by reflection. The singleton lives
            // across tests, so the GetById check keeps each plug-in in the list at most once.
            var list = (List<IPluginInfo>)typeof(Plugins).GetField("mPluginsInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Plugins.Instance);
            // The broker's own PluginInfo (from the Report.Broker namespace) and the three
            // builders' infos.
            foreach (IPluginInfo info in new IPluginInfo[] { new PluginInfo(), new Report.Html.PluginInfo(), new Report.OpenDocument.PluginInfo(), new Report.Rtf.PluginInfo() })
                if (Plugins.Instance.GetById(info.Guid) == null)
                    list.Add(info);
            // Logged errors show their viewer on this thread, where ReportsDialogs closes it.
            Core.Logger.EventLogger.Instance.SetHostWindow(null);
            // Each call returns a new host with its own hidden owner form.
            return new ReportsHost();
        }

        private static string Dir()
        {
            // A new GUID in N format gives each call a folder of its own; the folders are left in
            // place after the test.
            string dir = Path.Combine(Path.GetTempPath(), "reports" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Report XML of the shape 005 XmlReportDocument writes, with two points tables and a chart.</summary>
        private static XmlDocument Report()
        {
            // The parts the tests rely on are: a date as the first child of commonInfo, a unit
            // name in specification, a checkDate with an offset, atmosphericPressure 748, two
            // pointsTable elements with different columns, and chart hexdata.
            var sb = new StringBuilder("<data><title>Протокол поверки технического манометра</title>");
            sb.Append("<commonInfo><comissioningDate>2019-05-06T00:00:00.0000000</comissioningDate><modelName>МП-100</modelName><serialNumber>SN-4711</serialNumber></commonInfo>");
            sb.Append("<specification><lrv>0</lrv><urv>1.6</urv><units>kilopascals</units></specification>");
            sb.Append("<checkDate>2020-03-15T10:30:00.0000000+03:00</checkDate><results><conclusion>Годен</conclusion></results>");
            sb.Append("<checkConditions><atmosphericPressure>748</atmosphericPressure></checkConditions>");
            sb.Append("<pointsTable><caption>Определение основной погрешности</caption><columns><point>Точка, кПа</point><error>Погрешность, %</error></columns>");
            sb.Append("<rowset><row><point>0.4</point><error>0.12</error></row><row><point>0.8</point><error>-0.07</error></row></rowset></pointsTable>");
            sb.Append("<pointsTable><caption>Первый контакт</caption><columns><preset>Уставка</preset></columns><rowset><row><preset>1.2</preset></row></rowset></pointsTable>");
            // BitConverter.ToString writes dash-separated uppercase pairs, and removing the dashes
            // leaves plain hex. For example, bytes 0A FF become "0A-FF" and then "0AFF".
            sb.Append("<chart><points/><hexdata>").Append(BitConverter.ToString(Png).Replace("-", "")).Append("</hexdata></chart></data>");
            var doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            return doc;
        }

        /// <summary>The shipped ODT template with text replaced in its parts: part, old, new, ...</summary>
        private static string Template(params string[] edits)
        {
            // The shipped template is copied into a new folder, so editing it never touches the
            // original.
            string file = Path.Combine(Dir(), "template.odt");
            File.Copy(Path.Combine(Shipped, "odt_report.odt"), file);
            // Update mode lets an entry be deleted and created again inside the same archive.
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Update))
                for (int i = 0; i < edits.Length; i += 3)
                {
                    string text;
                    // GetEntry returns null for an unknown part name, so a misspelled part fails
                    // here.
                    using (var r = new StreamReader(zip.GetEntry(edits[i]).Open()))
                        text = r.ReadToEnd();
                    // The part is rewritten whole. If the old text is not found, Replace leaves
                    // the part unchanged and the test runs on the unedited template.
                    zip.GetEntry(edits[i]).Delete();
                    using (var w = new StreamWriter(zip.CreateEntry(edits[i]).Open()))
                        w.Write(text.Replace(edits[i + 1], edits[i + 2]));
                }
            return file;
        }

        [Fact]
        public void Broker_ListsEveryBuildersFormatsAndKeepsTheChoiceAcrossRestarts()
        {
            var host = Host();
            var broker = (LibBroker)new PluginInfo().GetPluginInstance(host);
            Guid[] ids;
            string[] names;
            // The two arrays run in parallel: the same index pairs an id with its name, which is
            // why the PDF id is found through IndexOf on the names.
            broker.SupportedFormats(out ids, out names);
            // The names are sorted, so the order the broker lists them in does not matter.
            Assert.Equal(new[] { "HTML", "ODT", "PDF", "RTF" }, names.OrderBy(n => n).ToArray());
            Assert.Equal(Pdf, ids[Array.IndexOf(names, "PDF")]);

            Assert.True(broker.SelectFormatById(Pdf));
            // Dispose writes the options file that the next lines read back.
            broker.Dispose();
            // The options file is named after the options type's full name plus .xml, inside
            // AppOptions.DataDir.
            string file = Path.Combine(AppOptions.DataDir, typeof(Report.Broker.Options).FullName + ".xml");
            Assert.Equal(Pdf, new Guid(SavedContainer<Report.Broker.Options>.Load(file).DocumentGenerator));

            // A new broker hands the saved format to its builder, and reports the format.
            broker = (LibBroker)new PluginInfo().GetPluginInstance(host);
            Guid id;
            string format;
            broker.GetCurrentFormat(out id, out format);
            Assert.Equal(Pdf, id);
            Assert.Equal("PDF", format);
            // PDF is produced by the OpenDocument builder, so choosing it loads that builder.
            Assert.IsType<Report.OpenDocument.LibOpenDocument>(broker.ReportBuilder);

            // Its menu lists the formats and picks one by its format id.
            var menu = (MainLibInterface)broker.LibControl;
            Assert.Equal("PDF", menu.Text);
            // The format menu is a private ContextMenuStrip reached by reflection; PerformClick
            // runs its handler the same way a user's click would.
            var strip = (ContextMenuStrip)typeof(MainLibInterface).GetField("cmsDocumentFormat", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
            strip.Items.Cast<ToolStripItem>().First(i => i.Text == "ODT").PerformClick();
            broker.GetCurrentFormat(out id, out format);
            Assert.Equal(Odt, id);
            // The menu choice reaches the shared options instance at once, before any Dispose.
            Assert.Equal(Odt, new Guid(SavedContainer<Report.Broker.Options>.Instance.DocumentGenerator));
            broker.Dispose();
        }

        [Fact]
        public void Broker_BuildRewritesDatesAndUnitsOfLeavesOnly()
        {
            var broker = (LibBroker)new PluginInfo().GetPluginInstance(Host());
            broker.SelectFormatById(Html);
            broker.SelectTemplateFor(Key, Path.Combine(Shipped, "html_report.xslt"));
            XmlDocument xml = Report();
            // The program runs with a Russian culture: units show their Russian names.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The culture is changed only for the Build call and restored in finally, so other
            // tests on this thread keep their own culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            try
            {
                // With the template already chosen, the only dialog is the save dialog, and it is
                // cancelled. The assertions read the XML passed in, which Build has rewritten in
                // place.
                using (new ReportsDialogs("cancel"))
                    broker.Build(xml, Key);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            // 2020-03-15T10:30+03:00 becomes the long Russian date; the time and the offset are
            // dropped.
            Assert.Equal("15 марта 2020 г.", xml.SelectSingleNode("/data/checkDate").InnerText);
            // The parent whose first child is a date keeps its children.
            Assert.Equal("МП-100", xml.SelectSingleNode("/data/commonInfo/modelName").InnerText);
            // The leaf "kilopascals" is replaced by its short Russian name.
            Assert.Equal("кПа", xml.SelectSingleNode("/data/specification/units").InnerText);
            broker.Dispose();
        }

        [Fact]
        public void Broker_WithNoFormatChosenHasNoTemplate()
        {
            // A fresh install has the empty Guid saved, which names no format.
            SavedContainer<Report.Broker.Options>.Instance.DocumentGenerator = Guid.Empty.ToString();
            var broker = (LibBroker)new PluginInfo().GetPluginInstance(Host());
            // With no builder, GetTemplateFor yields an empty string rather than null.
            Assert.Null(broker.ReportBuilder);
            Assert.Equal(string.Empty, broker.GetTemplateFor(Key));
        }

        [Fact]
        public void Html_WithNoTemplateOffersTheShippedOneAndWritesPageAndChart()
        {
            var lib = (IReportBuilder)new Report.Html.PluginInfo().GetPluginInstance(Host());
            // Clearing the shared template list leaves no saved template for Key, which forces the
            // builder to ask for one.
            SavedContainer<Report.Html.Options>.Instance.ReportTemplates.Clear();
            string output = Path.Combine(Dir(), "report.html");
            // There are two dialogs in order: first the template dialog, where null accepts the
            // offered file, then the save dialog, which gets output.
            using (var dialogs = new ReportsDialogs(null, output))
            {
                lib.Build(Report(), Key);
                // The folder combo shows only the folder's own name, not its full path.
                Assert.Equal("Resources", dialogs.Folders[0]);
                Assert.Equal("html_report.xslt", dialogs.Offered[0]);
            }
            // Accepting the offer stores the full path of the shipped template under Key.
            Assert.Equal(Path.Combine(Shipped, "html_report.xslt"), lib.GetTemplateFor(Key));
            string html = File.ReadAllText(output);
            Assert.Contains("SN-4711", html);
            Assert.Contains("<th>Погрешность, %</th>", html);
            Assert.Contains("<td>-0.07</td>", html);
            // Давление условий поверки - в мм рт. ст., как его вводят.
            Assert.Contains("давление 748 мм рт. ст.", html);
            Assert.Contains("Первый контакт", html);
            // The image is referenced by a relative name: the HTML file's base name with a .png
            // extension, saved next to it.
            Assert.Contains("src=\"report.png\"", html);
            Assert.Equal(Png, File.ReadAllBytes(Path.ChangeExtension(output, ".png")));
        }

        [Fact]
        public void OpenDocument_BuildsOdtWithValuesOwnTableRowsAndChart()
        {
            var lib = (IReportBuilder)new Report.OpenDocument.PluginInfo().GetPluginInstance(Host());
            lib.SelectTemplateFor(Key, Path.Combine(Shipped, "odt_report.odt"));
            string output = Path.Combine(Dir(), "report.odt");
            // The template is already selected, so the only dialog is the save dialog.
            using (var dialogs = new ReportsDialogs(output))
            {
                lib.Build(Report(), Key);
                // If no file was written, the text of any message box that was closed becomes the
                // failure message.
                Assert.True(File.Exists(output), string.Join("|", dialogs.Messages));
            }

            using (ZipArchive zip = ZipFile.OpenRead(output))
            {
                var content = new XmlDocument();
                content.Load(zip.GetEntry("content.xml").Open());
                string text = content.DocumentElement.InnerText;
                Assert.Contains("Заводской номер: SN-4711", text);
                Assert.Contains("давление 748 мм рт. ст.", text);
                // No # or @ is left, so every #path# field and @chart@ marker in the template has
                // been replaced.
                Assert.DoesNotContain("#", text);
                Assert.DoesNotContain("@", text);
                var ns = new XmlNamespaceManager(content.NameTable);
                // The table namespace URI defined by the OpenDocument standard.
                ns.AddNamespace("table", "urn:oasis:names:tc:opendocument:xmlns:table:1.0");
                // Caption and header rows, then the two rows of the first table only.
                Assert.Equal(2, content.SelectNodes("//table:table-header-rows/table:table-row", ns).Count);
                // Only rows that are direct children of table:table are counted, which leaves out
                // the header rows.
                Assert.Equal(2, content.SelectNodes("//table:table/table:table-row", ns).Count);
                // SelectSingleNode returns the first table in document order, which is the first
                // points table.
                Assert.Contains("-0.07", content.SelectSingleNode("//table:table", ns).InnerText);
                using (var ms = new MemoryStream())
                {
                    // The chart is stored as Pictures/frame1.png and must match the input bytes
                    // exactly.
                    zip.GetEntry("Pictures/frame1.png").Open().CopyTo(ms);
                    Assert.Equal(Png, ms.ToArray());
                }
            }
        }

        [Fact]
        public void OpenDocument_PutsTheChartIntoTheTableCellOfItsMarker()
        {
            var lib = (IReportBuilder)new Report.OpenDocument.PluginInfo().GetPluginInstance(Host());
            // The paragraph holding the chart marker is replaced by a one-cell table that contains
            // the same paragraph.
            lib.SelectTemplateFor(Key, Template("content.xml", "<text:p text:style-name=\"Standard\">@chart@</text:p>",
                "<table:table table:name=\"Chart\"><table:table-column/><table:table-row><table:table-cell><text:p text:style-name=\"Standard\">@chart@</text:p></table:table-cell></table:table-row></table:table>"));
            string output = Path.Combine(Dir(), "report.odt");
            using (var dialogs = new ReportsDialogs(output))
            {
                lib.Build(Report(), Key);
                Assert.True(File.Exists(output), string.Join("|", dialogs.Messages));
            }
            using (ZipArchive zip = ZipFile.OpenRead(output))
            {
                var content = new XmlDocument();
                content.Load(zip.GetEntry("content.xml").Open());
                Assert.DoesNotContain("@chart@", content.DocumentElement.InnerText);
                Assert.Equal(1, content.GetElementsByTagName("draw:frame").Count);
                // The frame's parent is the paragraph, and the paragraph's parent is the cell.
                Assert.Equal("table:table-cell", content.GetElementsByTagName("draw:frame")[0].ParentNode.ParentNode.Name);
            }
        }

        /// <summary>
        /// PDF mode reads %windir%\Fonts; the test's "Windows" folder holds DejaVu, and Times New
        /// Roman, the code's default face, is the DejaVu serif.
        /// </summary>
        private static void WindowsFonts()
        {
            // A new folder stands in for the Windows directory on each call.
            string windir = Dir();
            Directory.CreateDirectory(Path.Combine(windir, "Fonts"));
            foreach (string f in new[] { "DejaVuSerif.ttf", "DejaVuSerif-Bold.ttf" })
                File.Copy(Path.Combine("/usr/share/fonts/truetype/dejavu", f), Path.Combine(windir, "Fonts", f));
            // The environment variable is set for the whole process and points to the latest
            // call's folder.
            Environment.SetEnvironmentVariable("windir", windir);
            // Registering the regular face under the alias makes lookups of the default face find
            // a file.
            iTextSharp.text.FontFactory.Register(Path.Combine(windir, "Fonts", "DejaVuSerif.ttf"), "Times New Roman");
        }

        [Fact]
        public void OpenDocument_PdfModeWritesPdfWithFontsFromWindirAndChart()
        {
            WindowsFonts();
            var lib = (IReportBuilder)new Report.OpenDocument.PluginInfo().GetPluginInstance(Host());
            Assert.True(lib.SelectFormatById(Pdf));
            lib.SelectTemplateFor(Key, Path.Combine(Shipped, "odt_report.odt"));
            string output = Path.Combine(Dir(), "report.pdf");
            using (var dialogs = new ReportsDialogs(output))
            {
                lib.Build(Report(), Key);
                Assert.True(File.Exists(output), string.Join("|", dialogs.Messages));
            }

            var reader = new iTextSharp.text.pdf.PdfReader(output);
            // The whole sample report fits on one page.
            Assert.Equal(1, reader.NumberOfPages);
            // The whole file is decoded as ASCII to find names in its uncompressed dictionaries:
            // the image XObject subtype and the embedded font name.
            string raw = Encoding.ASCII.GetString(File.ReadAllBytes(output));
            Assert.Contains("/Subtype/Image", raw);
            Assert.Contains("DejaVuSerif", raw);
        }

        [Fact]
        public void OpenDocument_PdfModePlacesRightTabTextWiderThanTheRoomBeforeTheStop()
        {
            WindowsFonts();
            var lib = (IReportBuilder)new Report.OpenDocument.PluginInfo().GetPluginInstance(Host());
            Assert.True(lib.SelectFormatById(Pdf));
            // The signature line is about 190 pt wide, so the same text held back for the right
            // stop at 9 cm (255 pt) would have to start before the end of the first.
            lib.SelectTemplateFor(Key, Template(
                "styles.xml", "<style:paragraph-properties fo:margin-bottom=\"0.1cm\"/>",
                "<style:paragraph-properties fo:margin-bottom=\"0.1cm\"><style:tab-stops><style:tab-stop style:position=\"9cm\" style:type=\"right\"/></style:tab-stops></style:paragraph-properties>",
                "content.xml", "Поверитель: ____________________", "Поверитель: ____________________<text:tab/>Поверитель: ____________________<text:tab/>"));
            // Only the existence of the file is checked: a right tab whose text is wider than the
            // room before the stop must not make the build fail.
            string output = Path.Combine(Dir(), "report.pdf");
            using (var dialogs = new ReportsDialogs(output))
            {
                lib.Build(Report(), Key);
                Assert.True(File.Exists(output), string.Join("|", dialogs.Messages));
            }
        }

        [Fact]
        public void OpenDocument_PdfModeKeepsTheTextAfterTheLastRightTabOfAParagraph()
        {
            WindowsFonts();
            var lib = (IReportBuilder)new Report.OpenDocument.PluginInfo().GetPluginInstance(Host());
            Assert.True(lib.SelectFormatById(Pdf));
            lib.SelectTemplateFor(Key, Template(
                "styles.xml", "<style:paragraph-properties fo:margin-bottom=\"0.1cm\"/>",
                "<style:paragraph-properties fo:margin-bottom=\"0.1cm\"><style:tab-stops><style:tab-stop style:position=\"15cm\" style:type=\"right\"/></style:tab-stops></style:paragraph-properties>",
                "content.xml", "Поверитель: ____________________", "Поверитель:<text:tab/>QZ"));
            string output = Path.Combine(Dir(), "report.pdf");
            using (new ReportsDialogs(output))
                lib.Build(Report(), Key);
            // Q and Z appear nowhere else, so only their drawing puts them into the font's ToUnicode map.
            var reader = new iTextSharp.text.pdf.PdfReader(output);
            // Every stream object is decoded and joined, so the fonts' ToUnicode maps are searched
            // along with the page content. Object 0 is skipped, and objects that are not streams
            // are filtered out by OfType.
            string streams = string.Concat(Enumerable.Range(1, reader.XrefSize - 1).Select(reader.GetPdfObject)
                .OfType<iTextSharp.text.pdf.PrStream>().Select(s => Encoding.ASCII.GetString(iTextSharp.text.pdf.PdfReader.GetStreamBytes(s))));
            Assert.Contains("<0051>", streams);
            Assert.Contains("<005a>", streams);
        }

        /// <summary>Q and Z of the DejaVu serif as the page draws them: glyphs 0x34 and 0x3D, two bytes each.</summary>
        private const string QZ = "\u00004\u0000=";

        /// <summary>The page of the PDF built from the shipped template with the edits of Template.</summary>
        private static string PdfPage(params string[] edits)
        {
            // Each call sets up the fonts and a new builder, so two calls in one test produce
            // independent PDFs that can be compared as strings.
            WindowsFonts();
            var lib = (IReportBuilder)new Report.OpenDocument.PluginInfo().GetPluginInstance(Host());
            Assert.True(lib.SelectFormatById(Pdf));
            lib.SelectTemplateFor(Key, Template(edits));
            string output = Path.Combine(Dir(), "report.pdf");
            using (var dialogs = new ReportsDialogs(output))
            {
                lib.Build(Report(), Key);
                Assert.True(File.Exists(output), string.Join("|", dialogs.Messages));
            }
            // Code page 28591 maps each byte to exactly one character, so two-byte glyph codes
            // survive and compare exactly with QZ.
            return Encoding.GetEncoding(28591).GetString(new iTextSharp.text.pdf.PdfReader(output).GetPageContent(1));
        }

        /// <summary>Edits giving the template the text style T1 with the given properties.</summary>
        private static string[] T1(string properties)
        {
            // The first triple adds the text style T1 to an empty automatic-styles element; the
            // second wraps QZ in a T1 span on the signature line. If the template has no such
            // empty element, T1 stays undefined.
            return new[] { "content.xml", "<office:automatic-styles/>", "<office:automatic-styles><style:style style:name=\"T1\" style:family=\"text\"><style:text-properties " + properties + "/></style:style></office:automatic-styles>",
                "content.xml", "Поверитель: ____________________", "Поверитель: <text:span text:style-name=\"T1\">QZ</text:span>" };
        }

        [Fact]
        public void OpenDocument_PdfModeDrawsNormalWeightAndNoLineThroughPlain()
        {
            // Explicit normal weight and style with no line-through must give page content
            // identical to a style that sets nothing.
            Assert.Equal(PdfPage(T1("")), PdfPage(T1("fo:font-weight=\"normal\" fo:font-style=\"normal\" style:text-line-through-style=\"none\"")));
        }

        [Fact]
        public void OpenDocument_PdfModeDrawsEachPieceOfAFormattedRunOnce()
        {
            // The span holds three pieces: QZ, a space and QZ again.
            string page = PdfPage("content.xml", "Поверитель: ____________________", "Поверитель: <text:span text:style-name=\"T1\">QZ<text:s/>QZ</text:span>");
            // Splitting on QZ and subtracting one counts its occurrences; for example, "aQZbQZc"
            // splits into three pieces, which means two.
            Assert.Equal(2, page.Split(new[] { QZ }, StringSplitOptions.None).Length - 1);
        }

        [Fact]
        public void OpenDocument_PdfModeKeepsTheTitlesBoldOutOfTheTextStyleItShares()
        {
            // T1 sets nothing, so in the signature line it stays plain whether the title uses it or not.
            Assert.Equal(PdfPage(T1("")), PdfPage(T1("").Concat(new[] { "content.xml", ">#data/title#<", "><text:span text:style-name=\"T1\">#data/title#</text:span><" }).ToArray()));
        }

        [Fact]
        public void OpenDocument_PdfModeWritesAParagraphWithoutStyle()
        {
            // Neither the plain text nor the span of the line finds paragraph defaults.
            Assert.Contains(QZ, PdfPage(T1("").Concat(new[] { "content.xml", "<text:p text:style-name=\"Standard\">Поверитель: <text:span", "<text:p>Поверитель: <text:span" }).ToArray()));
        }

        [Fact]
        public void OpenDocument_WithoutChartDataDropsTheChartMarker()
        {
            var lib = (IReportBuilder)new Report.OpenDocument.PluginInfo().GetPluginInstance(Host());
            lib.SelectTemplateFor(Key, Path.Combine(Shipped, "odt_report.odt"));
            XmlDocument xml = Report();
            // Removing the chart element leaves no image data to place.
            xml.DocumentElement.RemoveChild(xml.SelectSingleNode("/data/chart"));
            string output = Path.Combine(Dir(), "report.odt");
            using (new ReportsDialogs(output))
                lib.Build(xml, Key);
            using (ZipArchive zip = ZipFile.OpenRead(output))
            {
                var content = new XmlDocument();
                content.Load(zip.GetEntry("content.xml").Open());
                Assert.DoesNotContain("@chart@", content.DocumentElement.InnerText);
                // The rest of the template is still filled in.
                Assert.Contains("Заключение: Годен", content.DocumentElement.InnerText);
            }

            // The PDF is still written, with no image.
            WindowsFonts();
            // The same builder and the same XML now produce PDF.
            lib.SelectFormatById(Pdf);
            output = Path.Combine(Dir(), "report.pdf");
            // Snapshot of the tmp*.tmp files, the names Path.GetTempFileName creates, taken so
            // that any new one left by the build shows up in the difference.
            string[] temp = Directory.GetFiles(Path.GetTempPath(), "tmp*.tmp");
            using (new ReportsDialogs(output))
                lib.Build(xml, Key);
            Assert.DoesNotContain("/Subtype/Image", Encoding.ASCII.GetString(File.ReadAllBytes(output)));
            // ... and leaves no temporary file behind.
            Assert.Empty(Directory.GetFiles(Path.GetTempPath(), "tmp*.tmp").Except(temp));
        }

        [Fact]
        public void Rtf_BuildsRtfWithValuesTablesAndChart()
        {
            var lib = (IReportBuilder)new Report.Rtf.PluginInfo().GetPluginInstance(Host());
            lib.SelectTemplateFor(Key, Path.Combine(Shipped, "rtf_report.rtf"));
            string dir = Dir();
            // The answer has no extension, and the file is then read as report.rtf, so the
            // extension comes from the builder.
            using (new ReportsDialogs(Path.Combine(dir, "report")))
            {
                // Mono has no shell to open the saved document with.
                try { lib.Build(Report(), Key); }
                catch (System.ComponentModel.Win32Exception) { }
            }
            string rtf = File.ReadAllText(Path.Combine(dir, "report.rtf"));
            Assert.Contains(@"SN-4711", rtf);
            // Cyrillic text is written as RTF \'hh escapes, one per byte in the document's code
            // page, so the assertions match the escaped form.
            Assert.Contains(@"\'cc\'cf-100", rtf);
            Assert.Contains(@"748 \'ec\'ec \'f0\'f2. \'f1\'f2.", rtf);
            Assert.Contains(@"\trowd", rtf);
            Assert.Contains(@"\'cf\'e5\'f0\'e2\'fb\'e9 \'ea\'ee\'ed\'f2\'e0\'ea\'f2", rtf);
            // The image follows \pngblip and a newline as uppercase hex of the same bytes that
            // went in.
            Assert.Contains(@"\pngblip" + "\n" + BitConverter.ToString(Png).Replace("-", ""), rtf);
            // No # or @ is left, so every template marker was replaced.
            Assert.DoesNotContain("#", rtf);
            Assert.DoesNotContain("@", rtf);
        }

        [Fact]
        public void ChosenTemplateIsRememberedPerKey()
        {
            var lib = (IReportBuilder)new Report.Rtf.PluginInfo().GetPluginInstance(Host());
            lib.SelectTemplateFor(Key, "/a/first.rtf");
            lib.SelectTemplateFor("Манометр, Свидетельство о поверке", "/a/other.rtf");
            // A second choice for Key replaces the first, while the other key's entry stays.
            lib.SelectTemplateFor(Key, "/a/second.rtf");
            ((IDisposable)lib).Dispose();
            string file = Path.Combine(AppOptions.DataDir, typeof(Report.Rtf.Options).FullName + ".xml");
            var saved = SavedContainer<Report.Rtf.Options>.Load(file).ReportTemplates;
            // Templates are saved as key=path strings, one per key. Filtering on the shared prefix
            // ignores entries from other tests, and the assertion also fixes the order of the two
            // entries.
            Assert.Equal(new[] { "Манометр, Свидетельство о поверке=/a/other.rtf", Key + "=/a/second.rtf" }, saved.Where(t => t.StartsWith("Манометр")).ToArray());
            // The builder still answers after Dispose, with the latest path for Key.
            Assert.Equal("/a/second.rtf", lib.GetTemplateFor(Key));
        }
    }
}
