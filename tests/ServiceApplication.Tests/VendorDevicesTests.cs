/*
 * UI-level tests for the m502, m510 and m515 device plug-ins, run against their drivers and the
 * licence check. Each test writes its own Serials.xml through WithKeys, creates the plug-in from
 * its PluginInfo with a VendorHost, and drives it either through the library API or through the
 * library's screens. The screens are driven by reflecting into private controls, clicking them and
 * pumping messages with Pump until a label or flag shows the result. Dialog answerers (Dialogs,
 * AnswerCodeDialog and local timers) are WinForms timers that fill in and close modal forms while
 * they are open. WithDatabase adds a temporary SQLite database for the tests that store data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    // Calibrators with vendor drivers (016 m502, 017/018 m510, 020 m515), tried behind the licence
    // gate: each plug-in is created from its own PluginInfo, its driver is the stand-in in stubs/.
    public class VendorDevicesTests
    {
        // The main window as the libraries see it: dialogs and message boxes belong to a hidden
        // form; libraries are created as MainControl creates them, the last one shown is kept.
        private sealed class VendorHost : IHostWindow
        {
            public readonly Form Form = new Form();
            public ILibraryControl Shown;
            /// <summary>
            /// The form is never shown; the constructor builds both the window wrapper and the
            /// dialog invoker on it, so every dialog a library opens has this form as its owner.
            /// </summary>
            public VendorHost()
            {
                Win = new Win32Window(Form);
                DialogInvoker = new DialogInvoker(Form);
            }
            /// <summary>
            /// Each call creates a new instance through the PluginInfo, passing this host in, so
            /// repeated calls do not share a library.
            /// </summary>
            public ILibraryControl GetLibrary(IPluginInfo info) { return info.GetPluginInstance(this) as ILibraryControl; }
            public void ShowLibrary(IPluginInfo info) { }
            /// <summary>
            /// Only this overload records anything, so a test can wait on Shown to learn that a
            /// library asked the host to show another library. The IPluginInfo overload and
            /// BlockNavigation do nothing.
            /// </summary>
            public void ShowLibrary(ILibraryControl lib) { Shown = lib; }
            public void BlockNavigation(bool value) { }
            public Win32Window Win { get; private set; }
            public DialogInvoker DialogInvoker { get; private set; }
            /// <summary>
            /// The empty accessors drop every subscription, so no library under test ever receives
            /// a device-change notification.
            /// </summary>
            public event EventHandler<Core.Classes.DeviceChangeEventArgs> DeviceChange { add { } remove { } }
        }

        /// <summary>
        /// These keys are written into Serials.xml by WithKeys or typed into the code dialog. Tests
        /// then compare them with the library's GetHash result or with the end of the device-info
        /// label text.
        /// </summary>
        private const string M510Key = "ABCDE-12345-FGHIJ-67890-KLMNO";
        private const string M502Key = "1234-5678-9012-345";
        private const string M515Key = "ABCDE-12345-FGHIJ-67890-KLMNO";

        /// <summary>
        /// The lookup runs on the runtime type with Instance and NonPublic, so a private field
        /// declared only in a base class is not found. In that case GetField returns null and the
        /// call throws NullReferenceException. A wrong T throws InvalidCastException.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// GetMethod by name alone throws AmbiguousMatchException if the type has more than one
        /// overload with that name. A missing method gives null and a NullReferenceException.
        /// </summary>
        private static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        // Answers the dialogs the jobs open: the access code, the choice of a coefficient block (the
        // one offered); an exception viewer is closed and noted.
        private static Timer Dialogs(string code, List<string> seen)
        {
            // A WinForms timer ticks on the UI thread only while messages are pumped, either by
            // Pump's DoEvents or by the modal loop of a dialog the code under test opens. That is
            // why a blocking ShowDialog call still gets answered.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // OpenForms is copied first because clicking OK or calling Close removes the form
                // from the collection while it is being walked.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (f is FormSerialCode)
                    {
                        // Each answered dialog adds one entry, so a test can assert exactly which
                        // dialogs appeared and in what order, for example only "code" or only
                        // "block".
                        seen.Add("code");
                        Field<MaskedTextBox>(f, "mtbCode").Text = code;
                        Field<Button>(f, "bOk").PerformClick();
                    }
                    else if (f is Devices.m502.FormCoeffsBlockSelector && f.Visible)
                    {
                        seen.Add("block");
                        // Find searches child controls recursively. Single throws unless exactly
                        // one control has that name.
                        var list = (DataGridView)f.Controls.Find("dgvList", true).Single();
                        // Selecting the first row picks the first block offered before OK is
                        // clicked.
                        list.CurrentCell = list.Rows[0].Cells[0];
                        ((Button)f.Controls.Find("bOk", true).Single()).PerformClick();
                    }
                    else if (f.GetType().Name == "FExceptionViewer")
                    {
                        seen.Add("exception");
                        // The exception viewer is closed rather than answered, so the job goes on.
                        // Tests check the "exception" entry to make sure none was shown.
                        f.Close();
                    }
                }
            };
            timer.Start();
            // The timer keeps running until the caller disposes it; every caller does so with a
            // using block.
            return timer;
        }

        // Runs the test on a database of its own (the SQLite layer on a temporary file), as the
        // program's settings choose it; the user's settings are put back after.
        internal static void WithDatabase(Action test)
        {
            // The plug-in list is the private field of the Plugins singleton. Adding to it makes
            // the SQLite layer and the HTML viewer available even when they were not found by
            // plug-in discovery.
            var list = (List<IPluginInfo>)typeof(Plugins).GetField("mPluginsInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Plugins.Instance);
            foreach (IPluginInfo info in new IPluginInfo[] { new DB.SQLite.PluginInfo(), new HtmlViewer.PluginInfo() })
                if (!Plugins.Instance.Contains(info.Guid))
                    list.Add(info);
            // A fresh directory per run, named with a new Guid in N format (32 hex digits), keeps
            // the database and its backups apart from any earlier run.
            string dir = Path.Combine(Path.GetTempPath(), "vendor-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var options = SavedContainer<DB.SQLite.Options>.Instance;
            // The user's file and backup paths are read before anything changes, so the finally
            // block can put them back.
            string file = options.DatabaseFile, backups = options.BackupDirectory;
            try
            {
                options.DatabaseFile = Path.Combine(dir, "base.db");
                options.BackupDirectory = dir;
                // The layer is chosen on the file as at the program's start (no check has opened it).
                Core.DB.Database.Instance.SelectDriver(string.Empty);
                // SelectDriver returns false if the layer cannot be selected, and the assertion
                // stops the test before it runs on no database.
                Assert.True(Core.DB.Database.Instance.SelectDriver(new DB.SQLite.PluginInfo().Name));
                List<string> tables;
                // The check lists the tables in the new file. calibr_memory is required because
                // the m502 data test stores its memory block there.
                Assert.True(Core.DB.Database.Instance.ExistsTables(out tables));
                Assert.Contains("calibr_memory", tables);
                test();
            }
            finally
            {
                options.DatabaseFile = file;
                options.BackupDirectory = backups;
                // Pooled SQLite connections keep the database file open; clearing the pools lets
                // the directory be deleted.
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                // An IOException from a file still in use is ignored, so cleanup never hides the
                // test's own result.
                try { Directory.Delete(dir, true); } catch (IOException) { }
            }
        }

        // Lets the window run until the condition holds (workers report on this thread).
        private static void Pump(Func<bool> until, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // The loop polls until the condition holds or the deadline passes. DoEvents lets
            // background-worker reports and timer ticks run on this thread, and the 20 ms sleep
            // keeps the loop from spinning.
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            // The condition is checked once more, so a timeout fails the test instead of returning
            // quietly.
            Assert.True(until());
        }

        private static void Click(Control control)
        {
            // Calling the protected OnClick raises Click on any control, not only on buttons, for
            // example the start-page items found by name. Unlike Button.PerformClick, it does not
            // require the control to be visible or enabled.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        // Runs the test with Serials.xml holding only the given keys and puts the user's file back.
        private static void WithKeys(Action test, params object[] guidAndKeys)
        {
            string file = Path.Combine(AppOptions.DataDir, "Serials.xml");
            // The current file is kept as text, or null when it does not exist, so the finally
            // block knows whether to write it back or delete it.
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                // File.Delete does nothing when the file is missing, so the first run works
                // without an existing Serials.xml.
                File.Delete(file);
                var serials = new SerialNumbersList(null);
                // The arguments are read in pairs, a Guid and then a key; several keys may be
                // given for the same Guid. An odd count throws IndexOutOfRangeException and a
                // wrong type throws InvalidCastException. With no arguments the saved list is
                // empty.
                for (int i = 0; i < guidAndKeys.Length; i += 2)
                    serials.AddSerial((Guid)guidAndKeys[i], "test", (string)guidAndKeys[i + 1], "");
                serials.Save();
                test();
            }
            finally
            {
                // The restore runs even when the test fails, so the user's keys survive a failing
                // test.
                if (kept != null) File.WriteAllText(file, kept); else File.Delete(file);
            }
        }

        // Answers the access-code dialog (FormSerialCode) with the given code when it opens.
        private static Timer AnswerCodeDialog(string code, List<bool> asked)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // This is the same polling as Dialogs but limited to the code dialog. Each answer
                // adds one entry, so Assert.Single can prove the code was asked for exactly once.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (f is FormSerialCode)
                    {
                        asked.Add(true);
                        Field<MaskedTextBox>(f, "mtbCode").Text = code;
                        Field<Button>(f, "bOk").PerformClick();
                    }
                }
            };
            timer.Start();
            return timer;
        }

        [Fact]
        public void M510_MeasuresCurrentVoltageAndResistanceInTheChosenSubrange()
        {
            var info = new Devices.m510.PluginInfo();
            // Environment variables are process-wide, so these values stay set for later tests in
            // the same run unless those tests set their own. The readings below are expected to
            // follow from them.
            Environment.SetEnvironmentVariable("SELROREN510_SIM_VOLTAGE", "0.123456789");
            Environment.SetEnvironmentVariable("SELROREN510_SIM_RESISTANCE", "1234.5678");
            WithKeys(() =>
            {
                {
                    // The host is a fresh VendorHost, and the library is cast to the measuring
                    // interface the test drives.
                    var lib = (IDeviceMeasuring)info.GetPluginInstance(new VendorHost());
                    ((Devices.m510.Selroren510PKMLib)lib).PortName = "COM1";
                    Assert.True(lib.Connect());
                    Assert.True(lib.GetValue(Variable.CurrentId));
                    // The current reading is compared with an exact double, so the value must be
                    // exactly 12.0.
                    Assert.Equal(12.0, lib.GetVariable(Variable.CurrentId).SubValues["Value"].Value);
                    // 0.12 V is above the 0.1 V subrange: the 1 V one reads with 5 digits.
                    Assert.True(lib.SetRange(Variable.VoltageId, new LoadPoint(0.12, HartUnits.volts), new LoadPoint(0, HartUnits.volts)));
                    Assert.True(lib.GetValue(Variable.VoltageId));
                    // 0.123456789 rounded to five digits after the point gives 0.12346.
                    Assert.Equal(0.12346, lib.GetVariable(Variable.VoltageId).SubValues["Value"].Value);
                    Assert.True(lib.SetRange(Variable.ResistanceId, new LoadPoint(1500, HartUnits.ohms), new LoadPoint(0, HartUnits.ohms)));
                    Assert.True(lib.GetValue(Variable.ResistanceId));
                    // 1234.5678 with two digits after the point rounds to 1234.57; the next line
                    // checks that digit count.
                    Assert.Equal(1234.57, lib.GetVariable(Variable.ResistanceId).SubValues["Value"].Value);
                    Assert.Equal(2, ((Devices.m510.Selroren510PKMLib)lib).GetMaxDigitsAfterPoint(Variable.ResistanceId));
                    // An upper limit of 5000 ohms is refused, so the range set for 1500 ohms stays
                    // in place.
                    Assert.False(lib.SetRange(Variable.ResistanceId, new LoadPoint(5000, HartUnits.ohms), new LoadPoint(0, HartUnits.ohms)));
                    var descriptions = new List<string>();
                    // One description line is added per call, which Single checks. The reported
                    // accuracy is compared exactly with 0.0075.
                    Assert.True(lib.GetAccuracy(Variable.VoltageId, out double accuracy, descriptions));
                    Assert.Equal(0.0075, accuracy);
                    Assert.StartsWith("Lorbefen-510 № ", descriptions.Single());
                    // A reading on a closed link closes it and tells the user.
                    bool lost = false;
                    ((Devices.m510.Selroren510PKMLib)lib).ConnectionLost += (s, e) => lost = true;
                    // After Disconnect, GetValue returns false and raises ConnectionLost; the
                    // handler was attached just before.
                    lib.Disconnect();
                    Assert.False(lib.GetValue(Variable.CurrentId));
                    Assert.True(lost);
                    ((IDisposable)lib).Dispose();
                }
            }, info.Guid, M510Key);
        }

        // A fresh simulated m502 on its own port, connected through the plug-in's own PluginInfo.
        private static Devices.m502.LibM502 M502(IHostWindow host, string port)
        {
            // The library is created through its own PluginInfo, as the application does. Every
            // m502 test passes a different port name.
            var lib = (Devices.m502.LibM502)new Devices.m502.PluginInfo().GetPluginInstance(host);
            lib.PortName = port;
            // Connect is asserted so that every caller starts from a connected library.
            Assert.True(lib.Connect());
            return lib;
        }

        [Fact]
        public void M502_ConnectsWithTheStoredCodeAndReadsDeviceAndModule()
        {
            // No dialog answerer runs here, so the connection must succeed from the stored keys
            // alone. The first stored key is wrong and the second matches.
            WithKeys(() =>
            {
                {
                    var lib = M502(new VendorHost(), "COM21");
                    // GetHash is not public on the library, so Call reaches it by reflection; the
                    // key it returns must be the matching one.
                    Assert.Equal(M502Key, Call(lib, "GetHash"));
                    Assert.Equal(502001, lib.Driver.DeviceInfo.DevNum);
                    Assert.True(lib.IsModuleConnected);
                    Assert.Equal("Д160К", lib.ModuleName);
                    Assert.Equal(new[] { 25, 60, 100, 160 }, lib.Driver.USubranges);
                    lib.Dispose();
                    // Dispose leaves the library disconnected.
                    Assert.False(lib.IsConnected);
                }
            }, new Devices.m502.PluginInfo().Guid, "1111-1111-1111-111", new Devices.m502.PluginInfo().Guid, M502Key);
        }

        [Fact]
        public void M502_ScreenConnectsAndOpensTheMemoryEditorAndTheCalibrationData()
        {
            // This is the pressure the measure button is expected to show.
            Environment.SetEnvironmentVariable("DRIVER502_SIM_PRESSURE", "42.5");
            WithKeys(() =>
            {
                var lib = (Devices.m502.LibM502)new Devices.m502.PluginInfo().GetPluginInstance(new VendorHost());
                Control shown = null;
                lib.OnShowNextControl += (s, e) => shown = e.Control;
                // Show returns the window that holds the library screen, and disposing the window
                // also disposes the screen.
                using (var window = Show(lib.LibControl))
                {
                    var page = (Devices.m502.MainLibInterface)lib.LibControl;
                    Field<ComboBox>(page, "cbPortName").Text = "COM28";
                    Click(Field<Button>(page, "bConnectDevice"));
                    // Connecting runs off the UI thread, so the test pumps until the device label
                    // ends with the access-code text followed by the stored key.
                    Pump(() => Field<Label>(page, "lDeviceInfo").Text.EndsWith("Код доступа: " + M502Key));
                    Assert.StartsWith("Модуль: Д160К", Field<Label>(page, "lModuleInfo").Text);
                    Click(Field<Button>(page, "bMeasure"));
                    // The value is formatted with F3 in the current culture, for example "42.500"
                    // followed by the unit after a space.
                    Pump(() => Field<Label>(page, "lValue").Text.StartsWith(42.5.ToString("F3") + " "));

                    // The memory item is found by name and clicked through OnClick. The library
                    // reports the next screen through OnShowNextControl, which the handler records
                    // in shown.
                    Click(page.Controls.Find("spcimemory", true).Single());
                    Assert.IsType<Devices.m502.ControlMemory>(shown);
                    // Back on the screen the editor is gone and the calibrator is read again.
                    page.PrepareControlBackFromStack();
                    // Returning from the stacked screen disposes the memory editor.
                    Assert.True(shown.IsDisposed);
                    // The data item is back and the library is connected again only after the
                    // calibrator has been read once more, so the test pumps for both before going
                    // on.
                    Pump(() => page.Controls.Find("spcidata", true).Length == 1 && lib.IsConnected);
                    Click(page.Controls.Find("spcidata", true).Single());
                    // While the data screen is shown, GetDataOperationControl returns that same
                    // instance. After returning from it, the library hands out a new one.
                    Assert.Same(lib.GetDataOperationControl(), shown);
                    page.PrepareControlBackFromStack();
                    Assert.NotSame(shown, lib.GetDataOperationControl());
                    // Waiting for the page worker to go idle means no background read is still
                    // running when the window and the library are disposed.
                    Pump(() => !Field<System.ComponentModel.BackgroundWorker>(page, "mWorker").IsBusy);
                }
                lib.Dispose();
            }, new Devices.m502.PluginInfo().Guid, M502Key);
        }

        [Fact]
        public void M502_WithoutAGoodStoredCodeAsksForItAndKeepsIt()
        {
            var info = new Devices.m502.PluginInfo();
            WithKeys(() =>
            {
                var asked = new List<bool>();
                // The only stored key is wrong, so Connect opens the code dialog, and the timer
                // answers it with the good key.
                using (AnswerCodeDialog(M502Key, asked))
                {
                    var lib = M502(new VendorHost(), "COM22");
                    // Exactly one answer proves the dialog was not shown again after the good code
                    // was entered.
                    Assert.Single(asked);
                    Assert.Equal(M502Key, Call(lib, "GetHash"));
                    lib.Dispose();
                }
                var serials = new SerialNumbersList(null);
                // A fresh list loaded from the file proves the accepted code was saved to
                // Serials.xml and not only kept in memory.
                serials.Load();
                Assert.Contains(M502Key, serials.GetKeys(info.Guid));
                // The last row of the code table stores the device number as text: "502001", the
                // DevNum read in the connection test.
                Assert.Equal("502001", serials.TableCodes.Rows.Cast<System.Data.DataRow>().Last()["number"]);
            }, info.Guid, "1111-1111-1111-111");
        }

        [Fact]
        public void M502_MeasuresPressureInItsUnitsRangeAndZero()
        {
            Environment.SetEnvironmentVariable("DRIVER502_SIM_PRESSURE", "50");
            WithKeys(() =>
            {
                {
                    var lib = M502(new VendorHost(), "COM23");
                    Assert.True(lib.GetValue(Variable.PressureId));
                    // By default readings are in kilopascals: 50 kPa, compared to three digits.
                    Assert.Equal(50, lib.Pmeas.SubValues["Value"].Value, 3);
                    Assert.Equal(HartUnits.kilopascals, lib.Pmeas.UsedUnits);
                    Assert.True(lib.SetUnits(HartUnits.bars));
                    Assert.True(lib.GetValue(Variable.PressureId));
                    // Switching the units to bars changes the same 50 kPa reading to 0.5.
                    Assert.Equal(0.5, lib.Pmeas.SubValues["Value"].Value, 5);
                    Assert.Equal(HartUnits.bars, lib.Pmeas.UsedUnits);
                    // 0.9 bar = 90 kPa snaps to the 100 kPa upper limit, -50 kPa to -60 kPa.
                    Assert.True(lib.SetRange(Variable.PressureId, new LoadPoint(0.9, HartUnits.bars), new LoadPoint(-50, HartUnits.kilopascals)));
                    // The module settings are read again so that the subrange indexes below
                    // reflect the range just set.
                    lib.Driver.GetModuleInfo(15);
                    Assert.Equal(100, lib.Driver.Subranges[lib.Driver.ModuleSettings.URV].Urv);
                    Assert.Equal(-60, lib.Driver.Subranges[lib.Driver.ModuleSettings.LRV].Lrv);
                    // Zeroing at the current pressure makes the next reading 0.
                    Assert.True(lib.SetZero(Variable.PressureId));
                    Assert.True(lib.GetValue(Variable.PressureId));
                    Assert.Equal(0, lib.Pmeas.SubValues["Value"].Value, 5);
                    lib.Dispose();
                }
            }, new Devices.m502.PluginInfo().Guid, M502Key);
        }

        [Fact]
        public void M502_MemoryEditorReadsFitsAndWritesTheCoefficients()
        {
            WithKeys(() =>
            {
                var host = new VendorHost();
                var lib = M502(host, "COM24");
                Control shown = null;
                lib.OnShowNextControl += (s, e) => shown = e.Control;
                using (var window = new Form())
                {
                    // The editor is built directly on the connected library, without going through
                    // the screen.
                    var memory = new Devices.m502.ControlMemory(host, lib);
                    window.Controls.Add(memory);
                    window.Show();
                    Field<ComboBox>(memory, "cbModNumber").SelectedIndex = 15;
                    Field<Button>(memory, "bRead").PerformClick();
                    var coeffts = Field<DataGridView>(memory, "dgvCoeffts");
                    // The read runs on a worker; the private readinfo flag turns true once the
                    // grids are filled.
                    Pump(() => Field<bool>(memory, "readinfo"));
                    // The placeholder new row of the grid is left out of the count.
                    Assert.Equal(12, coeffts.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                    // The cell holds a boxed float, so it must equal 300f; a double 300 would not
                    // match.
                    Assert.Equal(300f, coeffts[0, 3].Value);
                    Assert.Equal(5, Field<DataGridView>(memory, "dgvCalDataP").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));

                    // The least-squares fit of the 15 calibration points gives the module's polynomial back.
                    Field<Button>(memory, "bEval").PerformClick();
                    // The precision 1 rounds both values to one decimal place before comparing.
                    Assert.Equal(-132.5, Convert.ToDouble(coeffts[0, 0].Value), 1);
                    Assert.Equal(300, Convert.ToDouble(coeffts[0, 3].Value), 1);
                    Assert.Equal(50, Convert.ToDouble(coeffts[0, 4].Value), 1);

                    // The edited value must be a float, the cell's type, so that it is written as
                    // is.
                    coeffts[0, 0].Value = -130f;
                    Field<Button>(memory, "bWriteCoeff").PerformClick();
                    float written = 0;
                    // The write runs on the worker. The condition reads the coefficient back from
                    // the driver on every poll until the worker is idle and the value is -130.
                    Pump(() => !Field<System.ComponentModel.BackgroundWorker>(memory, "bw").IsBusy
                        && lib.Driver.ReadCalCoeff(7, 0, out written) && written == -130f);

                    Field<Button>(memory, "bNLGraph").PerformClick();
                    // The nonlinearity graph is offered through OnShowNextControl, like the
                    // library's other screens.
                    Assert.IsType<NonlinearityView>(shown);
                    window.Controls.Remove(memory);
                    memory.Dispose();
                }
                // Disposing the editor leaves the library disconnected; the assertion depends on
                // that.
                Assert.False(lib.IsConnected);
                lib.Dispose();
            }, new Devices.m502.PluginInfo().Guid, M502Key);
        }

        [Fact]
        public void M502_MemoryEditorRunsAReadClickedDuringAGainWrite()
        {
            WithKeys(() =>
            {
                var host = new VendorHost();
                var lib = M502(host, "COM29");
                using (var window = new Form())
                {
                    var memory = new Devices.m502.ControlMemory(host, lib);
                    window.Controls.Add(memory);
                    window.Show();
                    Field<ComboBox>(memory, "cbModNumber").SelectedIndex = 15;
                    // Read is clicked while the gain write is still running.
                    Field<ComboBox>(memory, "cbMonitorGain").SelectedIndex = 0;
                    // Both clicks come before any pump, so the read is clicked while the gain
                    // write is still running.
                    Field<Button>(memory, "bWriteGain").PerformClick();
                    Field<Button>(memory, "bRead").PerformClick();
                    // The test passes only if the read still fills the grids; a read dropped while
                    // the write is busy would time out here.
                    Pump(() => Field<bool>(memory, "readinfo"));
                    window.Controls.Remove(memory);
                    memory.Dispose();
                }
                lib.Dispose();
            }, new Devices.m502.PluginInfo().Guid, M502Key);
        }

        [Fact]
        public void M502_DataOperationsReadTheMemoryIntoTheDatabaseShowItAndGiveTheNonlinearity()
        {
            WithDatabase(() => WithKeys(() =>
            {
                var seen = new List<string>();
                var host = new VendorHost();
                var lib = M502(host, "COM25");
                Control shown = null;
                lib.OnShowNextControl += (s, e) => shown = e.Control;
                // The calibrator's setup block and its rowset, as a calibration setup makes them.
                lib.DeviceSetupInfo.ParentId = Guid.NewGuid();
                Assert.True(lib.DeviceSetupInfo.InitDefaultDataRow());
                lib.DeviceRowset.ParentId = lib.DeviceSetupInfo.Id;
                Assert.True(lib.DeviceRowset.InitDefaultDataRow());
                // Dialogs answers the code dialog if it appears and picks the first offered
                // coefficient block. Inner usings dispose first, so the window is closed before
                // the answerer stops.
                using (Dialogs(M502Key, seen))
                using (var window = new Form())
                {
                    Control data = lib.GetDataOperationControl();
                    window.Controls.Add(data);
                    window.Show();
                    Click(data.Controls.Find("spcireaddata", true).Single());
                    // Reading the data ends with the library asking the host to show another
                    // library, which VendorHost records in Shown.
                    Pump(() => host.Shown != null);
                    // Only the block selector appeared: the stored key was accepted and no
                    // exception viewer was opened.
                    Assert.Equal(new[] { "block" }, seen);
                    // The shown library's screen keeps the path of the HTML it shows in
                    // mTempFileName. That report must hold the module's values, such as k03 = 300.
                    string html = File.ReadAllText(Field<string>(((LibraryControlBase)host.Shown).LibControl, "mTempFileName"));
                    Assert.Contains("<th>MCode</th><td>7</td>", html);
                    Assert.Contains("<th>k03</th><td>300</td>", html);

                    // The memory block and the calibration points are in the database.
                    var memory = new XmlDataBlock("calibr_memory", "memoryId", "blockId");
                    // The block is loaded by the id the library gave its private memory block, so
                    // the check reads what the library wrote.
                    memory.Id = Field<XmlDataBlock>(lib, "mDeviceMemoryBlock").Id;
                    Assert.True(memory.LoadData());
                    Assert.Equal("300", memory.XmlData.SelectSingleNode("ModuleSettings/k03").InnerText);
                    var rowset = new XmlDataBlock("calibr_rowsets", "rowsetId", "blockId");
                    rowset.Id = lib.DeviceRowset.Id;
                    Assert.True(rowset.LoadData());
                    // Each calibration point is one row element; the read stored 15 of them.
                    Assert.Equal(15, rowset.XmlData.SelectNodes("rowset/row").Count);

                    Click(data.Controls.Find("spcicalcnonlinearity", true).Single());
                    Pump(() => shown is NonlinearityView);
                    // The nonlinearity is computed from the stored data without an exception
                    // viewer appearing.
                    Assert.DoesNotContain("exception", seen);
                }
                lib.Dispose();
            }, new Devices.m502.PluginInfo().Guid, M502Key));
        }

        [Fact]
        public void M502_AsContactTesterReadsTheContactsOfTheTestedDevice()
        {
            var info = new Devices.m502.PluginInfo();
            // The Tags list of the PluginInfo must contain "contact tester".
            Assert.Contains("contact tester", info.Tags);
            WithKeys(() =>
            {
                var tester = (IContactTester)M502(new VendorHost(), "COM26");
                // The pressure is set after connecting, so each Read picks up the value set just
                // before it.
                Environment.SetEnvironmentVariable("DRIVER502_SIM_PRESSURE", "30");
                Assert.True(tester.Read());
                // With the pressures tried, contact 1 is off at 30 and on at 60, contact 2 is off
                // at 60 and on at 130, and contact 3 is off at 130.
                Assert.False(tester.GetState(1));
                Environment.SetEnvironmentVariable("DRIVER502_SIM_PRESSURE", "60");
                Assert.True(tester.Read());
                Assert.True(tester.GetState(1));
                Assert.False(tester.GetState(2));
                Environment.SetEnvironmentVariable("DRIVER502_SIM_PRESSURE", "130");
                Assert.True(tester.Read());
                Assert.True(tester.GetState(2));
                Assert.False(tester.GetState(3));
                ((IDisposable)tester).Dispose();
                // After Dispose, Read returns false instead of throwing.
                Assert.False(tester.Read());
            }, info.Guid, M502Key);
        }

        [Fact]
        public void M502_AsCalibrationTargetAddsAnAveragedRowPerPoint()
        {
            Environment.SetEnvironmentVariable("DRIVER502_SIM_PRESSURE", "80");
            WithKeys(() =>
            {
                var lib = M502(new VendorHost(), "COM27");
                var target = (IDeviceTargetSaved)lib;
                Assert.Same(lib.Pmeas, target.TargetVars.Single());
                // With Average set to 3, each point is taken as an average, and each ProcessPoint
                // call adds one row.
                lib.Average = 3;
                Assert.True(target.ProcessPoint());
                Assert.True(target.ProcessPoint());
                var rows = target.DeviceRowset.XmlData.SelectNodes("rowset/row");
                Assert.Equal(2, rows.Count);
                // The second row's value attribute must parse to 80 within three digits.
                Assert.Equal(80, double.Parse(rows[1].Attributes["PmeasValue"].Value), 3);
                // The rowset's column list also describes PmeasPcode.
                Assert.NotNull(target.DeviceRowset.XmlData.SelectSingleNode("columns/PmeasPcode"));
                lib.Dispose();
            }, new Devices.m502.PluginInfo().Guid, M502Key);
        }

        [Fact]
        public void M510_WithoutAGoodStoredCodeAsksForTheCode()
        {
            var info = new Devices.m510.PluginInfo();
            // The same action runs under two key files, so both paths to the code dialog are
            // covered.
            Action connects = () =>
            {
                var seen = new List<string>();
                using (Dialogs(M510Key, seen))
                {
                    var lib = (Devices.m510.Selroren510PKMLib)info.GetPluginInstance(new VendorHost());
                    lib.PortName = "COM1";
                    Assert.True(lib.Connect());
                    // In both runs the code dialog is the only dialog and is answered once.
                    Assert.Equal(new[] { "code" }, seen);
                    Assert.EndsWith("Код доступа: " + M510Key, lib.InfoText);
                    lib.Dispose();
                }
            };
            // No stored code, then a wrong one.
            WithKeys(connects);
            // The stored key for the Guid differs from M510Key only in its first group and must
            // still be refused.
            WithKeys(connects, info.Guid, "ZZZZZ-12345-FGHIJ-67890-KLMNO");
        }

        [Fact]
        public void M510_ScreenConnectsAndMeasuresInTheChosenSubrange()
        {
            var info = new Devices.m510.PluginInfo();
            Environment.SetEnvironmentVariable("SELROREN510_SIM_VOLTAGE", "0.123456789");
            WithKeys(() =>
            {
                var lib = (Devices.m510.Selroren510PKMLib)info.GetPluginInstance(new VendorHost());
                using (var window = new Form())
                {
                    // LibControl is put into a plain form, so the library's own screen is tested
                    // without the application window.
                    Control page = lib.LibControl;
                    window.Controls.Add(page);
                    window.Show();
                    Field<ComboBox>(page, "cbPortName").Text = "COM1";
                    Click(Field<Button>(page, "bConnectDevice"));
                    Pump(() => Field<Label>(page, "lDeviceInfo").Text.Contains(M510Key));
                    // Index 1 is chosen in both lists. The expected 0.12346 matches the voltage
                    // reading in the 1 V subrange of the first m510 test.
                    Field<ComboBox>(page, "cbVariable").SelectedIndex = 1;
                    Field<ComboBox>(page, "cbSubrange").SelectedIndex = 1;
                    Click(Field<Button>(page, "bMeasure"));
                    // 0.12346.ToString() follows the current culture, like the label it is
                    // compared with.
                    Pump(() => Field<Label>(page, "lValue").Text.StartsWith(0.12346.ToString() + " "));
                    Assert.Equal("COM1", lib.PortName);
                    // The page is removed before the window is disposed, because disposing a form
                    // also disposes its child controls. lib.Dispose below still owns the page.
                    window.Controls.Remove(page);
                }
                lib.Dispose();
                Assert.False(lib.IsConnected);
            }, info.Guid, M510Key);
        }

        // The m515 connected with its stored code and its calibrator and module read.
        private static Devices.m515sa.Selroren515 M515()
        {
            var lib = (Devices.m515sa.Selroren515)new Devices.m515sa.Classes.PluginInfo().GetPluginInstance(new VendorHost());
            lib.PortName = "COM1";
            Assert.True(lib.Connect());
            // InitializeData must succeed so that the calibrator and module data are in place
            // before a mode screen is built on the library.
            Assert.True(lib.InitializeData());
            return lib;
        }

        // Shows a mode screen of the m515 in a window.
        private static Form Show(Control page)
        {
            var window = new Form();
            // Disposing the returned form also disposes the page, so callers that keep the page
            // remove it first.
            window.Controls.Add(page);
            window.Show();
            return window;
        }

        [Fact]
        public void M515_ScreenConnectsWithTheCodeAndShowsCalibratorModuleAndModes()
        {
            var info = new Devices.m515sa.Classes.PluginInfo();
            // The options file is named after the options type's full name. It is saved here and
            // written back or deleted at the end, because connecting saves the chosen port into
            // it.
            string options = Path.Combine(AppOptions.DataDir, typeof(Devices.m515sa.Classes.Options.Options).FullName + ".xml");
            string kept = File.Exists(options) ? File.ReadAllText(options) : null;
            // A name Mono lists, so the port list is not empty; the calibrator is on COM1, the first one.
            string listed = "/dev/ttyUSB515" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // An empty file is created under that name and deleted in the finally block.
            File.WriteAllText(listed, "");
            try
            {
                // No keys are passed, so connecting must ask for the code; Dialogs answers it with
                // M515Key.
                WithKeys(() =>
                {
                    var seen = new List<string>();
                    var lib = (Devices.m515sa.Selroren515)info.GetPluginInstance(new VendorHost());
                    using (Dialogs(M515Key, seen))
                    using (var window = Show(lib.LibControl))
                    {
                        Control page = lib.LibControl;
                        var port = Field<ComboBox>(page, "cbPortName");
                        // Index 0 picks the first entry of the port list.
                        port.SelectedIndex = 0;
                        Click(Field<Button>(page, "bConnectDevice"));
                        Pump(() => Field<Label>(page, "lDeviceInfo").Text.EndsWith("Код доступа: " + M515Key));
                        Assert.Equal(new[] { "code" }, seen);
                        // The module label must show the module's upper limit, 2500 kPa.
                        Assert.Contains("ВПИ: 2500 кПа", Field<Label>(page, "lModuleInfo").Text);
                        // The four mode commands on the start page must appear in this order.
                        Assert.Equal(new[] { "monitoring", "archive", "hermetic", "setup" },
                            Field<FlowLayoutPanel>(page, "flpMenu").Controls.OfType<StartPageCommandItem>().Select(i => i.Command));
                        Assert.Equal("515001", lib.SerialNumber);
                    }
                    lib.Dispose();
                    // A list loaded fresh from Serials.xml must now hold the code entered in the
                    // dialog.
                    Assert.Contains(M515Key, new Func<SerialNumbersList>(() => { var l = new SerialNumbersList(null); l.Load(); return l; })().GetKeys(info.Guid));
                    // The options saved at connection keep a port name starting with /dev/tty, the
                    // name chosen from the list.
                    Assert.StartsWith("/dev/tty", SavedContainer<Devices.m515sa.Classes.Options.Options>.Load(options).Connection.PortName);
                });
            }
            finally
            {
                File.Delete(listed);
            }
            // The user's options are put back only after the serial-file and port-file cleanup has
            // run.
            if (kept != null) File.WriteAllText(options, kept); else File.Delete(options);
        }

        [Fact]
        public void M515_ArchiveIsReadIntoGridsAndMadeIntoTheCheckImportDocument()
        {
            WithKeys(() =>
            {
                var lib = M515();
                var archive = new Devices.m515sa.InternalControls.Archive.ControlArchive(lib);
                using (Show(archive))
                {
                    Click(Field<Button>(archive, "bReadArchive"));
                    var pages = Field<DataGridView>(archive, "dgvPages");
                    // Reading is done when the read button is enabled again and the pages grid has
                    // a data source.
                    Pump(() => Field<Button>(archive, "bReadArchive").Enabled && pages.DataSource != null);
                    DataTable records = Field<DataSet>(archive, "mData").Tables["records"];
                    Assert.Equal(2, Field<DataSet>(archive, "mData").Tables["pages"].Rows.Count);
                    Assert.Equal(20, records.Rows.Count);
                    // The 1 MPa page in its own units.
                    Assert.Contains(records.Rows.Cast<DataRow>(), r => (double)r["p"] == 0.5);

                    var doc = Field<System.Xml.XmlDocument>(archive, "mArchiveDocument");
                    // The import document has one device element per serial number; 1001 is looked
                    // up by its serialNumber child.
                    var device = doc.SelectSingleNode("/data/devices/device[serialNumber='1001']");
                    Assert.Equal("ad48ca37-563c-453d-987d-62ebbb4b5842", device["typeId"].InnerText);
                    Assert.Equal("250", device["urv"].InnerText);
                    // The points table of the check has 10 load points.
                    Assert.Equal(10, device.SelectNodes("checks/check/pointsTable/load/points").Count);
                    var data = device.SelectSingleNode("checks/check/data/data");
                    Assert.Equal("1001", data.SelectSingleNode("commonInfo/serialNumber").InnerText);
                    Assert.Equal("ByStandart", data.SelectSingleNode("checkConditions/checkMethod").InnerText);
                    // The transducer is off by 0.01 mA mid-range and 0.008 mA more on the way down.
                    Assert.Equal("0.11", data.SelectSingleNode("results/accuracy/max").InnerText);
                    Assert.Equal("0", data.SelectSingleNode("results/variation/max").InnerText);
                }
                lib.Dispose();
            }, new Devices.m515sa.Classes.PluginInfo().Guid, M515Key);
        }

        [Fact]
        public void M515_ArchiveFindsTheVariationOnAPageInMegapascals()
        {
            WithKeys(() =>
            {
                var lib = M515();
                var archive = new Devices.m515sa.InternalControls.Archive.ControlArchive(lib);
                using (Show(archive))
                {
                    // By the difference of errors: each point on the way down meets its point on the way up.
                    Field<ComboBox>(archive, "cbVariationCalcMethod").SelectedIndex = 2;
                    Click(Field<Button>(archive, "bReadArchive"));
                    var pages = Field<DataGridView>(archive, "dgvPages");
                    Pump(() => Field<Button>(archive, "bReadArchive").Enabled && pages.DataSource != null);
                    var doc = Field<System.Xml.XmlDocument>(archive, "mArchiveDocument");
                    // The 0.008 mA more on the way down is 0.05 % of the 16 mA span.
                    Assert.Equal("0.05", doc.SelectSingleNode("/data/devices/device[serialNumber='1002']/checks/check/data/data/results/variation/max").InnerText);
                }
                lib.Dispose();
            }, new Devices.m515sa.Classes.PluginInfo().Guid, M515Key);
        }

        [Fact]
        public void M515_SetupZeroesScalesAndResetsTheModule()
        {
            Environment.SetEnvironmentVariable("PKD501_SIM_PRESSURE", "100");
            WithKeys(() =>
            {
                var lib = M515();
                var setup = new Devices.m515sa.InternalControls.Setup.ControlSetup(lib);
                double reference = 0;
                // Each query form gets the current value of reference, read when the form opens,
                // so setting reference before a click sets what is entered.
                var answer = new Timer { Interval = 100 };
                answer.Tick += (s, e) =>
                {
                    foreach (FormQuery q in Application.OpenForms.OfType<FormQuery>().ToArray())
                    {
                        ((NumericUpDown)Field<Control>(q, "mCtrl")).Value = (decimal)reference;
                        Field<Button>(q, "bOk").PerformClick();
                    }
                };
                answer.Start();
                using (answer)
                using (Show(setup))
                {
                    Label value = Field<Label>(setup, "lMeasMonValues");
                    // The label starts with the value formatted with F3 in the current culture,
                    // followed by a space.
                    Func<double, bool> shows = v => value.Text.StartsWith(v.ToString("F3") + " ");
                    Click(Field<Button>(setup, "bMonitoringStartStop"));
                    Pump(() => shows(100));
                    Click(Field<Button>(setup, "bZero"));
                    // Zeroing with reference 0 at 100 kPa makes the display read 0. At 150 kPa
                    // that zero stays in place and the display shows 50.
                    Pump(() => shows(0));
                    Environment.SetEnvironmentVariable("PKD501_SIM_PRESSURE", "150");
                    Pump(() => shows(50));
                    reference = 55;
                    Click(Field<Button>(setup, "bScale"));
                    // Scaling with reference 55 while showing 50 makes the display follow 55.
                    Pump(() => shows(55));
                    // The reset is confirmed in a message box.
                    using (var confirm = new Timer { Interval = 100 })
                    {
                        // Setting DialogResult on the box captioned "Внимание" closes it with OK.
                        // The timer ticks inside the box's modal loop while Click is still
                        // running.
                        confirm.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Внимание").ToArray()) f.DialogResult = DialogResult.OK; };
                        confirm.Start();
                        Click(Field<Button>(setup, "bReset"));
                    }
                    // After the reset neither the zero nor the scale applies, so the raw 150 kPa
                    // is shown.
                    Pump(() => shows(150));
                    // Shown in bars, the references are entered in bars.
                    Click(Field<Button>(setup, "bMonitoringStartStop"));
                    // Units are changed only while monitoring is stopped, which the test detects
                    // from the button caption returning to "Запустить".
                    Pump(() => Field<Button>(setup, "bMonitoringStartStop").Text == "Запустить");
                    Field<ComboBox>(setup, "cbMonitoringMeasPUnits").SelectedItem = HartUnits.bars;
                    Click(Field<Button>(setup, "bMonitoringStartStop"));
                    // 150 kPa shown in bars is 1.5. The zero reference (1) and the scale reference
                    // (1.1) are then entered in bars and shown as entered.
                    Pump(() => shows(1.5));
                    reference = 1;
                    Click(Field<Button>(setup, "bZero"));
                    Pump(() => shows(1));
                    reference = 1.1;
                    Click(Field<Button>(setup, "bScale"));
                    Pump(() => shows(1.1));
                    // ResetScale is also called directly on the library and must return true.
                    Assert.True(lib.ResetScale());
                    Click(Field<Button>(setup, "bMonitoringStartStop"));
                    setup.Dispose();
                }
                lib.Dispose();
            }, new Devices.m515sa.Classes.PluginInfo().Guid, M515Key);
        }

        [Fact]
        public void M515_LeakTestComparesThePressureRateWithTheLimit()
        {
            Environment.SetEnvironmentVariable("PKD501_SIM_PRESSURE", "100");
            WithKeys(() =>
            {
                var lib = M515();
                var test = new Devices.m515sa.InternalControls.HermTest.ControlHermTest(lib);
                using (Show(test))
                {
                    // A 2 s test with a 1 kPa/min limit. The first run keeps 100 kPa throughout,
                    // so the result reads as tight.
                    Field<NumericUpDown>(test, "numTestTime").Value = 2;
                    Field<NumericUpDown>(test, "numLimit").Value = 1;
                    Button start = Field<Button>(test, "bStartStop");
                    Label result = Field<Label>(test, "lResult");
                    Click(start);
                    // The caption changes to "Остановить" while the test runs and back to
                    // "Запустить" when it ends; waiting for both proves a full run.
                    Pump(() => start.Text == "Остановить");
                    Pump(() => start.Text == "Запустить");
                    Assert.StartsWith("Система герметична", result.Text);

                    // 1 kPa lost within the 2 s test: about 30 kPa/min.
                    Click(start);
                    Pump(() => start.Text == "Остановить");
                    // The pause lets the run start at 100 kPa before the pressure drops to 99.
                    System.Threading.Thread.Sleep(300);
                    Environment.SetEnvironmentVariable("PKD501_SIM_PRESSURE", "99");
                    Pump(() => start.Text == "Запустить");
                    Assert.StartsWith("Система негерметична", result.Text);
                    // The recorded pressure fall must be 1 kPa, within 0.001.
                    Assert.InRange(Field<double>(test, "mPressureCurrentValue") - Field<double>(test, "mPressureStartValue"), -1.001, -0.999);
                    // Each field shows its own value: the limit, the current pressure.
                    string format = "F" + SavedContainer<Devices.m515sa.Classes.Options.Options>.Instance.HermTest.DecimalDigits;
                    Assert.EndsWith(" > " + 1.0.ToString(format), result.Text);
                    Assert.Contains("Текущее давление: " + 99.0.ToString(format) + " кПа", Field<Label>(test, "lMeasMonValues").Text);
                    test.Dispose();
                }
                lib.Dispose();
            }, new Devices.m515sa.Classes.PluginInfo().Guid, M515Key);
        }

        [Fact]
        public void M515_MonitoringShowsTheReadingAndLogsIt()
        {
            Environment.SetEnvironmentVariable("PKD501_SIM_PRESSURE", "250");
            WithKeys(() =>
            {
                var lib = M515();
                var monitoring = new Devices.m515sa.InternalControls.Monitoring.ControlMonitoring(lib);
                string file = Path.Combine(Path.GetTempPath(), "m515log" + Guid.NewGuid().ToString("N") + ".csv");
                using (Show(monitoring))
                {
                    // With readings shown in bars, 250 kPa appears as 2.500.
                    Field<ComboBox>(monitoring, "cbUnits").SelectedItem = HartUnits.bars;
                    Field<NumericUpDown>(monitoring, "numInterval").Value = 1;
                    Click(Field<Button>(monitoring, "bStartStop"));
                    Pump(() => Field<Label>(monitoring, "lValue").Text.StartsWith(2.5.ToString("F3") + " "));
                    DataTable log = Field<DataTable>(monitoring, "mLog");
                    // At least two log rows must be collected before monitoring is stopped.
                    Pump(() => log.Rows.Count >= 2);
                    Click(Field<Button>(monitoring, "bStartStop"));
                    monitoring.SaveLog(file, true);
                    string[] lines = File.ReadAllLines(file);
                    // Each log row is one line of the file, so the line count equals the row
                    // count.
                    Assert.Equal(log.Rows.Count, lines.Length);
                    // A line ends with the value and the unit text, separated by semicolons. 2.5
                    // is concatenated in the current culture, like the saved file.
                    Assert.EndsWith(";" + 2.5 + ";" + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(HartUnits.bars), lines[0]);
                    File.Delete(file);
                    monitoring.Dispose();
                }
                lib.Dispose();
            }, new Devices.m515sa.Classes.PluginInfo().Guid, M515Key);
        }
    }
}
