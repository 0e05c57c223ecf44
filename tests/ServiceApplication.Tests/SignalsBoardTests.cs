/*
 * Drives the signals-board plugin end to end against a simulator process on a /dev/ttyUSB
 * pseudo-terminal. Each test starts the simulator, creates the board from its plugin info through
 * a DeviceHost, and connects it either directly or through its UI controls, which are found by
 * searching the control tree and by reflection. Access codes live in the host's serial-number
 * list. Tests store a code before connecting and remove every code they stored, or the board kept,
 * in a finally block, so later tests start from a list without them. Exchanges the tests make
 * themselves take the board driver's lock and give it back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Devices.SignalsBoard;
using ServiceApplication.Devices.SignalsBoard.InternalControls.PortSelector;
using ServiceApplication.Types;
using Xunit;
using BoardPluginInfo = ServiceApplication.Devices.SignalsBoard.Classes.PluginInfo;

namespace ServiceApplication.Tests
{
    /// <summary>
    /// The test-signal board behind the licence gate: created from its PluginInfo, driven against
    /// stubs/SerialSimulators/signals_board_sim.py on a /dev/ttyUSB* pty (the board's port check
    /// lists only such names).
    /// </summary>
    public class SignalsBoardTests
    {
        /// <summary>
        /// Codes the simulator, started without its own key options, grants rights for. The tests
        /// expect User and Admin access after connecting with them.
        /// </summary>
        private const string UserKey = "1111-2222-3333-4444";
        private const string AdminKey = "AAAA-BBBB-CCCC-DDDD";

        /// <summary>
        /// Builds a fresh code in the same four-groups-of-four form, so no code stored by an
        /// earlier run can match it. For example, the hex digits 0123456789ABCDEF become
        /// 0123-4567-89AB-CDEF.
        /// </summary>
        private static string RandomKey()
        {
            // The Guid's "N" format gives 32 hex digits without dashes. Only the first 16 are
            // kept, split at offsets 0, 4, 8 and 12, and uppercased to match the constants' form.
            string hex = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
            return string.Join("-", Enumerable.Range(0, 4).Select(i => hex.Substring(i * 4, 4)));
        }

        /// <summary>
        /// Access codes the tests stored (or the board stored on acceptance) are taken out of
        /// Serials.xml again.
        /// </summary>
        private static void ForgetCodes(DeviceHost host, params string[] codes)
        {
            // Each call loads its own list, so it sees whatever the board or earlier calls saved.
            var list = new SerialNumbersList(host);
            list.Load();
            // ToArray collects the matching rows first, because removing rows while the query
            // still enumerates the table would change the collection under it. Every row holding
            // one of the codes goes, duplicates included. Codes that are not present are simply
            // not found.
            foreach (DataRow row in list.TableCodes.Select().Where(r => codes.Contains(Convert.ToString(r["code"]))).ToArray())
                list.TableCodes.Rows.Remove(row);
            // Saving writes the shortened list back, so the next freshly loaded list no longer
            // holds these codes.
            list.Save();
        }

        private static void StoreCode(DeviceHost host, string code)
        {
            var list = new SerialNumbersList(host);
            list.Load();
            // The code is filed under the board plugin's Guid and Name. Codes already in the list
            // stay beside it.
            list.AddSerial(new BoardPluginInfo().Guid, new BoardPluginInfo().Name, code, "0");
            list.Save();
        }

        /// <summary>
        /// Creates the board, points it at the simulator link with address 0, then connects and
        /// reads the board's information. Both steps must succeed, or the calling test fails here.
        /// </summary>
        private static TestSignalsBoard Connected(DeviceHost host, string port)
        {
            var board = (TestSignalsBoard)new BoardPluginInfo().GetPluginInstance(host);
            board.PortName = port;
            board.Address = 0;
            Assert.True((bool)board.Connect());
            Assert.True(board.InitializeInformation());
            return board;
        }

        /// <summary>
        /// Sends one request straight through the board's driver and casts the answer to the
        /// expected type; a different answer type throws InvalidCastException. The driver is taken
        /// with a 2000 ms wait under the owner name "test" and released in finally, so a failing
        /// exchange never leaves it held.
        /// </summary>
        private static T Ask<T>(TestSignalsBoard board, DriverUartRequest request) where T : DriverUartAnswer
        {
            Assert.True(board.Driver.Wait(2000, "test"));
            try
            {
                return (T)board.Driver.Exchange(request);
            }
            finally
            {
                board.Driver.Release();
            }
        }

        /// <summary>
        /// Reads the mode the board itself reports, not the one the plugin object holds.
        /// </summary>
        private static FunctionMode BoardMode(TestSignalsBoard board)
        {
            return Ask<DriverUartModesAnswerGet>(board, new DriverUartModesRequestGet()).Mode;
        }

        [Fact]
        public void PortProbe_AndConnectWithAccessCode_ShowBlockInfoAndMenu()
        {
            string key = RandomKey();
            // The simulator gets serial number 5150 and only this key as a user key. The host
            // carries the same key, which the test later expects to see shown as the access code.
            using (var sim = new SerialSimulator("signals_board_sim.py", "--serial 5150 --user-key " + key, "/dev/ttyUSB"))
            using (var host = new DeviceHost { Code = key })
            {
                var board = (TestSignalsBoard)new BoardPluginInfo().GetPluginInstance(host);
                try
                {
                    // The plugin info declares the board code protected.
                    Assert.Contains("code protected", new BoardPluginInfo().Tags);
                    Control main = board.LibControl;

                    // One port of the scan: opened, asked for model and serial number, closed.
                    var probe = (PortName)main.GetType().GetMethod("CheckComPort", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { sim.Link });
                    // The probe's entry text adds the model and the serial number read from the
                    // device to the port name; 5150 comes from the simulator's --serial option.
                    Assert.Equal(sim.Link + " [Signals Board #5150]", probe.ToString());
                    // Probing a port opens and closes it without connecting the board.
                    Assert.False(board.IsConnected);
                    // (the simulator resets the pty's parity flags between openings, see B-types 3.2)
                    DeviceHost.Pump(300);

                    // Single fails unless the main control holds exactly one port selector.
                    PortControl ports = DeviceHost.All(main).OfType<PortControl>().Single();
                    ports.PortsAssign(new List<PortName> { probe });
                    ports.AddressSet(0);
                    // Clicks the selector's button with that exact text, after giving it the
                    // probed port and address 0.
                    DeviceHost.Click(DeviceHost.All(ports).OfType<Button>().Single(b => b.Text == "Подключить"));
                    // Connecting runs through the message loop, so the loop is pumped up to 50 ×
                    // 200 ms (10 s) until at least two start-page tiles exist.
                    for (int i = 0; i < 50 && DeviceHost.All(main).OfType<StartPageCommandItem>().Count() < 2; i++)
                        DeviceHost.Pump(200);

                    // No stored code opened the board: the code was asked for and then kept.
                    Assert.Contains("Код доступа", host.Messages);
                    Assert.Equal(AccessLevel.User, board.BlockInfo.Access);
                    Assert.Equal(5150u, board.BlockInfo.SerialNumber);
                    // Single demands exactly one label starting with that text; it carries the
                    // rights, serial number and code checked below.
                    string info = DeviceHost.All(main).OfType<Label>().Single(l => l.Text.StartsWith("Работа в режиме")).Text;
                    Assert.Contains("\"Пользователь\"", info);
                    Assert.Contains("Заводской номер: 5150", info);
                    Assert.Contains("Код доступа: " + key, info);
                    // The exact tiles and their order for User rights: four measuring and
                    // generating modes, then setup and errors.
                    Assert.Equal(new[] { "Iизм", "Uизм", "Iген", "Uген", "Настройка", "Ошибки" },
                        DeviceHost.All(main).OfType<StartPageCommandItem>().Select(b => b.Text).ToArray());
                }
                finally
                {
                    // Dispose first, then remove the code the board kept. Both run in finally, so
                    // a failed assertion still leaves the list clean.
                    board.Dispose();
                    ForgetCodes(host, key);
                }
            }
        }

        [Fact]
        public void GenerationScreens_SetTheOutputAndShowItsReadBack()
        {
            using (var sim = new SerialSimulator("signals_board_sim.py", "", "/dev/ttyUSB"))
            using (var host = new DeviceHost())
            {
                // A stored User code lets Connected unlock the board without a prompt.
                StoreCode(host, UserKey);
                TestSignalsBoard board = Connected(host, sim.Link);
                try
                {
                    Control shown = null;
                    // Each screen the menu opens is handed out through this event; shown keeps the
                    // latest.
                    board.OnShowNextControl += (s, e) => shown = e.Control;
                    Control main = board.LibControl;
                    // Each case gives the tile, the value typed in, the read-back text expected on
                    // the screen, and the mode the board must then report.
                    foreach (var mode in new[] { new { Tile = "Iген", Value = 12.5m, Shown = "12.5 milliamperes", Gen = FunctionMode.Igen },
                                                 new { Tile = "Uген", Value = 3.3m, Shown = "3.3 volts", Gen = FunctionMode.Ugen } })
                    {
                        MethodInfo select = main.GetType().GetMethod("SelectMode", BindingFlags.Instance | BindingFlags.NonPublic);
                        // SelectMode takes the lowercase command ("igen", "ugen"), not the tile
                        // text.
                        select.Invoke(main, new object[] { mode.Tile == "Iген" ? "igen" : "ugen" });
                        // Setting the numeric field drives the output; the label named labelValue
                        // then shows what comes back.
                        DeviceHost.All(shown).OfType<NumericUpDown>().Single(n => n.Name == "numValue").Value = mode.Value;
                        Label value = DeviceHost.All(shown).OfType<Label>().Single(l => l.Name == "labelValue");
                        // Waits up to 40 × 100 ms (4 s) for the read-back text to appear.
                        for (int i = 0; i < 40 && value.Text != mode.Shown; i++)
                            DeviceHost.Pump(100);
                        Assert.Equal(mode.Shown, value.Text);
                        // Asked from the board directly, so this proves the board really is in the
                        // generating mode.
                        Assert.Equal(mode.Gen, BoardMode(board));

                        // Leaving the screen switches the board off: the menu disposes the screen
                        // before it reads the board anew.
                        ((Core.Plugins.ILibraryInterfacePart)main).PrepareControlBackFromStack();
                        // Mode None is read straight after going back, before the menu's tiles
                        // return.
                        Assert.Equal(FunctionMode.None, BoardMode(board));
                        // Waits up to 10 s for the rebuilt menu to show its tiles again.
                        for (int i = 0; i < 50 && !DeviceHost.All(main).OfType<StartPageCommandItem>().Any(); i++)
                            DeviceHost.Pump(200);
                        Assert.NotEmpty(DeviceHost.All(main).OfType<StartPageCommandItem>());
                    }
                }
                finally
                {
                    board.Dispose();
                    ForgetCodes(host, UserKey);
                }
            }
        }

        [Fact]
        public void MeasuringSetupAndErrorScreens_KeepTheModeWriteAsAdminAndLogRefusals()
        {
            // Serial 77 differs from the 4242 written later, so the final read-back proves the
            // write.
            using (var sim = new SerialSimulator("signals_board_sim.py", "--serial 77", "/dev/ttyUSB"))
            using (var host = new DeviceHost())
            {
                StoreCode(host, UserKey);
                TestSignalsBoard board = Connected(host, sim.Link);
                try
                {
                    Control main = board.LibControl;
                    MethodInfo select = main.GetType().GetMethod("SelectMode", BindingFlags.Instance | BindingFlags.NonPublic);
                    Control shown = null;
                    board.OnShowNextControl += (s, e) => shown = e.Control;

                    // Each pair is the SelectMode command and the mode the board must report
                    // afterwards.
                    foreach (var mode in new[] { new { Command = "imeas", Mode = FunctionMode.Imeas }, new { Command = "umeas", Mode = FunctionMode.Umeas } })
                    {
                        select.Invoke(main, new object[] { mode.Command });
                        // 600 ms of pumping gives the screen time to set the mode before it is
                        // read.
                        DeviceHost.Pump(600);
                        Assert.Equal(mode.Mode, BoardMode(board));
                        // The measuring screen is ended before the next command is selected.
                        shown.Dispose();
                    }

                    // With User rights the board refuses the serial number; the refusal is logged.
                    select.Invoke(main, new object[] { "setup" });
                    // Kept because later selections overwrite shown; the same screen is used again
                    // for the Admin write.
                    Control setup = shown;
                    // The first numeric field is taken as the serial-number input and the first
                    // button as its write button.
                    var serial = DeviceHost.All(setup).OfType<NumericUpDown>().First();
                    serial.Value = 4242;
                    Button write = DeviceHost.All(setup).OfType<Button>().First();
                    DeviceHost.Click(write);
                    // The last label holds the outcome, ending in the refusal status Blocked.
                    Assert.EndsWith("не записано (Blocked)", DeviceHost.All(setup).OfType<Label>().Last().Text);

                    select.Invoke(main, new object[] { "errors" });
                    ((Core.Plugins.ILibraryInterfacePart)shown).InitializeData();
                    DataGridView log = DeviceHost.All(shown).OfType<DataGridView>().Single();
                    // Column 1 holds the command name and column 2 its status; the refused write
                    // must be among the rows.
                    Assert.Contains(log.Rows.Cast<DataGridViewRow>(), r => Convert.ToString(r.Cells[1].Value) == "SetSerialNumber" && Convert.ToString(r.Cells[2].Value) == "Blocked");

                    // Connected again with the Admin code it is written and read back.
                    ForgetCodes(host, UserKey);
                    StoreCode(host, AdminKey);
                    // The same board and setup screen are reused; only the rights change.
                    Assert.True((bool)board.Connect());
                    Assert.Equal(AccessLevel.Admin, board.BlockInfo.Access);
                    // The same button that was refused before now writes.
                    DeviceHost.Click(write);
                    Assert.EndsWith("записано", DeviceHost.All(setup).OfType<Label>().Last().Text);
                    // Read straight from the board, proving the number was stored on it and not
                    // only shown.
                    Assert.Equal(4242u, Ask<DriverUartInfoAnswerGetSerialNumber>(board, new DriverUartInfoRequestGetSerialNumber()).SerialNumber);
                }
                finally
                {
                    board.Dispose();
                    ForgetCodes(host, UserKey, AdminKey);
                }
            }
        }

        [Fact]
        public void InputSignalController_SetsEachPointOfTheCurrentAndVoltageSeries()
        {
            using (var sim = new SerialSimulator("signals_board_sim.py", "", "/dev/ttyUSB"))
            using (var host = new DeviceHost())
            {
                StoreCode(host, UserKey);
                TestSignalsBoard board = Connected(host, sim.Link);
                try
                {
                    Assert.Contains("signal controller", new BoardPluginInfo().Tags);
                    var current = new XmlDocument();
                    // One 4..20 mA range with a single subrange of three points, 4, 12 and 20;
                    // units are given by enum name.
                    current.LoadXml("<xmldata><range urv=\"20\" lrv=\"4\" comment=\"\" back=\"False\" units=\"milliamperes\">" +
                        "<subrange urv=\"20\" lrv=\"4\"><point>4</point><point>12</point><point>20</point></subrange></range></xmldata>");
                    // The series and the mode are set before InitializeEnumerator, whose walk here
                    // goes over the current series.
                    board.Current.XmlLoadSeries = current;
                    board.Mode = FunctionMode.Igen;
                    board.InitializeEnumerator();
                    var output = new List<float>();
                    // GotoNextPoint turns false once every point of the series has been visited.
                    while (board.GotoNextPoint())
                    {
                        // Readiness is cleared first, so GetReady shows that the point is not set
                        // up yet.
                        board.SetReady(false, false);
                        Assert.False(board.GetReady());
                        Assert.True(board.SetupNextPoint());
                        // After the point is set up, SetReady(true) shows up in Ready.
                        board.SetReady(true);
                        Assert.True(board.Ready);
                        // The generator's own output is read back for each point.
                        output.Add(Ask<DriverUartIGenAnswerGetCurrent>(board, new DriverUartIGenRequestGetCurrent()).Value);
                    }
                    // Exact float equality: each point must reach the board unchanged.
                    Assert.Equal(new[] { 4f, 12f, 20f }, output);

                    // A second series, 1..5 V with two points.
                    var voltage = new XmlDocument();
                    voltage.LoadXml("<xmldata><range urv=\"5\" lrv=\"1\" comment=\"\" back=\"False\" units=\"volts\">" +
                        "<subrange urv=\"5\" lrv=\"1\"><point>1</point><point>5</point></subrange></range></xmldata>");
                    board.Voltage.XmlLoadSeries = voltage;
                    board.Mode = FunctionMode.Ugen;
                    // Switching the mode and re-initialising starts a new walk, over the voltage
                    // series.
                    board.InitializeEnumerator();
                    output.Clear();
                    while (board.GotoNextPoint())
                    {
                        Assert.True(board.SetupNextPoint());
                        // Without the readiness steps, SetupNextPoint alone still sets each point.
                        output.Add(Ask<DriverUartUGenAnswerGetCurrent>(board, new DriverUartUGenRequestGetCurrent()).Value);
                    }
                    Assert.Equal(new[] { 1f, 5f }, output);
                }
                finally
                {
                    board.Dispose();
                    ForgetCodes(host, UserKey);
                }
            }
        }

        [Fact]
        public void InitializeInformation_WhileAnotherExchangeHoldsTheDriver_FailsAndDisconnects()
        {
            using (var sim = new SerialSimulator("signals_board_sim.py", "", "/dev/ttyUSB"))
            using (var host = new DeviceHost())
            {
                StoreCode(host, UserKey);
                var board = (TestSignalsBoard)new BoardPluginInfo().GetPluginInstance(host);
                try
                {
                    board.PortName = sim.Link;
                    board.Address = 0;
                    // Connect succeeds; only the information read that follows is blocked.
                    Assert.True((bool)board.Connect());
                    // The other exchange lets the driver go after six seconds.
                    Assert.True(board.Driver.Wait(100, "test"));
                    // A background thread gives the driver back after 6 s; InitializeInformation
                    // is expected to give up before then.
                    new System.Threading.Thread(() => { System.Threading.Thread.Sleep(6000); board.Driver.Release(); }).Start();
                    Assert.False(board.InitializeInformation());
                    // A failed information read leaves the board disconnected.
                    Assert.False(board.IsConnected);
                }
                finally
                {
                    board.Dispose();
                    ForgetCodes(host, UserKey);
                }
            }
        }

        [Fact]
        public void SetValue_InAUnitOfNeitherGeneratorOrWhileAnotherExchangeHoldsTheDriver_Fails()
        {
            using (var sim = new SerialSimulator("signals_board_sim.py", "", "/dev/ttyUSB"))
            using (var host = new DeviceHost())
            {
                StoreCode(host, UserKey);
                TestSignalsBoard board = Connected(host, sim.Link);
                try
                {
                    board.Mode = FunctionMode.Igen;
                    // All three points are in kilopascals, a unit of neither the current nor the
                    // voltage generator, so SetValue refuses them even with the driver free.
                    Assert.False(board.SetValue(new LoadPoint(100, HartUnits.kilopascals), new LoadPoint(0, HartUnits.kilopascals), new LoadPoint(50, HartUnits.kilopascals)));
                    // With the driver held for 6 s, even points in milliamperes for the Igen mode
                    // are refused.
                    Assert.True(board.Driver.Wait(100, "test"));
                    new System.Threading.Thread(() => { System.Threading.Thread.Sleep(6000); board.Driver.Release(); }).Start();
                    Assert.False(board.SetValue(new LoadPoint(20, HartUnits.milliamperes), new LoadPoint(4, HartUnits.milliamperes), new LoadPoint(12, HartUnits.milliamperes)));
                }
                finally
                {
                    board.Dispose();
                    ForgetCodes(host, UserKey);
                }
            }
        }

        [Fact]
        public void Connect_WhenUnlockGetsNoAnswer_FallsBackToGuestAndFreesTheDriver()
        {
            // The board on the line listens to address 5; address 0 gets no answer at all.
            using (var sim = new SerialSimulator("signals_board_sim.py", "--address 5", "/dev/ttyUSB"))
            using (var host = new DeviceHost { Code = null })
            {
                // The stored code is sent to address 0, where nothing answers.
                StoreCode(host, UserKey);
                var board = (TestSignalsBoard)new BoardPluginInfo().GetPluginInstance(host);
                try
                {
                    board.PortName = sim.Link;
                    board.Address = 0;
                    // Connect still reports success despite the unanswered unlock.
                    Assert.True((bool)board.Connect());
                    // With Code null on the host, the prompt for a code is still recorded among
                    // its messages.
                    Assert.Contains("Код доступа", host.Messages);
                    // No unlock answer leaves the board at Guest rights.
                    Assert.Equal(AccessLevel.Guest, board.BlockInfo.Access);
                    // The driver can be taken within 100 ms, so the failed unlock did not leave it
                    // held; it is released at once.
                    Assert.True(board.Driver.Wait(100, "test"));
                    board.Driver.Release();
                    // The board's log keeps the Unlock request with its Timeout status.
                    Assert.Contains(board.Loggger.List, f => f.Request.Command.ToString() == "Unlock" && f.Answer.Status == CommandStatus.Timeout);
                }
                finally
                {
                    board.Dispose();
                    ForgetCodes(host, UserKey);
                }
            }
        }
    }
}
