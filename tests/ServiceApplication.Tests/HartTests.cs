using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.HartModem;
using ServiceApplication.Devices.HartModem.InternalControls;
using ServiceApplication.Hart;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    /// <summary>
    /// The HART transmitter simulator (stubs/HartSimulator) behind a socat pty. Needs
    /// stubs/PtyShim/libptyshim.so preloaded into the test host (LD_PRELOAD).
    /// </summary>
    public sealed class HartSimulator : IDisposable
    {
        /// <summary>
        /// The python3 process that runs the simulator script.
        /// </summary>
        private readonly Process mProcess;

        public HartSimulator(string args = "")
        {
            // /proc/self/maps lists the libraries mapped into this process. Checking it fails fast
            // with instructions instead of timing out on the port later.
            Assert.True(File.ReadAllText("/proc/self/maps").Contains("libptyshim"),
                "run the tests with LD_PRELOAD=<repo>/stubs/PtyShim/libptyshim.so (make -C stubs/PtyShim)");
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder to the folder that holds the stubs tree.
            while (!File.Exists(Path.Combine(dir, "stubs", "HartSimulator", "hart_sim.py")))
                dir = Path.GetDirectoryName(dir);
            // A unique link path lets several simulators run without clashing. The script creates
            // the pty link at this path.
            Link = Path.Combine(Path.GetTempPath(), "hart-" + Guid.NewGuid().ToString("N"));
            var psi = new ProcessStartInfo("python3", string.Format("\"{0}\" --link {1} {2}",
                Path.Combine(dir, "stubs", "HartSimulator", "hart_sim.py"), Link, args));
            psi.UseShellExecute = false;
            mProcess = Process.Start(psi);
            // Waits at most 50 × 100 ms = 5 s for the link to appear.
            for (int i = 0; i < 50 && !File.Exists(Link); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Link), "the simulator made no pty");
        }

        public string Link { get; private set; }

        /// <summary>Давление на входе датчика, кПа.</summary>
        public void SetPressure(double kPa)
        {
            // Invariant culture keeps the decimal point independent of the host locale. The 300 ms
            // pause gives the simulator time to read the new value.
            File.WriteAllText(Link + ".pressure", kPa.ToString(CultureInfo.InvariantCulture));
            Thread.Sleep(300);
        }

        public void Dispose()
        {
            // Kill only if the process is still running. The wait is bounded to 2 s before the
            // link files are removed.
            if (!mProcess.HasExited) mProcess.Kill();
            mProcess.WaitForExit(2000);
            File.Delete(Link);
            File.Delete(Link + ".pressure");
        }
    }

    /// <summary>
    /// The modem as the program creates it (from its PluginInfo; its tile is behind the licence),
    /// on the port saved in its options, with the network searched once.
    /// </summary>
    public sealed class HartModemFixture : IDisposable
    {
        /// <summary>
        /// One fixture is shared by every test in HartModemTests, so the connect and the network
        /// search happen once. Each test must put back whatever device state it changes.
        /// </summary>
        public HartModemFixture()
        {
            Simulator = new HartSimulator();
            // Set before the instance is created, because the modem takes its port from the saved
            // options. The discovery test asserts this.
            SavedContainer<ServiceApplication.Devices.HartModem.Options>.Instance.PortName = Simulator.Link;
            Modem = (HartModem)new PluginInfo().GetPluginInstance(null);
            Assert.Equal(ExchangeResult.Codes.Success, Modem.Connect().Code);
            Exchanger = new HartExchanger(Modem);
            Exchanger.SearchDevices();
            Assert.True(Exchanger.SelectDevice(0));
        }

        public HartSimulator Simulator { get; private set; }
        public HartModem Modem { get; private set; }
        public HartExchanger Exchanger { get; private set; }

        public void Dispose()
        {
            Modem.Disconnect();
            Simulator.Dispose();
        }
    }

    /// <summary>
    /// Both HART classes share this collection, so they never run in parallel over the modem plugin
    /// and ObjectsContainer.
    /// </summary>
    [Collection("Hart")]
    public class HartModemTests : IClassFixture<HartModemFixture>
    {
        private readonly HartModemFixture mFix;

        public HartModemTests(HartModemFixture fix)
        {
            mFix = fix;
        }

        /// <summary>
        /// Single() throws when a control name is missing or duplicated, so a renamed control fails
        /// loudly.
        /// </summary>
        private static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        private static void Click(Control control)
        {
            // One helper serves both buttons and link labels. LinkLabel has no PerformClick, so
            // the protected OnClick is invoked directly.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        private static string StatusText(Control page)
        {
            return Find<TextBox>(page, "tbStatus").Text;
        }

        /// <summary>
        /// Runs queued messages so work posted to the WinForms context executes on this thread. It
        /// stops at the deadline without failing, which leaves the verdict to the caller's
        /// assertion.
        /// </summary>
        private static void Pump(int ms, Func<bool> until = null)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end && (until == null || !until()))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void Discovery_FindsTheTransmitterOnTheSavedPortAndDescribesIt()
        {
            Assert.Equal(mFix.Simulator.Link, mFix.Modem.PortName);
            var list = mFix.Exchanger.GetList();
            // One line per HART polling address, 0 to 15.
            Assert.Equal(16, list.Count);
            Assert.Equal("00: Подключен. ID: 3007001234", list[0]);
            Assert.Equal("01: Нет", list[1]);
            Assert.True(mFix.Modem.HartConnect(mFix.Exchanger.LongId));

            mFix.Exchanger.RequestInfo();
            string text = mFix.Exchanger.GetDescription();
            Assert.Contains("ID датчика:\t3007001234\r\nS/N датчика:\t4660\r\n", text);
            Assert.Contains("S/N сенсора:\t41394\r\n", text);
            Assert.Contains("Тэг:\t\tPT-101", text);
            Assert.Contains("Сообщение:\tPRESSURE TRANSMITTER ON A PTY", text);
            Assert.Equal(HartUnits.kilopascals, mFix.Exchanger.DeviceInfo.Units);
            Assert.Equal(100f, mFix.Exchanger.DeviceInfo.Urv);
            Assert.Equal(250f, mFix.Exchanger.DeviceInfo.SensorUrv);
        }

        [Fact]
        public void AddressPage_SetsThePollingAddressTheTransmitterAnswersAt()
        {
            using (var page = new ControlAddress(mFix.Exchanger))
            {
                try
                {
                    // The transmitter must answer a unique-ID request at short address 5 with the
                    // same long ID.
                    Find<NumericUpDown>(page, "numShortId").Value = 5;
                    Click(Find<Button>(page, "bSetShortId"));
                    Assert.Equal(5, mFix.Exchanger.DeviceInfo.shortId);
                    Assert.Contains("Ошибки команд: Нет.", StatusText(page));
                    var answer = mFix.Modem.HartExchange(new HartRequestGetUniqueId(5)) as HartAnswerGetUniqueId;
                    Assert.True(answer);
                    Assert.Equal(mFix.Exchanger.LongId, answer.LongId);
                    // In multidrop the loop current is parked at 4 mA.
                    mFix.Exchanger.GetMeasures();
                    Assert.Equal(4f, mFix.Exchanger.MeasureResult.Current);
                }
                finally
                {
                    // Returns to address 0, where the shared fixture expects the device, and
                    // leaves multidrop.
                    mFix.Exchanger.SetShortId(0);
                }
            }
        }

        [Fact]
        public void RangePage_SetsRangeAndUnitsAndRejectsARangeBeyondTheSensor()
        {
            using (var page = new ControlRange(mFix.Exchanger))
            {
                var urv = Find<NumericUpDown>(page, "numUrv");
                var lrv = Find<NumericUpDown>(page, "numLrv");
                var units = Find<ComboBox>(page, "cbRangeUnits");
                try
                {
                    Assert.Equal(HartUnits.kilopascals, units.SelectedItem);
                    // Range 10–160 kPa, within the sensor's 250 kPa upper limit.
                    urv.Value = 160;
                    lrv.Value = 10;
                    Click(Find<Button>(page, "bSetRange"));
                    Assert.Equal(160f, mFix.Exchanger.DeviceInfo.Urv);
                    Assert.Equal(10f, mFix.Exchanger.DeviceInfo.Lrv);

                    // Units change on the device; the range is read back in them (cmd 44, then 15).
                    units.SelectedItem = HartUnits.bars;
                    Click(Find<Button>(page, "bSetUnits"));
                    Assert.Equal(HartUnits.bars, mFix.Exchanger.DeviceInfo.Units);
                    // 160 kPa is 1.6 bar, at 100 kPa per bar.
                    Assert.Equal(1.6, (double)urv.Value, 5);

                    // 3 bar is above the sensor's 2.5 bar: a command error, the range stays.
                    urv.Value = 3;
                    Click(Find<Button>(page, "bSetRange"));
                    Assert.Contains("Ошибки команд: Ошибки, характерные для команд.", StatusText(page));
                    Assert.Equal(1.6, mFix.Exchanger.DeviceInfo.Urv, 5);
                    // Resetting copies the device's current range back into the fields, undoing
                    // the rejected 3.
                    Click(Find<LinkLabel>(page, "llResetRange"));
                    Assert.Equal(1.6, (double)urv.Value, 5);

                    // Sensor limits (cmd 14, read once per device) go into the fields only, in
                    // the units they were read in.
                    Click(Find<LinkLabel>(page, "llApplySensorRange"));
                    // The fields show the sensor limits in the selected units, so they are
                    // converted to bar for comparison: 2.5 and −1.0 bar, which are 250 and −100
                    // kPa.
                    var shown = (HartUnits)units.SelectedItem;
                    Assert.Equal(2.5, UnitsConvertor.Convert((double)urv.Value, shown, HartUnits.bars), 5);
                    Assert.Equal(-1.0, UnitsConvertor.Convert((double)lrv.Value, shown, HartUnits.bars), 5);
                    Assert.Equal(1.6, mFix.Exchanger.DeviceInfo.Urv, 5);
                }
                finally
                {
                    // Puts back the 0–100 kPa range that the discovery and monitoring tests
                    // assume.
                    mFix.Exchanger.SetUnits(HartUnits.kilopascals);
                    mFix.Exchanger.SetRange(HartUnits.kilopascals, 100, 0);
                }
            }
        }

        [Fact]
        public void MonitoringPage_ShowsPvCurrentAndPercent_PausesAndStopsWhenClosed()
        {
            var context = SynchronizationContext.Current;
            // BackgroundWorker posts its progress and completion to the current
            // SynchronizationContext. With this context they arrive on this thread while Pump
            // runs; without it, the labels would be set from pool threads.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                mFix.Simulator.SetPressure(75);
                var page = new ControlMonitoring(mFix.Exchanger);
                var pv = Find<Label>(page, "lPV");
                var current = Find<Label>(page, "lIPercents");
                // Values are formatted in the current culture with four decimals, as the page
                // shows them.
                Pump(5000, () => pv.Text.StartsWith(75.ToString("F4")));
                Assert.StartsWith(75.ToString("F4"), pv.Text);
                // 75 kPa on a 0–100 kPa range gives 4 + 16 × 0.75 = 16 mA, which is 75 %.
                Assert.Equal(string.Format("{0:F4}мА, {1:F4}% диапазона", 16f, 75f), current.Text);

                // The first click pauses polling. The 400 ms pump lets the pause take hold before
                // the pressure changes, so 75 must still be shown a second later.
                Click(Find<Button>(page, "bStartStop"));
                Pump(400);
                mFix.Simulator.SetPressure(20);
                Pump(1000);
                Assert.StartsWith(75.ToString("F4"), pv.Text);
                Click(Find<Button>(page, "bStartStop"));
                Pump(3000, () => pv.Text.StartsWith(20.ToString("F4")));
                Assert.StartsWith(20.ToString("F4"), pv.Text);

                // Closing the page ends the polling loop.
                var worker = (BackgroundWorker)typeof(ControlMonitoring).GetField("mWorker", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                page.Dispose();
                Pump(3000, () => !worker.IsBusy);
                Assert.False(worker.IsBusy);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
                // Leaves the simulator at 50 kPa for later tests.
                mFix.Simulator.SetPressure(50);
            }
        }

        [Fact]
        public void TagsPage_WritesTagDescriptorDateAndMessage()
        {
            var info = mFix.Exchanger.DeviceInfo;
            using (var page = new ControlTags(mFix.Exchanger))
            {
                try
                {
                    Assert.Equal("PT-101", Find<TextBox>(page, "tbTag").Text.Trim());
                    // HART packed ASCII has upper case only, so lower-case input reads back in
                    // upper case. Fields are compared trimmed because of padding.
                    Find<TextBox>(page, "tbTag").Text = "pt-202";
                    Find<TextBox>(page, "tbDescriptor").Text = "line two";
                    Find<DateTimePicker>(page, "dtDate").Value = new DateTime(2024, 5, 17);
                    Click(Find<Button>(page, "bSetTags"));
                    Assert.Equal("PT-202", mFix.Exchanger.DeviceInfo.Tag.Trim());
                    Assert.Equal("LINE TWO", mFix.Exchanger.DeviceInfo.Descriptor.Trim());
                    Assert.Equal(new DateTime(2024, 5, 17), mFix.Exchanger.DeviceInfo.Date);
                    Assert.Equal("PT-202", Find<TextBox>(page, "tbTag").Text.Trim());

                    Find<TextBox>(page, "tbMessage").Text = "check message";
                    Click(Find<Button>(page, "bSetMessage"));
                    Assert.Equal("CHECK MESSAGE", mFix.Exchanger.DeviceInfo.Message.Trim());
                    Assert.Contains("Статус прибора: Изменена конфигурация.", StatusText(page));
                }
                finally
                {
                    // Restores the fixture's tag and message. The date becomes today.
                    mFix.Exchanger.SetTags("PT-101", "HART SIMULATOR", DateTime.Today);
                    mFix.Exchanger.SetMessage("PRESSURE TRANSMITTER ON A PTY");
                }
            }
        }

        [Fact]
        public void CurrentAndServicePages_FixCurrent_ResetFlagAndDevice_ShowStatusInTheirBoxes()
        {
            using (var current = new ControlFixedCurrent(mFix.Exchanger))
            using (var service = new ControlService(mFix.Exchanger))
            {
                Find<NumericUpDown>(current, "numCurrent").Value = 12;
                Click(Find<Button>(current, "bSetCurrent"));
                // The status box holds exactly three CRLF-separated lines: command errors,
                // communication errors and device status.
                var lines = StatusText(current).Split(new[] { "\r\n" }, StringSplitOptions.None);
                Assert.Equal(3, lines.Length);
                Assert.EndsWith("Ошибки команд: Нет.", lines[0]);
                Assert.EndsWith("Ошибки передачи данных: Нет.", lines[1]);
                Assert.Contains("Фиксирован выходной ток.", lines[2]);
                mFix.Exchanger.GetMeasures();
                Assert.Equal(12f, mFix.Exchanger.MeasureResult.Current);

                Click(Find<Button>(current, "bResetCurrent"));
                Assert.DoesNotContain("Фиксирован", StatusText(current));

                // Writing the message sets the configuration-changed flag, which gives the
                // reset-flag button something to clear.
                mFix.Exchanger.SetMessage("PRESSURE TRANSMITTER ON A PTY");
                Assert.Contains("Изменена конфигурация.", mFix.Exchanger.GetMeasures().DeviceStatus);
                Click(Find<Button>(service, "bResetFlag"));
                Assert.DoesNotContain("Изменена конфигурация.", StatusText(service));

                // After a reset the device reports a cold start and has left the fixed current.
                mFix.Exchanger.SetFixedCurrent(8);
                Click(Find<Button>(service, "bReset"));
                Assert.Contains("Ошибки команд: Нет.", StatusText(service));
                Assert.Contains("Холодный старт.", mFix.Modem.HartExchange(new HartRequestGetPV(mFix.Exchanger.LongId)).Status.DeviceStatus);
                mFix.Exchanger.GetMeasures();
                Assert.NotEqual(8f, mFix.Exchanger.MeasureResult.Current);
            }
        }
    }

    [Collection("Hart")]
    public class HartDeviceTests
    {
        private static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        [Fact]
        public void DiscoveryDialog_FindsTheTransmitterThroughTheModem_AndDeviceHartReadsItsPv()
        {
            var context = SynchronizationContext.Current;
            // The discovery dialog's search reports through the current context, just as on the
            // monitoring page.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // Address 3 and 42.5 kPa differ from the fixture's defaults, so a stale fixture cannot
            // satisfy the assertions.
            using (var sim = new HartSimulator("--address 3 --pressure 42.5"))
            {
                var modem = (HartModem)new PluginInfo().GetPluginInstance(null);
                modem.PortName = sim.Link;
                // DeviceHART finds its communicator by InstanceName in ObjectsContainer, so the
                // modem must be registered first. It is removed in finally so later tests do not
                // see it.
                ObjectsContainer.Instance.Add(modem);
                var device = new DeviceHART(null);
                try
                {
                    device.HartCommunicator = modem.InstanceName;
                    Assert.Equal(modem.InstanceName, device.HartCommunicator);
                    using (var form = new FormHartDiscovery(device.HartLongId))
                    {
                        form.Show();
                        var communicators = Find<ComboBox>(form, "cbCommunicatorList");
                        communicators.SelectedIndex = communicators.Items.IndexOf(modem.InstanceName);
                        // Selecting a communicator in the dialog connects it.
                        Assert.True(modem.IsConnected);
                        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(Find<LinkLabel>(form, "llSearch"), new object[] { EventArgs.Empty });
                        var list = Find<ListBox>(form, "lbAddressList");
                        var end = DateTime.Now.AddSeconds(60);
                        // The search fills one line per address, 0 to 15, with up to 60 s allowed.
                        while (list.Items.Count < 16 && DateTime.Now < end)
                        {
                            Application.DoEvents();
                            Thread.Sleep(50);
                        }
                        Assert.Equal("03: Подключен. ID: 3007001234", list.Items[3]);
                        list.SelectedIndex = 3;
                        Assert.True(Find<Button>(form, "SelectButton").Enabled);
                        device.HartLongId = form.mSelectedId;
                        // Closing the dialog disconnects the communicator it connected.
                        form.Close();
                        Assert.False(modem.IsConnected);
                    }

                    Assert.Equal("3007001234", device.HartLongId);
                    Assert.Equal(ExchangeResult.Codes.Success, device.Connect().Code);
                    Assert.True(DeviceHART.IsHart(device));
                    Assert.True(device.GetValue(Variable.PressureId));
                    Assert.Equal(42.5, device.Pmeas.SubValues["Value"].Value, 3);
                    Assert.Equal(HartUnits.kilopascals, device.Pmeas.UsedUnits);
                }
                finally
                {
                    device.Disconnect();
                    ObjectsContainer.Instance.Objects.Remove(modem);
                    SynchronizationContext.SetSynchronizationContext(context);
                }
            }
        }

        [Fact]
        public void DeviceHart_OnASilentLine_FailsToConnectAndFlagsItsValue()
        {
            Assert.True(File.ReadAllText("/proc/self/maps").Contains("libptyshim"),
                "run the tests with LD_PRELOAD=<repo>/stubs/PtyShim/libptyshim.so (make -C stubs/PtyShim)");
            string link = Path.Combine(Path.GetTempPath(), "hart-mute-" + Guid.NewGuid().ToString("N"));
            // socat provides a pty that swallows every byte written and never replies.
            var psi = new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + link + " SYSTEM:'cat >/dev/null'");
            psi.UseShellExecute = false;
            var line = Process.Start(psi);
            var modem = (HartModem)new PluginInfo().GetPluginInstance(null);
            ObjectsContainer.Instance.Add(modem);
            try
            {
                for (int i = 0; i < 50 && !File.Exists(link); i++)
                    Thread.Sleep(100);
                modem.PortName = link;
                var device = new DeviceHART(null);
                device.HartCommunicator = modem.InstanceName;
                device.HartLongId = "3007001234";
                // The port opens, so the modem stays connected, but with no reply the device
                // connection fails.
                Assert.Equal(ExchangeResult.Codes.Failed, device.Connect().Code);
                Assert.True(modem.IsConnected);
                Assert.False(device.GetValue(Variable.PressureId));
                Assert.True(device.Pmeas.ErrorState);
                var answer = modem.HartExchange(new HartRequestGetPV(0x3007001234));
                // With no reply bytes, the answer evaluates to false with ParseFailed.
                Assert.False(answer);
                Assert.Equal(HartAnswerBase.CommandStatuses.ParseFailed, answer.CommandStatus);
            }
            finally
            {
                // The modem lets go of the pty before socat is stopped and the link deleted.
                modem.Disconnect();
                ObjectsContainer.Instance.Objects.Remove(modem);
                if (!line.HasExited) line.Kill();
                line.WaitForExit(2000);
                File.Delete(link);
            }
        }
    }
}
