/*
 * Drives plug-in devices that need no hardware and checks what they report. The virtual meter and
 * roulette read values from an emulator window, four controllers wait for an operator's
 * confirmation, a pump is configured from an XML block, and two switches are also covered. Each
 * test builds a FormMain and MainControl host and creates the plug-in through its PluginInfo. It
 * then sets private controls of the emulator or panel by reflection and pumps the message loop so
 * that timers and handlers run before values are read. The shared helpers need this order: create,
 * show the panel, pump, then step through points.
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
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    // Operator-confirmed and virtual devices (030, 032, 039-042) and the switches 1583/1590 (036, 037).
    public class VirtualTests
    {
        /// <summary>
        /// Runs the WinForms message queue on the test thread for at least the given time, sleeping
        /// 20 ms per pass, so Pump(600) gives about 30 passes. Values typed into controls only
        /// reach the device through events handled here.
        /// </summary>
        private static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Reads a non-public instance field by name via reflection on the runtime type. A wrong
        /// name makes GetField return null, so the call fails with NullReferenceException rather
        /// than a clear message.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Takes the most recently opened form with the emulator's title. Last throws
        /// InvalidOperationException when none is open, so this must follow the plug-in's creation.
        /// </summary>
        private static Form Emulator()
        {
            return Application.OpenForms.Cast<Form>().Last(f => f.Text == "Эмулятор средств измерений");
        }

        [Fact]
        public void VirtualMeter_UseAlways_GivesDialledValuesWithNoiseAndSavesItsSettings()
        {
            using (var form = new FormMain())
            {
                var host = new MainControl(form);
                // The emulator window is already open once GetLibrary returns, since the next line
                // finds it.
                var meter = (IDeviceMeasuring)host.GetLibrary(new ServiceApplication.Devices.VirtualMeter.Classes.PluginInfo());
                Assert.NotNull(meter);
                Form emulator = Emulator();
                Field<NumericUpDown>(emulator, "numPressureValue").Value = 100;
                Field<NumericUpDown>(emulator, "numCurrentValue").Value = 12;
                Field<NumericUpDown>(emulator, "numInstabilityValue").Value = 1;
                // Lets the emulator's timer pass the dialled values and instability to the meter
                // before it is read.
                Pump(600);

                // The noise is (rand - 0.5) * 1 % of each range: 0..160 kPa and 0..22 mA.
                Assert.True(meter.GetValue(Variable.PressureId));
                // With rand in 0..1, the pressure error is at most 0.5 × 1% × 160 = 0.8 kPa,
                // giving 99.2..100.8. For current, 0.5 × 1% × 22 = 0.11 mA gives 11.89..12.11.
                Assert.InRange(meter.GetVariable(Variable.PressureId).SubValues["Value"].Value, 99.2, 100.8);
                Assert.True(meter.GetValue(Variable.CurrentId));
                Assert.InRange(meter.GetVariable(Variable.CurrentId).SubValues["Value"].Value, 11.89, 12.11);

                // The device's range becomes the slider's range.
                meter.SetRange(Variable.PressureId, new LoadPoint(1, HartUnits.megapascals), new LoadPoint(0, HartUnits.megapascals));
                // An upper limit of 1 MPa makes the slider's Maximum 1, and the variable's units
                // switch to megapascals.
                Assert.Equal(1, Field<RTrackBar>(emulator, "rtbPressureValue").Maximum);
                Assert.Equal(HartUnits.megapascals, meter.GetVariable(Variable.PressureId).UsedUnits);

                // The window cannot be closed by the user; "Поверх всех окон" is saved.
                emulator.Close();
                // Close is refused, so the form is still among the open forms.
                Assert.Contains(emulator, Application.OpenForms.Cast<Form>());
                var top = Field<CheckBox>(emulator, "cbTop");
                // Inverting the box makes the expected saved value differ from the current state,
                // whatever that state was.
                top.Checked = !top.Checked;
                bool expected = top.Checked;
                Field<NumericUpDown>(emulator, "numInstabilityValue").Value = 0.25m;
                // Disposing the meter closes its emulator and writes the options file, so the file
                // checks must come after it.
                meter.Dispose();
                Assert.DoesNotContain(emulator, Application.OpenForms.Cast<Form>());
                string file = Path.Combine(AppOptions.DataDir, "ServiceApplication.Devices.VirtualMeter.Classes.Options.xml");
                // bool.ToString gives "True" or "False"; it is lowered to match the text in the
                // XML file.
                Assert.Contains("<TopMost>" + expected.ToString().ToLower() + "</TopMost>", File.ReadAllText(file));
                Assert.Contains("<Instability>0.25</Instability>", File.ReadAllText(file));
            }
        }

        /// <summary>
        /// One row per operator-confirmed controller; each Theory below runs once for each of the
        /// four PluginInfo objects.
        /// </summary>
        public static IEnumerable<object[]> Controllers()
        {
            yield return new object[] { new ServiceApplication.Devices.Pump.Classes.PluginInfo() };
            yield return new object[] { new ServiceApplication.Devices.Vozdukh.Classes.PluginInfo() };
            yield return new object[] { new ServiceApplication.Devices.VirtualDistanceController.PluginInfo() };
            yield return new object[] { new ServiceApplication.Devices.VirtualGen.Classes.PluginInfo() };
        }

        // Behind the licence: the controller is created from its own PluginInfo, as the check's menu
        // would create it, with a series of two points 0 and 4.
        private static IDeviceController CreateController(IPluginInfo info, FormMain main, Form window)
        {
            var controller = (IDeviceController)info.GetPluginInstance(new MainControl(main));
            Variable v = controller.GetVariable(controller.SupportedSignals[0]);
            var series = new XmlDocument();
            // Builds a single 0..10 range with one subrange holding points 0 and 4. Its units are
            // the variable's current units, written as the HartUnits converter's invariant text.
            series.LoadXml(string.Format("<xmldata><range urv=\"10\" lrv=\"0\" back=\"False\" units=\"{0}\"><subrange urv=\"10\" lrv=\"0\"><point>0</point><point>4</point></subrange></range></xmldata>",
                GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(v.UsedUnits)));
            v.XmlLoadSeries = series;
            // The panel is added to a window that is shown and pumped before stepping, because the
            // controller's confirmation works through that panel.
            Control panel = controller.GetDataOperationControl();
            window.Controls.Add(panel);
            window.Show();
            Pump(600);
            // Resets the series enumerator, so the first GotoNextPoint lands on point 0.
            controller.InitializeEnumerator();
            return controller;
        }

        private static Button ConfirmButton(Control panel)
        {
            // Searches only the panel's children and their children, two levels deep, and returns
            // the first Button found. First throws if there is none.
            return panel.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).OfType<Button>().First();
        }

        [Theory]
        [MemberData(nameof(Controllers))]
        public void OperatorConfirmedController_WaitsForSetAndSteps(IPluginInfo info)
        {
            using (var main = new FormMain())
            using (var window = new Form())
            {
                IDeviceController controller = CreateController(info, main, window);
                Button confirm = ConfirmButton(controller.GetDataOperationControl());

                // As the check does: not ready while the point is set up, then the operator's word.
                Assert.True(controller.GotoNextPoint());
                // Readiness is forced off, without the second flag, while the point is set up.
                // Readiness allowed again afterwards still leaves Ready false until the operator
                // confirms.
                controller.SetReady(false, false);
                controller.SetupNextPoint();
                controller.SetReady(true);
                Assert.False(controller.Ready);
                Pump(600);
                // Only after pumping does the panel enable the button and show the request text.
                Assert.True(confirm.Enabled);
                Assert.Contains("установлен", confirm.Text);
                confirm.PerformClick();
                Assert.True(controller.GetReady());
                Assert.True(controller.GetValue(controller.SupportedSignals[0]));
                // The confirmed first point reads back the setpoint 0 as the measured value.
                Assert.Equal(0, controller.GetVariable(controller.SupportedSignals[0]).SubValues["Value"].Value);

                Assert.True(controller.GotoNextPoint());
                // The second step reaches the series' other point, 4.
                Assert.Equal(4, controller.SetupPointValue.SubValues["Point"].Value);
                controller.SetupNextPoint();
                Pump(600);
                Assert.True(confirm.Enabled);

                // While the check holds readiness off, a confirmed point is not ready; it is again
                // when the check allows it. Abort takes the request away from the operator.
                confirm.PerformClick();
                // After confirmation, SetReady(false) and SetReady(true) toggle GetReady directly.
                // After the two-argument form, Ready stays false while GetReady still reports the
                // confirmed point as ready.
                controller.SetReady(false);
                Assert.False(controller.GetReady());
                controller.SetReady(true);
                Assert.True(controller.GetReady());
                controller.SetReady(false, false);
                controller.SetReady(true);
                Assert.False(controller.Ready);
                Assert.True(controller.GetReady());
                controller.SetupNextPoint();
                // An abort during setup withdraws the request: the button is disabled and the
                // series reports no further point.
                controller.Abort();
                Pump(600);
                Assert.False(confirm.Enabled);
                Assert.False(controller.GotoNextPoint());
                ((IDisposable)controller).Dispose();
            }
        }

        [Theory]
        [MemberData(nameof(Controllers))]
        public void OperatorConfirmedController_ConfirmsItselfWhenControlsAreHidden(IPluginInfo info)
        {
            using (var main = new FormMain())
            using (var window = new Form())
            {
                IDeviceController controller = CreateController(info, main, window);
                // With the manual control hidden, no operator can confirm, so the controller
                // confirms itself.
                controller.ControllerOptions = SignalControllerOptions.ManualControlHidden;
                controller.GotoNextPoint();
                controller.SetupNextPoint();
                // Confirmation is not immediate; it comes only after the message loop runs.
                Assert.False(controller.GetReady());
                Pump(600);
                Assert.True(controller.GetReady());
                Assert.False(ConfirmButton(controller.GetDataOperationControl()).Visible);
                ((IDisposable)controller).Dispose();
            }
        }

        [Fact]
        public void VirtualGen_IsNotReadyBeforeItsPanelIsMade()
        {
            // The check may poll the generator before its panel is shown.
            var gen = (IDeviceController)new ServiceApplication.Devices.VirtualGen.Classes.PluginInfo().GetPluginInstance(null);
            // Created with a null host and no panel. SetValue still succeeds, but GetReady stays
            // false.
            Assert.True(gen.SetValue(new LoadPoint(20, HartUnits.milliamperes), new LoadPoint(4, HartUnits.milliamperes), new LoadPoint(12, HartUnits.milliamperes)));
            Assert.False(gen.GetReady());
        }

        [Fact]
        public void Pump_TakesItsSettingsFromTheCalibrationDataBlock()
        {
            // The block's settings element, as WriteIds leaves it; an old block names the variable
            // "Pstandart".
            var node = new XmlDocument();
            // The variable element is named Pstandart here, and ReadIds still loads it into
            // Pstandard along with the subrange flag.
            node.LoadXml("<row><settings><Pstandart><range urv=\"1\" lrv=\"0\" back=\"True\" units=\"megapascals\"><subrange urv=\"1\" lrv=\"0\"><point>0.5</point></subrange></range></Pstandart>"
                + "<firstSubrangeOnly>True</firstSubrangeOnly><pumpType>Pump</pumpType></settings></row>");
            var pump = (ServiceApplication.Devices.Pump.Pump)new ServiceApplication.Devices.Pump.Classes.PluginInfo().GetPluginInstance(null);
            Assert.True(pump.ReadIds(node.DocumentElement));
            Assert.True(pump.FirstSubrangeOnly);
            Assert.Equal(HartUnits.megapascals, pump.Pstandard.UsedUnits);
            Assert.True(pump.GotoNextPoint());
            // The only point of the loaded series, 0.5, becomes the first setup value.
            Assert.Equal(0.5, pump.SetupPointValue.SubValues["Point"].Value);
        }

        [Fact]
        public void Vozdukh_MeasuresItsSetpointWithItsAccuracy()
        {
            using (var main = new FormMain())
            using (var window = new Form())
            {
                // Two steps move past point 0 to point 4. Measuring then returns the setpoint
                // itself, with an accuracy of 0.02 and one description line.
                var vozdukh = (IDeviceMeasuring)CreateController(new ServiceApplication.Devices.Vozdukh.Classes.PluginInfo(), main, window);
                ((IDeviceController)vozdukh).GotoNextPoint();
                ((IDeviceController)vozdukh).GotoNextPoint();
                Assert.True(vozdukh.GetValue(Variable.PressureId));
                Assert.Equal(4, vozdukh.GetVariable(Variable.PressureId).SubValues["Value"].Value);
                var descriptions = new List<string>();
                double accuracy;
                Assert.True(vozdukh.GetAccuracy(Variable.PressureId, out accuracy, descriptions));
                Assert.Equal(0.02, accuracy);
                Assert.StartsWith("Эталон давления №", descriptions.Single());
                vozdukh.Dispose();
            }
        }

        [Fact]
        public void Roulette_GivesTheDialledDistanceOverItsRange()
        {
            using (var window = new FormMain())
            {
                var roulette = (IDeviceMeasuring)new ServiceApplication.Devices.Roulette.Classes.PluginInfo().GetPluginInstance(new MainControl(window));
                Form emulator = Emulator();
                // The range of Dmeas is the slider's range (0..10 m, then 0..25 m).
                Assert.Equal(10, Field<RTrackBar>(emulator, "rtbDistanceValue").Maximum);
                Variable d = roulette.GetVariable(Variable.DistanceId);
                // The series is cloned and assigned back instead of edited in place. The
                // assignment is what moves the slider to 25.
                var series = (XmlDocument)d.XmlLoadSeries.Clone();
                series.SelectSingleNode("//range").Attributes["urv"].Value = "25";
                d.XmlLoadSeries = series;
                Assert.Equal(25, Field<RTrackBar>(emulator, "rtbDistanceValue").Maximum);

                // Zero instability makes the reading equal the dialled 20 to six decimal places.
                Field<NumericUpDown>(emulator, "numInstabilityValue").Value = 0;
                Field<NumericUpDown>(emulator, "numDistanceValue").Value = 20;
                Pump(600);
                Assert.True(roulette.GetValue(Variable.DistanceId));
                Assert.Equal(20, d.SubValues["Value"].Value, 6);
                Assert.Equal(HartUnits.meters, d.UsedUnits);
                roulette.Dispose();
            }
        }

        [Fact]
        public void Switch1583_ConnectsPollsItsSlotsAndFindsTheShortCircuit()
        {
            using (var window = new FormMain())
            {
                var stand = (ServiceApplication.Devices.switch1583.Switch1583)new ServiceApplication.Devices.switch1583.PluginInfo().GetPluginInstance(new MainControl(window));
                // The test writes into the array that Loads returns and expects the driver to use
                // it. Slot 0 gets 4, slot 3 gets 30, and slot 1 keeps 0.
                float[] loads = stand.Driver.Loads(Driver1583.BoardAddress.Internal);
                loads[0] = 4f;
                loads[3] = 30f;
                stand.Driver.ExtAttached = true;
                Control next = null;
                stand.OnShowNextControl += (s, e) => next = e.Control;

                Control page = stand.LibControl;
                var ports = Field<ComboBox>(page, "cbPortName");
                // The port name is added to the list before selection, so SelectedItem can take
                // it.
                ports.Items.Add("/dev/ttyS9");
                ports.SelectedItem = "/dev/ttyS9";
                // Connecting fills the menu only after the message loop has run.
                Field<Button>(page, "bConnectDevice").PerformClick();
                Pump(1000);
                var menu = Field<FlowLayoutPanel>(page, "flpMenu").Controls.OfType<StartPageCommandItem>().ToList();
                Assert.Equal(new[] { "Внутренний коммутатор", "Внешний коммутатор" }, menu.Select(m => m.Text));

                // The first item raises OnShowNextControl, whose control the handler above stores
                // in next.
                menu[0].PerformClick();
                var setup = Assert.IsType<ServiceApplication.Devices.switch1583.ControlSetupInt>(next);
                var lines = setup.Controls.OfType<ServiceApplication.Devices.switch1583.ControlEditLinesInt>().Single();
                Field<Button>(lines, "bPoll").PerformClick();
                // Polling all slots needs a longer pump than the other steps.
                Pump(3000);
                string tip;
                // With loads of 4, 0 and 30, the slot states read back as Normal, Empty and
                // ShortCircuit respectively.
                Assert.Equal(ServiceApplication.Devices.switch1583.SlotState.Normal, stand.GetSlotState(0, out tip));
                Assert.Equal(ServiceApplication.Devices.switch1583.SlotState.Empty, stand.GetSlotState(1, out tip));
                Assert.Equal(ServiceApplication.Devices.switch1583.SlotState.ShortCircuit, stand.GetSlotState(3, out tip));
                Assert.True(lines.Line1 && lines.Line2 && !lines.Line3);
                // The short-circuit test result is reported as Failed once the setup page is
                // disposed.
                setup.Dispose();
                Assert.Equal(ServiceApplication.Devices.switch1583.ShortCircuitTestState.Failed, stand.TestInt);
                stand.Dispose();
            }
        }

        [Fact]
        public void Switches_InTheCheck_SelectTheTransducersChannelAndReadTheGaugesContacts()
        {
            using (var window = new FormMain())
            {
                var host = new MainControl(window);
                var sw = (ServiceApplication.Devices.Switch1590.Switch1590)new ServiceApplication.Devices.Switch1590.PluginInfo().GetPluginInstance(host);
                var stand = (ServiceApplication.Devices.switch1583.Switch1583)new ServiceApplication.Devices.switch1583.PluginInfo().GetPluginInstance(host);
                stand.PortName = "/dev/ttyS9";
                Assert.True(sw.Connect());
                Assert.True(stand.Connect());

                // The transducer's meter channel is 1..4 (0 - no switch); the check's switch
                // selects it before the output signal is measured.
                var transducer = (ServiceApplication.Devices.Transducer.Transducer)host.GetLibrary(new ServiceApplication.Devices.Transducer.PluginInfo());
                var state = new ServiceApplication.Check.Common.CheckStateData();
                state.OutputSignalMeasurer = new CheckingTestMeter(host, Variable.CurrentId, HartUnits.milliamperes);
                state.Switcher = sw;
                transducer.CheckStateData = state;
                // A meter channel of 1 makes the transducer's measurement select that channel on
                // the check's switch first.
                transducer.ElectricChannel = 1;
                Assert.True(transducer.GetValue(Variable.PressureId));
                Assert.Equal(1, sw.Current);
                Assert.Equal(0, sw.Status.CurrentChannel);
                // Channel 9 lies outside the eight channels the switch lists, so Select rejects it
                // as an invalid argument.
                Assert.Equal(ExchangeResult.Codes.InvalidArgument, sw.Select(9).Code);

                // With switch 1583 as the switcher, the stand's internal current reads back the 12
                // written into slot 0.
                stand.Driver.Loads(Driver1583.BoardAddress.Internal)[0] = 12f;
                state.Switcher = stand;
                Assert.True(transducer.GetValue(Variable.PressureId));
                float current;
                int range;
                stand.Driver.IntReadMeasI(out current, out range);
                Assert.Equal(12f, current);

                // A gauge's contact channel is one of the list's "name : n", and 0 is never polled.
                ObjectsContainer.Instance.Add(sw);
                try
                {
                    var channels = new ContactTesterNameTypeConverter().GetStandardValues(null).Cast<string>()
                        .Where(c => c.StartsWith(sw.InstanceName + " : ")).ToList();
                    // Channels are listed 1..8; there is no entry for 0.
                    Assert.Equal(Enumerable.Range(1, 8).Select(n => sw.InstanceName + " : " + n), channels);
                }
                finally
                {
                    ObjectsContainer.Instance.Objects.Remove(sw);
                }
                // Index 6 of Contacts is channel 7, because GetState numbers channels from 1.
                sw.Driver.Contacts[6] = true;
                Assert.True(sw.Read());
                Assert.True(sw.GetState(7));
                Assert.False(sw.GetState(6));
                // Bit value 0x04 is bit 2, which GetState reports as contact 3.
                stand.Driver.IntContacts = 0x04;
                Assert.True(stand.Read());
                Assert.True(stand.GetState(3));
                Assert.False(stand.GetState(1));

                sw.Dispose();
                stand.Dispose();
                // Disposing the switch leaves it disconnected.
                Assert.False(sw.IsConnected);
            }
        }
    }
}
