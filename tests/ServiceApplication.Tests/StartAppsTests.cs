using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Classes.Options;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    // A code-protected device model, as device plug-ins (016, 021, 022, 033) describe theirs.
    public class StartAppsProtectedDeviceInfo : IPluginInfo, IAccessProtected
    {
        public string Description { get { return "test"; } }
        /// <summary>
        /// The Guid is fixed so that rows written by one instance match the Guid of another.
        /// </summary>
        public Guid Guid { get { return new Guid("{3D1F7C52-6E0B-4F7B-8B0E-2C4A1F9E5D21}"); } }
        public string Name { get { return "Тест-прибор"; } }
        public Image Icon { get { return null; } }
        public Version Version { get { return new Version(1, 2); } }
        public string FileName { get { return GetType().Assembly.Location; } }
        public List<string> Tags { get { return new List<string> { "code protected" }; } }
        public object GetPluginInstance(IHostWindow hostWindow) { return null; }
        public string Group { get { return "Тесты"; } }
        public SortingGroup Sorting { get { return SortingGroup.Device; } }
        public ExchangeResult CheckCodes(ISerialKeyProvider serials) { return null; }
        /// <summary>
        /// The mask has the same shape as the "1234-5678" code that the SerialNumbers test enters.
        /// </summary>
        public string Mask { get { return "0000-0000"; } }
    }

    public class StartAppsTests
    {
        /// <summary>
        /// Plugins.Instance is shared by all tests, so the copy is scanned at most once per
        /// process.
        /// </summary>
        private static bool sScanned;

        // The program finds plug-ins by scanning its folder; the test assembly is scanned the same way.
        private static void ScanTestPlugins()
        {
            if (sScanned) return;
            // A new folder name on each call, because File.Copy without overwrite throws if the
            // target already exists.
            string dir = Path.Combine(Path.GetTempPath(), "startapps" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The copy's file name is what the About test recognises at the end of the plug-in
            // path.
            File.Copy(typeof(StartAppsTests).Assembly.Location, Path.Combine(dir, "startapps_plugins.dll"));
            typeof(Plugins).GetMethod("SubScanDirectory", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Plugins.Instance, new object[] { dir, null });
            sScanned = true;
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        [Fact]
        public void About_ShowsVersionAndLoadedPlugins()
        {
            ScanTestPlugins();
            using (var form = new FormMain())
            {
                var lib = (LibraryControlBase)new About.PluginInfo().GetPluginInstance(new MainControl(form));
                Control page = lib.LibControl;
                Assert.Equal("О программе", page.Text);
                Assert.Equal(AppOptions.GetVersion(), Field<Label>(page, "lVersion").Text);
                var rows = ((DataTable)Field<DataGridView>(page, "dgvPlugins").DataSource).Rows.Cast<DataRow>();
                Assert.Equal(Plugins.Instance.PluginsInfo.Count, rows.Count());
                var device = new StartAppsProtectedDeviceInfo();
                // new Version(1, 2) is shown as "1.2", with no build or revision parts.
                Assert.Contains(rows, r => (string)r["name"] == device.Name && (string)r["version"] == "1.2"
                    && ((string)r["path"]).EndsWith("startapps_plugins.dll"));
                lib.Dispose();
            }
        }

        [Fact]
        public void Settings_OpeningTouchesNoMarkerAndAChoiceKeepsOnlyItsMarker()
        {
            string[] markers = { AppOptions.LocalDataFile, AppOptions.RoamingDataFile, AppOptions.CommonDataFile };
            // Records which marker files existed, so the finally block can restore exactly that
            // set.
            var before = markers.Where(File.Exists).ToList();
            try
            {
                using (var form = new FormMain())
                {
                    var lib = (LibraryControlBase)new Settings.PluginInfo().GetPluginInstance(new MainControl(form));
                    var page = (Settings.MainLibInterface)lib.LibControl;
                    // LibraryControl calls InitializeData when it shows the page.
                    page.InitializeData();
                    // Just opening the page must neither create nor delete a marker.
                    Assert.Equal(before, markers.Where(File.Exists).ToList());
                    Assert.True(Field<RadioButton>(page, "rbLocal").Checked);

                    Field<RadioButton>(page, "rbRoaming").Checked = true;
                    // Choosing a location leaves only its own marker, written as a single zero
                    // byte.
                    Assert.Equal(new[] { AppOptions.RoamingDataFile }, markers.Where(File.Exists));
                    Assert.Equal(new byte[] { 0 }, File.ReadAllBytes(AppOptions.RoamingDataFile));
                    Field<RadioButton>(page, "rbLocal").Checked = true;
                    Assert.Equal(new[] { AppOptions.LocalDataFile }, markers.Where(File.Exists));
                    page.Dispose();
                }
            }
            finally
            {
                foreach (string m in markers)
                {
                    // Deletes the markers this test created and rewrites any it removed, using the
                    // same one-byte content.
                    if (!before.Contains(m)) File.Delete(m);
                    else if (!File.Exists(m)) File.WriteAllBytes(m, new byte[] { 0 });
                }
            }
        }

        [Fact]
        public void Settings_FilterChoiceIsSavedForTheStartPage()
        {
            // The current values are kept and saved back in finally, because the test overwrites
            // the saved file.
            var options = SavedContainer<FilterOptions>.Instance;
            bool enable = options.FilterEnable;
            DockStyle dock = options.FilterDock;
            // The options file is named after the full type name and is placed in DataDir.
            string file = Path.Combine(AppOptions.DataDir, typeof(FilterOptions).FullName + ".xml");
            try
            {
                using (var form = new FormMain())
                {
                    var lib = (LibraryControlBase)new Settings.PluginInfo().GetPluginInstance(new MainControl(form));
                    var page = (Settings.MainLibInterface)lib.LibControl;
                    // Index 1 is read back below as DockStyle.Right.
                    Field<ComboBox>(page, "cbFilterPosition").SelectedIndex = 1;
                    Field<CheckBox>(page, "cbFilterEnable").Checked = false;
                    Assert.False(Field<ComboBox>(page, "cbFilterPosition").Enabled);
                    // This is the call that writes the options to the file.
                    page.RevokeControlFromInterface();
                    var saved = SavedContainer<FilterOptions>.Load(file);
                    Assert.False(saved.FilterEnable);
                    Assert.Equal(DockStyle.Right, saved.FilterDock);
                    page.Dispose();
                }
            }
            finally
            {
                options.FilterEnable = enable;
                options.FilterDock = dock;
                SavedContainer<FilterOptions>.Save();
            }
        }

        [Fact]
        public void UserManual_ListsOneButtonPerPdfAndOffersTheTileOnlyWithPdfs()
        {
            // A uniquely named folder beside the executable, which is deleted with everything in
            // it at the end.
            string dir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "manuals" + Guid.NewGuid().ToString("N"));
            // The tag is computed on each access: it is absent before any PDF exists and present
            // afterwards.
            Assert.DoesNotContain("startpage item", new UserManual.PluginInfo().Tags);
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            try
            {
                string first = Path.Combine(dir, "Руководство.pdf");
                // A PDF in a subfolder is listed too, and its button text is the file name without
                // its extension.
                string second = Path.Combine(dir, "sub", "Методика поверки.pdf");
                File.WriteAllText(first, "%PDF-1.4");
                File.WriteAllText(second, "%PDF-1.4");
                Assert.Contains("startpage item", new UserManual.PluginInfo().Tags);
                using (var form = new FormMain())
                {
                    Control page = ((LibraryControlBase)new UserManual.PluginInfo().GetPluginInstance(new MainControl(form))).LibControl;
                    var buttons = Field<FlowLayoutPanel>(page, "flpMain").Controls.Cast<Button>().ToList();
                    // Each button's Tag holds the full path. The comparison ignores order.
                    Assert.Equal(new[] { first, second }.OrderBy(f => f), buttons.Select(b => (string)b.Tag).OrderBy(f => f));
                    Assert.Contains(buttons, b => b.Text == "Методика поверки");
                    // All buttons are given the same width.
                    Assert.Single(buttons.Select(b => b.Width).Distinct());
                    page.Dispose();
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HtmlViewer_ShowXmlXslWritesTheTransformedHtmlAlsoWhenTheViewExists()
        {
            const string xsl = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">" +
                "<xsl:template match=\"/\"><html><body><xsl:for-each select=\"//item\"><p><xsl:value-of select=\"@name\"/>=<xsl:value-of select=\".\"/></p></xsl:for-each></body></html></xsl:template>" +
                "</xsl:stylesheet>";
            using (var form = new FormMain())
            {
                var main = new MainControl(form);
                // As m502 finds it: by tag, through the host's GetLibrary.
                IPluginInfo info = new HtmlViewer.PluginInfo();
                Assert.Contains("htmlviewer", info.Tags);
                ILibraryControl lib = main.GetLibrary(info);
                var viewer = (IHtmlViewer)lib;
                viewer.ShowXmlXsl("Чтение данных", "<item name=\"Давление\">1.5</item>", xsl);
                Control view = lib.LibControl;
                string firstFile = Field<string>(view, "mTempFileName");
                Assert.Equal(".html", Path.GetExtension(firstFile));
                Assert.Contains("<p>Давление=1.5</p>", File.ReadAllText(firstFile));

                viewer.ShowXmlXsl("Расчёт", "<item name=\"Ток\">4.0</item>", xsl);
                string secondFile = Field<string>(view, "mTempFileName");
                // The second call deletes the previous temp file and writes a new one into the
                // existing view.
                Assert.False(File.Exists(firstFile));
                Assert.Contains("<p>Ток=4.0</p>", File.ReadAllText(secondFile));
                Assert.Equal("Расчёт", view.Text);
                lib.Dispose();
                // Disposing removes the last temp file.
                Assert.False(File.Exists(secondFile));
            }
        }

        [Fact]
        public void SerialNumbers_TableIsSavedToSerialsXmlAndReadByDevices()
        {
            ScanTestPlugins();
            var device = new StartAppsProtectedDeviceInfo();
            string file = Path.Combine(AppOptions.DataDir, "Serials.xml");
            // The user's Serials.xml is kept as text and written back, or removed if it did not
            // exist before.
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                File.Delete(file);
                using (var main = new FormMain())
                using (var form = new Form())
                {
                    var host = new MainControl(main);
                    var page = ((LibraryControlBase)new SerialNumbers.PluginInfo().GetPluginInstance(host)).LibControl;
                    // The page is hosted in a shown form, so the grid has rows for the table
                    // before its cells are read.
                    form.Controls.Add(page);
                    form.Show();
                    var serials = Field<SerialNumbersList>(page, "mSerials");
                    var grid = Field<DataGridView>(page, "dgvCodes");

                    // "Добавить" → the model's menu item adds a row for it, shown by the model's name.
                    ToolStripItem add = Field<ContextMenuStrip>(page, "cmsDeviceAddMenu").Items.Cast<ToolStripItem>()
                        .First(i => i.Text == device.Name);
                    add.PerformClick();
                    DataRow row = Assert.Single(serials.TableCodes.Rows.Cast<DataRow>());
                    Assert.Equal(device.Guid, (Guid)row["guid"]);
                    // The guid column is displayed as the model's name.
                    Assert.Equal(device.Name, grid[grid.Columns["guid"].Index, 0].FormattedValue);
                    row["number"] = "SN-42";
                    row["code"] = "1234-5678";

                    // The code cell takes the row model's mask.
                    var begin = page.GetType().GetMethod("dgvCodes_CellBeginEdit", BindingFlags.Instance | BindingFlags.NonPublic);
                    int code = grid.Columns["code"].Index;
                    var args = new DataGridViewCellCancelEventArgs(code, 0);
                    // The handler is called directly with fresh event arguments, so Cancel
                    // reflects only this handler.
                    begin.Invoke(page, new object[] { grid, args });
                    Assert.False(args.Cancel);
                    Assert.Equal(device.Mask, ((DataGridViewMaskedTextBoxCell)grid[code, 0]).Mask);

                    // "Удалить" deletes the selected rows.
                    add.PerformClick();
                    grid.ClearSelection();
                    grid.Rows[1].Selected = true;
                    Field<Button>(page, "bDelete").PerformClick();
                    // Rows marked Deleted are left out, so only the rows that remain are counted.
                    Assert.Single(serials.TableCodes.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted));

                    // Closing the page saves the table.
                    form.Controls.Remove(page);
                    page.Dispose();
                }
                // A new list with no host reads the file back the way devices read it.
                var reread = new SerialNumbersList(null);
                reread.Load();
                ISerialKeyProvider keys = reread;
                Assert.Equal(new[] { "1234-5678" }, keys.GetKeys(device.Guid));
                Assert.Equal("SN-42", reread.TableCodes.Rows[0]["number"]);
            }
            finally
            {
                if (kept != null) File.WriteAllText(file, kept); else File.Delete(file);
            }
        }
    }
}
