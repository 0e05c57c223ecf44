/*
 * These tests cover the host program's core: the demo title and the licence gate on libraries,
 * library tabs and their navigation bar, device-change messages, saved window bounds, exception
 * logging, the plug-in scan, the status bar and the single-instance guard. They drive WinForms
 * controls directly. Clicks are raised through the protected OnClick, the message loop is pumped
 * with Application.DoEvents, and private members such as SubScanDirectory and the device timer's
 * tick are reached by reflection. CoreTestPluginInfo and CoreTestLibrary make this assembly a
 * plug-in, so the scan tests can find one by copying the assembly into a folder. The tests share
 * process-wide singletons (ObjectsContainer, Plugins, Statuses, EventLogger) and files in
 * AppOptions.DataDir.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Classes.Options;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using Xunit;

namespace ServiceApplication.Tests
{
    // A plug-in of the test assembly, as the scan finds them in the program's folder.
    public class CoreTestPluginInfo : IPluginInfo
    {
        /// <summary>
        /// The field initializer of mTags copies this list whenever an instance is made, so
        /// assigning NextTags before `new` chooses that instance's tags. The tests assign it back
        /// to this three-tag list afterwards so later instances get the default.
        /// </summary>
        public static List<string> NextTags = new List<string> { "startpage item", "use always", "singletone" };
        /// <summary>
        /// A copy, so later assignments to NextTags leave this instance's tags unchanged.
        /// </summary>
        private readonly List<string> mTags = new List<string>(NextTags);
        public string Description { get { return "test"; } }
        public Guid Guid { get { return new Guid("{6A0C1A36-0A43-4C3E-9C7B-7A2B2C1E0F01}"); } }
        public string Name { get { return "Тест"; } }
        public Image Icon { get { return null; } }
        public Version Version { get { return new Version(1, 0); } }
        /// <summary>
        /// The path of this test assembly, which is also the file the scan tests copy.
        /// </summary>
        public string FileName { get { return GetType().Assembly.Location; } }
        public List<string> Tags { get { return mTags; } }
        /// <summary>
        /// Each call makes a fresh CoreTestLibrary bound to the host and to this info. Whether an
        /// open tab is reused is up to the host.
        /// </summary>
        public object GetPluginInstance(IHostWindow hostWindow) { return new CoreTestLibrary(hostWindow, this); }
        public string Group { get { return "Тесты"; } }
        public SortingGroup Sorting { get { return SortingGroup.Application; } }
    }

    /// <summary>
    /// A minimal library whose root control is a Panel titled "Корень". The tab test looks for the
    /// navigation crumb by that text. The constructor stores the info in mPluginInfo because the
    /// base constructor takes only the host.
    /// </summary>
    public class CoreTestLibrary : LibraryControlBase
    {
        public CoreTestLibrary(IHostWindow host, IPluginInfo info) : base(host) { mPluginInfo = info; }
        protected override Control MainControlCreate() { return new Panel { Text = "Корень" }; }
    }

    public class CoreTests
    {
        /// <summary>
        /// Raises the protected OnClick by reflection, so the control's Click handlers run without
        /// a real mouse click.
        /// </summary>
        private static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            // The page acts after the click has ended.
            Application.DoEvents();
        }

        /// <summary>
        /// In the demo version only plug-ins tagged "use always" yield a library. The two infos
        /// differ only in that tag.
        /// </summary>
        [Fact]
        public void Start_IsDemoAndTheLicenceGatesLibraries()
        {
            using (var form = new FormMain())
            {
                // The title the test expects while no licence is present.
                Assert.Equal("Поверка СИД  - Демонстрационная версия", form.Text);
                var main = new MainControl(form);
                var open = new CoreTestPluginInfo();
                // This instance gets only "startpage item". NextTags is set back on the next line
                // so later instances have all three tags again.
                CoreTestPluginInfo.NextTags = new List<string> { "startpage item" };
                var gated = new CoreTestPluginInfo();
                CoreTestPluginInfo.NextTags = new List<string> { "startpage item", "use always", "singletone" };
                // Has "use always", so it gets a library. The info on the next line lacks it and
                // gets null.
                Assert.NotNull(main.GetLibrary(open));
                Assert.Null(main.GetLibrary(gated));
            }
        }

        /// <summary>
        /// Walks one tab through its whole life: opening, pushing a control, navigating back to the
        /// root, reopening a singletone plug-in, and closing.
        /// </summary>
        [Fact]
        public void Tab_OpensNavigatesClosesAndSingletoneIsReselected()
        {
            using (var form = new FormMain())
            using (var window = new Form())
            {
                var main = new MainControl(form);
                // The MainControl is put on a shown form so that tab pages get handles and layout
                // before the clicks.
                window.Controls.Add(main);
                window.Show();
                var info = new CoreTestPluginInfo();
                main.ShowLibrary(info);
                // After ShowLibrary the library's page is the only tab (the start page is gone),
                // and the plug-in is registered in ObjectsContainer under its Name.
                var page = Assert.IsType<LibraryControl>(Assert.Single(main.TabPages.Cast<TabPage>()));
                Assert.NotNull(ObjectsContainer.Instance.GetByName(info.Name));

                // ShowNextControl pushes a control under the navigation bar; the crumb of the
                // root goes back to it.
                var next = new Label { Text = "Дальше" };
                page.LibraryInstanse.ShowNextControl(next);
                var bar = page.Controls.OfType<NavigationBar>().Single();
                // The root crumb carries Tag 0 and the Text of the Panel from MainControlCreate.
                Assert.Contains(bar.Controls.Cast<Control>(), c => c.Text == "Корень" && (int)c.Tag == 0);
                Assert.True(next.Parent != null);
                // Clicking the root crumb removes the pushed label from its parent, which the next
                // assert checks.
                Click(bar.Controls.Cast<Control>().First(c => c.Text == "Корень"));
                Assert.Null(next.Parent);

                // A singletone plug-in opened again selects its open tab.
                main.ShowLibrary(info);
                // Still one tab, so the second ShowLibrary reused the open page rather than adding
                // another.
                Assert.Single(main.TabPages.Cast<TabPage>());

                // "Закрыть" closes the tab and the start page comes back.
                bar = page.Controls.OfType<NavigationBar>().Single();
                // The close item is the one tagged -1. Closing brings back the StartPage as the
                // only tab and drops the name from ObjectsContainer.
                Click(bar.Controls.Cast<Control>().Single(c => (int)c.Tag == -1));
                Assert.IsType<StartPage>(Assert.Single(main.TabPages.Cast<TabPage>()));
                Assert.Null(ObjectsContainer.Instance.GetByName(info.Name));
            }
        }

        [Fact]
        public void DeviceRemovalIsReportedAsRemoval()
        {
            using (var window = new Form())
            {
                // The handler is bound to the handle of a plain form; WndProc is then called
                // directly with a built message.
                var handler = new ServiceApplication.Core.Classes.DeviceChangeHandler(window.Handle);
                ServiceApplication.Core.Classes.DeviceChangeEventArgs got = null;
                handler.DeviceChange += (s, e) => got = e;
                // 12 bytes hold the header, matching the dbch_Size written into it.
                IntPtr header = System.Runtime.InteropServices.Marshal.AllocHGlobal(12);
                System.Runtime.InteropServices.Marshal.StructureToPtr(new Win32.DEV_BROADCAST_HDR { dbch_Size = 12, dbch_DeviceType = 5 }, header, false);
                // WPARAM is the remove-complete code and LPARAM points at the header, as in a real
                // WM_DEVICECHANGE.
                Message m = Message.Create(window.Handle, Win32.WM_DEVICECHANGE, (IntPtr)Win32.DEVICE_REMOVECOMPLETE, header);
                // WndProc alone raises no event; the event comes from the timer's tick, which is
                // invoked directly below so the test does not wait for the timer.
                handler.WndProc(ref m);
                // The 5 s timer's tick raises the event.
                typeof(ServiceApplication.Core.Classes.DeviceChangeHandler).GetMethod("mDeviceChangedTimer_Tick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(handler, new object[] { null, EventArgs.Empty });
                // The handler is disposed before the header memory is freed. If no event was
                // raised, `got` is null and the assert below throws, failing the test.
                handler.Dispose();
                System.Runtime.InteropServices.Marshal.FreeHGlobal(header);
                Assert.Equal(ServiceApplication.Core.Classes.DeviceChangeType.Removed, got.DeviceChangeType);
            }
        }

        [Fact]
        public void WindowBoundsAreSavedAndRestored()
        {
            // The settings file is named after the form's Name and lives in the data directory.
            string file = Path.Combine(AppOptions.DataDir, "CoreTestsForm.xml");
            // Deleted first, so the file checked below can only come from this run.
            File.Delete(file);
            // Manual start position, so the position restored on Show is not replaced by a centred
            // one.
            using (var form = new CustomForm { Name = "CoreTestsForm", StartPosition = FormStartPosition.Manual })
            {
                form.Show();
                form.Bounds = new Rectangle(50, 60, 400, 300);
                // Closing the form writes its bounds to the file.
                form.Close();
            }
            Assert.True(File.Exists(file));
            using (var form = new CustomForm { Name = "CoreTestsForm", StartPosition = FormStartPosition.Manual })
            {
                form.Show();
                // A new form with the same Name gets back exactly 50, 60, 400 × 300.
                Assert.Equal(new Rectangle(50, 60, 400, 300), form.Bounds);
                form.Close();
            }
            // A damaged file gives the defaults.
            File.WriteAllText(file, "<WindowData><Left>");
            // Load on truncated XML returns a default WindowData, whose Width is 0, instead of
            // throwing.
            Assert.Equal(0, SavedContainer<WindowData>.Load(file).Width);
        }

        [Fact]
        public void ExceptionIsWrittenToTheLogAndShown()
        {
            string log = Path.Combine(AppOptions.DataDir, "exceptions.log");
            File.Delete(log);
            bool shown = false;
            // A WinForms timer ticks only while a message loop runs, and here that is inside Log.
            // The tick finds the FExceptionViewer that Log opens, closes it so Log can return, and
            // records that it was shown.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (f.GetType().Name == "FExceptionViewer") { shown = true; f.Close(); }
                }
            };
            timer.Start();
            EventLogger.Instance.SetHostWindow(null);
            // Never thrown, as plug-ins log wrapper exceptions.
            EventLogger.Instance.Log(new InvalidOperationException("сбой плагина"));
            timer.Dispose();
            Assert.True(shown);
            // The log is read as UTF-16, the encoding the test expects it to be written in.
            Assert.Contains("сбой плагина", File.ReadAllText(log, System.Text.Encoding.Unicode));
        }

        [Fact]
        public void ScanLoadsPluginAssembliesAndSkipsOtherFiles()
        {
            // A fresh, uniquely named folder keeps other files out of the scan.
            string dir = Path.Combine(Path.GetTempPath(), "scan" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Four candidates, in order: text named .dll, native bytes beginning with the ELF
            // magic, a managed assembly with no plug-ins (xunit), and this assembly, which holds
            // CoreTestPluginInfo.
            File.WriteAllText(Path.Combine(dir, "a_notes.dll"), "not an image");
            File.WriteAllBytes(Path.Combine(dir, "b_native.dll"), new byte[] { 0x7F, (byte)'E', (byte)'L', (byte)'F', 0, 0, 0, 0 });
            File.Copy(typeof(Xunit.FactAttribute).Assembly.Location, Path.Combine(dir, "c_xunit.dll"));
            File.Copy(GetType().Assembly.Location, Path.Combine(dir, "d_plugins.dll"));
            var plugins = Plugins.Instance;
            // SubScanDirectory is private. It takes the folder and a LogMethod whose third
            // argument is the file being looked at.
            var scan = typeof(Plugins).GetMethod("SubScanDirectory", BindingFlags.Instance | BindingFlags.NonPublic);
            var seen = new List<string>();
            scan.Invoke(plugins, new object[] { dir, new Plugins.LogMethod((i, n, f) => seen.Add(Path.GetFileName(f))) });
            // Every one of the four files reaches the callback, including the ones that are not
            // assemblies.
            Assert.Equal(4, seen.Count);
            // The plug-in info from the copied test assembly is added to the singleton's
            // PluginsInfo.
            Assert.Contains(plugins.PluginsInfo, p => p.GetType().Name == "CoreTestPluginInfo");
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ScanGoesOnPastAFileThatFailsToLoad()
        {
            string dir = Path.Combine(Path.GetTempPath(), "scan" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Managed headers, cut short: LoadFile throws. DLLs are scanned before EXEs.
            File.WriteAllBytes(Path.Combine(dir, "a_broken.dll"), File.ReadAllBytes(GetType().Assembly.Location).Take(4096).ToArray());
            File.Copy(typeof(Xunit.FactAttribute).Assembly.Location, Path.Combine(dir, "b_xunit.exe"));
            var seen = new List<string>();
            bool shown = false;
            // The failure is expected to show a dialog titled "Внимание". The timer closes it from
            // inside that dialog's message loop, as in the logger test.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (f.Text == "Внимание") { shown = true; f.Close(); }
                }
            };
            timer.Start();
            typeof(Plugins).GetMethod("SubScanDirectory", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Plugins.Instance, new object[] { dir, new Plugins.LogMethod((i, n, f) => seen.Add(Path.GetFileName(f))) });
            timer.Dispose();
            Directory.Delete(dir, true);
            Assert.True(shown);
            // Both files are logged, in this order, so the scan went on to the EXE after the DLL
            // failed.
            Assert.Equal(new[] { "a_broken.dll", "b_xunit.exe" }, seen);
        }
    
        // A job of no steps (0 of 0, e.g. an empty archive) shows in the status bar.
        [Fact]
        public void StatusOfAJobWithNoStepsIsShown()
        {
            Guid id = Guid.NewGuid();
            // A status of 0 steps out of 0 with its text, keyed by a fresh id.
            Statuses.Instance.Show(0, 0, "Страниц нет", id);
            try
            {
                using (var bar = new StatusStrip())
                {
                    // Sync fills the strip from the singleton's current statuses.
                    Statuses.Instance.Sync(bar);
                    Assert.Contains(bar.Items.Cast<ToolStripItem>(), i => i.Text == "Страниц нет");
                }
            }
            finally
            {
                // Removed in finally, so a failed assert leaves no stray status in the shared
                // singleton.
                Statuses.Instance.Remove(id);
            }
        }

        [Fact]
        public void SecondInstanceIsRefused()
        {
            // The first guard finds no running instance and the second sees the first. Disposing
            // the first releases it for later runs.
            var first = new ServiceApplication.Loader.OneInstance();
            var second = new ServiceApplication.Loader.OneInstance();
            Assert.False(first.AlreadyRunned);
            Assert.True(second.AlreadyRunned);
            first.Dispose();
        }
    }
}
