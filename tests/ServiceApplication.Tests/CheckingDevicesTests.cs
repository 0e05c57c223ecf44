/*
 * Runs xUnit tests on the device-checking libraries: each library plays a check on a bench made of
 * the fake meter, controller and contact tester defined here, or in one case on a HART simulator
 * process. Each test gets a fresh FormMain and MainControl host and builds its devices through the
 * plugin infos or MainControl.GetLibrary. It drives the check screens by setting meter values,
 * calling GotoCheckPoint and invoking private timer and button handlers through reflection. It
 * then asserts the rows written to the points tables. Tests that save a check first call
 * UseDatabase, which points the SQLite layer at a temporary file that Dispose deletes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Check.Common;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using Xunit;
using TransducerNs = ServiceApplication.Devices.Transducer;
using ManometerNs = ServiceApplication.Devices.IndustrialManometer;
using StandartNs = ServiceApplication.Devices.StandartManometer;
using RelayNs = ServiceApplication.Devices.PressureRelay;
using RadarNs = ServiceApplication.Devices.Radar;
using PneumaticNs = ServiceApplication.Devices.PneumaticOutputTransduser;

namespace ServiceApplication.Tests
{
    // Измеритель для стенда проверки: переменная, значение которой задаёт тест.
    public class CheckingTestMeter : DeviceBase, IDeviceMeasuring
    {
        /// <summary>
        /// Public so a test can write the reading into SubValues["Value"] before handing the
        /// variable to the device under check.
        /// </summary>
        public Variable Var;
        /// <summary>
        /// When set, SetZero throws a TimeoutException instead of returning, which makes the
        /// zeroing path fail.
        /// </summary>
        public bool ZeroFails;
        /// <summary>
        /// The variable allows only the one unit it is given and selects that unit, so the device
        /// reads every stored value in that unit, for example pascals or milliamperes.
        /// </summary>
        public CheckingTestMeter(IHostWindow host, Guid varId, HartUnits units) : base(host)
        {
            Var = new Variable(varId, "V", "V", new HartUnits[] { units });
            Var.UsedUnits = units;
        }
        public override DeviceAbilities Abilities { get { return DeviceAbilities.Zero; } }
        public bool GetValue(Guid varId) { return true; }
        /// <summary>
        /// Every other method of this meter returns true without doing anything, so a test can only
        /// change the reading and the zeroing result.
        /// </summary>
        public bool SetZero(Guid varId) { if (ZeroFails) throw new TimeoutException(); return true; }
        public bool GetLastValue() { return true; }
        public bool SetUnits(HartUnits units) { return true; }
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv) { return true; }
        /// <summary>
        /// Reports a fixed accuracy of 0.02 and adds one description line; the resistor test adds
        /// this 0.02 to the resistor's own accuracy.
        /// </summary>
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions) { accuracy = 0.02; descriptions.Add("вольтметр"); return true; }
        public string GetDescription() { return "meter"; }
        public Guid[] SupportedSignals { get { return new Guid[] { Var.VarId }; } }
        /// <summary>
        /// Returns null for any signal other than the one made in the constructor.
        /// </summary>
        public Variable GetVariable(Guid varId) { return varId == Var.VarId ? Var : null; }
    }

    // Задатчик для стенда проверки: готовность и признак реверса задаёт тест.
    public class CheckingTestController : DeviceBase, IDeviceController
    {
        /// <summary>
        /// Returned by both GetReady and Ready; the relay test clears it so that a timer tick
        /// records the contact but does not fix the point.
        /// </summary>
        public bool IsReady = true;
        /// <summary>
        /// Set only by Abort, so a test can check that the device stopped the controller after its
        /// last point.
        /// </summary>
        public bool Aborted;
        private readonly Variable mVar;
        /// <summary>
        /// Enumerates the load points of the series passed to the constructor; the contact test
        /// moves it with MoveTo to pick the direction of travel.
        /// </summary>
        private readonly RangesEnumerator mEnum;
        public CheckingTestController(IHostWindow host, XmlDocument series) : base(host)
        {
            mVar = new Variable(Variable.PressureId, "P", "P", new HartUnits[] { HartUnits.kilopascals });
            mVar.XmlLoadSeries = series;
            mEnum = new RangesEnumerator(mVar, true);
        }
        public override DeviceAbilities Abilities { get { return DeviceAbilities.ComputerControlled; } }
        public bool SetValue(LoadPoint urv, LoadPoint lrv, LoadPoint value) { return true; }
        public bool ChangeValue(LoadPoint fromValue, LoadPoint toValue, bool quickly) { return true; }
        public void Purge() { }
        public bool GetReady() { return IsReady; }
        public bool Ready { get { return IsReady; } }
        public bool GetValue(Guid varId) { return true; }
        public SignalControllerOptions ControllerOptions { get; set; }
        public void InitializeEnumerator() { }
        public bool SetupNextPoint() { return true; }
        public Variable SetupPointValue { get { return mVar; } }
        /// <summary>
        /// Returns false, so the controller never advances by itself and the tests choose each
        /// point with GotoCheckPoint.
        /// </summary>
        public bool GotoNextPoint() { return false; }
        public void Abort() { Aborted = true; }
        public void SetReady(bool isReadyEnabled) { }
        public void SetReady(bool isReadyEnabled, bool isReadyKept) { }
        public RangesEnumerator Enum { get { return mEnum; } }
        /// <summary>
        /// Handlers are dropped on subscribe, so this event is never raised.
        /// </summary>
        public event EventHandler<PointSelectedEventArgs> PointSelected { add { } remove { } }
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv) { return true; }
        public Guid[] SupportedSignals { get { return new Guid[] { mVar.VarId }; } }
        /// <summary>
        /// Returns the pressure variable whatever id is asked for.
        /// </summary>
        public Variable GetVariable(Guid varId) { return mVar; }
    }

    // Тестер контактов: состояния каналов задаёт тест.
    public class CheckingTestContacts : IContactTester
    {
        /// <summary>
        /// Eight channels, all open at first; GetState throws IndexOutOfRangeException for an index
        /// outside 0..7.
        /// </summary>
        public bool[] States = new bool[8];
        public bool GetState(int index) { return States[index]; }
        public bool Read() { return true; }
    }

    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never share
    /// Database.Instance, ObjectsContainer.Instance or the plugin list at the same time.
    /// </summary>
    [Collection("Database")]
    public class CheckingDevicesTests : IDisposable
    {
        private readonly FormMain mForm;
        private readonly MainControl mMain;
        private readonly Form mScreen;
        /// <summary>
        /// Each test gets its own file name in the temp folder, because xUnit builds a new instance
        /// of this class for every test.
        /// </summary>
        private readonly string mDatabaseFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "checking-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// The SQLite options are a shared saved container, so the previous file name is kept here
        /// and put back by Dispose.
        /// </summary>
        private string mSavedDatabaseFile;
        /// <summary>
        /// Dispose restores and deletes the database only when UseDatabase ran.
        /// </summary>
        private bool mDatabaseUsed;

        /// <summary>
        /// Every test starts with a new main form and host, so devices made by one test are not
        /// seen by the next.
        /// </summary>
        public CheckingDevicesTests()
        {
            mForm = new FormMain();
            mMain = new MainControl(mForm);
            // Окно теста не закрывает MainControl; его финализатор очистил бы общий контейнер
            // библиотек и закрыл приборы теста, идущего в это время.
            GC.SuppressFinalize(mMain);
            // A 1000 by 800 form that hosts the check screen, so its controls are laid out at a
            // usable size.
            mScreen = new Form();
            mScreen.Size = new System.Drawing.Size(1000, 800);
        }

        // База поверок - своя на тест; слой SQLite программа находит в своей папке.
        private void UseDatabase()
        {
            mDatabaseUsed = true;
            // Plugins keeps its list private, so reflection reads it; the SQLite layer is added
            // only when no plugin with its Guid is already there, which keeps the list free of
            // duplicates across tests.
            var list = (List<IPluginInfo>)typeof(Plugins).GetField("mPluginsInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Plugins.Instance);
            if (!Plugins.Instance.Contains(new ServiceApplication.DB.SQLite.PluginInfo().Guid))
                list.Add(new ServiceApplication.DB.SQLite.PluginInfo());
            // Database.Instance may have been made before the layer was in the list.
            Database.Instance.SelectDriver(new ServiceApplication.DB.SQLite.PluginInfo().Name);
            // The SQLite options store one database file for the whole process, so the old value
            // is saved before it is switched to this test's file.
            mSavedDatabaseFile = SavedContainer<ServiceApplication.DB.SQLite.Options>.Instance.DatabaseFile;
            SavedContainer<ServiceApplication.DB.SQLite.Options>.Instance.DatabaseFile = mDatabaseFile;
            string error;
            // Fails the test with the returned error text if the new file cannot be opened, before
            // any query runs.
            Assert.True(Database.Instance.ConnectionTest(out error), error);
        }

        /// <summary>
        /// The forms are disposed in every case; the database steps after them run only when
        /// UseDatabase was called.
        /// </summary>
        public void Dispose()
        {
            mScreen.Dispose();
            mForm.Dispose();
            if (!mDatabaseUsed)
                return;
            SavedContainer<ServiceApplication.DB.SQLite.Options>.Instance.DatabaseFile = mSavedDatabaseFile;
            // Pooled connections keep the file open; clearing the pools lets the delete that
            // follows succeed.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            // A file still locked is left behind rather than failing the test.
            try { System.IO.File.Delete(mDatabaseFile); } catch (System.IO.IOException) { }
        }

        /// <summary>
        /// Returns the rows that the SQL selects, in a table shaped by the layer's template for
        /// that table name.
        /// </summary>
        private static DataTable Query(string table, string sql)
        {
            object client = new object();
            DataSet data = new DataSet();
            // The DataSet must already hold a table named after the database table, because
            // GetTable fills the table it finds by that name.
            data.Tables.Add(Database.Instance.GetTableTemplate(table));
            // The new object is the client token; the same token is passed to Close in the finally
            // block, so the connection is released even when the query assertion throws.
            Assert.True(Database.Instance.Open(client));
            try { Assert.True(Database.Instance.GetTable(sql, data, table)); }
            finally { Database.Instance.Close(client); }
            return data.Tables[table];
        }

        /// <summary>
        /// Runs one statement that returns no rows, with the same open and close pairing as Query.
        /// </summary>
        private static void Execute(string sql)
        {
            object client = new object();
            Assert.True(Database.Instance.Open(client));
            try { Assert.True(Database.Instance.ExecuteNonQuery(sql)); }
            finally { Database.Instance.Close(client); }
        }

        /// <summary>
        /// Gives the invariant text form of a unit, as used in the units attributes of load series
        /// XML.
        /// </summary>
        private static string Units(HartUnits units)
        {
            return GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToInvariantString(units);
        }

        // Ряд точек нагрузки в формате Variable.XmlLoadSeries.
        private static XmlDocument Series(bool back, params double[] points)
        {
            return Series(HartUnits.kilopascals, back, points);
        }

        /// <summary>
        /// Builds one range and one subrange, both 0..100 in the given units, with one point
        /// element per value. For example, back true with 0, 50, 100 gives a range marked
        /// back="True" and three points.
        /// </summary>
        private static XmlDocument Series(HartUnits units, bool back, params double[] points)
        {
            string kpa = Units(units);
            // The bool is formatted by its own ToString, so back is written as "True" or "False".
            string xml = string.Format("<data><range urv=\"100\" lrv=\"0\" units=\"{0}\" back=\"{1}\"><subrange urv=\"100\" lrv=\"0\" units=\"{0}\">", kpa, back);
            foreach (double p in points)
                xml += string.Format(CultureInfo.InvariantCulture, "<point units=\"{0}\">{1}</point>", kpa, p);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml + "</subrange></range></data>");
            return doc;
        }

        /// <summary>
        /// Gives the device a 0..100 kPa range, the same value for the accuracy and variation
        /// limits, and a new device id so saved checks of different tests never share a deviceId.
        /// </summary>
        private static void SetCommon(ICheckingDevice device, double accuracy)
        {
            device.CheckData.CommonInfo.URV = 100;
            device.CheckData.CommonInfo.LRV = 0;
            device.CheckData.CommonInfo.Units = HartUnits.kilopascals;
            device.CheckData.CommonInfo.AccuracyLimit = accuracy;
            device.CheckData.CommonInfo.VariationLimit = accuracy;
            device.CheckData.CommonInfo.DeviceId = Guid.NewGuid();
        }

        /// <summary>
        /// A bench with the given meters and a fake controller over the points 0, 50, 100 kPa with
        /// a reverse travel; the output meter may be null for devices that have no output signal.
        /// </summary>
        private CheckStateData Stand(CheckingTestMeter input, CheckingTestMeter output)
        {
            CheckStateData state = new CheckStateData();
            state.InputSignalMeasurer = input;
            state.OutputSignalMeasurer = output;
            state.InputSignalController = new CheckingTestController(mMain, Series(true, 0, 50, 100));
            // No pause after the controller reports ready, so a single timer tick can fix a point.
            state.ReadyDelay = 0;
            return state;
        }

        // Экран поверки прибора на форме, как его показывает FinalCheck.
        private Control ShowCheck(ICheckingDevice device)
        {
            // The state is set and InitFinalCheck called before GetCheckControl, so the screen is
            // built from the initialised check data.
            device.State = CurrentCheckState.ReadData;
            device.InitFinalCheck();
            Control control = device.GetCheckControl();
            control.Dock = DockStyle.Fill;
            mScreen.Controls.Add(control);
            mScreen.Show();
            // Pumps the message queue once so the shown form creates its handles and lays out the
            // screen before a test touches its controls.
            Application.DoEvents();
            return control;
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name throws NullReferenceException,
        /// because GetField then returns null.
        /// </summary>
        private static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        /// <summary>
        /// DeclaredOnly limits the search to methods declared on the concrete type of obj, so an
        /// inherited handler is not found and Invoke throws on the null method.
        /// </summary>
        private static void Call(object obj, string method, params object[] args)
        {
            obj.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Invoke(obj, args);
        }

        /// <summary>
        /// Puts the reading into the meter's variable and passes it to the device: signal true
        /// stores it as the measured output signal, false as the measured standard value.
        /// </summary>
        private static void Store(ICheckingDevice device, CheckingTestMeter meter, double value, bool signal)
        {
            meter.Var.SubValues["Value"].Value = value;
            if (signal)
                device.StoreMeasuredSignal(meter.Var);
            else
                device.StoreMeasuredValue(meter.Var);
        }

        /// <summary>
        /// The first loop covers only devices that GetLibrary returns; the radar is made directly
        /// through its PluginInfo, because GetLibrary gives null for it.
        /// </summary>
        [Fact]
        public void CheckingDevicesAreFoundByTagAndOpenWithoutLicence()
        {
            // 046 берёт поверяемые приборы по тегу "checking device" и создаёт их через хост.
            IPluginInfo[] open = { new TransducerNs.PluginInfo(), new ManometerNs.PluginInfo(), new StandartNs.PluginInfo(), new RelayNs.PluginInfo() };
            foreach (IPluginInfo info in open)
            {
                Assert.Contains("checking device", info.Tags);
                object device = mMain.GetLibrary(info);
                Assert.IsAssignableFrom<ICheckingDevice>(device);
                Assert.IsAssignableFrom<IDeviceMeasuring>(device);
            }
            // Уровнемер и пневматический преобразователь - за лицензией, создаются своим PluginInfo.
            Assert.Null(mMain.GetLibrary(new RadarNs.PluginInfo()));
            Assert.IsAssignableFrom<IDeviceMeasuring>(new RadarNs.PluginInfo().GetPluginInstance(mMain));
            Assert.IsAssignableFrom<ICheckingDevice>(new PneumaticNs.PluginInfo().GetPluginInstance(mMain));
            Assert.IsType<ServiceApplication.Devices.PressureSensor.PressureSensor>(new ServiceApplication.Devices.PressureSensor.PluginInfo().GetPluginInstance(mMain));
        }

        /// <summary>
        /// Loads a transducer from custom XML, checks the parsed values, then saves it and loads
        /// the result into a second instance to show the signal type and resistance survive the
        /// round trip.
        /// </summary>
        [Fact]
        public void TransducerRestoresItsSettingsFromInfoCustom()
        {
            var device = (TransducerNs.Transducer)mMain.GetLibrary(new TransducerNs.PluginInfo());
            string info = "<data><type>transducer</type><signalType>Voltage</signalType><firstSignalValue>1</firstSignalValue><lastSignalValue>5</lastSignalValue>"
                + "<resistance>250</resistance><power>36</power><loads>" + Series(true, 0, 25, 100).DocumentElement.InnerXml + "</loads></data>";
            device.LoadFromXml(info);
            Assert.Equal(1, device.FirstSignalValue);
            Assert.Equal(5, device.LastSignalValue);
            Assert.Equal(36, device.PowerSupplyVoltage);
            // The loads element holds the inner XML of a three-point series, so three point nodes
            // are expected.
            Assert.Equal(3, device.Pmeas.XmlLoadSeries.SelectNodes("//point").Count);
            var copy = (TransducerNs.Transducer)new TransducerNs.PluginInfo().GetPluginInstance(mMain);
            copy.LoadFromXml(device.SaveToXml());
            Assert.Equal(Hart.TransducerSignalType.Voltage, copy.SignalType);
            Assert.Equal(250, copy.Resistance);
        }

        /// <summary>
        /// Only the side effect of building the edit panel matters here: it must keep the Voltage
        /// signal type loaded from the XML.
        /// </summary>
        [Fact]
        public void TransducerEditPanelKeepsTheStoredVoltageOutput()
        {
            var device = (TransducerNs.Transducer)mMain.GetLibrary(new TransducerNs.PluginInfo());
            device.LoadFromXml("<data><type>transducer</type><signalType>Voltage</signalType><firstSignalValue>1</firstSignalValue><lastSignalValue>5</lastSignalValue></data>");
            device.GetCustomDataControl();
            Assert.Equal(Hart.TransducerSignalType.Voltage, device.SignalType);
        }

        /// <summary>
        /// With 0..100 kPa mapped to a 4..20 mA output, 50 kPa should give 4 + 0.5 * 16 = 12.0 mA,
        /// and a reading of 12.1 mA is (12.1 - 12.0) / 16 * 100 = 0.625 percent.
        /// </summary>
        [Fact]
        public void TransducerFixesPointsFromOutputSignalAndComputesVariation()
        {
            var device = (TransducerNs.Transducer)mMain.GetLibrary(new TransducerNs.PluginInfo());
            SetCommon(device, 1);
            device.Pmeas.XmlLoadSeries = Series(true, 0, 50, 100);
            device.CheckData.ConditionInfo.CheckMethod = CheckMethod.ByChecking;
            var input = new CheckingTestMeter(mMain, Variable.PressureId, HartUnits.pascals);
            var output = new CheckingTestMeter(mMain, Variable.CurrentId, HartUnits.milliamperes);
            // The input meter works in pascals and the device in kilopascals, so the stored 50000
            // Pa must show up as 50 in standartValue.
            device.CheckStateData = Stand(input, output);
            // With Autocheck on, the timer tick alone fixes the point, with no press of a fix
            // button.
            device.CheckStateData.Autocheck = true;
            var fixedPoints = new List<PointFixedEventArgs>();
            device.PointFixed += (s, e) => fixedPoints.Add(e);
            Control control = ShowCheck(device);
            // Calling the screen's private OnClick with this timer as sender plays one tick of its
            // update timer.
            Timer timer = Field<Timer>(control, "timerUpdate");

            // Прямой ход 50 кПа: эталон 50000 Па, выход 12.1 мА.
            device.GotoCheckPoint(new LoadPoint(50, HartUnits.kilopascals), false);
            Store(device, input, 50000, false);
            Store(device, output, 12.1, true);
            Call(control, "OnClick", timer, EventArgs.Empty);
            // Row 1 is the forward-travel row for 50 kPa, after the row for 0.
            DataRow forward = device.TablePoints.Rows[1];
            Assert.Equal(50.0, (double)forward["standartValue"]);
            Assert.Equal(12.1, (double)forward["electricValue"]);
            Assert.Equal(12.0, (double)forward["standartSignal"]);
            Assert.Equal(0.625, (double)forward["error"], 3);

            // Обратный ход: 11.9 мА, вариация по выходному сигналу (12.1 - 11.9) / 16 * 100.
            device.GotoCheckPoint(new LoadPoint(50, HartUnits.kilopascals), true);
            Store(device, output, 11.9, true);
            Call(control, "OnClick", timer, EventArgs.Empty);
            // Row 3 is the reverse-travel row for 50 kPa; the variation it holds comes from the
            // two output readings, not from the standard pressure.
            Assert.Equal(1.25, (double)device.TablePoints.Rows[3]["variation"], 3);
            Assert.Equal(2, fixedPoints.Count);
            // The check is not complete after two points, because the 0 and 100 kPa points are
            // still open.
            Assert.False(fixedPoints[1].CheckCompleted);
        }

        /// <summary>
        /// Saves a check whose 100 kPa point has an error of 1.875 against a limit of 1, so the
        /// saved check must be marked unsuccessful.
        /// </summary>
        [Fact]
        public void TransducerSavesTheCheckAndItsLoadSeries()
        {
            UseDatabase();
            var device = (TransducerNs.Transducer)mMain.GetLibrary(new TransducerNs.PluginInfo());
            SetCommon(device, 1);
            device.CheckData.CommonInfo.CheckIntervalYears = 1;
            device.Pmeas.XmlLoadSeries = Series(false, 0, 100);
            // SaveCheck works with a device that is already in check_devices, so the row is
            // written by hand with the device's own custom XML.
            Execute(string.Format("insert into check_devices (deviceId, typeId, infoCustom) values ('{0}', '{1}', '{2}')",
                device.CheckData.CommonInfo.DeviceId, device.PluginInfo.Guid, device.SaveToXml()));
            // Two finished points are written straight into the points table, so no check screen
            // is needed.
            device.TablePoints.Rows.Add(0, 0.0, 4.0, 0.0, 4.01, 0.0625, 0.0);
            device.TablePoints.Rows.Add(1, 100.0, 20.0, 100.0, 20.3, 1.875, 0.0);
            // InitFinalCheck runs before SaveCheck so the check data are set up for saving.
            device.InitFinalCheck();
            device.SaveCheck();

            DataTable checks = Query("check_checks", string.Format("select * from check_checks where deviceId = '{0}'", device.CheckData.CommonInfo.DeviceId));
            Assert.Single(checks.Rows);
            Assert.Equal(0L, Convert.ToInt64(checks.Rows[0]["successful"]));
            Assert.Contains("Погрешность превышает допустимые пределы.", device.CheckData.ResultsInfo.Comment);
            Assert.Contains("<error>1.875</error>", Convert.ToString(checks.Rows[0]["pointsTable"]));
            string info = Convert.ToString(Query("check_devices", string.Format("select * from check_devices where deviceId = '{0}'", device.CheckData.CommonInfo.DeviceId)).Rows[0]["infoCustom"]);
            var restored = (TransducerNs.Transducer)new TransducerNs.PluginInfo().GetPluginInstance(mMain);
            restored.LoadFromXml(info);
            // The custom XML read back from check_devices still holds the two-point load series of
            // the device.
            Assert.Equal(2, restored.Pmeas.XmlLoadSeries.SelectNodes("//point").Count);
        }

        /// <summary>
        /// The simulator answers a range of 0..100 kPa and a pressure of 50 kPa; the device range
        /// is later set to 160 to make the ranges differ.
        /// </summary>
        [Fact]
        public void TransducerReadsHartPvAndWarnsWhenItsRangeDiffers()
        {
            // Датчик HART на псевдотерминале (stubs/HartSimulator) за HART-модемом 012; 0..100 кПа, 50 кПа.
            string link = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "hart-" + Guid.NewGuid().ToString("N"));
            // The repository root is three folders up from the test assembly, where the simulator
            // script is found.
            string root = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(GetType().Assembly.Location), "..", "..", ".."));
            var sim = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("python3",
                string.Format("{0} --link {1} --pressure 50", System.IO.Path.Combine(root, "stubs", "HartSimulator", "hart_sim.py"), link)) { UseShellExecute = false });
            var modem = (ServiceApplication.Devices.HartModem.HartModem)new ServiceApplication.Devices.HartModem.PluginInfo().GetPluginInstance(mMain);
            var warnings = new List<string>();
            // Windows of earlier tests stay out of the count.
            var earlier = Application.OpenForms.Cast<Form>().ToArray();
            // A Windows Forms timer ticks on the UI thread, so it fires only while a message loop
            // runs, such as the modal loop of a message box shown by InitFinalCheck; each tick
            // records and closes every new window.
            var answerer = new Timer { Interval = 200 };
            answerer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f != mForm && f != mScreen && !earlier.Contains(f)) { warnings.Add(f.Text); f.Close(); }
            };
            try
            {
                // Waits up to 50 * 100 ms = 5 s for the simulator to create its link before the
                // modem opens it.
                for (int i = 0; i < 50 && !System.IO.File.Exists(link); i++)
                    System.Threading.Thread.Sleep(100);
                modem.PortName = link;
                // The transducer finds its modem by instance name in ObjectsContainer, so the
                // modem must be registered before HartCommunicator is set.
                ObjectsContainer.Instance.Add("HART-модем проверки датчика", modem);
                var device = (TransducerNs.Transducer)mMain.GetLibrary(new TransducerNs.PluginInfo());
                SetCommon(device, 0.5);
                device.HartCommunicator = modem.InstanceName;
                device.HartLongId = "3007001234";
                Assert.True(device.Connect());
                Assert.True(device.GetValue(Variable.PressureId));
                // The pressure read over HART must equal the 50 kPa the simulator was started
                // with, to three decimal places.
                Assert.Equal(50.0, device.GetVariable(Variable.PressureId).SubValues["Value"].Value, 3);

                answerer.Start();
                device.InitFinalCheck();
                // With URV 100, matching the simulator, no window is expected.
                Assert.Empty(warnings);
                device.CheckData.CommonInfo.URV = 160;
                device.InitFinalCheck();
                // With URV 160 the check shows exactly one window, with the title expected here.
                Assert.Equal(new[] { "Несоответсвие диапазонов" }, warnings);
            }
            finally
            {
                // The timer is disposed first so it cannot close anything while the modem and
                // simulator are shut down.
                answerer.Dispose();
                ObjectsContainer.Instance.Remove(modem);
                modem.Disconnect();
                // The simulator is killed and awaited for up to 5 s so its link is freed.
                sim.Kill();
                sim.WaitForExit(5000);
            }
        }

        [Fact]
        public void TransducerHartReadFailsWhenTheModemDoesNotAnswer()
        {
            // HART-модем не подключён: обмен не удаётся, давление не измерено.
            var modem = (ServiceApplication.Devices.HartModem.HartModem)new ServiceApplication.Devices.HartModem.PluginInfo().GetPluginInstance(mMain);
            // The modem is registered with no port name set, so any exchange it tries must fail.
            ObjectsContainer.Instance.Add("HART-модем без порта", modem);
            try
            {
                var device = (TransducerNs.Transducer)mMain.GetLibrary(new TransducerNs.PluginInfo());
                SetCommon(device, 0.5);
                device.HartCommunicator = modem.InstanceName;
                device.HartLongId = "3007001234";
                // Without an answer from the modem, GetValue must return false rather than throw.
                Assert.False(device.GetValue(Variable.PressureId));
            }
            finally
            {
                // Removing the modem keeps later tests from finding it in the shared container.
                ObjectsContainer.Instance.Remove(modem);
            }
        }

        [Fact]
        public void TransducerReportHasPointsTableAndChart()
        {
            var device = (TransducerNs.Transducer)mMain.GetLibrary(new TransducerNs.PluginInfo());
            SetCommon(device, 1);
            // The first row has no variation (DBNull), which the report must accept.
            device.TablePoints.Rows.Add(0, 0.0, 4.0, 0.0, 4.01, 0.0625, DBNull.Value);
            device.TablePoints.Rows.Add(1, 100.0, 20.0, 100.0, 19.9, -0.625, 0.0);
            device.TablePoints.Rows.Add(2, 0.0, 4.0, 0.0, 4.02, 0.125, 0.0625);
            XmlReportDocument report = device.GetReportData(ReportType.Report);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(report.GetXml());
            Assert.Equal("Протокол поверки датчика давления", doc.SelectSingleNode("/data/title").InnerText);
            Assert.Contains("Изм. вых. сигнал", doc.OuterXml);
            // One serie per chart line; the first and the third are expected to hold two points
            // each from these three rows.
            XmlNodeList series = doc.SelectNodes("/data/chart/points/serie");
            Assert.Equal(3, series.Count);
            Assert.Equal(2, series[0].ChildNodes.Count);
            Assert.Equal(2, series[2].ChildNodes.Count);
            // Building the report must leave the device's control set to its check details panel.
            Assert.IsType<TransducerNs.CheckDetails>(device.LibControl);
            // Колонки клонируются из одной колонки-шаблона, но у каждой свой заголовок.
            DataGridView grid = Field<DataGridView>(device.LibControl, "dgvPoints");
            Assert.Equal(grid.Columns.Count, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).Distinct().Count());
        }

        [Fact]
        public void ManometerFixesDialReadingAndShowsContactCheck()
        {
            var device = (ManometerNs.IndustrialManometer)mMain.GetLibrary(new ManometerNs.PluginInfo());
            // One preset of 40 is given for contact 1, so the screen includes the contacts part.
            device.LoadFromXml("<data><step>10</step><divisionCount>100</divisionCount><loads>" + Series(true, 0, 50, 100).DocumentElement.InnerXml
                + "</loads><presets><dataset><preset1><id>0</id><value>40</value></preset1></dataset></presets></data>");
            SetCommon(device, 1.5);
            device.CheckData.ConditionInfo.CheckMethod = CheckMethod.ByChecking;
            var input = new CheckingTestMeter(mMain, Variable.PressureId, HartUnits.kilopascals);
            // A manometer has no output signal, so only the input meter is given.
            device.CheckStateData = Stand(input, null);
            device.CheckStateData.ContactTester = new CheckingTestContacts();
            var fixedPoints = new List<PointFixedEventArgs>();
            device.PointFixed += (s, e) => fixedPoints.Add(e);
            Control control = ShowCheck(device);
            Assert.Contains(control.Controls.Cast<Control>(), c => c is ManometerNs.ElectricContactsControl);

            device.GotoCheckPoint(new LoadPoint(50, HartUnits.kilopascals), false);
            // The standard meter reads 49.8 kPa while the dial is then read as 50.5 kPa.
            Store(device, input, 49.8, false);
            Call(control, "OnClick", Field<Timer>(control, "timerUpdate"), EventArgs.Empty);
            // Plays an internal value change of the dial control to 50.5, as if the operator had
            // set the reading.
            Call(control, "OnScaleValueChanged", null, new ScaleMeter.ValueChangeEventArgs(ScaleMeter.ValueChangeEventSource.vcesInternal, 50.5, 50.5));
            Call(control, "OnClick", Field<Button>(control, "bFixPoint"), EventArgs.Empty);
            DataRow row = device.TablePoints.Rows[1];
            Assert.Equal(50.5, (double)row["scaleValue"]);
            // The expected 0.7 matches 50.5 - 49.8 over the 100 kPa span, in percent.
            Assert.Equal(0.7, (double)row["error"], 3);
            Assert.Single(fixedPoints);
        }

        [Fact]
        public void ManometerZeroingThatFailsFreesTheMeasurer()
        {
            // The database is used here because the check screen reaches the database while it is
            // set up.
            UseDatabase();
            var device = (ManometerNs.IndustrialManometer)mMain.GetLibrary(new ManometerNs.PluginInfo());
            device.LoadFromXml("<data><step>10</step><divisionCount>100</divisionCount><loads>" + Series(true, 0, 50, 100).DocumentElement.InnerXml + "</loads></data>");
            SetCommon(device, 1.5);
            // The measurer throws from SetZero, so the zeroing started by the button fails.
            device.CheckStateData = Stand(new CheckingTestMeter(mMain, Variable.PressureId, HartUnits.kilopascals) { ZeroFails = true }, null);
            Control control = ShowCheck(device);
            Call(control, "OnClick", Field<Button>(control, "bSetZero"), EventArgs.Empty);
            // Waits up to 5 s for the screen to clear its zeroing thread field after the failure.
            for (int i = 0; i < 50 && Field<System.Threading.Thread>(control, "mSetZeroThread") != null; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Null(Field<System.Threading.Thread>(control, "mSetZeroThread"));
            // With a zero wait, the measurer must be free at once, so the failed zeroing has to
            // release it.
            Assert.True(device.CheckStateData.WaitPressureMeasurer(0, "test"));
        }

        [Fact]
        public void ManometerWithoutPointsIsNotCertified()
        {
            // No load series and no points are set up, so SaveCheck has nothing fixed to judge.
            UseDatabase();
            var device = (ManometerNs.IndustrialManometer)mMain.GetLibrary(new ManometerNs.PluginInfo());
            SetCommon(device, 1.5);
            device.SaveCheck();
            Assert.False(device.CheckData.ResultsInfo.Success);
            Assert.Contains("Зафиксированы не все поверочные точки.", device.CheckData.ResultsInfo.Comment);
        }

        /// <summary>
        /// The range is 100..200 kPa while the graduation table starts at 0; the expected middle
        /// point "150" matches 100 plus the graduation point 50.
        /// </summary>
        [Fact]
        public void StandartManometerBuildsLoadPointsFromGraduationAboveLowerLimit()
        {
            var device = (StandartNs.StandartManometer)mMain.GetLibrary(new StandartNs.PluginInfo());
            device.CheckData.CommonInfo.URV = 200;
            device.CheckData.CommonInfo.LRV = 100;
            device.CheckData.CommonInfo.Units = HartUnits.kilopascals;
            device.LoadFromXml("<data><step>10</step><divisionCount>100</divisionCount><graduationTable><DocumentElement>"
                + "<graduation><point>0</point><value>0</value></graduation><graduation><point>50</point><value>50.1</value></graduation>"
                + "<graduation><point>100</point><value>99.9</value></graduation></DocumentElement></graduationTable></data>");
            XmlNodeList points = device.Pmeas.XmlLoadSeries.SelectNodes("//point");
            Assert.Equal(3, points.Count);
            Assert.Equal("150", points[1].InnerText);
            // With the graduation table loaded, the device data must count as valid.
            Assert.True(device.IsDataValid);
        }

        [Fact]
        public void StandartManometerErrorIsInDivisionsAgainstGraduation()
        {
            UseDatabase();
            var device = (StandartNs.StandartManometer)mMain.GetLibrary(new StandartNs.PluginInfo());
            SetCommon(device, 0.4);
            // Equal temperatures are set so the check runs at normal conditions.
            device.CheckData.ConditionInfo.Temperature = 20;
            device.CheckData.ConditionInfo.TemperatureNormal = 20;
            // The graduation gives 50.2 at point 50, so a dial reading of 50 is compared with that
            // value.
            device.LoadFromXml("<data><step>10</step><divisionCount>100</divisionCount><graduationTable><DocumentElement>"
                + "<graduation><point>0</point><value>0</value></graduation><graduation><point>50</point><value>50.2</value></graduation>"
                + "<graduation><point>100</point><value>100</value></graduation></DocumentElement></graduationTable></data>");
            var input = new CheckingTestMeter(mMain, Variable.PressureId, HartUnits.kilopascals);
            device.CheckStateData = Stand(input, null);
            var fixedPoints = new List<PointFixedEventArgs>();
            device.PointFixed += (s, e) => fixedPoints.Add(e);
            Control control = ShowCheck(device);
            device.GotoCheckPoint(new LoadPoint(50, HartUnits.kilopascals), false);
            Store(device, input, 50, false);
            Call(control, "OnClick", Field<Timer>(control, "timerUpdate"), EventArgs.Empty);
            // Setting the NumericUpDown plays the operator typing the scale reading before
            // pressing the fix button.
            Field<NumericUpDown>(control, "tbScaleValue").Value = 50;
            Call(control, "OnClick", Field<Button>(control, "bFixPoint"), EventArgs.Empty);
            DataRow row = device.TablePoints.Rows[1];
            Assert.Equal(50.0, (double)row["standartValue"]);
            // The expected 0.2 matches the gap between the graduation value 50.2 and the standard
            // 50.
            Assert.Equal(0.2, (double)row["error"], 3);
            Assert.Single(fixedPoints);
        }

        // Данные эталонного манометра с градуировкой: оператор отказывается пересчитать таблицу,
        // сохранённые число делений и шаг остаются.
        [Fact]
        public void StandartManometerInfoKeepsStoredDivisionsWhenRecalculationIsDeclined()
        {
            var device = (StandartNs.StandartManometer)mMain.GetLibrary(new StandartNs.PluginInfo());
            device.LoadFromXml("<data><step>20</step><divisionCount>250</divisionCount><graduationTable><DocumentElement>"
                + "<graduation><point>0</point><value>0</value></graduation><graduation><point>120</point><value>120.5</value></graduation>"
                + "<graduation><point>240</point><value>240</value></graduation></DocumentElement></graduationTable></data>");
            // Answers No to the first modal window and stops itself first, so only one dialog is
            // answered.
            var answerNo = new Timer { Interval = 100 };
            answerNo.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (box != null)
                {
                    answerNo.Stop();
                    box.DialogResult = DialogResult.No;
                }
            };
            answerNo.Start();
            // Building the edit panel is what asks whether to recalculate, so the timer must run
            // before this call.
            device.GetCustomDataControl();
            answerNo.Dispose();
            Assert.Equal(250, device.DivisionCount);
            Assert.Equal(20, device.Step);
            // The panel taken out by GetCustomDataControl is handed back at the end.
            device.ReturnCustomDataControl();
        }

        [Fact]
        public void RelayRecordsContactSwitchingAndFixesEachPoint()
        {
            var device = (RelayNs.PressureRelay)mMain.GetLibrary(new RelayNs.PluginInfo());
            // Two points, 0 and 100 kPa, with a reverse travel; contact 1 is read from channel 1
            // of the contact tester.
            device.LoadFromXml("<data><type>industrial</type><loads>" + Series(true, 0, 100).DocumentElement.InnerXml + "</loads></data>");
            SetCommon(device, 1);
            device.ContactChannel1 = "contacts : 1";
            var input = new CheckingTestMeter(mMain, Variable.PressureId, HartUnits.kilopascals);
            var contacts = new CheckingTestContacts();
            device.CheckStateData = Stand(input, null);
            device.CheckStateData.ContactTester = contacts;
            // The bench controller is kept so the test can switch its readiness between ticks.
            var controller = (CheckingTestController)device.CheckStateData.InputSignalController;
            var fixedPoints = new List<PointFixedEventArgs>();
            device.PointFixed += (s, e) => fixedPoints.Add(e);
            Control control = ShowCheck(device);
            Timer timer = Field<Timer>(control, "timerUpdate");

            // Давление растёт к 100 кПа, контакт 1 замыкается при 99.2 кПа.
            controller.IsReady = false;
            device.GotoCheckPoint(new LoadPoint(100, HartUnits.kilopascals), false);
            Store(device, input, 99.2, false);
            contacts.States[1] = true;
            Call(control, "OnClick", timer, EventArgs.Empty);
            Assert.Empty(fixedPoints);
            // Once ready, the next tick fixes the point, and PointFixed reports the 100 kPa
            // setpoint.
            controller.IsReady = true;
            Call(control, "OnClick", timer, EventArgs.Empty);
            DataRow row = device.TableContactPoints1.Rows[1];
            Assert.Equal(99.2, (double)row["pressureUp"]);
            // The expected -0.8 matches 99.2 - 100 over the 100 kPa span, in percent.
            Assert.Equal(-0.8, (double)row["errorUp"], 3);
            Assert.Single(fixedPoints);
            Assert.Equal(100, fixedPoints[0].Point.Value);
        }

        /// <summary>
        /// Runs the same contact walk on a relay and on a manometer; each must abort its controller
        /// and save one check once both contacts are measured up and down.
        /// </summary>
        [Fact]
        public void ContactChecksAreSavedOnceBothContactsAreMeasuredUpAndDown()
        {
            UseDatabase();
            var relay = (RelayNs.PressureRelay)mMain.GetLibrary(new RelayNs.PluginInfo());
            relay.LoadFromXml("<data><type>industrial</type><loads>" + Series(true, 0, 100).DocumentElement.InnerXml + "</loads></data>");
            relay.ContactChannel1 = "contacts : 1";
            relay.ContactChannel2 = "contacts : 2";
            var manometer = (ManometerNs.IndustrialManometer)mMain.GetLibrary(new ManometerNs.PluginInfo());
            manometer.LoadFromXml("<data><step>10</step><divisionCount>100</divisionCount><loads>" + Series(true, 0, 100).DocumentElement.InnerXml
                + "</loads><presets><dataset><preset1><id>0</id><value>40</value></preset1><preset2><id>0</id><value>60</value></preset2></dataset></presets></data>");
            manometer.ContactChannel1 = "contacts : 1";
            manometer.ContactChannel2 = "contacts : 2";
            foreach (ICheckingDevice device in new ICheckingDevice[] { relay, manometer })
            {
                SetCommon(device, 1);
                var contacts = new CheckingTestContacts();
                device.CheckStateData = Stand(new CheckingTestMeter(mMain, Variable.PressureId, HartUnits.kilopascals), null);
                device.CheckStateData.ContactTester = contacts;
                var controller = (CheckingTestController)device.CheckStateData.InputSignalController;
                Control control = ShowCheck(device);
                // The manometer keeps its contact grids in a child ElectricContactsControl; the
                // relay screen holds them itself.
                Control part = control.Controls.Cast<Control>().FirstOrDefault(c => c is ManometerNs.ElectricContactsControl) ?? control;
                // Каждая уставка обоих контактов срабатывает на прямом и на обратном ходе.
                foreach (bool reverse in new[] { false, true })
                {
                    // Places the bench controller at the first point of the forward or the reverse
                    // travel.
                    controller.Enum.MoveTo(reverse, 0, 0);
                    for (int k = 1; k <= 2; k++)
                    {
                        DataGridView grid = Field<DataGridView>(part, "dgvPresets" + k);
                        // Rows whose preset cell is not a double are skipped; ToArray takes a copy
                        // because the grid may change during the ticks.
                        foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["preset"].Value is double).ToArray())
                        {
                            grid.CurrentCell = row.Cells[0];
                            // Each preset toggles its contact, so every tick sees a change of
                            // state to record for the selected row.
                            contacts.States[k] = !contacts.States[k];
                            Call(part, "OnClick", Field<Timer>(part, "timerUpdate"), EventArgs.Empty);
                        }
                    }
                }
                // After the last reverse switch the device must have aborted the controller, which
                // ends the check.
                Assert.True(controller.Aborted);
                Assert.Single(Query("check_checks", string.Format("select * from check_checks where deviceId = '{0}'", device.CheckData.CommonInfo.DeviceId)).Rows);
            }
        }

        /// <summary>
        /// Over 0..10 m on 4..20 mA, 12.16 mA gives (12.16 - 4) / 16 * 10 = 5.1 m and 11.84 mA
        /// gives 4.9 m, so the error is 0.1 m and the variation 0.2 m.
        /// </summary>
        [Fact]
        public void RadarComputesDistanceErrorAndChecksVariationAgainstItsLimit()
        {
            // Made directly through its PluginInfo, because GetLibrary gives null for the radar.
            var device = (RadarNs.Radar)new RadarNs.PluginInfo().GetPluginInstance(mMain);
            SetCommon(device, 0.5);
            // SetCommon sets kilopascals; the units and URV are then changed to 0..10 m.
            device.CheckData.CommonInfo.Units = HartUnits.meters;
            device.CheckData.CommonInfo.URV = 10;
            device.Dmeas.XmlLoadSeries = Series(HartUnits.meters, true, 0, 5, 10);
            var input = new CheckingTestMeter(mMain, Variable.DistanceId, HartUnits.meters);
            var output = new CheckingTestMeter(mMain, Variable.CurrentId, HartUnits.milliamperes);
            device.CheckStateData = Stand(input, output);
            Control control = ShowCheck(device);
            Timer timer = Field<Timer>(control, "timerUpdate");
            Button fix = Field<Button>(control, "bFixPoint");

            // 5 м по эталону; 12.16 мА на прямом ходе (5.1 м), 11.84 мА на обратном (4.9 м).
            device.GotoCheckPoint(new LoadPoint(5, HartUnits.meters), false);
            Store(device, input, 5, false);
            Store(device, output, 12.16, true);
            Call(control, "OnClick", timer, EventArgs.Empty);
            // This screen fixes a point only when its fix button is pressed after the tick.
            Call(control, "OnClick", fix, EventArgs.Empty);
            device.GotoCheckPoint(new LoadPoint(5, HartUnits.meters), true);
            Store(device, output, 11.84, true);
            Call(control, "OnClick", timer, EventArgs.Empty);
            Call(control, "OnClick", fix, EventArgs.Empty);
            Assert.Equal(0.1, (double)device.TablePoints.Rows[1]["error"], 4);
            Assert.Equal(0.2, (double)device.TablePoints.Rows[3]["variation"], 4);
            // Вариация 0.2 м в пределе 0.55 м, хотя больше погрешности 0.1 м.
            DataGridView grid = Field<DataGridView>(control, "dgvPoints");
            // An empty ErrorText means the grid did not mark the variation as out of its limit.
            Assert.Equal(string.Empty, grid.Rows[3].Cells["variation"].ErrorText);
            // Свои заголовок и формат у каждой колонки, клонированной из шаблона.
            Assert.Equal(grid.Columns.Count, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).Distinct().Count());
            // The point column must not carry the format of the template it was cloned from.
            Assert.Equal(string.Empty, grid.Columns["point"].DefaultCellStyle.Format);
        }

        // Уровнемер в мм на стенде из виртуального задатчика расстояния (039) и рулетки (032) в метрах:
        // проверка строит ряд точек задатчика, экран поверки переводит расстояние рулетки в мм.
        [Fact]
        public void RadarInMillimetresIsCheckedWithTheDistanceControllerAndRouletteInMetres()
        {
            var device = (RadarNs.Radar)new RadarNs.PluginInfo().GetPluginInstance(mMain);
            SetCommon(device, 0.5);
            device.CheckData.CommonInfo.Units = HartUnits.millimeters;
            device.CheckData.CommonInfo.URV = 10000;
            // The load series is written in millimetres: 0, 5000 and 10000 mm with a reverse
            // travel.
            device.Dmeas.XmlLoadSeries = new XmlDocument();
            device.Dmeas.XmlLoadSeries.LoadXml("<data><range urv='10000' lrv='0' units='millimeters' back='True'><subrange urv='10000' lrv='0' units='millimeters'>"
                + "<point units='millimeters'>0</point><point units='millimeters'>5000</point><point units='millimeters'>10000</point></subrange></range></data>");
            var controller = (IDeviceController)new ServiceApplication.Devices.VirtualDistanceController.PluginInfo().GetPluginInstance(mMain);
            var roulette = (ServiceApplication.Devices.Roulette.VirtualRoulette)new ServiceApplication.Devices.Roulette.Classes.PluginInfo().GetPluginInstance(mMain);
            // The library of the pneumatic output check supplies the check schema that turns the
            // device's series into the controller's points.
            var lib = (ServiceApplication.PneumaticOutputCheck.LibCheck)new ServiceApplication.PneumaticOutputCheck.PluginInfo().GetPluginInstance(mMain);
            lib.CheckSchema.CheckingDeviceList.Add(device);
            lib.ObjectInstanceCollection.Add(device);
            lib.ObjectInstanceCollection.Add((ILibraryControl)controller);
            // The virtual controller is wrapped in a decorator manager with an empty list of
            // names, so the schema sees it as its input controller.
            lib.CheckSchema.InputSignalController = new ServiceApplication.PneumaticOutputCheck.SlaveDeviceControllerDecoratorManager(
                new ServiceApplication.PneumaticOutputCheck.DeviceControllerDecorator(controller), new ComboBox(), lib, new string[0], new string[0]);
            string[] messages;
            // On failure the returned messages become the assertion text.
            Assert.True(lib.CheckSchema.InitializeInputSignalControllerLoadPoints(out messages), string.Join(" ", messages));
            Assert.Equal(3, controller.GetVariable(Variable.DistanceId).XmlLoadSeries.SelectNodes("//point").Count);

            var output = new CheckingTestMeter(mMain, Variable.CurrentId, HartUnits.milliamperes);
            // This bench has no ReadyDelay set and uses the real virtual controller and roulette
            // in place of the fake ones.
            device.CheckStateData = new CheckStateData { InputSignalController = controller, InputSignalMeasurer = roulette, OutputSignalMeasurer = output };
            Control control = ShowCheck(device);
            Timer timer = Field<Timer>(control, "timerUpdate");
            // Такт экрана до того, как сохранено расстояние эталона.
            Call(control, "OnClick", timer, EventArgs.Empty);

            // Вторая точка задатчика - 5000 мм; рулетка показывает 5 м, ток 12.0008 мА (5000.5 мм).
            controller.GotoNextPoint();
            controller.GotoNextPoint();
            // The check point is taken from the controller's current point value and units, so the
            // device and controller agree on the point.
            device.GotoCheckPoint(new LoadPoint(controller.SetupPointValue.SubValues["Point"].Value, controller.SetupPointValue.UsedUnits), false);
            Form emulator = Field<Form>(roulette, "mForm");
            // Zero instability makes the emulated roulette return exactly the set distance.
            Field<NumericUpDown>(emulator, "numInstabilityValue").Value = 0;
            Field<NumericUpDown>(emulator, "numDistanceValue").Value = 5;
            // Polls up to 50 times, pumping messages and sleeping 20 ms each time, until the
            // roulette reports 5 m within 1e-6.
            for (int i = 0; i < 50 && Math.Abs(roulette.Dmeas.SubValues["Value"].Value - 5) > 1e-6; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
                roulette.GetValue(Variable.DistanceId);
            }
            device.StoreMeasuredValue(roulette.Dmeas);
            // 12.0008 mA gives (12.0008 - 4) / 16 * 10000 = 5000.5 mm, so the error is 0.5 mm
            // against the 5000 mm standard.
            Store(device, output, 12.0008, true);
            Call(control, "OnClick", timer, EventArgs.Empty);
            Call(control, "OnClick", Field<Button>(control, "bFixPoint"), EventArgs.Empty);
            // The 5 m from the roulette must be stored as 5000 in the millimetre points table.
            Assert.Equal(5000.0, (double)device.TablePoints.Rows[1]["standartValue"]);
            Assert.Equal(0.5, (double)device.TablePoints.Rows[1]["error"], 4);
            // The device and controller are taken out of the library's shared collection and the
            // roulette emulator is disposed.
            lib.ObjectInstanceCollection.Remove(device);
            lib.ObjectInstanceCollection.Remove((ILibraryControl)controller);
            roulette.Dispose();
        }

        [Fact]
        public void PneumaticTransducerComputesOutputErrorAndUnsignedVariation()
        {
            var device = (PneumaticNs.PneumaticOutputTransduserLib)new PneumaticNs.PluginInfo().GetPluginInstance(mMain);
            SetCommon(device, 1);
            device.PressureVariable.XmlLoadSeries = Series(true, 0, 25, 100);
            var input = new CheckingTestMeter(mMain, Variable.PressureId, HartUnits.kilopascals);
            // Output pressure is read by a second fake pressure meter, separate from the input
            // one.
            var output = new CheckingTestMeter(mMain, Variable.PressureId, HartUnits.kilopascals);
            device.CheckStateData = Stand(input, output);
            var fixedPoints = new List<PointFixedEventArgs>();
            device.PointFixed += (s, e) => fixedPoints.Add(e);
            Control control = ShowCheck(device);
            Button fix = Field<Button>(control, "bFixPoint");

            // 25 кПа на входе даёт расчётные 40 кПа на выходе (20..100); измерено 40.6 и 39.8.
            device.GotoCheckPoint(new LoadPoint(25, HartUnits.kilopascals), false);
            Store(device, input, 25, false);
            Store(device, output, 40.6, true);
            // This screen's fix handler is bFixPoint_Click, called with the button as sender.
            Call(control, "bFixPoint_Click", fix, EventArgs.Empty);
            device.GotoCheckPoint(new LoadPoint(25, HartUnits.kilopascals), true);
            Store(device, output, 39.8, true);
            Call(control, "bFixPoint_Click", fix, EventArgs.Empty);
            // The magnitude of -0.75 matches 0.6 kPa of the 80 kPa output span.
            Assert.Equal(-0.75, (double)device.PointsDataTable.Rows[1]["error"], 3);
            // Вариация ровно на пределе 1 % (округлена, как у 015) - в пределе.
            Assert.Equal(1.0, (double)device.PointsDataTable.Rows[3]["variation"]);
            Assert.Equal(string.Empty, Field<DataGridView>(control, "pointsViewTable").Rows[3].Cells["variation"].ErrorText);
            // Both the forward and the reverse point at 25 kPa raise PointFixed.
            Assert.Equal(2, fixedPoints.Count);
        }

        [Fact]
        public void StandardResistorMeasuresCurrentWithChosenVoltmeter()
        {
            // The resistor gets its current from a voltmeter that it finds by instance name in
            // ObjectsContainer.
            var resistor = (ServiceApplication.Devices.StandardResistor.StandardResistor)new ServiceApplication.Devices.StandardResistor.PluginInfo().GetPluginInstance(mMain);
            var voltmeter = new CheckingTestMeter(mMain, Variable.VoltageId, HartUnits.volts);
            ObjectsContainer.Instance.Add("Вольтметр для меры", voltmeter);
            try
            {
                resistor.Resistance = 250;
                resistor.Accuracy = 0.01;
                resistor.ElectricMeasurer = voltmeter.InstanceName;
                // 3 V across 250 ohm gives 3 / 250 = 0.012 A, which the assertion below expects as
                // 12.
                voltmeter.Var.SubValues["Value"].Value = 3;
                Assert.True(resistor.GetValue(Variable.CurrentId));
                Assert.Equal(12, resistor.GetVariable(Variable.CurrentId).SubValues["Value"].Value, 6);
                double accuracy;
                var descriptions = new List<string>();
                Assert.True(resistor.GetAccuracy(Variable.CurrentId, out accuracy, descriptions));
                // The expected 0.03 equals the resistor's 0.01 plus the 0.02 reported by the fake
                // voltmeter.
                Assert.Equal(0.03, accuracy, 6);
                Assert.True(resistor.Connect());
            }
            finally
            {
                // The voltmeter is removed even when an assertion fails, so later tests do not
                // find it in the shared container.
                ObjectsContainer.Instance.Remove(voltmeter);
            }
        }
    }
}
