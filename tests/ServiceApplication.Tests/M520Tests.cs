/*
 * Integration tests that start the Python simulators of the 520 calibrator, and optionally a HART
 * transmitter, as child processes in a fresh temporary folder. They point the plug-in's USB HID
 * layer at that folder through the USBHID_DIR environment variable and drive the plug-in and its
 * screens against the simulated device. Private handlers and fields of the screens are reached by
 * reflection. Waits pump the WinForms message loop so that work posted back to the screen thread
 * can finish. Tests in one class share a single simulator, so tests that unlock the device or
 * redirect USBHID_DIR put that state back before they end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Devices.m520;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Classes.Remote;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.Driver.Classes;
using ServiceApplication.Devices.m520.InternalControls;
using ServiceApplication.Devices.m520.InternalControls.Archives;
using ServiceApplication.Devices.m520.InternalControls.Eeprom;
using ServiceApplication.Devices.m520.InternalControls.Errors;
using ServiceApplication.Devices.m520.InternalControls.Generation;
using ServiceApplication.Devices.m520.InternalControls.Hart;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.InternalControls.Passwords;
using ServiceApplication.Devices.m520.InternalControls.Presets;
using ServiceApplication.Devices.m520.InternalControls.Remote;
using ServiceApplication.Devices.m520.InternalControls.Setup.Parts;
using ServiceApplication.Devices.m520.InternalControls.StructureEditors;
using ServiceApplication.Hart;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    /// <summary>
    /// The simulated 520 (stubs/Sim520/sim520.py) on this machine, optionally with a HART
    /// transmitter (stubs/HartSimulator/hart_sim.py) on a pty behind its HART pass-through.
    /// </summary>
    public class M520Sim : IDisposable
    {
        /// <summary>
        /// Unlock codes for the user and admin levels, passed to Driver520InfoRequestUnlock. The
        /// CheckCode tests type the user code's digits as dashed groups of four.
        /// </summary>
        public const ulong UserCode = 0x1111222233334444;
        public const ulong AdminCode = 0xAAAABBBBCCCCDDDD;
        /// <summary>
        /// Per-fixture working folder, named with a GUID so parallel or leftover runs never share
        /// it. It holds the simulator's HID file, its input file and any files the tests write.
        /// </summary>
        public readonly string Dir;
        /// <summary>
        /// Every started simulator process, so that Dispose can stop them in any order.
        /// </summary>
        private readonly List<Process> mProcesses = new List<Process>();

        public M520Sim() : this(false) { }

        /// <summary>
        /// The HART simulator must run first: the 520 simulator is only started after the link path
        /// exists, because it is handed that path with --hart.
        /// </summary>
        protected M520Sim(bool withHart)
        {
            Dir = Path.Combine(Path.GetTempPath(), "sim520-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            string stubs = Root("stubs");
            string hart = string.Empty;
            if (withHart)
            {
                hart = Path.Combine(Dir, "hart");
                Start(Path.Combine(stubs, "HartSimulator", "hart_sim.py"), "--link " + hart);
                // hart now becomes the argument suffix, with a leading space, for the 520
                // simulator's command line. Without HART it stays empty and adds nothing.
                Wait(() => File.Exists(hart));
                hart = " --hart " + hart;
            }
            Start(Path.Combine(stubs, "Sim520", "sim520.py"), "--dir " + Dir + hart);
            // The device file appears once the simulator is ready to be enumerated as device id
            // 0001. Wait returns after 10 s even if the file is absent, and the later connect then
            // fails.
            Wait(() => File.Exists(Path.Combine(Dir, "sim520-0001.hid")));
            // The plug-in's HID enumeration reads this variable, so it is set for the whole
            // process. Each test class constructor sets it again.
            Environment.SetEnvironmentVariable("USBHID_DIR", Dir);
        }

        /// <summary>
        /// Climbs from the test assembly's folder towards the root until a parent contains the
        /// named folder, so the stubs are found wherever the build output sits.
        /// </summary>
        private static string Root(string name)
        {
            string dir = Path.GetDirectoryName(typeof(M520Sim).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, name)))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, name);
        }

        private void Start(string script, string args)
        {
            // python3 must be on the PATH. Without shell execution, the returned Process object
            // can be killed and waited for in Dispose.
            mProcesses.Add(Process.Start(new ProcessStartInfo("python3", script + " " + args) { UseShellExecute = false }));
        }

        /// <summary>
        /// Polls done every 20 ms until it is true or ms milliseconds pass. It never throws on
        /// timeout: the caller's following Assert reports the failure.
        /// </summary>
        public static void Wait(Func<bool> done, int ms = 10000)
        {
            var sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms)
            {
                // Application.DoEvents processes pending window messages on this thread. This lets
                // work posted back to the screen thread run while the test waits on that same
                // thread.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Inputs of the calibrator: "pressure=75.5\ncurrent=12" (kPa, mA, V).</summary>
        public void SetInputs(string lines)
        {
            // Overwrites the whole input file, so any quantity not named here is no longer given
            // by this call.
            File.WriteAllText(Path.Combine(Dir, "sim520-0001.input"), lines);
        }

        /// <summary>
        /// Kills only the processes still running, gives each up to 2 s to exit, then removes the
        /// folder with everything the simulators and tests wrote there.
        /// </summary>
        public void Dispose()
        {
            foreach (var p in mProcesses)
            {
                if (!p.HasExited) p.Kill();
                p.WaitForExit(2000);
            }
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// A single M520Sim is shared by all tests of this class, so device state such as an unlock
    /// level or a changed range outlives a test unless the test resets it.
    /// </summary>
    public class M520Tests : IClassFixture<M520Sim>
    {
        private readonly M520Sim mSim;

        /// <summary>
        /// A new instance is created per test. USBHID_DIR is set again here because the device-list
        /// test points it at an empty folder.
        /// </summary>
        public M520Tests(M520Sim sim)
        {
            mSim = sim;
            Environment.SetEnvironmentVariable("USBHID_DIR", sim.Dir);
        }

        /// <summary>
        /// Invokes a method by name, public or not, on the runtime type of owner. This is used to
        /// press buttons and run handlers without user input.
        /// </summary>
        private static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        /// <summary>
        /// Reads an instance field that is not public on the object's own runtime type. The result
        /// is cast to T, so a wrong T throws InvalidCastException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Walks the control tree depth-first, yielding each control before its children. Tests
        /// search it for tiles and boxes that a screen created.
        /// </summary>
        private static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (var y in All(x)) yield return y;
            }
        }

        /// <summary>The plug-in created from its own PluginInfo (behind the licence gate), opened on the
        /// simulated device and, with a code, unlocked on it.</summary>
        private static Selroren520 Connect(FormMain form, ulong code = 0)
        {
            // PluginInfo creates the instance, as the host application would. The cast fails if it
            // is not a Selroren520.
            var lib = (Selroren520)new PluginInfo().GetPluginInstance(new MainControl(form));
            lib.DeviceId = "0001";
            Assert.True(lib.Connect());
            // the level is the device's own: a code that opens nothing leaves level "guest"
            lib.Driver.Exchange(new Driver520InfoRequestUnlock(code));
            return lib;
        }

        [Fact]
        public void M520_DeviceListShowsCalibratorTilesOrNotFound()
        {
            using (var form = new FormMain())
            {
                using var lib = (Selroren520)new PluginInfo().GetPluginInstance(new MainControl(form));
                var list = (DevicesListMenu)lib.LibControl;
                list.InitializeData();
                Func<string, bool> tile = text => All(list).OfType<StartPageCommandItem>().Any(b => (b.Text + "\n" + b.Description).Contains(text));
                // Tiles are filled in asynchronously after InitializeData, so the test waits for
                // the serial number before asserting on the id and the not-found tile.
                M520Sim.Wait(() => tile("520-00017"));
                Assert.True(tile("Id 0001"));
                Assert.False(tile("Калибратор не найден"));

                string empty = Path.Combine(mSim.Dir, "none");
                Directory.CreateDirectory(empty);
                // A folder with no device file: after the switch, enumeration finds no calibrator.
                // The constructor of the next test restores the variable.
                Environment.SetEnvironmentVariable("USBHID_DIR", empty);
                // Re-runs the listing as on returning to this menu, so the list is rebuilt against
                // the empty folder.
                list.PrepareControlBackFromStack();
                M520Sim.Wait(() => tile("Калибратор не найден"));
                Assert.False(tile("520-00017"));
            }
        }

        [Fact]
        public void M520_EnteredCodeUnlocksAndIsStoredForTheNextConnection()
        {
            // The stored codes file is saved and removed first, so the first connection starts
            // with no remembered code. The finally block puts back the user's file, or deletes the
            // one this test created.
            string serials = Path.Combine(AppOptions.DataDir, "Serials.xml");
            byte[] saved = File.Exists(serials) ? File.ReadAllBytes(serials) : null;
            try
            {
                if (saved != null) File.Delete(serials);
                using (var form = new FormMain())
                {
                    using var lib = Connect(form);
                    Assert.Equal(AccessLevel.Guest, lib.BlockInfo.Access);
                    // ExchangeResult converts to bool. A refused code is false and leaves the
                    // access level at guest.
                    Assert.False((ExchangeResult)Call(lib, "CheckCode", "1234-1234-1234-1234"));
                    Assert.Equal(AccessLevel.Guest, lib.BlockInfo.Access);
                    Assert.True((ExchangeResult)Call(lib, "CheckCode", "1111-2222-3333-4444"));
                    Assert.Equal(AccessLevel.User, lib.BlockInfo.Access);

                    // A second, independent connection: it only reaches User because the accepted
                    // code was stored in Serials.xml and is read back and sent on connect.
                    using var again = Connect(form);
                    Assert.Equal(AccessLevel.User, again.BlockInfo.Access);
                    Assert.Equal("1111-2222-3333-4444", again.BlockInfo.Password);
                    // Locks the shared simulator again so the next test starts at guest level.
                    again.Driver.Exchange(new Driver520InfoRequestLock());
                }
            }
            finally
            {
                if (saved != null) File.WriteAllBytes(serials, saved);
                else if (File.Exists(serials)) File.Delete(serials);
            }
        }

        [Fact]
        public void M520_DeviceMenuOffersTheCodeBoxAgainAfterAWrongCode()
        {
            string serials = Path.Combine(AppOptions.DataDir, "Serials.xml");
            byte[] saved = File.Exists(serials) ? File.ReadAllBytes(serials) : null;
            try
            {
                if (saved != null) File.Delete(serials);
                using (var form = new FormMain())
                {
                    using var lib = (Selroren520)new PluginInfo().GetPluginInstance(new MainControl(form));
                    var devices = new Selroren520List();
                    devices.CollectData();
                    // The device menu is opened on the single enumerated device's HID path. Single
                    // throws if the simulator is not the only device.
                    using var menu = new DeviceMenu(lib, devices.Devices.Single().HidInfo.Path);
                    form.Controls.Add(menu);
                    menu.InitializeData();
                    Func<ControlPasswords> box = () => All(menu).OfType<ControlPasswords>().SingleOrDefault();
                    // The wrong code comes first: after it fails, a new code box must appear. The
                    // correct code then lets the menu go on to the device's functions.
                    foreach (string code in new[] { "1234-1234-1234-1234", "1111-2222-3333-4444" })
                    {
                        M520Sim.Wait(() => box() != null);
                        var entered = box();
                        Assert.NotNull(entered);
                        entered.Password = code;
                        Call(entered, "bCheckCode_Click", entered, EventArgs.Empty);
                        // Waits until the box shown is no longer this instance, either replaced by
                        // a new box or gone, before the next code is entered.
                        M520Sim.Wait(() => box() != entered);
                    }
                    // The presets tile is taken as the sign that the menu was built for an
                    // unlocked device.
                    M520Sim.Wait(() => All(menu).OfType<StartPageCommandItem>().Any(b => b.Text == ControlPresets.GetDescriptor().Name));
                    Assert.Equal(AccessLevel.User, lib.BlockInfo.Access);
                    Assert.Null(box());
                    lib.Driver.Exchange(new Driver520InfoRequestLock());
                }
            }
            finally
            {
                if (saved != null) File.WriteAllBytes(serials, saved);
                else if (File.Exists(serials)) File.Delete(serials);
            }
        }

        [Fact]
        public void M520_InformationOfBlockAndModules()
        {
            using (var form = new FormMain())
            {
                using var lib = Connect(form);
                // InitializeInformation fills BlockInfo, including the module list in which index
                // 1 is the external module at short address 2.
                Assert.True(lib.InitializeInformation());
                Assert.Equal("520-00017", lib.BlockInfo.SerialNumber);
                Assert.Equal(105, lib.BlockInfo.SoftwareVersion);
                Assert.Equal(lib.BlockInfo.ChecksumWritten, lib.BlockInfo.ChecksumCalculated);
                Assert.Equal(2, lib.BlockInfo.Modules.Length);
                CollectedModuleInfo external = lib.BlockInfo.Modules[1];
                Assert.Equal(2, external.BasicInfo.ShortAddr);
                Assert.Equal("5180002", external.BasicInfo.SerialNumber);
                Assert.Equal(4, external.BasicInfo.RangesCount);
                Assert.Equal(1000f, external.Ranges[3].URV);
                // The module's LRV and URV for a gage range are expected to map to the code "1M"
                // in the Ranges518 table.
                Assert.Equal("1M", Ranges518.SelectCodeByRange(external.BasicInfo.ModuleLRV, external.BasicInfo.ModuleURV, RangeType.Gage).Code);
            }
        }

        [Fact]
        public void M520_MeasuresPressureCurrentVoltageWithZeroAndRange()
        {
            // Values are given in kPa, mA and V, and read back with a tolerance of three decimal
            // places.
            mSim.SetInputs("pressure=75.5\ncurrent=12.5\nvoltage=3.25\n");
            using (var form = new FormMain())
            {
                using var lib = Connect(form);
                Assert.True(lib.GetValue(Variable.PressureId));
                Assert.Equal(75.5, lib.Vars.Pmeas.SubValues["Value"].Value, 3);
                Assert.True(lib.GetValue(Variable.CurrentId));
                Assert.Equal(12.5, lib.Vars.Imeas.SubValues["Value"].Value, 3);
                Assert.True(lib.GetValue(Variable.VoltageId));
                Assert.Equal(3.25, lib.Vars.Umeas.SubValues["Value"].Value, 3);

                // Zeroing makes the next pressure reading 0, although the input is still 75.5.
                Assert.True(lib.SetZero(Variable.PressureId));
                Assert.True(lib.GetValue(Variable.PressureId));
                Assert.Equal(0, lib.Vars.Pmeas.SubValues["Value"].Value, 3);

                // 0...0.5 bar needs the 0...63 kPa range of the internal module
                Assert.True(lib.SetRange(Variable.PressureId, new LoadPoint(0.5, HartUnits.bars), new LoadPoint(0, HartUnits.bars)));
                // Reads back which range module 0 was switched to. An upper limit of 0.5 bar (50
                // kPa) fits the 63 kPa range, which has index 1.
                var range = (Driver520ModulesAnswerGetRange)lib.Driver.Exchange(new Driver520ModulesRequestGetRange(0));
                Assert.Equal(1, range.RangeIndex);
                Assert.Equal(63f, range.Urv);
                // Restarting the module resets the zero and range changes on the shared simulator
                // before the next test.
                lib.Driver.Exchange(new Driver520ModulesRequestRestart(0));
            }
        }

        [Fact]
        public void M520_GenerationDrivesTheSetCurrent()
        {
            using (var form = new FormMain())
            {
                using var lib = Connect(form);
                using var screen = new ControlGeneration(lib);
                form.Controls.Add(screen);
                // Value and set action are driven through the screen's own controls, and the
                // result is checked on its label, which updates asynchronously.
                Field<NumericUpDown>(screen, "numValue").Value = 12.5M;
                Call(screen, "OnSet", screen, EventArgs.Empty);
                var label = Field<ScalableLabel>(screen, "labelValue");
                M520Sim.Wait(() => label.Text.StartsWith("12.50"));
                Assert.StartsWith("12.50", label.Text);
                Call(screen, "OnStop", screen, EventArgs.Empty);
                // After stop the label shows dashes, and the device measures 0 mA generated
                // current.
                M520Sim.Wait(() => label.Text == "---");
                var meas = (Driver520IGenAnswerMeas)lib.Driver.Exchange(new Driver520IGenRequestMeas());
                Assert.Equal(0f, meas.Value);
            }
        }

        [Fact]
        public void M520_PresetsImportedFromXmlFillFreePages()
        {
            // Two devices in the import format: the first has a type id mapped to a transducer
            // with a 4 to 20 current signal, the second a type id mapped to a manometer. The
            // asserts below expect them on pages 0 and 1.
            string file = Path.Combine(mSim.Dir, "presets.xml");
            File.WriteAllText(file, "<data><devices>" +
                "<device><typeId>ad48ca37-563c-453d-987d-62ebbb4b5842</typeId><serialNumber>T-1</serialNumber><modelName>ДД</modelName>" +
                "<urv>160</urv><lrv>0</lrv><units>kilopascals</units><infoCustom><data><signalType>Current</signalType>" +
                "<firstSignalValue>4</firstSignalValue><lastSignalValue>20</lastSignalValue></data></infoCustom></device>" +
                "<device><typeId>210b23cb-240b-41cf-a815-f22b8f7f5df2</typeId><serialNumber>M-2</serialNumber><urv>1</urv>" +
                "<units>megapascals</units></device></devices></data>");
            using (var form = new FormMain())
            {
                using var lib = Connect(form, M520Sim.UserCode);
                // All pages are erased first, so the import fills pages 0 and 1 in order.
                lib.Driver.Exchange(new Driver520PresetsRequestEraseAll());
                using var screen = new ControlPresets(lib);
                form.Controls.Add(screen);
                // The screen reads the page map asynchronously. Import is only run after the map
                // has been loaded.
                M520Sim.Wait(() => Field<PagesMap>(screen, "mMap").Total > 0);
                Call(screen, "ImportFromFile", file);
                Func<int, ArchiveDeviceInfo> page = i => ((Driver520PresetsAnswerGetPage)lib.Driver.Exchange(new Driver520PresetsRequestGetPage(i))).DeviceInfo;
                // Page 1 is written last, so once it carries M-2 both pages are in place.
                M520Sim.Wait(() => page(1).SerialNumber == "M-2");
                Assert.Equal(ArchiveDeviceType.Transducer, page(0).DeviceType);
                Assert.Equal("T-1", page(0).SerialNumber);
                Assert.Equal(Units520.kilopascals, page(0).Units);
                Assert.Equal(ArchiveDeviceOutputType.Current, page(0).OutputType);
                Assert.Equal(ArchiveDeviceType.Manometer, page(1).DeviceType);
                Assert.Equal(Units520.megapascals, page(1).Units);
            }
        }

        [Fact]
        public void M520_PresetPagesTableIsChangedOnTheScreenThreadOnly()
        {
            using (var form = new FormMain())
            {
                using var lib = Connect(form, M520Sim.UserCode);
                using var screen = new ControlPresets(lib);
                form.Controls.Add(screen);
                var table = Field<System.Data.DataTable>(screen, "mTablePages");
                var threads = new List<int>();
                int units = 0;
                // The handler records the id of every thread that changes a cell, and counts the
                // changes of the units column as a measure of progress. The lock guards the list
                // in case a change comes from another thread.
                table.ColumnChanged += (s, e) => { lock (threads) { threads.Add(Thread.CurrentThread.ManagedThreadId); if (e.Column.ColumnName == "units") units++; } };
                // the sweep fills every row; a cleared page is reset in its row
                M520Sim.Wait(() => table.Rows.Count > 0 && units >= table.Rows.Count);
                // After the first sweep, clearing must cause at least one more units change, as
                // the cleared page's row is rewritten.
                int swept = units;
                Call(screen, "Clear");
                M520Sim.Wait(() => units > swept);
                Assert.True(units > swept);
                // All recorded changes, from the sweep and from the clear, ran on the test thread
                // that created the screen.
                lock (threads) Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, threads.Distinct());
            }
        }

        [Fact]
        public void M520_CheckArchiveExportsToXmlAndMonitoringSessionsAreRead()
        {
            using (var form = new FormMain())
            {
                using var lib = Connect(form, M520Sim.UserCode);
                using var archives = new ControlArchives(lib);
                // Page 0 of the simulated check archive is read directly from the driver and
                // turned into the same XML the export writes.
                var page = (Driver520ArchivesAnswerGetPage)lib.Driver.Exchange(new Driver520ArchivesRequestGetPage(0));
                var doc = (XmlDocument)Call(archives, "CreateArchiveDocument", new List<Driver520ArchivesAnswerGetPage> { page });
                XmlNode device = doc.SelectSingleNode("data/devices/device");
                Assert.Equal("ad48ca37-563c-453d-987d-62ebbb4b5842", device["typeId"].InnerText);
                Assert.Equal("A-42", device["serialNumber"].InnerText);
                Assert.Equal("kilopascals", device["units"].InnerText);
                // Five load points and the check method are expected in the exported check of
                // device A-42.
                Assert.Equal(5, device.SelectNodes("checks/check/pointsTable/load/points").Count);
                Assert.Equal("ByStandart", device.SelectSingleNode("checks/check/data/data/checkConditions/checkMethod").InnerText);

                using var monitoring = new ControlMonitoringArchives(lib);
                string text = null;
                // The argument array is passed to the method invoked by reflection with a null
                // first argument.
                var args = new object[] { text };
                var sessions = (List<SequenceData>)monitoring.GetType().GetMethod("ReadSequences", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(monitoring, args);
                // Sessions are expected newest id first, with 34 and 51 lines, and the lines of
                // session 1 in strictly increasing time.
                Assert.Equal(new uint[] { 2, 1 }, sessions.Select(s => s.Id));
                Assert.Equal(new[] { 34, 51 }, sessions.Select(s => s.Lines.Count));
                Assert.True(sessions[1].Lines.Zip(sessions[1].Lines.Skip(1), (a, b) => a.TimeStamp < b.TimeStamp).All(x => x));
            }
        }

        [Fact]
        public void M520_ArchivePagesTableIsChangedOnTheScreenThreadOnly()
        {
            using (var form = new FormMain())
            {
                using var lib = Connect(form, M520Sim.UserCode);
                using var screen = new ControlArchives(lib);
                form.Controls.Add(screen);
                var table = Field<System.Data.DataTable>(screen, "mTablePages");
                var threads = new List<int>();
                int units = 0;
                table.ColumnChanged += (s, e) => { lock (threads) { threads.Add(Thread.CurrentThread.ManagedThreadId); if (e.Column.ColumnName == "units") units++; } };
                M520Sim.Wait(() => table.Rows.Count > 0 && units >= table.Rows.Count);
                Assert.NotEqual(0, units);
                lock (threads) Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, threads.Distinct());
            }
        }

        [Fact]
        public void M520_ArchivePointsWithEmptiedCellsAreSavedAsZero()
        {
            using var editor = new ManometerPointsEditor();
            editor.SetValue(new ArchiveCheckData());
            // Cells emptied in the editor's table hold DBNull. GetValue must turn them into 0
            // rather than fail.
            var table = Field<System.Data.DataTable>(editor, "mTable");
            table.Rows[0]["deviceValue"] = 12.5f;
            table.Rows[0]["point"] = DBNull.Value;
            table.Rows[0]["time"] = DBNull.Value;
            ArchiveCheckDataManometerRow row = new ArchiveCheckDataManometer(editor.GetValue())[0];
            Assert.Equal(0f, row.Point);
            Assert.Equal(12.5f, row.DeviceValue);
        }

        [Fact]
        public void M520_ArchiveCheckConditionsBelowFreezingAreShown()
        {
            using var editor = new CheckConditionsEditor();
            var conditions = new ArchiveCheckConditions();
            // A negative temperature must pass through the editor unchanged.
            conditions.Temperature = -15f;
            editor.SetValue(conditions);
            Assert.Equal(-15f, editor.GetValue().Temperature);
        }

        [Fact]
        public void M520_RemoteScreenIsShownAndTouched()
        {
            using (var form = new FormMain())
            {
                using var lib = Connect(form, M520Sim.UserCode);
                using var screen = new ControlRemote(lib);
                form.Controls.Add(screen);
                var picture = Field<PictureBox>(screen, "pictureBoxRemoteScreen");
                // The colour the screen uses for a filled button is taken from the plug-in's saved
                // options and compared as ARGB.
                Color pixel = SavedContainer<ServiceApplication.Devices.m520.Classes.Options.Options>.Instance.Screenshots.Pixel;
                // the device draws a button at x 60..179, y 260..299: filled once touched
                Func<bool> filled = () => picture.Image != null && ((Bitmap)picture.Image).GetPixel(10 + 100, 10 + 280).ToArgb() == pixel.ToArgb();
                M520Sim.Wait(() => picture.Image != null);
                Assert.False(filled());
                // A press and release at picture point (110, 290) lies inside the device's button
                // area, at x 100 and y 280 on the device screen.
                Call(screen, "pictureBoxPreview_MouseDown", picture, new MouseEventArgs(MouseButtons.Left, 1, 10 + 100, 10 + 280, 0));
                Call(screen, "pictureBoxPreview_MouseUp", picture, new MouseEventArgs(MouseButtons.Left, 1, 10 + 100, 10 + 280, 0));
                M520Sim.Wait(filled);
                Assert.True(filled());
            }
        }

        [Fact]
        public void M520_SetupLanguageIsWrittenToTheDevice()
        {
            using (var form = new FormMain())
            {
                using var lib = Connect(form);
                using var screen = new ControlSetupLanguage(lib);
                // Checking a radio button is enough to write the language. The device is read back
                // right after, with no other call.
                Field<RadioButton>(screen, "rbEnglish").Checked = true;
                var answer = (Driver520ServiceAnswerGetLanguage)lib.Driver.Exchange(new Driver520ServiceRequestGetLanguage());
                Assert.Equal(Languages.English, answer.Value);
                Field<RadioButton>(screen, "rbRussian").Checked = true;
                answer = (Driver520ServiceAnswerGetLanguage)lib.Driver.Exchange(new Driver520ServiceRequestGetLanguage());
                Assert.Equal(Languages.Russian, answer.Value);
            }
        }

        [Fact]
        public void M520_EepromEditIsWrittenBackAndRefusalsAreListedAsErrors()
        {
            using (var form = new FormMain())
            {
                using var lib = Connect(form);
                // without a code the device refuses the page: the failure reaches the error list
                lib.Driver.Exchange(new Driver520ServiceRequestGetEepromPage(0));
                using var errors = new ControlErrors(lib);
                errors.InitializeData();
                var row = Field<System.Data.DataTable>(errors, "mTable").Rows.Cast<System.Data.DataRow>().Last();
                Assert.Equal(CommandStatus.Blocked.ToString(), row["message"]);
                Assert.StartsWith("Недостаточный уровень доступа", (string)row["reason"]);

                // The admin code is needed for EEPROM pages. The device is locked again at the end
                // of the test.
                lib.Driver.Exchange(new Driver520InfoRequestUnlock(M520Sim.AdminCode));
                using var eeprom = new ControlEeprom(lib);
                var provider = Field<EepromByteProvider>(eeprom, "mByteProvider");
                // The first read starts loading the page in the background. The wait ends when the
                // byte or its raw data differs from 0xFF.
                provider.ReadByte(0x10);
                M520Sim.Wait(() => provider.ReadByte(0x10) != 0xFF || provider.RawData(0x10, 1)[0] != 0xFF);
                // 0x3FF is byte 1023. With 256-byte pages, it lies on page 3 at offset 0xFF, which
                // the readback below checks.
                provider.WriteByte(0x3FF, 0x5A);
                Assert.Equal(new List<int> { 3 }, provider.ChangedPages());
                Call(eeprom, "WriteChanges");
                var page = (Driver520ServiceAnswerGetEepromPage)lib.Driver.Exchange(new Driver520ServiceRequestGetEepromPage(3));
                Assert.Equal(0x5A, page.Bytes[0xFF]);
                // Writing the changes clears the list of changed pages.
                Assert.Empty(provider.ChangedPages());
                lib.Driver.Exchange(new Driver520InfoRequestLock());
            }
        }

        [Fact]
        public void M520_ServerServesTheCalibratorToARemoteCopy()
        {
            // The port is between 18000 and 18999 and derived from the process id, e.g. id 4321
            // gives 18321, so concurrent test runs are unlikely to collide.
            int port = 18000 + Process.GetCurrentProcess().Id % 1000;
            var server = new RemoteServer();
            server.Start(port);
            try
            {
                string uri = string.Format("tcp://localhost:{0}/{1}", port, RemoteServer.ChannelPage);
                var client = new RemoteClient();
                // no server at this address: the client stays unconnected and the right one still connects
                client.Connect(string.Format("tcp://127.0.0.1:{0}/{1}", port + 1, RemoteServer.ChannelPage));
                Assert.Empty(client.GetInfos());
                client.Connect(uri);
                Selroren520Info info = client.GetInfos().Single();
                Assert.Equal("520-00017", info.DeviceSerialNumber);
                client.Disconnect();

                // The remote driver opens the device by the server address followed by the
                // device's HID path, and is then used like a local driver.
                var driver = new RemoteDriver520();
                Assert.True(driver.Open(uri + "/" + info.HidInfo.Path));
                var serial = (Driver520InfoAnswerGetSerialNumber)driver.Exchange(new Driver520InfoRequestGetSerialNumber());
                Assert.Equal("520-00017", serial.SerialNumber);
                driver.Close();
                driver.Dispose();
            }
            finally
            {
                server.Stop();
            }
        }
    }

    /// <summary>
    /// A separate fixture class, because the HART simulator must be linked to the 520 simulator
    /// when it starts.
    /// </summary>
    public class M520HartTests : IClassFixture<M520HartTests.HartSim>
    {
        public class HartSim : M520Sim
        {
            /// <summary>
            /// Calls the protected constructor with HART enabled.
            /// </summary>
            public HartSim() : base(true) { }
        }

        public M520HartTests(HartSim sim)
        {
            // The HART fixture has its own folder, so the variable must point at it and not at a
            // folder of another fixture.
            Environment.SetEnvironmentVariable("USBHID_DIR", sim.Dir);
        }

        [Fact]
        public void M520_HartLinePolledThroughTheCalibrator()
        {
            using (var form = new FormMain())
            {
                using var lib = (Selroren520)new PluginInfo().GetPluginInstance(new MainControl(form));
                lib.DeviceId = "0001";
                Assert.True(lib.Connect());
                lib.Driver.Exchange(new Driver520InfoRequestUnlock(M520Sim.UserCode));
                // as the HART communicator of other plug-ins
                var id = (HartAnswerGetUniqueId)lib.HartExchange(new HartRequestGetUniqueId(0));
                Assert.True(id);
                Assert.True(lib.HartConnect(id.LongId));

                using var screen = new ControlHart(lib);
                var grid = (DataGridView)screen.GetType().GetField("dgvDevices", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);
                screen.GetType().GetMethod("bFindDevices_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { screen, EventArgs.Empty });
                // The search is given 20 s, twice the default wait.
                M520Sim.Wait(() => grid.Rows.Count > 0, 20000);
                var device = (HartDeviceInfo)grid.Rows[0].DataBoundItem;
                Assert.Equal(id.LongId, device.LongId);
                // Trim drops the trailing space padding that HART tags carry.
                Assert.Equal("PT-101", device.Tag.Trim());
                Assert.Equal(HartUnits.kilopascals, device.Units);
            }
        }
    }
}
