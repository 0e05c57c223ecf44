/*
 * These tests drive the 518 module plug-in end to end against a serial simulator. M518Sim runs a
 * Python simulator that socat exposes at a random /dev/ttyUSB518NNN link, and it passes bench
 * commands (applied pressure, leak, tilt) through a control file. M518Bench plays the host window:
 * it builds the module from its PluginInfo, points it at the link with address 2, and answers
 * modal dialogs from a queue on a timer. Each test connects, shows a mode screen in a form, often
 * starts its MonitorWorker, then polls with Until while pumping messages, reading private fields
 * by reflection. The bench also sets Serials.xml aside and puts it back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m518module;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    /// <summary>
    /// stubs/SerialSimulators/m518_sim.py under socat on /dev/ttyUSB518NNN (a name Mono lists as a
    /// serial port), with a control file that sets the applied pressure, leak and tilt.
    /// </summary>
    internal sealed class M518Sim : IDisposable
    {
        /// <summary>
        /// The python3 process started by the constructor and stopped in Dispose.
        /// </summary>
        private readonly Process mProcess;
        public readonly string Link;
        public readonly string ControlFile;

        /// <summary>
        /// Extra simulator arguments, such as "--pressure 0.3", are appended to the command line.
        /// </summary>
        public M518Sim(string args = "")
        {
            // Checks that the pty shim library is mapped into this process, which the test needs
            // before the simulator's link is created.
            Assert.True(File.ReadAllText("/proc/self/maps").Contains("libptyshim"),
                "run the tests with LD_PRELOAD=<repo>/stubs/PtyShim/libptyshim.so (make -C stubs/PtyShim)");
            // Climbs from the assembly's folder until it reaches the folder that holds
            // stubs/SerialSimulators.
            string dir = Path.GetDirectoryName(typeof(M518Sim).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, "stubs", "SerialSimulators")))
                dir = Path.GetDirectoryName(dir);
            // Next(100, 999) gives 100 to 998, so the link is e.g. /dev/ttyUSB518123 and the
            // control file m518_123.ctl shares the id.
            string id = new Random().Next(100, 999).ToString();
            Link = "/dev/ttyUSB518" + id;
            ControlFile = Path.Combine(Path.GetTempPath(), "m518_" + id + ".ctl");
            // Any stale control file with the same id is removed before the simulator starts.
            File.Delete(ControlFile);
            var psi = new ProcessStartInfo("python3", Path.Combine(dir, "stubs", "SerialSimulators", "m518_sim.py")
                + " --link " + Link + " --control " + ControlFile + " " + args);
            psi.UseShellExecute = false;
            mProcess = Process.Start(psi);
            // Waits up to 50 × 100 ms = 5 s for socat to create the link.
            for (int i = 0; i < 50 && !File.Exists(Link); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Link), "socat made no pty");
        }

        /// <summary>
        /// Appends one command line to the control file. The 300 ms sleep gives the simulator time
        /// to read it before the test goes on.
        /// </summary>
        public void Bench(string line)
        {
            File.AppendAllText(ControlFile, line + "\n");
            Thread.Sleep(300);
        }

        public void Dispose()
        {
            // The process is killed only if still running, then waited on for up to 2 s before the
            // link and control file are deleted.
            if (!mProcess.HasExited) mProcess.Kill();
            mProcess.WaitForExit(2000);
            File.Delete(Link);
            File.Delete(ControlFile);
        }
    }

    /// <summary>
    /// The 518 module behind the licence gate: created from its PluginInfo on the program's host
    /// window; dialogs it opens are answered by the queued answers (else closed).
    /// </summary>
    internal sealed class M518Bench : IHostWindow, IDisposable
    {
        public readonly M518Sim Sim;
        public readonly Form Main = new Form();
        public readonly Form Screen = new Form();
        public readonly Selroren518Module Module;
        /// <summary>
        /// Each modal dialog found by the answerer takes the next answer. With the queue empty, the
        /// dialog is just closed.
        /// </summary>
        public readonly Queue<Action<Form>> Answers = new Queue<Action<Form>>();
        /// <summary>
        /// The titles of all modal dialogs the answerer met, in order.
        /// </summary>
        public readonly List<string> Seen = new List<string>();
        private readonly System.Windows.Forms.Timer mAnswerer = new System.Windows.Forms.Timer { Interval = 150 };
        private readonly string mSerials = Path.Combine(AppOptions.DataDir, "Serials.xml");
        /// <summary>
        /// The content of Serials.xml before the bench started, or null if there was no file.
        /// </summary>
        private readonly string mKeptSerials;

        /// <summary>
        /// A null simArgs starts no simulator and leaves PortName unset. With storeKey false,
        /// mCheckIgnore keeps its own value.
        /// </summary>
        public M518Bench(string simArgs = "", bool storeKey = true)
        {
            // Serials.xml is kept in memory and deleted so the module starts without it. Dispose
            // puts it back.
            mKeptSerials = File.Exists(mSerials) ? File.ReadAllText(mSerials) : null;
            File.Delete(mSerials);
            if (simArgs != null) Sim = new M518Sim(simArgs);
            // Reading Handle creates Main's window before Win32Window and DialogInvoker wrap it.
            var handle = Main.Handle;
            Win = new Win32Window(Main);
            DialogInvoker = new DialogInvoker(Main);
            Screen.Size = new System.Drawing.Size(900, 600);
            Screen.Show();
            // The bench is passed as the host, so the module's host calls come back to the members
            // below.
            Module = (Selroren518Module)new Devices.m518module.Classes.PluginInfo().GetPluginInstance(this);
            if (Sim != null) Module.PortName = Sim.Link;
            Module.Address = 2;
            if (storeKey)
            {
                // The module's access-code check stays in force: the tests begin behind it.
                typeof(Selroren518Module).GetField("mCheckIgnore", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Module, true);
            }
            // On each tick every open modal dialog, other than Main and Screen, is handled.
            // ToArray copies OpenForms first because closing a form changes that collection.
            mAnswerer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (f == Main || f == Screen || !f.Visible || !f.Modal) continue;
                    Seen.Add(f.Text);
                    if (Answers.Count > 0) Answers.Dequeue()(f); else f.Close();
                }
            };
            mAnswerer.Start();
        }

        /// <summary>
        /// GetLibrary hands out a new plug-in instance. The navigation members below do nothing,
        /// and DeviceChange keeps no subscribers, so it never fires.
        /// </summary>
        public ILibraryControl GetLibrary(IPluginInfo info) { return info.GetPluginInstance(this) as ILibraryControl; }
        public void ShowLibrary(IPluginInfo info) { }
        public void ShowLibrary(ILibraryControl lib) { }
        public void BlockNavigation(bool value) { }
        public Win32Window Win { get; private set; }
        public DialogInvoker DialogInvoker { get; private set; }
        public event EventHandler<Core.Classes.DeviceChangeEventArgs> DeviceChange { add { } remove { } }

        /// <summary>
        /// Both calls must succeed, so the tests that use this begin with an open port and the
        /// module's information read.
        /// </summary>
        public void Connect()
        {
            Assert.True((bool)Module.Connect());
            Assert.True(Module.InitializeInformation());
        }

        /// <summary>
        /// Fills Screen with the control and pumps 300 ms so it is created and laid out before the
        /// test touches it.
        /// </summary>
        public T Show<T>(T control) where T : Control
        {
            control.Dock = DockStyle.Fill;
            Screen.Controls.Add(control);
            Pump(300);
            return control;
        }

        /// <summary>
        /// Runs the message loop for about ms milliseconds in 20 ms steps, which lets the answerer,
        /// the monitor's updates and the controls' handlers run on this thread.
        /// </summary>
        public static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Polls done about every 50 ms until it holds or ms passes, then asserts it once more with
        /// `what` as the failure text.
        /// </summary>
        public static void Until(Func<bool> done, int ms, string what)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
                Pump(50);
            Assert.True(done(), what);
        }

        /// <summary>
        /// Reads a private instance field of the owner's runtime type. A wrong name makes GetField
        /// return null and the call throw.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Same reflection click as in the core tests, without DoEvents. The helpers that follow
        /// pump for themselves.
        /// </summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>An answer for a FormQuery: enter the value, press OK.</summary>
        public static Action<Form> Enter(double value)
        {
            return f =>
            {
                // The value box is the first NumericUpDown one level below the dialog's direct
                // children. Its Value is set before OK is given.
                f.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<NumericUpDown>()).First().Value = (decimal)value;
                f.DialogResult = DialogResult.OK;
            };
        }

        public static void Ok(Form f)
        {
            // Setting DialogResult on a modal form closes it with that result.
            f.DialogResult = DialogResult.OK;
        }

        /// <summary>An answer for a file dialog: type the path, press Save/Open.</summary>
        public static Action<Form> FileAnswer(string path)
        {
            return f =>
            {
                // The file-name box is the plain ComboBox whose text has no "(*." pattern, which
                // tells it apart from the filter box. The Save or Open button is then pressed.
                f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && !c.Text.Contains("(*.")).Text = path;
                f.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            };
        }

        /// <summary>Starts a mode screen's monitor with its start button and waits until it runs.</summary>
        public static MonitorWorker Start(Control screen)
        {
            // The start button toggles the monitor. The wait allows 10 s to reach Run and then 500
            // ms more, so first readings arrive.
            Click(Field<Button>(screen, "bMonitoringStartStop"));
            var monitor = Field<MonitorWorker>(screen, "mMonitor");
            Until(() => monitor.State == MonitorWorker.States.Run, 10000, "monitoring runs");
            Pump(500);
            return monitor;
        }

        public double Reading()
        {
            // The value the running monitor last stored in Vars.Pmeas. Unlike Pressure below, it
            // sends no request.
            return Module.Vars.Pmeas.SubValues["Value"].Value;
        }

        public double Pressure()
        {
            // Sends a fresh pressure request and then reads Pmeas, so this needs no running
            // monitor.
            Assert.True(Module.GetValue(Variable.PressureId));
            return Module.Pmeas.SubValues["Value"].Value;
        }

        public void Dispose()
        {
            // The answerer is stopped first so no dialog is handled during teardown. Serials.xml
            // is then restored, or deleted if there was none before.
            mAnswerer.Stop();
            Module.Dispose();
            Screen.Dispose();
            Main.Dispose();
            if (Sim != null) Sim.Dispose();
            if (mKeptSerials != null) File.WriteAllText(mSerials, mKeptSerials); else File.Delete(mSerials);
        }
    }

    public class M518Tests
    {
        [Fact]
        public void MainScreen_ConnectsAndShowsModuleAndModes()
        {
            using (var bench = new M518Bench())
            {
                Control page = bench.Show(bench.Module.LibControl);
                M518Bench.Field<ComboBox>(page, "cbPort").Text = bench.Sim.Link;
                M518Bench.Click(M518Bench.Field<Button>(page, "bConnect"));
                // Waits up to 20 s for the seven mode items in the page's first child control,
                // which appear after the connect.
                M518Bench.Until(() => page.Controls[0].Controls.OfType<StartPageCommandItem>().Count() == 7, 20000, "menu of modes");

                // 518001 is the serial number the simulator reports. The module exposes five
                // subranges.
                Assert.Contains("№ 518001", M518Bench.Field<Label>(page, "lInfo").Text);
                Assert.Equal(5, bench.Module.Subranges.Length);
            }
        }

        // The module's tab in the main window: each monitoring screen is opened and left by the link
        // of the module, twice; the module disposes the screen it made, the window goes on.
        [Fact]
        public void MonitoringScreens_GoBackToTheModuleThroughTheTab()
        {
            using (var bench = new M518Bench())
            using (var form = new FormMain())
            {
                // The module's page goes into a real MainControl tab so its NavigationBar is used.
                var main = bench.Show(new MainControl(form));
                main.ShowLibrary(bench.Module);
                var tab = (LibraryControl)main.SelectedTab;
                Control page = bench.Module.LibControl;
                M518Bench.Field<ComboBox>(page, "cbPort").Text = bench.Sim.Link;
                M518Bench.Click(M518Bench.Field<Button>(page, "bConnect"));
                // The test waits for "spciherm", the hermetic-test item, before it starts
                // clicking.
                M518Bench.Until(() => page.Controls.Find("spciherm", true).Length == 1, 20000, "menu of modes");
                foreach (string mode in new[] { "setup", "adc", "adxl", "herm", "setup", "adc", "adxl", "herm" })
                {
                    M518Bench.Click(page.Controls.Find("spci" + mode, true).Single());
                    Control screen = M518Bench.Field<Control>(page, "mModeControl");
                    M518Bench.Pump(300);
                    var bar = tab.Controls.OfType<NavigationBar>().Single();
                    // The crumb with Tag 0 leads back to the module. Equals is used because Tag
                    // holds a boxed int.
                    M518Bench.Click(bar.Controls.Cast<Control>().Single(c => Equals(c.Tag, 0)));
                    M518Bench.Pump(300);
                    // The mode name is the failure text, so a failure names the screen that was
                    // not disposed or the page that was not put back.
                    Assert.True(screen.IsDisposed && page.Parent != null, mode);
                }
            }
        }

        [Fact]
        public void Connect_RefusedCodeClosesThePortAndAsksAgain()
        {
            using (var bench = new M518Bench(storeKey: false))
            {
                // With no answers queued, the answerer closes each access-code dialog. Connect
                // then returns false and the port is left closed.
                Assert.False((bool)bench.Module.Connect());
                Assert.False(bench.Module.IsConnected);
                Assert.False((bool)bench.Module.Connect());
                // Two connects each asked again, so the title appears twice.
                Assert.Equal(2, bench.Seen.Count(t => t == "Код доступа"));
            }
        }

        [Fact]
        public void Setup_ZeroCalibrateRestoreAndZeroAllChangeTheRangesInModuleMemory()
        {
            // The simulator starts at 0.3 applied. The expected zero 0.3512 and span end 8.082
            // below are values this simulator gives back.
            using (var bench = new M518Bench("--pressure 0.3"))
            {
                bench.Connect();
                var setup = bench.Show(new Devices.m518module.InternalControls.Setup.ControlSetup(bench.Module));
                M518Bench.Start(setup);

                // The zero dialog is answered with reference 0, after which the reading must be
                // near 0.
                bench.Answers.Enqueue(M518Bench.Enter(0));
                M518Bench.Click(M518Bench.Field<Button>(setup, "bSetZero"));
                M518Bench.Until(() => Math.Abs(bench.Reading()) < 1e-4, 5000, "zeroed against 0");
                // The zero read back from module memory must be 0.3512.
                M518Bench.Until(() => Math.Abs(M518Bench.Field<double>(setup, "mZeroMemoryData") - 0.3512) < 1e-5, 3000, "zero read back");

                bench.Sim.Bench("pressure 8");
                // Calibration opens two dialogs: first a confirmation, then the reference value
                // 8.05.
                bench.Answers.Enqueue(M518Bench.Ok);
                bench.Answers.Enqueue(M518Bench.Enter(8.05));
                M518Bench.Click(M518Bench.Field<Button>(setup, "bSetScale"));
                M518Bench.Until(() => Math.Abs(bench.Reading() - 8.05) < 1e-4, 5000, "calibrated against 8.05");
                // Expected scale = 8.05 / (8.082 − 0.3512) ≈ 1.0413, the reference over the span
                // between the read-back zero and 8.082.
                M518Bench.Until(() => Math.Abs(M518Bench.Field<double>(setup, "mScaleMemoryData") - 8.05 / (8.082 - 0.3512)) < 1e-5, 3000, "scale read back");

                bench.Answers.Enqueue(M518Bench.Ok);
                M518Bench.Click(M518Bench.Field<Button>(setup, "bResetZeroAndScale"));
                // After restore the reading is expected at 8.082 / 1.004 ≈ 8.0498, and the stored
                // zero at 0.
                M518Bench.Until(() => Math.Abs(bench.Reading() - 8.082 / 1.004) < 1e-4, 8000, "restored");
                Assert.Equal(0.0, M518Bench.Field<double>(setup, "mZeroMemoryData"));

                bench.Sim.Bench("pressure 0.2");
                bench.Answers.Enqueue(M518Bench.Enter(0));
                M518Bench.Click(M518Bench.Field<Button>(setup, "bSetZeroAll"));
                // Zero-all runs over every range and may take up to 20 s. mSetZeroAll drops when
                // it ends.
                M518Bench.Until(() => !M518Bench.Field<bool>(setup, "mSetZeroAll"), 20000, "zero all done");
                Assert.True((bool)bench.Module.InitializeInformation());
                for (int page = 0; page < 5; page++)
                {
                    var range = new Devices.m518module.Classes.Range();
                    // For each of pages 0..4, 16 bytes at offset 112 are read into a Range. Its
                    // Zero must be 0.2 × 1.004 + 0.05 = 0.2508 to four places.
                    Assert.True((bool)bench.Module.MemoryRead(range, page, 112, 16));
                    Assert.Equal(0.2 * 1.004 + 0.05, range.Zero, 4);
                }
                setup.Dispose();
            }
        }

        [Fact]
        public void AdcCodes_ShowTheCodesAndWriteTheGainOfTheRange()
        {
            using (var bench = new M518Bench("--pressure 5"))
            {
                bench.Connect();
                var adc = bench.Show(new Devices.m518module.InternalControls.Adc.ControlAdcCodes(bench.Module));
                M518Bench.Start(adc);
                // gain 7 on 0..10 kPa: 8388608 + raw / 160 * 1e6 * 2^3
                M518Bench.Until(() => Math.Abs(bench.Module.Pmeas.SubValues["Pcode"].Value - (8388608 + 5.07 / 160 * 1e6 * 8)) < 2, 3000, "P code " + bench.Module.Pmeas.SubValues["Pcode"].Value);
                M518Bench.Field<NumericUpDown>(adc, "numPcoeff").Value = 5;
                M518Bench.Field<NumericUpDown>(adc, "numTcoeff").Value = 4;
                // Writes gains 5 for pressure and 4 for temperature. The factor then drops from 8
                // to 2, so the expected code becomes 8388608 + 63375 = 8451983.
                M518Bench.Click(M518Bench.Field<Button>(adc, "bSetCoeffs"));
                M518Bench.Until(() => Math.Abs(bench.Module.Pmeas.SubValues["Pcode"].Value - (8388608 + 5.07 / 160 * 1e6 * 2)) < 2, 10000, "P code at gain 5");
                int gainP, gainT;
                // The gains are read back from range 0 through the module's own call, not from the
                // screen.
                Assert.True((bool)bench.Module.GetGainsOfRange(0, out gainP, out gainT));
                Assert.Equal(5, gainP);
                Assert.Equal(4, gainT);
                adc.Dispose();
            }
        }

        [Fact]
        public void Accelerometer_ShowsTheTiltAngle()
        {
            using (var bench = new M518Bench("--tilt-x 30"))
            {
                bench.Connect();
                var adxl = bench.Show(new Devices.m518module.InternalControls.Adxl.ControlAdxlCodes(bench.Module));
                M518Bench.Start(adxl);
                Label values = M518Bench.Field<Label>(adxl, "lMeasMonValues");
                // The simulator's 30° tilt on X should appear as "Angle: 30" at the end of the
                // label, together with Xcode 500.000.
                M518Bench.Until(() => values.Text.EndsWith("Angle: 30"), 3000, values.Text);
                Assert.Contains("Xcode: 500.000", values.Text);
                adxl.Dispose();
            }
        }

        [Fact]
        public void CapacitiveSensorInfo_ListsPage32()
        {
            using (var bench = new M518Bench())
            {
                bench.Connect();
                var cg = bench.Show(new Devices.m518module.InternalControls.CG.ControlCGInfo(bench.Module));
                var table = M518Bench.Field<System.Data.DataTable>(cg, "mInfoTable");
                // The info table is filled once 14 rows arrive. Row 0 holds the serial number and
                // row 2 the sensor model.
                M518Bench.Until(() => table.Rows.Count == 14, 5000, "info rows");
                Assert.Equal("CG3051", table.Rows[2]["value"]);
                Assert.Equal("518001", table.Rows[0]["value"]);
            }
        }

        [Fact]
        public void LeakTest_GivesTheVerdictFromThePressureDrift()
        {
            using (var bench = new M518Bench("--pressure 50 --leak 0.05"))
            {
                bench.Connect();
                var herm = bench.Show(new Devices.m518module.InternalControls.HermeticTest.ControlHermTest(bench.Module));
                // Limit 0.1. The test duration is the time-of-day part of the picker, here 6 s.
                M518Bench.Field<NumericUpDown>(herm, "numHermLimit").Value = 0.1m;
                M518Bench.Field<DateTimePicker>(herm, "dtpTestInterval").Value = DateTime.Now.Date.AddSeconds(6);
                var monitor = M518Bench.Start(herm);
                // The monitor returns to Idle by itself when the test time is over.
                M518Bench.Until(() => monitor.State == MonitorWorker.States.Idle, 10000, "the test ends after its time");
                // 0.05 kPa/min against the limit 0.1 kPa/min
                Assert.StartsWith("Система герметична: " + (-0.04).ToString("F2"), M518Bench.Field<Label>(herm, "lResult").Text);
                herm.Dispose();
            }
        }

        [Fact]
        public void Verification_LogsNinePointsSavesLoadsXmlAndWritesTheRtfReport()
        {
            string dir = Path.Combine(Path.GetTempPath(), "m518verify" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var bench = new M518Bench())
            {
                bench.Connect();
                var verify = bench.Show(new Devices.m518module.InternalControls.Verify.ControlVerify(bench.Module));
                // Subrange index 3 is the 0..100 range, which the "range" column below confirms as
                // 100.
                M518Bench.Field<ComboBox>(verify, "cbSubrange").SelectedIndex = 3;
                M518Bench.Start(verify);
                var table = M518Bench.Field<System.Data.DataTable>(verify, "mMonitoringTable");
                double[] points = { 0, 25, 50, 75, 100, 75, 50, 25, 0 };
                for (int i = 0; i < points.Length; i++)
                {
                    // Rising points 0..100 are applied 0.01 above nominal and falling ones 0.02
                    // below, e.g. 25.01 on the way up and 24.98 on the way down.
                    double applied = points[i] + (i < 5 ? 0.01 : -0.02);
                    bench.Sim.Bench("pressure " + applied.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // The point is fixed only after the monitor has seen the new pressure, so each
                    // row records the applied value.
                    M518Bench.Until(() => Math.Abs(M518Bench.Field<double>(verify, "mMonitorReadedValue") - applied) < 1e-4, 3000, "reading " + applied);
                    M518Bench.Field<NumericUpDown>(verify, "numFixPoint").Value = (decimal)points[i];
                    M518Bench.Click(M518Bench.Field<Button>(verify, "bFixPressure"));
                }
                Assert.Equal(9, table.Rows.Count);
                // Row 1 is the rising 25 point, 25.01 against 25, so its basic error is 0.01.
                Assert.Equal(0.01, (double)table.Rows[1]["basicError"], 3);
                Assert.Equal(100.0, (double)table.Rows[1]["range"]);

                string xml = Path.Combine(dir, "log.xml");
                // The answer is queued before the click because the click opens the modal file
                // dialog, and the answerer fills it in from inside that dialog's loop.
                bench.Answers.Enqueue(M518Bench.FileAnswer(xml));
                M518Bench.Click(M518Bench.Field<Button>(verify, "bSaveToFile"));
                // A row is removed before loading so that getting 9 rows back shows the table was
                // read from the file.
                table.Rows.RemoveAt(8);
                bench.Answers.Enqueue(M518Bench.FileAnswer(xml));
                M518Bench.Click(M518Bench.Field<Button>(verify, "bLoadFromFile"));
                Assert.Equal(9, table.Rows.Count);

                string rtf = Path.Combine(dir, "report.rtf");
                bench.Answers.Enqueue(M518Bench.FileAnswer(rtf));
                M518Bench.Click(M518Bench.Field<Button>(verify, "bMakeReport"));
                string report = System.IO.File.ReadAllText(rtf);
                Assert.StartsWith("{\\rtf1", report);
                Assert.Contains("518001", report);
                // 0.03 is the gap between the rising offset +0.01 and the falling −0.02 at the
                // same point, which the report is expected to contain.
                Assert.Contains("0.03", report);
                verify.Dispose();
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void UserSubranges_AreReadAndWrittenToPage6()
        {
            using (var bench = new M518Bench())
            {
                bench.Connect();
                var subranges = bench.Show(new Devices.m518module.InternalControls.Subranges.ControlSubranges(bench.Module));
                var panel = M518Bench.Field<FlowLayoutPanel>(subranges, "flowLayoutPanel1");
                // The panel is enabled again once the user subranges have been read from the
                // module.
                M518Bench.Until(() => panel.Enabled, 10000, "read");
                var upper = M518Bench.Field<List<Devices.m518module.InternalControls.Subranges.UserRangeEdit>>(subranges, "mUserRangesU");
                // Upper limit 3 reads as 100 kPa. Limit 7 is then set to 63 mbar.
                Assert.Equal(100.0, upper[3].Value);
                Assert.Equal(HartUnits.kilopascals, upper[3].Units);
                upper[7].Value = 63;
                upper[7].Units = HartUnits.millibars;
                M518Bench.Click(panel.Controls.OfType<Button>().Single(b => b.Name == "bWrite"));
                // Writing first disables the panel, then re-enables it after reading back. Both
                // edges are awaited, so the check below runs after the read-back.
                M518Bench.Until(() => !panel.Enabled, 2000, "writing");
                M518Bench.Until(() => panel.Enabled, 15000, "read back");
                var page6 = new Devices.m518module.Classes.RangesList();
                // Page 6 is read directly. Entry 7 must hold 63 with units code 0.
                Assert.True((bool)bench.Module.MemoryRead(page6, 6, 0, Devices.m518module.Classes.RangesList.Size));
                Assert.Equal(63f, page6[7].Value);
                Assert.Equal(0, page6[7].Units);
                subranges.Dispose();
            }
        }

        [Fact]
        public void Measuring_SetRangePicksTheSubrangeAndReadsPressureAccuracyAndDescription()
        {
            using (var bench = new M518Bench("--pressure 42.5"))
            {
                bench.Connect();
                IDeviceMeasuring measurer = bench.Module;
                // The upper point is 0.06 MPa, i.e. 60 kPa, from 0 kPa. The module is expected to
                // pick subrange 3 for that.
                Assert.True(measurer.SetRange(Variable.PressureId, new LoadPoint(0.06, HartUnits.megapascals), new LoadPoint(0, HartUnits.kilopascals)));
                var info = (Devices.m518module.Driver.Driver518AnswerGetRangeInfo)bench.Module.Driver.Exchange(new Devices.m518module.Driver.Driver518RequestGetRangeInfo(255));
                Assert.Equal(3, info.RangeIndex);
                Assert.Equal(42.5, bench.Pressure(), 4);
                double accuracy;
                var descriptions = new List<string>();
                Assert.True(measurer.GetAccuracy(Variable.PressureId, out accuracy, descriptions));
                // 0.025 × 100 / 60 = 0.041666…, rounded to 0.042, which also appears in the
                // description.
                Assert.Equal(Math.Round(0.025 * 100 / 60, 3), accuracy);
                Assert.StartsWith(string.Format("Lorbefen-518 № 518001 Погр. по давл. {0}, {1}...100", 0.042, 0.0), measurer.GetDescription());

                var rows = bench.Show((Devices.m518module.ExternalControls.Calibration.DataDisplayControl)bench.Module.GetDataOperationControl());
                // One row is read into Pmeas. The grid's table must then hold exactly that row,
                // with PmeasValue as the text "42.5".
                bench.Module.ReadValues(true, 1, bench.Module.Pmeas);
                M518Bench.Pump(300);
                var grid = rows.Controls.OfType<DataGridView>().Single();
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("42.5", ((System.Data.DataTable)grid.DataSource).Rows[0]["PmeasValue"]);
            }
        }

        [Fact]
        public void ChecksumRead_GivesTheModulesChecksum()
        {
            using (var bench = new M518Bench())
            {
                bench.Connect();
                // The checksum is read twice: once by a raw driver request and once through the
                // module's call. The two must match and be non-zero.
                var answer = (Devices.m518module.Driver.Driver518AnswerGetChecksum)bench.Module.Driver.Exchange(new Devices.m518module.Driver.Driver518RequestGetChecksum());
                uint checksum;
                Assert.True((bool)bench.Module.ChecksumRead(out checksum));
                Assert.NotEqual(0u, answer.Checksum);
                Assert.Equal(answer.Checksum, checksum);
            }
        }

        [Fact]
        public void Connect_ShowsTheLinearAccelerometerDeviceType()
        {
            // The simulator is started with device type 5. The short description must then carry
            // the converter's display text for TensometricWithAccelerometerLinear after a comma.
            using (var bench = new M518Bench("--device-type 5"))
            {
                bench.Connect();
                var type = Devices.m518module.Classes.DeviceType.TensometricWithAccelerometerLinear;
                Assert.Contains(", " + GlobalEnumConverter.Conv(type.GetType()).ConvertToString(type), bench.Module.GetShortDescription());
            }
        }

        [Fact]
        public void Measuring_APressureOverTheModuleLimitIsNotReportedAsRead()
        {
            // 250 kPa is over the module's 240 kPa: the reading comes with its invalid flag.
            using (var bench = new M518Bench("--pressure 250"))
            {
                bench.Connect();
                // GetValue returns false for this reading, though the simulator answers.
                Assert.False(bench.Module.GetValue(Variable.PressureId));
            }
        }

        [Fact]
        public void CalibrationData_SettingsGoThroughTheDataBlockToAnotherInstance()
        {
            // The settings are saved in the calibration data block, a database table.
            VendorDevicesTests.WithDatabase(() =>
            {
                // No simulator and storeKey false: this test works only on settings and needs no
                // port.
                using (var bench = new M518Bench(null, false))
                {
                    var first = bench.Module;
                    first.PortName = "/dev/ttyUSB5";
                    first.Address = 7;
                    first.Damping = 3;
                    var doc = new System.Xml.XmlDocument();
                    doc.LoadXml("<device/>");
                    // WriteIds writes the settings under the given element. The port name is
                    // checked at settings/portname.
                    Assert.True((bool)first.WriteIds(doc.DocumentElement));
                    Assert.Equal("/dev/ttyUSB5", doc.DocumentElement["settings"]["portname"].InnerText);

                    var second = (Selroren518Module)new Devices.m518module.Classes.PluginInfo().GetPluginInstance(bench);
                    // Address 1 is set first so that reading 7 back shows ReadIds replaced it.
                    second.Address = 1;
                    Assert.True((bool)second.ReadIds(doc.DocumentElement));
                    Assert.Equal("/dev/ttyUSB5", second.PortName);
                    Assert.Equal(7, second.Address);
                    Assert.Equal(3, second.Damping);
                }
            });
        }
    }
}
