using System;
using System.Collections.Generic;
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
        private const string M510Key = "ABCDE-12345-FGHIJ-67890-KLMNO";

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        // Runs the test with Serials.xml holding only the given keys and puts the user's file back.
        private static void WithKeys(Action test, params object[] guidAndKeys)
        {
            string file = Path.Combine(AppOptions.DataDir, "Serials.xml");
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                File.Delete(file);
                var serials = new SerialNumbersList(null);
                for (int i = 0; i < guidAndKeys.Length; i += 2)
                    serials.AddSerial((Guid)guidAndKeys[i], "test", (string)guidAndKeys[i + 1], "");
                serials.Save();
                test();
            }
            finally
            {
                if (kept != null) File.WriteAllText(file, kept); else File.Delete(file);
            }
        }

        // Answers the access-code dialog (FormSerialCode) with the given code when it opens.
        private static Timer AnswerCodeDialog(string code, List<bool> asked)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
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
            Environment.SetEnvironmentVariable("SELROREN510_SIM_VOLTAGE", "0.123456789");
            Environment.SetEnvironmentVariable("SELROREN510_SIM_RESISTANCE", "1234.5678");
            WithKeys(() =>
            {
                using (var form = new FormMain())
                {
                    var lib = (IDeviceMeasuring)info.GetPluginInstance(new MainControl(form));
                    ((Devices.m510.Selroren510PKMLib)lib).PortName = "COM1";
                    Assert.True(lib.Connect());
                    Assert.True(lib.GetValue(Variable.CurrentId));
                    Assert.Equal(12.0, lib.GetVariable(Variable.CurrentId).SubValues["Value"].Value);
                    // 0.12 V is above the 0.1 V subrange: the 1 V one reads with 5 digits.
                    Assert.True(lib.SetRange(Variable.VoltageId, new LoadPoint(0.12, HartUnits.volts), new LoadPoint(0, HartUnits.volts)));
                    Assert.True(lib.GetValue(Variable.VoltageId));
                    Assert.Equal(0.12346, lib.GetVariable(Variable.VoltageId).SubValues["Value"].Value);
                    Assert.True(lib.SetRange(Variable.ResistanceId, new LoadPoint(1500, HartUnits.ohms), new LoadPoint(0, HartUnits.ohms)));
                    Assert.True(lib.GetValue(Variable.ResistanceId));
                    Assert.Equal(1234.57, lib.GetVariable(Variable.ResistanceId).SubValues["Value"].Value);
                    Assert.Equal(2, ((Devices.m510.Selroren510PKMLib)lib).GetMaxDigitsAfterPoint(Variable.ResistanceId));
                    Assert.False(lib.SetRange(Variable.ResistanceId, new LoadPoint(5000, HartUnits.ohms), new LoadPoint(0, HartUnits.ohms)));
                    var descriptions = new List<string>();
                    Assert.True(lib.GetAccuracy(Variable.VoltageId, out double accuracy, descriptions));
                    Assert.Equal(0.0075, accuracy);
                    Assert.StartsWith("Lorbefen-510 № ", descriptions.Single());
                    ((IDisposable)lib).Dispose();
                }
            }, info.Guid, M510Key);
        }
    }
}
