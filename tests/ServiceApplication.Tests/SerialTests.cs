/*
 * Integration tests for serial device plug-ins, each run against a scripted instrument on a
 * pseudo-terminal. SerialSimulator starts socat, which links a pty path in the temp folder to a
 * python3 script given key=value state arguments; the test then points the plug-in's PortName at
 * that path. SerialHost stands in for the main window and adds helpers that pump the message loop
 * until a condition holds, walk control trees and click buttons by their text. Every class is in
 * the "Serial" collection, so xUnit runs them one after another. The nested using blocks dispose
 * the device before its simulator.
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
using ServiceApplication.Core.Classes;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using Xunit;
using Agilent = ServiceApplication.Devices.Agilent34401A;
using Ivtm = ServiceApplication.Devices.IBTM_7M;
using M514 = ServiceApplication.Devices.m514mmp;
using NorviNo = ServiceApplication.Devices.NorviNo;

namespace ServiceApplication.Tests.Serial
{
    /// <summary>
    /// One instrument simulator of stubs/SerialSimulators on its own pseudo-terminal (socat), for
    /// the time of a test.
    /// </summary>
    internal sealed class SerialSimulator : IDisposable
    {
        /// <summary>
        /// The socat process; ending it removes the pty link.
        /// </summary>
        private readonly Process mSocat;

        public SerialSimulator(string script, params string[] state)
        {
            // Checks that the shim is loaded into this process by scanning /proc/self/maps, which
            // exists on Linux only.
            Assert.True(File.ReadAllText("/proc/self/maps").Contains("libptyshim"),
                "run the tests with LD_PRELOAD=<repo>/stubs/PtyShim/libptyshim.so (make -C stubs/PtyShim)");
            // Walks up from the test assembly's folder until a folder containing
            // stubs/SerialSimulators is found.
            string dir = Path.GetDirectoryName(typeof(SerialSimulator).Assembly.Location);
            while (!Directory.Exists(Path.Combine(dir, "stubs", "SerialSimulators")))
                dir = Path.GetDirectoryName(dir);
            string path = Path.Combine(dir, "stubs", "SerialSimulators", script + ".py");
            // The port path is unique per simulator: the script name plus eight hex characters,
            // for example ppc-1a2b3c4d in the temp folder.
            Port = Path.Combine(Path.GetTempPath(), script + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            // raw,echo=0 passes bytes unchanged and keeps the driver's own writes from coming back
            // to it. The state arguments follow the script path on its command line.
            mSocat = Process.Start(new ProcessStartInfo("socat",
                string.Format("pty,raw,echo=0,link={0} SYSTEM:'exec python3 {1} {2}'", Port, path, string.Join(" ", state))) { UseShellExecute = false });
            // Polls for the link for up to 50 × 100 ms, which is 5 s.
            for (int i = 0; i < 50 && !File.Exists(Port); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Port), "socat made no pty");
        }

        public string Port { get; private set; }

        public void Dispose()
        {
            // Kill only if socat is still running, wait up to 2 s for it to end, then remove the
            // link.
            if (!mSocat.HasExited)
                mSocat.Kill();
            mSocat.WaitForExit(2000);
            File.Delete(Port);
        }
    }

    /// <summary>
    /// The main window as a device plug-in sees it; message boxes get a hidden form as owner.
    /// </summary>
    internal sealed class SerialHost : IHostWindow
    {
        /// <summary>
        /// Never shown; it only serves as the owner window for message boxes.
        /// </summary>
        private readonly Form mForm = new Form();
        public SerialHost()
        {
            Win = new Win32Window(mForm);
            DialogInvoker = new DialogInvoker(mForm);
        }
        public ILibraryControl GetLibrary(IPluginInfo info) { return info.GetPluginInstance(this) as ILibraryControl; }
        public void ShowLibrary(IPluginInfo info) { }
        public void ShowLibrary(ILibraryControl lib) { }
        public void BlockNavigation(bool value) { }
        public Win32Window Win { get; private set; }
        public DialogInvoker DialogInvoker { get; private set; }
        /// <summary>
        /// The accessors drop subscribers, so this event never fires.
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> DeviceChange { add { } remove { } }

        /// <summary>
        /// Runs the window messages (worker completions, timers) until the condition holds.
        /// </summary>
        public static bool Until(Func<bool> condition, int milliseconds)
        {
            // Checks the condition, then pumps pending messages every 20 ms, so worker completions
            // and timers posted to this thread can run. The final check means a condition that
            // becomes true right at the timeout still counts.
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>
        /// Pre-order walk over every descendant of root, not including root itself.
        /// </summary>
        public static IEnumerable<Control> All(Control root)
        {
            foreach (Control child in root.Controls)
            {
                yield return child;
                foreach (Control grand in All(child))
                    yield return grand;
            }
        }

        public static void Click(Control root, string text)
        {
            // Takes the first button whose text matches exactly; First throws if there is none.
            var button = All(root).OfType<ButtonBase>().First(b => b.Text == text);
            // Invoking the protected OnClick raises Click even on a control that was never shown,
            // where PerformClick would do nothing because the control is not selectable.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty });
        }

        public static bool Shows(Control root, string text)
        {
            // Substring match against each control's Text, skipping null text.
            return All(root).Any(c => c.Text != null && c.Text.Contains(text));
        }
    }

    [Collection("Serial")]
    public class SerialAgilentTests
    {
        [Fact]
        public void Agilent_MeasuresDcVoltageAndCurrent_AndDescribesItsAccuracy()
        {
            // The state arguments set the readings the simulated meter returns.
            using (var sim = new SerialSimulator("agilent34401a", "volt=0.512", "curr=0.0125"))
            using (var meter = (Agilent.Agilent34401A)new Agilent.PluginInfo().GetPluginInstance(new SerialHost()))
            {
                meter.PortName = sim.Port;
                meter.Range = Agilent.Range.DEF;
                meter.Resolution = Agilent.Resolution.MIN;
                meter.AccuracyVoltage = 0.0035;
                // Setting PortName on the meter writes through to the shared saved options at
                // once.
                Assert.Equal(sim.Port, SavedContainer<Agilent.Options>.Instance.PortName);

                Assert.True(meter.Connect());
                Assert.True(meter.GetValue(Variable.VoltageId));
                Assert.Equal(0.512, meter.VoltageDC.SubValues["Value"].Value, 9);
                // The meter answers amperes; the variable holds milliamperes.
                Assert.True(meter.GetValue(Variable.CurrentId));
                // The meter answers 0.0125 A, and 0.0125 × 1000 = 12.5 mA.
                Assert.Equal(12.5, meter.CurrentDC.SubValues["Value"].Value, 9);
                // GetLastValue repeats the current request.
                Assert.True(meter.GetLastValue());
                Control panel = meter.GetDataOperationControl();
                Assert.True(SerialHost.Until(() => SerialHost.Shows(panel, "U = 0.512000") && SerialHost.Shows(panel, "I = 12.5000"), 3000));

                var lines = new List<string>();
                // The voltage accuracy is the AccuracyVoltage set above, and the single
                // description line is built from the serial number and that value.
                Assert.True(meter.GetAccuracy(Variable.VoltageId, out double accuracy, lines));
                Assert.Equal(0.0035, accuracy);
                Assert.Equal(string.Format("Agilent 34401A № {0} КТu {1}", meter.SerialNumber, 0.0035), lines.Single());
                Assert.Equal(string.Format("Agilent 34401A № {0} Погр. по току. {1}, Погр. по напр. {2}", meter.SerialNumber, meter.AccuracyCurrent, 0.0035),
                    meter.GetDescription());
                Assert.True(meter.Disconnect());
                Assert.False(meter.IsConnected);
            }
        }

        [Fact]
        public void Agilent_ScreenConnectsShowsIdentityAndMeasures()
        {
            using (var sim = new SerialSimulator("agilent34401a", "volt=1.25"))
            using (var meter = (Agilent.Agilent34401A)new Agilent.PluginInfo().GetPluginInstance(new SerialHost()))
            {
                meter.PortName = sim.Port;
                Control screen = meter.LibControl;
                Assert.IsType<Agilent.MainLibInterface>(screen);
                // Creates the screen's handle and child controls, so its handlers and workers can
                // run on this thread without the screen ever being shown.
                screen.CreateControl();

                SerialHost.Click(screen, "Подключить");
                // The identity reply names the model and the simulator's serial, and the screen
                // shows it once connected.
                Assert.True(SerialHost.Until(() => SerialHost.Shows(screen, "34401A,SIM0001"), 10000));
                SerialHost.Click(screen, "Напряжение");
                Assert.True(SerialHost.Until(() => SerialHost.Shows(screen, "Напряжение: 1.25 "), 10000));
                SerialHost.Click(screen, "Отключить");
                // Disconnecting finishes asynchronously, so the state is polled.
                Assert.True(SerialHost.Until(() => !meter.IsConnected, 10000));
            }
        }
    }

    [Collection("Serial")]
    public class SerialPpcTests
    {
        /// <summary>
        /// A plug-in connected to the simulator; initialize false skips the information scan for
        /// tests that only use Driver.
        /// </summary>
        private static NorviNo.Ppc3 Connected(SerialSimulator sim, bool initialize)
        {
            var ppc = (NorviNo.Ppc3)new NorviNo.Classes.PluginInfo().GetPluginInstance(new SerialHost());
            ppc.PortName = sim.Port;
            // A 5 s ready wait; the first test checks that readiness comes no earlier than this.
            ppc.ReadyWaitSeconds = 5;
            Assert.True(ppc.Connect());
            // Identification and the sensor scan take about 6 s (the driver pauses 1.5 s after
            // each units query).
            if (initialize)
                Assert.True(ppc.InitializeInformation());
            return ppc;
        }

        [Fact]
        public void Ppc_SetsAPointOnAFittingSensor_IsReadyAfterTheWait_AndMeasuresIt()
        {
            using (var sim = new SerialSimulator("ppc"))
            using (var ppc = Connected(sim, true))
            {
                Assert.Equal("1234567", ppc.SerialNumber);
                // The check steps through the points by itself only with a computer-controlled controller.
                Assert.Equal(DeviceAbilities.ComputerControlled, ppc.Abilities & DeviceAbilities.ComputerControlled);
                // The simulator reports three sensors.
                Assert.Equal(3, ppc.RPTsInfo.Length);
                ppc.HoldLimit = 1;
                // The panel the check shows for its pressure controller.
                Control panel = ppc.GetDataOperationControl();
                // The panel's handle must exist so it can update from this thread's message loop.
                panel.CreateControl();

                var kPa = HartUnits.kilopascals;
                // Timing starts before SetValue, so the elapsed time covers the whole ready wait.
                var watch = Stopwatch.StartNew();
                Assert.True(ppc.SetValue(new LoadPoint(100, kPa), new LoadPoint(0, kPa), new LoadPoint(50, kPa)));
                // 0...100 kPa gauge is re-ranged onto the 700 kPa absolute sensor in gauge mode.
                Assert.Equal("100 kPa, G, IH", ppc.ARangeString);
                // 50 kPa becomes the point the standard is set to.
                Assert.Equal(50, ppc.Pstandard.SubValues["Point"].Value);

                // Readiness is polled for up to 20 s while messages are pumped.
                Assert.True(SerialHost.Until(() => ppc.GetReady(), 20000));
                Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(5), "ready before ReadyWaitSeconds");
                Assert.True(ppc.GetValue(Variable.PressureId));
                // Precision 1 means the reading must round to 50 within ±0.05.
                Assert.Equal(50, ppc.Pstandard.SubValues["Value"].Value, 1);
                Assert.True(SerialHost.Until(() => SerialHost.Shows(panel, "100 kPa, G, IH") && SerialHost.Shows(panel, "Ready "), 3000));

                // Vent and Abort are issued before Disconnect, so the controller is left idle.
                ppc.Vent(true);
                ppc.Abort();
                Assert.True(ppc.Disconnect());
            }
        }

        [Fact]
        public void Ppc_SetsAndReadsARangeWithTheSensorLeftToTheController_WhoseRepliesNameNoSensor()
        {
            // "echo=named" switches the simulator to the replies this test's name describes.
            using (var sim = new SerialSimulator("ppc", "echo=named"))
            using (var ppc = Connected(sim, false))
            {
                // With Auto, the controller picks the sensor itself; the set command reports Ok.
                Assert.Equal(NorviNo.Driver.CommandStatus.Ok, ppc.Driver.SetARange(100, HartUnits.kilopascals, NorviNo.Driver.PressureMode.Gage, NorviNo.Classes.RPTLocator.Auto));
                // Read back, the active range names no sensor either.
                string raw; double urv; HartUnits units; NorviNo.Driver.PressureMode mode; NorviNo.Classes.RPTLocator rpt;
                // The query reports ResponseReceived, not Ok, and still decodes to Auto.
                Assert.Equal(NorviNo.Driver.CommandStatus.ResponseReceived, ppc.Driver.GetARange(out raw, out urv, out units, out mode, out rpt));
                Assert.Equal(NorviNo.Classes.RPTLocator.Auto, rpt);
            }
        }

        [Fact]
        public void Ppc_RelaysACommandToCom2_AndReportsTheReplyReceived()
        {
            using (var sim = new SerialSimulator("ppc"))
            using (var ppc = Connected(sim, false))
            {
                string result;
                // Only the status of the relayed command is checked, not its text.
                Assert.Equal(NorviNo.Driver.CommandStatus.ResponseReceived, ppc.Driver.SendByCom2("*IDN?", out result));
            }
        }

        [Fact]
        public void Ppc_CombinedPressureQueryAnsweredWithAnError_IsAParsingError()
        {
            // "prr=no" makes the simulator answer the combined query with an error.
            using (var sim = new SerialSimulator("ppc", "prr=no"))
            using (var ppc = Connected(sim, false))
            {
                LoadPoint pressure, rate, atm; bool ready;
                // An error reply counts as a parsing error of the combined query.
                Assert.Equal(NorviNo.Driver.CommandStatus.ResponseParsingError, ppc.Driver.GetPressureTempAtm(out pressure, out rate, out atm, out ready));
            }
        }

        [Fact]
        public void Ppc_OnAPortOfAnotherDeviceIsNotConnected()
        {
            // The m514 does not answer the controller's "time?" (Connect waits 10 s for a reply).
            using (var sim = new SerialSimulator("m514mmp"))
            using (var ppc = (NorviNo.Ppc3)new NorviNo.Classes.PluginInfo().GetPluginInstance(new SerialHost()))
            {
                ppc.PortName = sim.Port;
                // Connect gives up and returns false when nothing answers on the port.
                Assert.False(ppc.Connect());
                Assert.False(ppc.IsConnected);
            }
        }

        [Fact]
        public void Ppc_ChangesUnits_MillibarIncluded_AndReadsInPstandardUnits()
        {
            using (var sim = new SerialSimulator("ppc"))
            using (var ppc = Connected(sim, false))
            {
                HartUnits units;
                // Absolute mode is set first, so the reading below is the atmosphere.
                Assert.Equal(NorviNo.Driver.CommandStatus.ResponseReceived, ppc.Driver.SetMeasurementMode(NorviNo.Driver.PressureMode.Absolute));
                Assert.True(ppc.SetUnits(HartUnits.millibars));
                Assert.Equal(NorviNo.Driver.CommandStatus.Ok, ppc.Driver.GetUnits(out units));
                Assert.Equal(HartUnits.millibars, units);
                // The device shows the atmosphere in mbar; Pstandard keeps it in its own kPa.
                ppc.GetValue(Variable.PressureId);
                Assert.Equal(HartUnits.kilopascals, ppc.Pstandard.UsedUnits);
                // 101.325 kPa is one standard atmosphere, 1013.25 mbar as the device shows it; the
                // check uses three decimals.
                Assert.Equal(101.325, ppc.Pstandard.SubValues["Value"].Value, 3);
                // Units already set are not sent again.
                Assert.True(ppc.SetUnits(HartUnits.millibars));
                // Switching back to kPa is sent and read back from the device.
                Assert.True(ppc.SetUnits(HartUnits.kilopascals));
                Assert.Equal(NorviNo.Driver.CommandStatus.Ok, ppc.Driver.GetUnits(out units));
                Assert.Equal(HartUnits.kilopascals, units);
            }
        }

        [Fact]
        public void Ppc_ChangesUnitsToPsiAndBack()
        {
            using (var sim = new SerialSimulator("ppc"))
            using (var ppc = Connected(sim, false))
            {
                HartUnits units;
                // Units are set and then read back from the device, and kPa is restored at the
                // end.
                Assert.True(ppc.SetUnits(HartUnits.pounds_per_square_inch));
                Assert.Equal(NorviNo.Driver.CommandStatus.Ok, ppc.Driver.GetUnits(out units));
                Assert.Equal(HartUnits.pounds_per_square_inch, units);
                Assert.True(ppc.SetUnits(HartUnits.kilopascals));
            }
        }

        [Fact]
        public void Ppc_RampsFromTheStartPressureToTheTarget()
        {
            using (var sim = new SerialSimulator("ppc"))
            using (var ppc = Connected(sim, false))
            {
                var kPa = HartUnits.kilopascals;
                // Ramp from 20 kPa to 30 kPa; the false argument is passed as it stands.
                Assert.True(ppc.ChangeValue(new LoadPoint(20, kPa), new LoadPoint(30, kPa), false));
                // The ramp thread sets 20 kPa, waits until ready, then increases slowly past 30.
                Assert.True(SerialHost.Until(() => ppc.Driver.PressureValue >= 30, 40000));
                // Abort stops the ramp thread before disposal.
                ppc.Abort();
            }
        }
    }

    [Collection("Serial")]
    public class SerialM514Tests
    {
        [Fact]
        public void M514_MeasuresPerChannelInTheRangeSetForTheCheck_AndSwitchesChannels()
        {
            // Readings per channel: voltage on channels 3 and 5, current on channel 3.
            using (var sim = new SerialSimulator("m514mmp", "volt3=0.512", "volt5=0.150", "curr3=12.5"))
            using (var meter = (M514.LibM514MMP)new M514.Classes.PluginInfo().GetPluginInstance(new SerialHost()))
            {
                // The plug-in advertises itself with the "switch" tag.
                Assert.Contains("switch", meter.PluginInfo.Tags);
                meter.PortName = sim.Port;
                // Channel 3 is chosen before Connect, so the readings come from channel 3's
                // values.
                meter.Channel = 3;
                Assert.True(meter.Connect());

                // SetRange picks the range: 0...1 V reads the input, 0...0,2 V overloads.
                Assert.True(meter.SetRange(Variable.VoltageId, new LoadPoint(1, HartUnits.volts), new LoadPoint(0, HartUnits.volts)));
                Assert.True(meter.GetValue(Variable.VoltageId));
                Assert.Equal(0.512, meter.VoltageDC.SubValues["Value"].Value, 6);
                Assert.True(meter.SetRange(Variable.VoltageId, new LoadPoint(0.2, HartUnits.volts), new LoadPoint(0, HartUnits.volts)));
                Assert.True(meter.GetValue(Variable.VoltageId));
                // The overloaded range reads as NaN.
                Assert.True(double.IsNaN(meter.VoltageDC.SubValues["Value"].Value));

                // With the 0...20 mA range, the channel 3 current reads 12.5.
                meter.CurrentRangeExtended = M514.CurrentRangeTypeExtended.Range0_20;
                Assert.True(meter.GetValue(Variable.CurrentId));
                Assert.Equal(12.5, meter.CurrentDC.SubValues["Value"].Value, 6);

                // As the switch of a check: channel 5 is selected and then measured.
                ISwitch switcher = meter;
                // Eight channels can be switched.
                Assert.Equal(8, switcher.Count);
                Assert.True(switcher.Select(5));
                Assert.Equal(5, switcher.Current);
                Assert.True(meter.GetValue(Variable.VoltageId));
                Assert.Equal(0.150, meter.VoltageDC.SubValues["Value"].Value, 6);
                // 9 is past the eight channels, so Select rejects it.
                Assert.False(switcher.Select(9));
                Assert.True(meter.Disconnect());
            }
        }

        [Fact]
        public void M514_MonitorShowsEachChannelWithItsSignalAndSettings()
        {
            // The saved channel settings are edited before the plug-in is created, so its screen
            // is built from them. Indexes 0 to 2 are the channels shown as 1 to 3.
            var signals = SavedContainer<M514.Classes.Options.Options>.Instance.Channels.Signals;
            signals[0] = M514.Driver.SignalType.Volt;
            signals[1] = M514.Driver.SignalType.Curr;
            signals[2] = M514.Driver.SignalType.TRes;
            SavedContainer<M514.Classes.Options.Options>.Instance.Channels.VoltRanges[0] = true;
            SavedContainer<M514.Classes.Options.Options>.Instance.Channels.CurrRanges[1] = false;
            SavedContainer<M514.Classes.Options.Options>.Instance.Channels.TResRanges[2] = M514.Driver.PairType.Pt1_3850;
            SavedContainer<M514.Classes.Options.Options>.Instance.Channels.TResTypeIs3[2] = false;
            // Channels 4 to 8 get no signal.
            for (int i = 3; i < 8; i++)
                signals[i] = M514.Driver.SignalType.None;
            using (var sim = new SerialSimulator("m514mmp", "volt1=0.512", "curr2=12.5", "res3=138.5"))
            using (var meter = (M514.LibM514MMP)new M514.Classes.PluginInfo().GetPluginInstance(new SerialHost()))
            {
                meter.PortName = sim.Port;
                Control screen = meter.LibControl;
                Assert.IsType<M514.InternalControls.MainLibInterface>(screen);
                screen.CreateControl();
                var channels = SerialHost.All(screen).OfType<M514.InternalControls.Measuring.ControlMeasChannel>().ToList();
                // One measuring control per channel.
                Assert.Equal(8, channels.Count);
                Assert.Single(SerialHost.All(channels[0]).OfType<M514.InternalControls.ChannelSettings.ControlVoltSettings>());
                Assert.Single(SerialHost.All(channels[1]).OfType<M514.InternalControls.ChannelSettings.ControlCurrSettings>());
                Assert.Single(SerialHost.All(channels[2]).OfType<M514.InternalControls.ChannelSettings.ControlTResSettings>());
                // A channel with no signal has no settings control.
                Assert.Empty(SerialHost.All(channels[3]).OfType<M514.InternalControls.ChannelSettings.ControlSettingsBase>());

                SerialHost.Click(screen, "Подключить");
                // Expected texts: CurrRanges[1] false shows as 4...20 mA; 138.5 Ω on a 3850
                // platinum sensor with nominal 100 reads 100 °C; channel 4, with no signal, shows
                // 0.
                Assert.True(SerialHost.Until(() => SerialHost.Shows(screen, "1: Напряжение 0...1, В = 0.512")
                    && SerialHost.Shows(screen, "2: Ток 4...20, мА = 12.5")
                    && SerialHost.Shows(screen, "3: Температура ТС 4-х пров., ном. 100, °C = 100")
                    && SerialHost.Shows(screen, "4: Нет = 0"), 15000));
                SerialHost.Click(screen, "Отключить");
                // Disconnecting finishes asynchronously, so the state is polled.
                Assert.True(SerialHost.Until(() => !meter.IsConnected, 10000));
            }
        }
    }

    [Collection("Serial")]
    public class SerialIvtmTests
    {
        [Fact]
        public void Ivtm_ScreenConnectsShowsTheDeviceAndOpensMonitoring()
        {
            // Simulated temperature, humidity, pressure and supply voltage.
            using (var sim = new SerialSimulator("ivtm7m", "t=21.5", "rh=45.2", "p=748", "v=3.6"))
            using (var meter = (Ivtm.IBTM_7MLib)new Ivtm.PluginInfo().GetPluginInstance(new SerialHost()))
            {
                meter.PortName = sim.Port;
                // The tab the main window opens for a library: it stacks the screens the library shows.
                using (var tab = new LibraryControl(new SerialHost(), meter))
                {
                    tab.CreateControl();
                    SerialHost.Click(tab, "Подключить");
                    // The supply voltage is shown with two decimals, 3.6 as 3.60 V.
                    Assert.True(SerialHost.Until(() => SerialHost.Shows(tab, "Напряжение питания: 3.60 В"), 10000));
                    SerialHost.Click(tab, "Мониторинг");
                    // Clicking Monitoring stacks exactly one monitoring screen into the tab.
                    Assert.Single(SerialHost.All(tab).OfType<Ivtm.ControlMonitoring>());
                    // The monitoring screen shows the simulated pressure and temperature.
                    Assert.True(SerialHost.Until(() => SerialHost.Shows(tab, "748 мм рт. ст.") && SerialHost.Shows(tab, "21.5 °C"), 10000));
                }
            }
        }
    }

    [Collection("Serial")]
    public class SerialDistoTests
    {
        [Fact]
        public void Disto_ConnectsAndReadsADistanceWithLeadingZerosInTheFraction()
        {
            // The distance has a zero right after the decimal point, which the test reads back
            // exactly.
            using (var sim = new SerialSimulator("distod8", "d=1.0345", "serial=4711"))
            using (var disto = new Devices.DistoD8.MetrologyPart.DistoD8Driver())
            {
                disto.PortName = sim.Port;
                // Connect returns nothing, so IsConnected is checked instead.
                disto.Connect();
                Assert.True(disto.IsConnected);
                // Type and version come from the simulator's replies; the serial comes from its
                // state argument.
                Assert.Equal("8", disto.Type);
                Assert.Equal("123", disto.Version);
                Assert.Equal("4711", disto.SerialNumber);
                Assert.True(disto.DoMeasure());
                Assert.True(disto.IsMetricUnits);
                // Checked to nine decimals, so the zero after the point must survive parsing.
                Assert.Equal(1.0345, disto.Distance, 9);
                disto.Disconnect();
                Assert.False(disto.IsConnected);
            }
        }
    }
}
