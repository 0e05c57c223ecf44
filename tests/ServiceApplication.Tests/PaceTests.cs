/*
 * Integration tests that drive the PACE5000 plug-in against a Python simulator reached through a
 * pseudo-terminal. SerialSimulator starts the script, waits for its pty link to appear, and
 * removes the link on dispose. DeviceHost is the host window the plug-in is created with. Its 200
 * ms WinForms timer closes each visible extra form, records its text in Messages, and answers the
 * access-code dialog with Code. Each test creates a simulator, then a host, builds the device with
 * Create, and disposes the device before the host and simulator go. Tests call Pump rather than
 * sleeping, so the timer, dialogs and cross-thread invokes can run on the message loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.PACE5000;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    /// <summary>
    /// Devices on a pseudo-terminal: a simulator from stubs/SerialSimulators under socat, a host
    /// window for the plug-in, and a timer that closes the message boxes a device shows.
    /// </summary>
    internal sealed class SerialSimulator : IDisposable
    {
        /// <summary>
        /// The python3 process that runs the simulator script; Dispose kills it if it is still
        /// running.
        /// </summary>
        private readonly Process mProcess;
        public readonly string Link;

        /// <summary>
        /// linkBase: where socat puts the pty link; the board's port check lists only /dev/ttyUSB*
        /// names, so its tests pass "/dev/ttyUSB".
        /// </summary>
        public SerialSimulator(string script, string args, string linkBase = null)
        {
            // The check reads this process's own memory map, so it passes only when the shim
            // library is loaded into the test host itself, as LD_PRELOAD does.
            Assert.True(File.ReadAllText("/proc/self/maps").Contains("libptyshim"),
                "run the tests with LD_PRELOAD=<repo>/stubs/PtyShim/libptyshim.so (make -C stubs/PtyShim)");
            // Walks up from the test assembly's folder one level at a time until a folder
            // containing stubs/SerialSimulators is found. Past the root, GetDirectoryName gives
            // null and Path.Combine throws.
            string dir = Path.GetDirectoryName(typeof(SerialSimulator).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, "stubs", "SerialSimulators")))
                dir = Path.GetDirectoryName(dir);
            // With a base, the link is the base plus a random number from 300 to 899, e.g.
            // /dev/ttyUSB457. Without one, it is a temp-folder path named after the script plus
            // eight hex digits of a new GUID, e.g. pace5000_sim-1a2b3c4d.
            Link = linkBase != null
                ? linkBase + new Random().Next(300, 900)
                : Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(script) + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            // The script gets the link path through --link, followed by the caller's extra
            // arguments, all joined with spaces into one command line.
            var psi = new ProcessStartInfo("python3", Path.Combine(dir, "stubs", "SerialSimulators", script) + " --link " + Link + " " + args);
            psi.UseShellExecute = false;
            mProcess = Process.Start(psi);
            // Polls up to 50 times at 100 ms, so socat has about five seconds to create the link
            // before the assertion below fails.
            for (int i = 0; i < 50 && !File.Exists(Link); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Link), "socat made no pty");
        }

        public void Dispose()
        {
            // Kills the simulator only if it still runs, then waits up to two seconds for it to
            // exit before removing the link; File.Delete does not throw if the link is already
            // gone.
            if (!mProcess.HasExited) mProcess.Kill();
            mProcess.WaitForExit(2000);
            File.Delete(Link);
        }
    }

    /// <summary>
    /// Minimal IHostWindow for the plug-in. Navigation and library display do nothing, DeviceChange
    /// drops its handlers, and GetLibrary asks the plug-in info for an instance bound to this host.
    /// </summary>
    internal sealed class DeviceHost : IHostWindow, IDisposable
    {
        private readonly Form mForm = new Form();
        /// <summary>
        /// A WinForms timer ticks on the thread running the message loop, so it fires only while a
        /// test pumps messages or a modal dialog runs its own loop.
        /// </summary>
        private readonly System.Windows.Forms.Timer mCloser = new System.Windows.Forms.Timer { Interval = 200 };
        /// <summary>
        /// One entry per handled form, in the order handled: the access-code dialog's title, or a
        /// message box's title and its text after a colon.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// What the access-code dialog gets typed; null presses "Отмена".
        /// </summary>
        public string Code;

        public DeviceHost()
        {
            // With a handle, dialogs asked for from a worker thread come to the test thread.
            IntPtr handle = mForm.Handle;
            Win = new Win32Window(mForm);
            DialogInvoker = new DialogInvoker(mForm);
            mCloser.Tick += delegate
            {
                // OpenForms is copied first because closing a form while enumerating the live
                // collection would change it mid-loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Skips the host's own form and hidden forms, so a dialog is handled only once
                    // it is shown.
                    if (f == mForm || !f.Visible) continue;
                    // The access-code dialog is answered rather than closed. With Code set, it is
                    // typed into the single masked box and OK is clicked; with Code null, the
                    // cancel button is clicked. Single throws if the dialog lacks exactly one such
                    // control.
                    if (f is FormSerialCode)
                    {
                        Messages.Add(f.Text);
                        if (Code != null)
                            All(f).OfType<MaskedTextBox>().Single().Text = Code;
                        All(f).OfType<Button>().Single(b => b.Text == (Code != null ? "OK" : "Отмена")).PerformClick();
                        continue;
                    }
                    // Any other form is treated as a message box: its text comes from a private
                    // field named msgbox_text read by reflection. A form without that field adds
                    // only its title and an empty text after the colon.
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Messages.Add(f.Text + ": " + (text == null ? "" : text.GetValue(f)));
                    f.Close();
                }
            };
            mCloser.Start();
        }

        public static void Pump(int ms)
        {
            // Runs the message loop for the given time so timers, dialogs and invokes from worker
            // threads get processed; with 20 ms sleeps, Pump(1000) makes about 50 passes.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static void Click(Control control)
        {
            // Calls the protected OnClick through reflection. This raises Click on any control,
            // including the start-page item, and needs no shown form.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Depth-first, each parent before its children, over every descendant of c, not including
        /// c itself.
        /// </summary>
        public static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x)) yield return y;
            }
        }

        /// <summary>
        /// Returns null when the created instance is not an ILibraryControl.
        /// </summary>
        public ILibraryControl GetLibrary(IPluginInfo info) { return info.GetPluginInstance(this) as ILibraryControl; }
        public void ShowLibrary(IPluginInfo info) { }
        public void ShowLibrary(ILibraryControl lib) { }
        public void BlockNavigation(bool value) { }
        public Win32Window Win { get; private set; }
        public DialogInvoker DialogInvoker { get; private set; }
        public event EventHandler<Core.Classes.DeviceChangeEventArgs> DeviceChange { add { } remove { } }

        public void Dispose()
        {
            // The timer is stopped first so no tick runs against a disposed form.
            mCloser.Stop();
            mCloser.Dispose();
            mForm.Dispose();
        }
    }

    /// <summary>
    /// PACE5000 behind the licence gate: created from its PluginInfo, driven against
    /// stubs/SerialSimulators/pace5000_sim.py.
    /// </summary>
    public class PaceTests
    {
        /// <summary>
        /// Creates the device through its PluginInfo with this host, then points it at the
        /// simulator's link.
        /// </summary>
        private static Pace5k Create(DeviceHost host, string port)
        {
            var pace = (Pace5k)new PluginInfo().GetPluginInstance(host);
            pace.PortName = port;
            return pace;
        }

        /// <summary>
        /// Asserts that a pressure read succeeds and returns the value left in the standard
        /// variable, in whatever units UsedUnits then holds.
        /// </summary>
        private static double Measure(Pace5k pace)
        {
            Assert.True(pace.GetValue(Variable.PressureId));
            return pace.Vars.Pstandard.SubValues["Value"].Value;
        }

        [Fact]
        public void Connect_ReadsSerialOpensTheControllerScreenAndSavesThePort()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", "--serial PT4711"))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                Assert.Contains("signal controller", new PluginInfo().Tags);
                Assert.DoesNotContain("use always", new PluginInfo().Tags);

                // Property grid "Read...": a worker connects, reads *IDN? and disconnects.
                pace.SerialNumber = "Read...";
                // Waits up to about five seconds until the worker has both filled in the serial
                // and disconnected, then pumps a little longer.
                for (int i = 0; i < 50 && (pace.SerialNumber != "PT4711" || pace.IsConnected); i++)
                    DeviceHost.Pump(100);
                DeviceHost.Pump(300);
                Assert.Equal("PT4711", pace.SerialNumber);
                // Clearing the serial lets the check after connecting show that it was read again
                // on connect.
                pace.SerialNumber = "0";

                // Start page of the device: pick the port, connect, the mode menu appears.
                Control menu = pace.LibControl;
                ComboBox ports = DeviceHost.All(menu).OfType<ComboBox>().Single();
                // The link is added to the combo box's list before being selected, since it cannot
                // be selected otherwise.
                ports.Items.Add(sim.Link);
                ports.SelectedItem = sim.Link;
                DeviceHost.Click(DeviceHost.All(menu).OfType<Button>().Single(b => b.Text == "Подключить"));
                Assert.True(pace.IsConnected);
                Assert.Equal("PT4711", pace.SerialNumber);

                Control shown = null;
                pace.OnShowNextControl += (s, e) => shown = e.Control;
                // Clicking the single start-page item is expected to raise OnShowNextControl with
                // the controller screen, which the test then disposes itself.
                DeviceHost.Click(DeviceHost.All(menu).OfType<StartPageCommandItem>().Single());
                Assert.IsType<Devices.PACE5000.InternalControls.ControlCommon>(shown);
                shown.Dispose();

                pace.Dispose();
                Assert.False(pace.IsConnected);
                // After disposal, the options XML in the data folder, named after the Options
                // type, must hold the port used.
                string saved = File.ReadAllText(Path.Combine(AppOptions.DataDir, typeof(Devices.PACE5000.Classes.Options.Options).FullName + ".xml"));
                Assert.Contains("<PortName>" + sim.Link + "</PortName>", saved);
            }
        }

        [Fact]
        public void Connect_AfterLoadingDataWithAnotherPort_OpensTheLoadedPort()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var host = new DeviceHost())
            {
                // The device starts on a path that does not exist, so Connect can succeed only if
                // ReadIds switched it to the port in the loaded settings.
                Pace5k pace = Create(host, sim.Link + "-old");
                try
                {
                    var data = new XmlDocument();
                    data.LoadXml("<device><settings><port>" + sim.Link + "</port></settings></device>");
                    Assert.True((bool)pace.ReadIds(data.DocumentElement));
                    Assert.True((bool)pace.Connect());
                }
                finally
                {
                    pace.Dispose();
                }
            }
        }

        [Fact]
        public void Controller_SetsThePointIsReadyAfterTheWaitMeasuresAndVents()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                // The culture is saved so the finally block can restore it for later tests on this
                // thread.
                var culture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    Assert.True((bool)pace.Connect());
                    pace.ReadyWaitSeconds = 5;
                    // The simulated sensor spans 7 bar: 500 kPa fits, 900 kPa does not.
                    Assert.True(pace.SetRange(Variable.PressureId, new LoadPoint(500, HartUnits.kilopascals), new LoadPoint(0, HartUnits.kilopascals)));
                    // 900 kPa is 9 bar, beyond the simulated 7 bar span.
                    Assert.False(pace.SetRange(Variable.PressureId, new LoadPoint(900, HartUnits.kilopascals), new LoadPoint(0, HartUnits.kilopascals)));

                    // The program runs in a Russian locale; the point still goes out with a decimal point.
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
                    // The target 100.5 kPa would be written 100,5 under the default ru-RU format,
                    // so the measured 100.5 below shows the point went out with a decimal point.
                    Assert.True(pace.SetValue(new LoadPoint(160, HartUnits.kilopascals), new LoadPoint(0, HartUnits.kilopascals), new LoadPoint(100.5, HartUnits.kilopascals)));
                    Assert.False(pace.GetReady());
                    // With a five-second readiness wait, 5200 ms of pumping passes it by 200 ms.
                    DeviceHost.Pump(5200);
                    Assert.True(pace.GetReady());
                    // The check holds readiness off while it moves on; kept readiness comes back.
                    pace.SetReady(false);
                    Assert.False(pace.GetReady());
                    pace.SetReady(true);
                    Assert.True(pace.Ready);
                    Assert.Equal(100.5, Measure(pace), 3);
                    Assert.Equal(HartUnits.kilopascals, pace.Vars.Pstandard.UsedUnits);

                    // Abort is expected to leave the pressure where it is, Purge to bring it to
                    // zero.
                    pace.Abort();
                    Assert.Equal(100.5, Measure(pace), 3);
                    pace.Purge();
                    Assert.Equal(0, Measure(pace), 3);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = culture;
                    pace.Dispose();
                }
            }
        }

        [Fact]
        public void Measure_WithTheControllerInPoundsPerSquareFoot_GivesPsi()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                try
                {
                    Assert.True((bool)pace.Connect());
                    Assert.True(pace.SetValue(new LoadPoint(160, HartUnits.kilopascals), new LoadPoint(0, HartUnits.kilopascals), new LoadPoint(100, HartUnits.kilopascals)));
                    DeviceHost.Pump(1000);
                    // The units were changed on the controller's own panel.
                    pace.Driver.Send(System.Text.Encoding.ASCII.GetBytes(":UNIT:PRES LB/FT2\n"));
                    // 100 kPa is about 14.504 psi. The controller is set to lb/ft2, yet the
                    // reading and its units come out in psi.
                    Assert.Equal(14.504, Measure(pace), 3);
                    Assert.Equal(HartUnits.pounds_per_square_inch, pace.Vars.Pstandard.UsedUnits);
                }
                finally
                {
                    pace.Dispose();
                }
            }
        }

        [Fact]
        public void Measure_WithTheControllerInInchesOfWaterAt4CAnd60F_KeepsTheirUnits()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                try
                {
                    Assert.True((bool)pace.Connect());
                    // Each Measure is called only so the reading updates UsedUnits.
                    pace.Driver.Send(System.Text.Encoding.ASCII.GetBytes(":UNIT:PRES INH2O4\n"));
                    Measure(pace);
                    Assert.Equal(HartUnits.inches_of_water_per_4_degress_C, pace.Vars.Pstandard.UsedUnits);
                    pace.Driver.Send(System.Text.Encoding.ASCII.GetBytes(":UNIT:PRES INH2O60\n"));
                    Measure(pace);
                    Assert.Equal(HartUnits.inches_of_water_per_60_degress_F, pace.Vars.Pstandard.UsedUnits);
                }
                finally
                {
                    pace.Dispose();
                }
            }
        }

        [Fact]
        public void SetRange_WithTheControllerRangeInKgfPerCm2_ChecksThePoint()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                try
                {
                    Assert.True((bool)pace.Connect());
                    // The range was chosen in kgf/cm2 on the controller's own panel: 7 bar is 7.14.
                    pace.Driver.Send(System.Text.Encoding.ASCII.GetBytes(":SOUR:PRES:RANG 7.14kg/cm2g\n"));
                    Assert.True(pace.SetRange(Variable.PressureId, new LoadPoint(500, HartUnits.kilopascals), new LoadPoint(0, HartUnits.kilopascals)));
                    Assert.False(pace.SetRange(Variable.PressureId, new LoadPoint(900, HartUnits.kilopascals), new LoadPoint(0, HartUnits.kilopascals)));
                }
                finally
                {
                    pace.Dispose();
                }
            }
        }

        [Fact]
        public void SetValue_WhenTheControllerKeepsItsGaugeRange_SendsNoAbsolutePoint()
        {
            // A 0.5 bar sensor has no absolute range of the size the driver asks for (2 bar a).
            using (var sim = new SerialSimulator("pace5000_sim.py", "--range-bar 0.5"))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                try
                {
                    Assert.True((bool)pace.Connect());
                    pace.PressureType = Devices.PACE5000.Driver.PressureMode.Absolute;
                    // The point is refused, exactly one recorded message carries the range-change
                    // text, and the pressure stays at zero.
                    Assert.False(pace.SetValue(new LoadPoint(130, HartUnits.kilopascals), new LoadPoint(110, HartUnits.kilopascals), new LoadPoint(120, HartUnits.kilopascals)));
                    DeviceHost.Pump(1000);
                    Assert.Single(host.Messages, m => m.Contains("Не удалось изменить диапазон"));
                    Assert.Equal(0, Measure(pace), 3);
                }
                finally
                {
                    pace.Dispose();
                }
            }
        }

        [Fact]
        public void ChangeValue_RampsSlowlyPastTheTargetAndHolds()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                try
                {
                    Assert.True((bool)pace.Connect());
                    pace.ReadyWaitSeconds = 5;
                    pace.SlewRate = 20;
                    Assert.True(pace.InitializeInformation());
                    // Ramps from 10 to 40 kPa; the loop reads every half second, for up to 20 s,
                    // until the reading reaches 40.
                    Assert.True(pace.ChangeValue(new LoadPoint(10, HartUnits.kilopascals), new LoadPoint(40, HartUnits.kilopascals), false));
                    double last = 0;
                    for (int i = 0; i < 40 && last < 40; i++)
                    {
                        DeviceHost.Pump(500);
                        last = Measure(pace);
                    }
                    // The reading may pass the target but must land between 40 and 80 kPa.
                    Assert.InRange(last, 40, 80);
                    // The ramp switched itself off: the controller holds where it stopped.
                    DeviceHost.Pump(2500);
                    // Once the ramp has stopped, two readings a second apart must agree to three
                    // decimals.
                    double held = Measure(pace);
                    DeviceHost.Pump(1000);
                    Assert.Equal(held, Measure(pace), 3);
                }
                finally
                {
                    pace.Dispose();
                }
            }
        }

        [Fact]
        public void ChangeValue_WhileTheDeviceIsBusyElsewhere_TheRampWaitsItsTurn()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                // The device's private semaphore is fetched by reflection so the test can hold the
                // device the way another exchange would.
                var device = (Semaphore)typeof(Pace5k).GetField("mLockSem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pace);
                int readings = 0;
                // Counts each pressure the driver reports, from whichever thread reports it, hence
                // Interlocked.
                pace.Driver.PressureMeasured += delegate { Interlocked.Increment(ref readings); };
                try
                {
                    Assert.True((bool)pace.Connect());
                    pace.ReadyWaitSeconds = 1;
                    pace.SlewRate = 20;
                    Assert.True(pace.InitializeInformation());
                    Assert.True(pace.ChangeValue(new LoadPoint(10, HartUnits.kilopascals), new LoadPoint(40, HartUnits.kilopascals), false));
                    // Waits until the reading passes 12 kPa, so the ramp is known to be running.
                    for (int i = 0; i < 40 && Measure(pace) < 12; i++)
                        DeviceHost.Pump(250);
                    // The ramp is running; the UI now holds the device for an exchange of its own.
                    Assert.True(device.WaitOne(5000));
                    // The count is zeroed after the semaphore is taken, so readings from before
                    // the hold are not counted; none may arrive during the one-second hold.
                    Interlocked.Exchange(ref readings, 0);
                    Thread.Sleep(1000);
                    int meanwhile = Interlocked.Exchange(ref readings, 0);
                    // Released before the assertion so a failure does not leave the device locked
                    // when it is disposed.
                    device.Release();
                    Assert.Equal(0, meanwhile);
                    // Pumps for up to ten seconds while the ramp resumes toward 40 kPa.
                    for (int i = 0; i < 40 && Measure(pace) < 40; i++)
                        DeviceHost.Pump(250);
                    DeviceHost.Pump(1000);
                }
                finally
                {
                    pace.Dispose();
                }
            }
        }

        [Fact]
        public void Dispose_WhileTheRampWaitsForTheStartPressure_StopsTheRamp()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                Assert.True((bool)pace.Connect());
                // A 60 s readiness wait keeps the ramp thread alive and waiting when Dispose is
                // called.
                pace.ReadyWaitSeconds = 60;
                Assert.True(pace.ChangeValue(new LoadPoint(10, HartUnits.kilopascals), new LoadPoint(40, HartUnits.kilopascals), false));
                // The ramp thread is read from a private field right after ChangeValue, so it can
                // still be checked after Dispose.
                var ramp = (Thread)typeof(Pace5k).GetField("mThChanger", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pace);
                DeviceHost.Pump(500);
                pace.Dispose();
                // Dispose must have ended the thread before returning.
                Assert.False(ramp.IsAlive);
            }
        }

        [Fact]
        public void LoadSeries_StepsThroughThePointsInAbsoluteKgfPerCm2()
        {
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var host = new DeviceHost())
            {
                Pace5k pace = Create(host, sim.Link);
                try
                {
                    Assert.True((bool)pace.Connect());
                    pace.PressureType = Devices.PACE5000.Driver.PressureMode.Absolute;
                    var series = new XmlDocument();
                    // One range and one subrange, both from 2 to 6 kgf/cm2, with points 2, 4 and
                    // 6.
                    series.LoadXml("<xmldata><range urv=\"6\" lrv=\"2\" comment=\"\" back=\"False\" units=\"kilograms_per_square_centimeter\">" +
                        "<subrange urv=\"6\" lrv=\"2\"><point>2</point><point>4</point><point>6</point></subrange></range></xmldata>");
                    pace.Vars.Pstandard.XmlLoadSeries = series;
                    // The enumerator is set up after the series is assigned; GotoNextPoint returns
                    // false after the last point, which ends the loop.
                    pace.InitializeEnumerator();

                    var reached = new List<double>();
                    while (pace.GotoNextPoint())
                    {
                        Assert.True(pace.SetupNextPoint());
                        DeviceHost.Pump(500);
                        // Readings are rounded to three decimals so the list compares exactly with
                        // 2, 4 and 6.
                        reached.Add(Math.Round(Measure(pace), 3));
                    }
                    Assert.Equal(new[] { 2.0, 4.0, 6.0 }, reached);
                    Assert.Equal(HartUnits.kilograms_per_square_centimeter, pace.Vars.Pstandard.UsedUnits);
                    // The gauge range was switched to absolute once, and the user was told.
                    Assert.Single(host.Messages, m => m.Contains("абсолютный"));
                }
                finally
                {
                    pace.Dispose();
                }
            }
        }
    }
}
