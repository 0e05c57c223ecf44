/*
 * Drives a Selroren530 pressure controller, built from its PluginInfo with an M518Bench as host,
 * through the controller and measuring interfaces, range selection, unit-code conversion, the
 * serial-number read prompt, settings that travel through a data block, and its main screen page.
 * Create gives every instance the same port, speed, ready wait and stability limit. Tests that set
 * ranges or points call Connect and then InitializeInformation before anything else. Range choices
 * show in RangeString as "M1,n: lrv...urv", where n counts from zero over the module's four ranges
 * (0...25, 0...60, 0...160, -100...160).
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Devices.m530;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    /// <summary>
    /// The M530 pressure controller behind the licence gate, created from its PluginInfo; the
    /// device is the stand-in stubs/M530driver (built into the part).
    /// </summary>
    public class M530Tests
    {
        /// <summary>
        /// The cast fails with InvalidCastException if the plug-in hands back another type.
        /// ReadyWaitSeconds of 5 is what the first test's elapsed-time check of at least 5 s
        /// depends on, and StabilityLimit 0.05 is the value the settings test overrides to prove it
        /// travelled.
        /// </summary>
        private static Selroren530 Create(M518Bench host)
        {
            var m530 = (Selroren530)new Devices.m530.Classes.PluginInfo().GetPluginInstance(host);
            m530.PortName = "/dev/ttyUSB530";
            m530.PortSpeed = 9600;
            m530.ReadyWaitSeconds = 5;
            m530.StabilityLimit = 0.05;
            return m530;
        }

        [Fact]
        public void Controller_SetsRangeAndTargetIsReadyWhenStableMeasuresAndAborts()
        {
            using (var host = new M518Bench(null, false))
            {
                Selroren530 m530 = Create(host);
                IDeviceController controller = m530;
                Assert.Contains("signal controller", m530.PluginInfo.Tags);
                Assert.True((bool)controller.Connect());
                Assert.True(controller.InitializeInformation());
                // Four ranges for module 1 are expected; the main screen test shows the same four
                // in its info label.
                Assert.Equal(4, m530.RangesM1.Count);

                // 0.1 MPa is 100 kPa, beyond 0...25 and 0...60, so the expected choice is 0...160,
                // the third range, which RangeString reports as index 2.
                Assert.True(controller.SetRange(Variable.PressureId, new LoadPoint(0.1, HartUnits.megapascals), new LoadPoint(0, HartUnits.megapascals)));
                Assert.Equal("M1,2: 0...160", m530.RangeString);

                var watch = Stopwatch.StartNew();
                // The arguments are upper, lower and set point; the set point 0.05 MPa is what
                // GetValue reads back below.
                Assert.True(controller.SetValue(new LoadPoint(0.1, HartUnits.megapascals), new LoadPoint(0, HartUnits.megapascals), new LoadPoint(0.05, HartUnits.megapascals)));
                // Readiness is false straight after SetValue and comes only after the 5-second
                // ready wait, so once it turns true the stopwatch must show at least 5 s; the
                // 15000 limit leaves room beyond that.
                Assert.False(controller.GetReady());
                M518Bench.Until(() => controller.GetReady(), 15000, "ready");
                Assert.True(watch.Elapsed.TotalSeconds >= 5);
                Assert.True(controller.Ready);

                IDeviceMeasuring measurer = m530;
                Assert.True(measurer.GetValue(Variable.PressureId));
                // The reading stays in MPa and matches 0.05 to six decimal places.
                Assert.Equal(0.05, m530.Pstandard.SubValues["Value"].Value, 6);

                // After Abort and half a second of pumping, the reading must lie between 0 and
                // 0.04 MPa, below the 0.05 set point, and readiness must be gone.
                controller.Abort();
                M518Bench.Pump(500);
                Assert.True(measurer.GetValue(Variable.PressureId));
                Assert.InRange(m530.Pstandard.SubValues["Value"].Value, 0.0, 0.04);
                Assert.False(controller.GetReady());
                m530.Dispose();
            }
        }

        [Fact]
        public void Controller_WalksTheLoadSeriesPoints()
        {
            using (var host = new M518Bench(null, false))
            {
                Selroren530 m530 = Create(host);
                IDeviceController controller = m530;
                Assert.True((bool)controller.Connect());
                Assert.True(controller.InitializeInformation());
                // A single 0...60 kPa range with the points 20 and 40; InitializeEnumerator has to
                // follow the series load.
                m530.Pstandard.XmlLoadSeries.LoadXml("<xmldata><range value=\"60\" urv=\"60\" lrv=\"0\" back=\"False\" units=\"kilopascals\"><subrange urv=\"60\" lrv=\"0\"><point>20</point><point>40</point></subrange></range></xmldata>");
                controller.InitializeEnumerator();
                // Two steps move to the second point, so the set-up point value is 40.
                Assert.True(controller.GotoNextPoint());
                Assert.True(controller.GotoNextPoint());
                Assert.Equal(40, controller.SetupPointValue.SubValues["Point"].Value);
                Assert.True(controller.SetupNextPoint());
                // 60 kPa does not fit 0...25, so the second range, index 1, is expected.
                Assert.Equal("M1,1: 0...60", m530.RangeString);
                M518Bench.Until(() => controller.GetReady(), 15000, "ready at 40");
                Assert.True(m530.GetPressure());
                Assert.Equal(40, m530.Pstandard.SubValues["Value"].Value, 6);
                m530.Dispose();
            }
        }

        [Fact]
        public void SelectRange_SwitchesToTheFoundSubrange()
        {
            using (var host = new M518Bench(null, false))
            {
                Selroren530 m530 = Create(host);
                Assert.True((bool)m530.Connect());
                Assert.True(m530.InitializeInformation());
                // -50...150 kPa is covered only by the last subrange, -100...160.
                Assert.True(m530.SelectRange(150, -50, HartUnits.kilopascals));
                // URV takes the asked 150, not the 160 of the chosen subrange.
                Assert.Equal(150, m530.Pstandard.SubValues["URV"].Value);
                m530.Dispose();
            }
        }

        [Fact]
        public void Units_Code9IsPsigAndAtIsCode7()
        {
            // Device unit code 9 becomes HART psi; kgf/cm2 goes back as code 7. The value 2.5 is
            // only carried along.
            Assert.Equal(HartUnits.pounds_per_square_inch, Selroren530.InternalUnitsToHart(2.5, 9).Units);
            double value;
            byte unit;
            Selroren530.HartUnitsToInternal(new LoadPoint(2.5, HartUnits.kilograms_per_square_centimeter), out value, out unit);
            Assert.Equal(7, unit);
        }

        [Fact]
        public void SerialNumber_ReadIsOfferedAndApplied()
        {
            using (var host = new M518Bench(null, false))
            {
                Selroren530 m530 = Create(host);
                // The Yes answer must be queued before SerialNumber is set, because setting
                // "Read..." is what raises the dialog.
                host.Answers.Enqueue(f => f.DialogResult = DialogResult.Yes);
                m530.SerialNumber = "Read...";
                // The device reports 530017. After the change dialog is confirmed, the device must
                // have disconnected again.
                M518Bench.Until(() => m530.SerialNumber == "530017", 5000, "serial number applied");
                Assert.Contains("Смена серийного номера", host.Seen);
                Assert.False(m530.IsConnected);
                m530.Dispose();
            }
        }

        [Fact]
        public void Settings_GoThroughTheDataBlockToAnotherInstance()
        {
            // The settings are saved in the calibration data block, a database table.
            VendorDevicesTests.WithDatabase(() =>
            {
                using (var host = new M518Bench(null, false))
                {
                    Selroren530 first = Create(host);
                    // These values differ from Create's 5 and 0.05, so reading them back from the
                    // second instance shows they came through the document.
                    first.ReadyWaitSeconds = 12;
                    first.StabilityLimit = 0.2;
                    // FirstSubrangeOnly2 is set as BooleanType.Yes and comes back through
                    // FirstSubrangeOnly as true.
                    first.FirstSubrangeOnly2 = BooleanType.Yes;
                    var doc = new XmlDocument();
                    doc.LoadXml("<device/>");
                    Assert.True((bool)first.WriteIds(doc.DocumentElement));
                    // WriteIds puts the port under settings/port of the element it is given.
                    Assert.Equal("/dev/ttyUSB530", doc.DocumentElement["settings"]["port"].InnerText);

                    // This instance is built without Create and given COM9, so ReadIds has to
                    // overwrite the port.
                    Selroren530 second = (Selroren530)new Devices.m530.Classes.PluginInfo().GetPluginInstance(host);
                    second.PortName = "COM9";
                    Assert.True((bool)second.ReadIds(doc.DocumentElement));
                    Assert.Equal("/dev/ttyUSB530", second.PortName);
                    Assert.Equal(12, second.ReadyWaitSeconds);
                    Assert.Equal(0.2, second.StabilityLimit);
                    Assert.True(second.FirstSubrangeOnly);
                }
            });
        }

        [Fact]
        public void MainScreen_ConnectsAndSetsThePressure()
        {
            using (var host = new M518Bench(null, false))
            {
                Selroren530 m530 = Create(host);
                Control page = host.Show(m530.LibControl);
                M518Bench.Click(M518Bench.Field<Button>(page, "bConnect"));
                Label info = M518Bench.Field<Label>(page, "lInfo");
                // The info label begins with the EEPROM status once the connect started by
                // bConnect has read the diagnostics.
                M518Bench.Until(() => info.Text.StartsWith("EEPROM: норма"), 10000, "diagnostics shown");
                Assert.Contains("Модуль 1: 0...25 0...60 0...160 -100...160", info.Text);
                M518Bench.Field<NumericUpDown>(page, "numTarget").Value = 30;
                M518Bench.Click(M518Bench.Field<Button>(page, "bSet"));
                Label pressure = M518Bench.Field<Label>(page, "lPressure");
                // string.Format uses the current culture, the same one the page formats with, so
                // the decimal separator matches. 30 kPa needs 0...60, the second range.
                M518Bench.Until(() => pressure.Text == string.Format("{0:F3} кПа", 30.0), 10000, "pressure reaches 30 kPa");
                Assert.Equal("M1,1: 0...60", m530.RangeString);
                page.Dispose();
                m530.Dispose();
            }
        }
    }
}
