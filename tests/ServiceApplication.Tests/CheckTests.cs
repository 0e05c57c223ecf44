/*
 * Drives the check plug-in's screens through their WinForms controls as an operator would, each
 * test over its own temporary SQLite database; xUnit makes a new instance per test, so the
 * constructor and Dispose run around every test. The constructor lists the plug-ins in the shared
 * plug-in list, points the SQLite options at the temporary file and creates the check library, and
 * Dispose puts the shared settings back and deletes the file. Private fields, buttons and methods
 * are reached by reflection (Field, Click, Call), rows by Query, and screens are shown on one form
 * whose message queue Pause and WaitFor keep turning. ValidateRig and BuildRig compose a virtual
 * rig and walk it from the device register to the configuration check or the leak test, where the
 * longer tests go on; SetStandard plays the operator who sets the reference pressure and current.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServiceApplication.Check.Common;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;
using ServiceApplication.PneumaticOutputCheck;
using ServiceApplication.PneumaticOutputCheck.Data;
using ServiceApplication.Types;
using Xunit;

namespace ServiceApplication.Tests
{
    // "Поверка" (046) и её данные (005): экраны создаются так, как их создаёт программа,
    // над своей базой SQLite на каждый тест.
    public class CheckTests : IDisposable
    {
        private readonly FormMain mForm;
        private readonly MainControl mMain;
        /// <summary>
        /// The one form every screen is shown on; Show replaces its content for screens without a
        /// parent, and the tests that need the tab stack put mMain on it instead.
        /// </summary>
        private readonly Form mScreen;
        /// <summary>
        /// A new file name per test (check- plus a Guid without dashes), so no test sees rows
        /// another test wrote; Dispose deletes it.
        /// </summary>
        private readonly string mDatabaseFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N") + ".db");
        /// <summary>
        /// Database file the shared SQLite options held before the test, written back in Dispose.
        /// </summary>
        private readonly string mSavedDatabaseFile;
        private readonly LibCheck mLib;
        /// <summary>
        /// Read when the field is initialised, before the constructor body runs, and written back
        /// in Dispose.
        /// </summary>
        private readonly string mSavedLoggedName = Database.Instance.LoggedName;

        /// <summary>
        /// Order matters: the SQLite plug-in must be in the list before SelectDriver names it, and
        /// the database file must be redirected before ConnectionTest, whose error text becomes the
        /// assertion message.
        /// </summary>
        public CheckTests()
        {
            mForm = new FormMain();
            mMain = new MainControl(mForm);
            // Окно теста не закрывает MainControl; его финализатор очистил бы общий контейнер
            // библиотек и закрыл приборы теста, идущего в это время.
            GC.SuppressFinalize(mMain);
            mScreen = new Form { Size = new System.Drawing.Size(1000, 800) };
            Register(new ServiceApplication.DB.SQLite.PluginInfo());
            // Database.Instance may have been made before the layer was in the list.
            Database.Instance.SelectDriver(new ServiceApplication.DB.SQLite.PluginInfo().Name);
            // Register skips plug-ins already listed, so the list left by earlier tests is reused
            // and each plug-in appears in it once.
            Register(new ServiceApplication.Devices.Transducer.PluginInfo());
            Register(new ServiceApplication.Devices.VirtualMeter.Classes.PluginInfo());
            Register(new ServiceApplication.Devices.VirtualGen.Classes.PluginInfo());
            Register(new ServiceApplication.Devices.Pump.Classes.PluginInfo());
            Register(new ServiceApplication.Report.Broker.PluginInfo());
            Register(new ServiceApplication.Report.Html.PluginInfo());
            // Kept before it is overwritten so Dispose can restore it.
            mSavedDatabaseFile = SavedContainer<ServiceApplication.DB.SQLite.Options>.Instance.DatabaseFile;
            SavedContainer<ServiceApplication.DB.SQLite.Options>.Instance.DatabaseFile = mDatabaseFile;
            string error;
            // The layer is chosen when Database is first used; if that was before the layer's
            // plug-in was listed, it is chosen now.
            if (!Database.Instance.IsConnectionValid)
                Assert.True(Database.Instance.SelectDriver(new ServiceApplication.DB.SQLite.PluginInfo().Name));
            Assert.True(Database.Instance.ConnectionTest(out error), error);
            // The check library is made by its PluginInfo with mMain as host; its screens then
            // work on the database chosen above.
            mLib = (LibCheck)new ServiceApplication.PneumaticOutputCheck.PluginInfo().GetPluginInstance(mMain);
            // The rig of an earlier test is remembered in the settings; each test composes its own.
            CheckConfiguration.Instance.SlaveDeviceGuids.Clear();
        }

        /// <summary>
        /// Undoes the constructor: the forms first, then the shared settings, then the database
        /// file.
        /// </summary>
        public void Dispose()
        {
            mScreen.Dispose();
            mForm.Dispose();
            SavedContainer<ServiceApplication.DB.SQLite.Options>.Instance.DatabaseFile = mSavedDatabaseFile;
            Database.Instance.LoggedName = mSavedLoggedName;
            // System.Data.SQLite keeps closed connections pooled with the file still open;
            // clearing the pools lets the delete below succeed, and an IOException from a file
            // still held is swallowed so it cannot fail a test that passed.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { System.IO.File.Delete(mDatabaseFile); } catch (System.IO.IOException) { }
        }

        /// <summary>
        /// Adds to the private list behind Plugins.Instance by reflection; a plug-in whose Guid is
        /// already listed is not added again.
        /// </summary>
        private static void Register(IPluginInfo info)
        {
            var list = (List<IPluginInfo>)typeof(Plugins).GetField("mPluginsInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Plugins.Instance);
            if (!Plugins.Instance.Contains(info.Guid))
                list.Add(info);
        }

        /// <summary>
        /// Type.GetField with NonPublic does not return private fields declared on a base class, so
        /// the loop climbs the base types until one declares the name; running out of types fails
        /// the test with the owner's type and the field name. Auto-property backing fields are
        /// reached by their generated names, as with &lt;TestsDataSource&gt;k__BackingField.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
            {
                type = type.BaseType;
                Assert.True(type != null, owner.GetType().Name + " has no field " + name);
            }
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Button.PerformClick raises Click only when the button can be selected, that is visible
        /// and enabled on a shown form, which is why screens go through Show first and why a
        /// disabled button does nothing here.
        /// </summary>
        private static void Click(object owner, string button)
        {
            Field<Button>(owner, button).PerformClick();
        }

        /// <summary>
        /// Finds a private instance method by name alone, so an overloaded name throws
        /// AmbiguousMatchException; an exception thrown by the method arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        private static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        // Строки таблицы базы (table - её имя, по нему берётся шаблон столбцов).
        private static DataTable Query(string table, string sql)
        {
            // The plain object is the client token that Open and Close pair up; Close runs in
            // finally even when the query assertion fails.
            object client = new object();
            DataSet data = new DataSet();
            // The template gives the result its columns, so GetTable fills a table named table,
            // which is what the caller gets back.
            data.Tables.Add(Database.Instance.GetTableTemplate(table));
            Assert.True(Database.Instance.Open(client));
            try { Assert.True(Database.Instance.GetTable(sql, data, table)); }
            finally { Database.Instance.Close(client); }
            return data.Tables[table];
        }

        // Показывает элемент на форме, как его показывает вкладка программы.
        private T Show<T>(T control) where T : Control
        {
            // Экран, показанный вкладкой программы, остаётся в ней.
            if (control.Parent == null)
            {
                // A screen without a parent is docked over the whole form in place of the previous
                // one.
                control.Dock = DockStyle.Fill;
                mScreen.Controls.Clear();
                mScreen.Controls.Add(control);
            }
            mScreen.Show();
            (control as ILibraryInterfacePart)?.InitializeData();
            // 600 ms of message pumping lets queued messages and timers of the screen run before
            // the test reads its controls.
            Pause(600);
            return control;
        }

        // Прибор-датчик (038) или прибор типа type в реестре через вид изменения прибора.
        private Guid AddTransducer(string serial, IPluginInfo type = null)
        {
            // A device edit opened with Guid.Empty; the row it saves is found afterwards by its
            // serial number.
            var edit = Show(new DeviceEdit(mLib, Guid.Empty));
            // Without a type the saved device has the Transducer plug-in's Guid as its type, as
            // the register test asserts.
            if (type != null)
                Field<ComboBox>(edit, "comboBoxType").SelectedValue = type.Guid;
            var info = ((ICheckingDevice)Field<ICheckingDevice>(edit, "mCheckingDevice")).CheckData.CommonInfo;
            // Model and site are the first vocabulary rows of their textType in the new database;
            // Rows[0] throws if the database holds none.
            info.ModelId = (Guid)Query("check_vocabulary", "select * from check_vocabulary where textType = 2;").Rows[0]["textId"];
            info.ModelName = "Модель";
            info.SerialNumber = serial;
            info.InventoryNumber = "INV-" + serial;
            info.SiteId = (Guid)Query("check_vocabulary", "select * from check_vocabulary where textType = 3;").Rows[0]["textId"];
            info.SiteName = "Челябинск";
            // Range 0..16 bars and limit 0.5 % are what Series, SetStandard's 4 + bars mA and the
            // AlphaP of the validation test rely on.
            info.LRV = 0;
            info.URV = 16;
            info.Units = HartUnits.bars;
            info.AccuracyLimit = 0.5;
            // Save is pressed only after ValidateData accepted the fields, so a refused device
            // fails here rather than at the query below.
            Assert.True((bool)Call(edit, "ValidateData"));
            Click(edit, "buttonSave");
            edit.Dispose();
            // Each test gives its devices distinct serial numbers; if two rows matched, Rows[0]
            // would take the first.
            return (Guid)Query("check_devices", string.Format("select * from check_devices where serialNumber = '{0}';", serial)).Rows[0]["deviceId"];
        }

        // Выпадающий список единиц, закрытый без выбора (Esc, щелчок мимо), оставляет единицы прибора.
        [Fact]
        public void UnitsDropDownClosedWithoutAChoiceKeepsTheUnits()
        {
            // EditValue gets no context and a provider whose drop-down shows the list for 100 ms
            // and takes it away without a choice, so the value passed in must come back unchanged.
            Assert.Equal(HartUnits.bars, new HartUnitsTypeEditor().EditValue(null, new DropDown(mScreen), HartUnits.bars));
        }

        // Служба выпадающих списков сетки свойств: список показывается и закрывается без щелчка.
        private sealed class DropDown : IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            private readonly Form mForm;
            public DropDown(Form form) { mForm = form; }
            /// <summary>
            /// Every service the editor asks for is this object, which also serves as its
            /// IWindowsFormsEditorService.
            /// </summary>
            public object GetService(Type serviceType) { return this; }
            /// <summary>
            /// Returns without any selection made, as Esc or a click elsewhere would leave the
            /// list.
            /// </summary>
            public void DropDownControl(Control control)
            {
                mForm.Controls.Add(control);
                mForm.Show();
                Pause(100);
                mForm.Controls.Remove(control);
            }
            public void CloseDropDown() { }
            /// <summary>
            /// A dialog opened by the editor is answered with Cancel without being shown.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        [Fact]
        public void LoginRefusesWrongPasswordAndLetsTheSeededAdministratorIn()
        {
            // The library's first control is the login screen; OnShowNextControl reports each
            // screen the library asks to show next, so next stays null while the login refuses.
            var login = Show((Login)mLib.LibControl);
            Control next = null;
            mLib.OnShowNextControl += (s, e) => next = e.Control;

            Field<TextBox>(login, "textBoxPassword").Text = "wrong";
            Click(login, "buttonLogin");
            Assert.Null(next);
            // A refused login leaves a message in labelMessage.
            Assert.NotEqual(string.Empty, Field<Label>(login, "labelMessage").Text);

            // Only the password box is filled: the test expects the new database's admin account
            // to take an empty password with the rest of the screen left as shown, and the device
            // list to follow.
            Field<TextBox>(login, "textBoxPassword").Text = string.Empty;
            Click(login, "buttonLogin");
            Assert.IsType<DeviceDBList>(next);
            Assert.Equal("admin", CheckConfiguration.Instance.LoggedAccount);
        }

        [Fact]
        public void DeviceRegisterAddsEditsListsAndDeletesADevice()
        {
            // Setting the logged account directly takes the place of going through the login
            // screen.
            CheckConfiguration.Instance.LoggedAccount = "admin";
            Guid id = AddTransducer("SN-1");
            var row = Query("check_devices", "select * from check_devices;").Rows[0];
            // No type was passed, so the device carries the Transducer plug-in's Guid; urv and
            // units are the values AddTransducer set, and the type's own settings go into the
            // infoCustom XML.
            Assert.Equal(new ServiceApplication.Devices.Transducer.PluginInfo().Guid, row["typeId"]);
            Assert.Equal(16.0, (double)row["urv"]);
            Assert.Equal((int)HartUnits.bars, Convert.ToInt32(row["units"]));
            Assert.Contains("<signalType>", row["infoCustom"].ToString());

            // Reopened by id, the screen loads the saved device; the URV changed to 25 is saved
            // over the same row, which the query then shows.
            var edit = Show(new DeviceEdit(mLib, id));
            Assert.Equal("SN-1", Field<ICheckingDevice>(edit, "mCheckingDevice").CheckData.CommonInfo.SerialNumber);
            Field<ICheckingDevice>(edit, "mCheckingDevice").CheckData.CommonInfo.URV = 25;
            Call(edit, "ValidateData");
            Click(edit, "buttonSave");
            edit.Dispose();
            Assert.Equal(25.0, (double)Query("check_devices", "select * from check_devices;").Rows[0]["urv"]);

            var list = Show(new DeviceDBList(mLib));
            var grid = Field<DataGridView>(list, "deviceListTable");
            // Rows are counted without the grid's placeholder for a new row.
            Assert.Equal(1, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            Assert.Equal("SN-1", grid.Rows[0].Cells["serialNumber"].Value);

            // The serial-number filter keeps SN-1 for SN-1 and leaves no rows for SN-2.
            Field<TextBox>(list, "textBoxSerialNumber").Text = "SN-1";
            Click(list, "buttonSearch");
            Assert.Equal(1, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            Field<TextBox>(list, "textBoxSerialNumber").Text = "SN-2";
            Click(list, "buttonSearch");
            Assert.Equal(0, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
        }

        [Fact]
        public void NewTechnicalManometerIsSavedWithItsDefaultScale()
        {
            CheckConfiguration.Instance.LoggedAccount = "admin";
            var manometer = new ServiceApplication.Devices.IndustrialManometer.PluginInfo();
            // The manometer plug-in is listed only here; Register leaves it in the shared list for
            // the tests that follow.
            Register(manometer);
            Guid id = AddTransducer("SN-015", manometer);
            // No line of the test sets 160 divisions, so it must come from the manometer type's
            // defaults when the device is saved.
            Assert.Contains("<divisionCount>160</divisionCount>", Query("check_devices", "select * from check_devices;").Rows[0]["infoCustom"].ToString());
        }

        [Fact]
        public void DeviceScreenTakesMetersByTagAndTheAmbientMeterFillsTheConditions()
        {
            CheckConfiguration.Instance.LoggedAccount = "admin";
            Guid id = AddTransducer("SN-4");
            // The values given to the simulator are the ones the conditions screen must show:
            // temperature 21.5, humidity 45.2, pressure 748.
            using (var sim = new Serial.SerialSimulator("ivtm7m", "t=21.5", "rh=45.2", "p=748"))
            {
                // ИВТМ-7 М (013) за лицензией: экземпляр добавляется так, как его добавляет меню приборов.
                var meter = (ServiceApplication.Devices.IBTM_7M.IBTM_7MLib)new ServiceApplication.Devices.IBTM_7M.PluginInfo().GetPluginInstance(mMain);
                // The meter talks to the simulator's port.
                meter.PortName = sim.Port;
                // The rig screen is shown before the meter is added, so adding it to
                // ObjectInstanceCollection must by itself place it in the schema as the ambient
                // conditions measurer.
                Show(new SecondaryDevices(mLib, new[] { id }));
                mLib.ObjectInstanceCollection.Add(meter);
                Assert.Same(meter, mLib.CheckSchema.AmbientConditionsMeasurer.Device);
                // Плата сигналов (033) помечена "measuring device": списки измерителей берут её как измеритель.
                var board = new ServiceApplication.Devices.SignalsBoard.Classes.PluginInfo().GetPluginInstance(mMain);
                mLib.ObjectInstanceCollection.Add((ILibraryControl)board);
                Assert.Same(board, mLib.CheckSchema.OutputSignalMeasurer.Device);

                var conditions = Show(new CheckConditions(mLib));
                // The loop pumps messages for at most 100 × 100 ms = 10 s until the pressure field
                // is disabled; the assertions that follow fail if it never was.
                Click(conditions, "buttonMeasureAmbientConditions");
                var pressure = Field<NumericUpDown>(conditions, "numAtmosphericPressure");
                for (int i = 0; i < 100 && pressure.Enabled; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
                Assert.False(pressure.Enabled);
                Assert.Equal(748m, pressure.Value);
                // Precision 0 compares values rounded to whole numbers: 45.2 and 45 both round to
                // 45, so a field with fewer decimals still passes.
                Assert.Equal(45.2, (double)Field<NumericUpDown>(conditions, "numHumidity").Value, 0);
                Assert.Equal(21.5, (double)Field<NumericUpDown>(conditions, "numTemperature").Value, 0);
            }
        }

        // Автоповерка с сохранённой выдержкой 30 с: экран условий поверки её показывает и не
        // затирает.
        [Fact]
        public void CheckConditionsKeepTheSavedReadyDelay()
        {
            Guid id = AddTransducer("SN-11");
            Show(new SecondaryDevices(mLib, new[] { id }));
            // IsAutoCheck and ReadyDelay belong to the shared configuration, so finally puts them
            // back even when an assertion fails.
            int savedDelay = CheckConfiguration.Instance.ReadyDelay;
            CheckConfiguration.Instance.IsAutoCheck = true;
            CheckConfiguration.Instance.ReadyDelay = 30;
            try
            {
                var conditions = Show(new CheckConditions(mLib));
                // The screen shows the saved 30 s, and once it has loaded the configuration still
                // holds 30.
                Assert.Equal(30m, Field<NumericUpDown>(conditions, "nReadyDelay").Value);
                Assert.Equal(30, CheckConfiguration.Instance.ReadyDelay);
            }
            finally
            {
                CheckConfiguration.Instance.IsAutoCheck = false;
                CheckConfiguration.Instance.ReadyDelay = savedDelay;
            }
        }

        [Fact]
        public void CheckHistoryListsTheSelectedDevice()
        {
            CheckConfiguration.Instance.LoggedAccount = "admin";
            Guid id = AddTransducer("SN-3");
            // The history screen opened for the new device lists it in its first row.
            var history = Show(new CheckDBList(mLib, new[] { id }));
            var devices = Field<DataGridView>(history, "deviceListTable");
            Assert.Equal("SN-3", devices.Rows[0].Cells["serialNumber"].Value);
        }

        [Fact]
        public void RigIsBuiltFromTheSelectedDevicesAndTheAddMenuHonoursTheLicence()
        {
            Guid id = AddTransducer("SN-4");
            var rig = Show(new SecondaryDevices(mLib, new[] { id }));
            // The rig takes the selected device as its only checking device, a Transducer.
            Assert.IsType<ServiceApplication.Devices.Transducer.Transducer>(mLib.CheckSchema.CheckingDeviceList.Single());
            var checking = Field<DataGridView>(rig, "checkingDeviceListTable");
            // Column 1 of the first row shows the device, its serial number within the text.
            Assert.Contains("SN-4", Convert.ToString(checking.Rows[0].Cells[1].FormattedValue));

            // The add menu lists the plug-ins: the test expects VirtualGen's item disabled and
            // VirtualMeter's enabled.
            var menu = Field<ContextMenuStrip>(rig, "contextMenuDeviceAdd").Items.Cast<ToolStripMenuItem>().ToList();
            Assert.False(menu.Single(i => i.Text == new ServiceApplication.Devices.VirtualGen.Classes.PluginInfo().Name).Enabled);
            var meter = menu.Single(i => i.Text == new ServiceApplication.Devices.VirtualMeter.Classes.PluginInfo().Name);
            Assert.True(meter.Enabled);
            // Clicking the meter's item adds one VirtualMeter that becomes both the input and the
            // output signal measurer.
            meter.PerformClick();
            Assert.NotNull(mLib.CheckSchema.InputSignalMeasurer.Device);
            Assert.Same(mLib.CheckSchema.InputSignalMeasurer.Device, mLib.CheckSchema.OutputSignalMeasurer.Device);
        }

        // Экран прибора стенда (PACE5000, 025, за лицензией - создаётся своим PluginInfo) открывается
        // двойным щелчком по списку приборов во вкладке поверки, работает там и возвращает к списку.
        [Fact]
        public void RigDeviceScreenOpensFromTheDeviceListAndGoesBackToIt()
        {
            Guid id = AddTransducer("SN-6");
            // Here the real tab is used: mMain sits on the test form and shows the check library,
            // whose tab holds a stack of screens that ShowNextControl pushes the rig screen onto.
            mScreen.Controls.Add(mMain);
            mScreen.Show();
            mMain.ShowLibrary(mLib);
            var tab = mMain.TabPages.OfType<LibraryControl>().Single();
            var rig = new SecondaryDevices(mLib, new[] { id });
            mLib.ShowNextControl(rig);
            // The using block disposes the PACE instance and the simulator when the test ends,
            // whether it passes or fails.
            using (var sim = new SerialSimulator("pace5000_sim.py", ""))
            using (var pace = (ServiceApplication.Devices.PACE5000.Pace5k)new ServiceApplication.Devices.PACE5000.PluginInfo().GetPluginInstance(mMain))
            {
                // Строка списка - как её добавляет меню приборов, когда лицензия даёт прибор.
                DataTable devices = Field<DataSet>(rig, "mDataSet").Tables["secondary_devices_view"];
                // A row whose instanceObject is the PACE instance, added to the rig's
                // secondary-device table; the instance is also put into the library's instance
                // collection.
                DataRow row = devices.NewRow();
                row["instanceObject"] = pace;
                devices.Rows.Add(row);
                mLib.ObjectInstanceCollection.Add(pace);
                // DataGridView has no public way to raise a cell double click, so its protected
                // OnCellDoubleClick is invoked for column 1 of row 0, the row the test expects the
                // PACE in; open is kept to do it a second time.
                Action open = () => typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Field<DataGridView>(rig, "secondaryDeviceListTable"), new object[] { new DataGridViewCellEventArgs(1, 0) });
                open();
                Control screen = pace.LibControl;
                // The device screen sits in a container inside the library tab, so its grandparent
                // is the tab.
                Assert.Same(tab, screen.Parent.Parent);

                // The screen has a single port list; the simulator's link is added to it and
                // selected before Подключить, so IsConnected shows the instance reached the
                // simulator.
                ComboBox ports = DeviceHost.All(screen).OfType<ComboBox>().Single();
                ports.Items.Add(sim.Link);
                ports.SelectedItem = sim.Link;
                DeviceHost.Click(DeviceHost.All(screen).OfType<Button>().Single(b => b.Text == "Подключить"));
                Assert.True(pace.IsConnected);
                // Режим, открытый экраном прибора, идёт в тот же стек вкладки.
                DeviceHost.Click(DeviceHost.All(screen).OfType<StartPageCommandItem>().Single());
                // Exactly one ControlCommon is in the tab after the command.
                Assert.Single(DeviceHost.All(tab).OfType<ServiceApplication.Devices.PACE5000.InternalControls.ControlCommon>());

                // The navigation bar item whose text is the rig screen's text returns to it; 300
                // ms of pumping lets the switch finish.
                DeviceHost.Click(tab.Controls.OfType<NavigationBar>().Single().Controls.Cast<Control>().Single(c => c.Text == rig.Text));
                Pause(300);
                Assert.Same(tab, rig.Parent.Parent);
                // Going back takes the device screen out of the tab without disposing it.
                Assert.Null(screen.Parent);
                // Экран принадлежит прибору: возврат его не освобождает, он открывается снова.
                open();
                // The second double click puts the same device screen back into the tab.
                Assert.Same(tab, pace.LibControl.Parent.Parent);
                Assert.False(screen.IsDisposed);
            }
        }

        // Пауза оператора: очередь сообщений (таймеры панелей приборов) прокручивается.
        private static void Pause(int milliseconds)
        {
            // The wait is by wall-clock time; messages are pumped every 20 ms so the screens'
            // timers and calls posted to the UI thread run while the test thread waits.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        // Ждёт условия, прокручивая очередь сообщений (фоновые задачи экранов отдают результат в неё).
        private static void WaitFor(Func<bool> condition, int seconds, string what)
        {
            // The condition is tested before the deadline, so one that already holds returns at
            // once without pumping; once seconds have passed the assertion fails naming what was
            // awaited.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "не дождались: " + what);
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        // Ряд поверочных точек датчика: 0, 8, 16 бар с обратным ходом.
        private static System.Xml.XmlDocument Series()
        {
            // Range 0..16 bars with back='True' and points 0, 8 and 16; the automatic check counts
            // five fixed points on it.
            var series = new System.Xml.XmlDocument();
            series.LoadXml("<data><range urv='16' lrv='0' units='bars' back='True'><subrange urv='16' lrv='0' units='bars'>" +
                "<point units='bars' displaytext='0'>0</point><point units='bars' displaytext='8'>8</point><point units='bars' displaytext='16'>16</point>" +
                "</subrange></range></data>");
            return series;
        }

        /// <summary>
        /// What the rig helpers built, kept for the test to go on with: the device id, the
        /// transducer under check, the pump and its panel, the virtual meter and its private form,
        /// and the screens reached.
        /// </summary>
        private sealed class Rig
        {
            public Guid Id;
            public ServiceApplication.Devices.Transducer.Transducer Transducer;
            public ILibraryControl Pump;
            public object PumpPanel;
            public ServiceApplication.Devices.VirtualMeter.VirtualMeter Meter;
            public Form MeterForm;
            public HermeticTest Hermetic;
            public ServiceApplication.PneumaticOutputCheck.Controls.SelectedDevicesParametersValidation Validation;
        }

        // Стенд для датчика (038) из виртуальных приборов: насос (030, за лицензией - создаётся своим
        // PluginInfo) и P/I/U-метр (041) эталоном давления и тока. Проходит проверку конфигурации и
        // условия поверки и останавливается на проверке герметичности.
        private Rig BuildRig(string serial, Func<Control> next, Func<Guid, SecondaryDevices> open = null)
        {
            // With no instability on the meter every row of the configuration check must pass; a
            // failing row names its description and help.
            Rig rig = ValidateRig(serial, 0, next, open);
            var tests = Field<DataTable>(rig.Validation, "<TestsDataSource>k__BackingField");
            Assert.All(tests.Rows.Cast<DataRow>(), row => Assert.True((bool)row["isSuccess"], row["testDescription"] + ": " + row["help"]));
            Assert.True(Field<Button>(rig.Validation, "buttonNext").Enabled);

            // next() returns the screen the library last asked for, and Show puts it on the test
            // form; the conditions are accepted as shown.
            Click(rig.Validation, "buttonNext");
            var conditions = Show((CheckConditions)next());
            Click(conditions, "bNext");
            rig.Hermetic = Show((HermeticTest)next());
            // The pump's panel may not be there yet when the leak-test screen appears, so up to 30
            // s are waited for the private field to be set; the panel is kept for pressing its
            // buttons.
            var panel = rig.Pump.GetType().GetField("mDataDisplayControl", BindingFlags.NonPublic | BindingFlags.Instance);
            WaitFor(() => panel.GetValue(rig.Pump) != null, 30, "панель насоса");
            rig.PumpPanel = panel.GetValue(rig.Pump);
            return rig;
        }

        // Стенд до проверки конфигурации; accuracy - погрешность эталона (P/I/U-метра), %; open -
        // путь к экрану стенда (по умолчанию он создаётся сразу).
        private Rig ValidateRig(string serial, double accuracy, Func<Control> next, Func<Guid, SecondaryDevices> open = null)
        {
            // The VirtualMeter's instability setting is shared and gives the reference's error;
            // each call sets it, 0 from BuildRig, 0.25 in the validation test.
            SavedContainer<ServiceApplication.Devices.VirtualMeter.Classes.Options>.Instance.Instability = accuracy;
            CheckConfiguration.Instance.LoggedAccount = "admin";
            // Manual check: the test plays the operator at each step.
            CheckConfiguration.Instance.IsAutoCheck = false;
            var rig = new Rig { Id = AddTransducer(serial) };
            // open builds the rig screen the way a test needs, for instance through the check tab;
            // by default it is made straight from the device id.
            var devices = Show(open != null ? open(rig.Id) : new SecondaryDevices(mLib, new[] { rig.Id }));
            rig.Transducer = (ServiceApplication.Devices.Transducer.Transducer)mLib.CheckSchema.CheckingDeviceList.Single();
            // The pressure points of Series are loaded on the transducer before the rig is
            // validated.
            rig.Transducer.GetVariable(Variable.PressureId).XmlLoadSeries = Series();
            // The pump is added to the library before the meter is chosen; the schema then
            // controls the input signal through a decorator around the pump, as the assertion
            // checks.
            rig.Pump = (ILibraryControl)new ServiceApplication.Devices.Pump.Classes.PluginInfo().GetPluginInstance(mMain);
            mLib.ObjectInstanceCollection.Add(rig.Pump);
            Field<ContextMenuStrip>(devices, "contextMenuDeviceAdd").Items.Cast<ToolStripMenuItem>()
                .Single(i => i.Text == new ServiceApplication.Devices.VirtualMeter.Classes.PluginInfo().Name).PerformClick();
            Assert.Same(rig.Pump, ((DeviceControllerDecorator)mLib.CheckSchema.InputSignalController.Device).Controller);
            rig.Meter = (ServiceApplication.Devices.VirtualMeter.VirtualMeter)mLib.CheckSchema.InputSignalMeasurer.Device;
            // The meter's private form holds the fields SetStandard writes.
            rig.MeterForm = Field<Form>(rig.Meter, "mForm");

            Click(devices, "buttonNext");
            rig.Validation = Show((ServiceApplication.PneumaticOutputCheck.Controls.SelectedDevicesParametersValidation)next());
            var tests = Field<DataTable>(rig.Validation, "<TestsDataSource>k__BackingField");
            // The validation screen fills its rows after it is shown; up to 20 s are waited for
            // all six.
            WaitFor(() => tests.Rows.Count == 6, 20, "проверка конфигурации");
            return rig;
        }

        // Панель насоса до начала испытаний (перечислителя точек ещё нет): оператор выбирает точку
        // в дереве и переключает ход - без исключения, выбранный ход остаётся.
        [Fact]
        public void PumpPanelTakesTheStrokeBeforeTheTestStarts()
        {
            // The pump is made on its own, without rig or library list, so its point enumerator is
            // still null.
            var pump = (ServiceApplication.Devices.Pump.Pump)new ServiceApplication.Devices.Pump.Classes.PluginInfo().GetPluginInstance(mMain);
            pump.Vars.Pstandard.XmlLoadSeries = Series();
            Assert.Null(pump.Enum);
            Control panel = pump.GetDataOperationControl();
            var tree = Field<TreeView>(panel, "ltv1");
            tree.SelectedNode = tree.Nodes[0];
            // Choosing the first tree node and then the reverse stroke must not throw while there
            // is no enumerator, and the panel's flag must follow the choice.
            Field<RadioButton>(panel, "rbRev").Checked = true;
            Assert.True(Field<bool>(panel, "mReverseStroke"));
            // The panel is given back to the pump at the end.
            pump.ReturnDataOperationControl();
        }

        // Метрологический запас: погрешность эталонов 0,25 % при допуске датчика 0,5 % даёт
        // AlphaP = 0,71 > 0,4 - строка проверки не проходит, дальше не пускают.
        [Fact]
        public void ValidationRefusesAStandardTooCoarseForTheDevice()
        {
            Control next = null;
            mLib.OnShowNextControl += (s, e) => next = e.Control;
            // The reference's error 0.25 % goes in through ValidateRig; the first five rows still
            // pass and the sixth, the metrological margin, fails.
            var rig = ValidateRig("SN-8", 0.25, () => next);
            var tests = Field<DataTable>(rig.Validation, "<TestsDataSource>k__BackingField").Rows.Cast<DataRow>().ToList();
            Assert.All(tests.Take(5), row => Assert.True((bool)row["isSuccess"]));
            Assert.False((bool)tests[5]["isSuccess"]);
            // The help text shows AlphaP with a decimal point, 0.707, and the transducer's
            // criterions hold the same value to three places.
            Assert.Contains("0.707", tests[5]["help"].ToString());
            Assert.False(Field<Button>(rig.Validation, "buttonNext").Enabled);
            Assert.Equal(0.707, rig.Transducer.CheckData.Criterions.AlphaP, 3);
        }

        // Оператор задаёт эталону давление (и ток датчика 4-20 мА на 0-16 бар) и ждёт, пока его
        // покажут приборы.
        private static void SetStandard(Rig rig, LoadPoint p)
        {
            // The pump's point is converted twice: to bars for the current, to the meter's units
            // for the pressure. 4..20 mA over 0..16 bar is 1 mA per bar, so 8 bar gives 4 + 8 = 12
            // mA.
            double bars = UnitsConvertor.Convert(p, HartUnits.bars).Value;
            double pressure = UnitsConvertor.Convert(p, rig.Meter.Pmeas.UsedUnits).Value;
            Field<NumericUpDown>(rig.MeterForm, "numPressureValue").Value = (decimal)pressure;
            Field<NumericUpDown>(rig.MeterForm, "numCurrentValue").Value = (decimal)(4 + bars);
            // Returns only once the meter reports the pressure within 1e-6, or fails after 20 s.
            WaitFor(() => Math.Abs(rig.Meter.Pmeas.SubValues["Value"].Value - pressure) < 1e-6, 20, "показания эталона");
        }

        // Поверка датчика до сохранённой поверки, её результатов, протокола и истории.
        [Fact]
        public void AutomaticCheckRunsFromTheRigToTheSavedCheckAndItsReport()
        {
            Control next = null;
            mLib.OnShowNextControl += (s, e) => next = e.Control;
            var rig = BuildRig("SN-5", () => next);
            Guid id = rig.Id;
            var transducer = rig.Transducer;
            var hermetic = rig.Hermetic;
            // The leak test is passed over with Next.
            Click(hermetic, "bNext");
            var final = Show((FinalCheck)next);
            // With FinalCheck shown the transducer is in the state of reading data.
            Assert.Equal(CurrentCheckState.ReadData, transducer.State);

            // Оператор: на каждой точке задаёт эталону давление и ток датчика (4-20 мА на 0-16 бар),
            // подтверждает давление на панели насоса и фиксирует точку на панели датчика.
            var pumpPanel = rig.PumpPanel;
            // The fix-point button of the transducer's check panel, taken once and used for every
            // point.
            var fix = Field<Button>(transducer.GetCheckControl(), "bFixPoint");
            Click(final, "bStartPressurePoint");
            int points = 0;
            // Each pass handles one point: wait until the pump asks for a pressure or the check
            // has ended, read the requested point, set the reference, wait until the transducer's
            // stored signal equals 4 + bars, confirm on the pump and fix the point; the loop ends
            // when bNext is enabled.
            while (!Field<Button>(final, "bNext").Enabled)
            {
                WaitFor(() => Field<Button>(pumpPanel, "bSetPressure").Enabled || Field<Button>(final, "bNext").Enabled, 20, "запрос давления");
                if (Field<Button>(final, "bNext").Enabled)
                    break;
                var p = Field<LoadPoint>(pumpPanel, "mShowValue");
                double bars = UnitsConvertor.Convert(p, HartUnits.bars).Value;
                SetStandard(rig, p);
                WaitFor(() => Math.Abs(transducer.StoredSignal.SubValues["Value"].Value - (4 + bars)) < 1e-6, 20, "ток датчика");
                Field<Button>(pumpPanel, "bSetPressure").PerformClick();
                Pause(1200); // панель датчика обновляет показания раз в секунду
                WaitFor(() => fix.Enabled, 20, "фиксация точки " + bars);
                fix.PerformClick();
                points++;
            }
            Assert.Equal(5, points);
            Assert.Equal(CurrentCheckState.Completed, transducer.State);
            // The current is set to the nominal value for each pressure, so the error of every
            // point must stay within ±0.01.
            Assert.All(transducer.TablePoints.Rows.Cast<DataRow>(), r => Assert.InRange((double)r["error"], -0.01, 0.01));

            // Поверка сохранена прибором: строка check_checks с точками и данными поверки.
            var check = Query("check_checks", "select * from check_checks;").Rows.Cast<DataRow>().Single();
            // The row belongs to the rig's device and is marked successful.
            Assert.Equal(id, check["deviceId"]);
            Assert.Equal(1, Convert.ToInt32(check["successful"]));
            Assert.Contains("<checkerInfo>", check["xmldata"].ToString());
            Assert.Contains("<points>", check["pointsTable"].ToString());

            // Результаты: вид результатов прибора с панелью протокола; протокол строится брокером (HTML).
            Click(final, "bNext");
            var results = Show((ViewResults)next);
            var details = All(results).OfType<CheckDetails>().Single();
            var selector = All(details).OfType<ReportSelector2>().Single();
            var broker = Field<ServiceApplication.Report.Broker.LibBroker>(selector, "mLibReport");
            // The format is chosen by its Guid, and the template for the transducer's verification
            // protocol is html_report.xslt in the Resources folder next to the broker's assembly.
            broker.SelectFormatById(new Guid("{013216BC-01D9-4105-8B68-1BA11E38AC2F}"));
            string key = new ServiceApplication.Devices.Transducer.PluginInfo().Name + ", Протокол поверки";
            broker.SelectTemplateFor(key, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(broker.GetType().Assembly.Location), "Resources", "html_report.xslt"));
            string report = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N") + ".html");
            // ReportsDialogs is given the report path for the span of the click, and the made
            // report is then read from that path.
            using (new ReportsDialogs(report))
                Click(selector, "bMakeReport");
            Assert.Contains("SN-5", System.IO.File.ReadAllText(report));

            // История: поверка в списке поверок прибора и её просмотр.
            var history = Show(new CheckDBList(mLib, new[] { id }));
            // The saved check is the only row of the history; the details button asks for
            // CheckDetails next.
            Assert.Equal(1, Field<DataGridView>(history, "checkListTable").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            Click(history, "buttonShowCheckDetails");
            Assert.IsType<CheckDetails>(next);
        }

        // Свидетельство о поверке отличается от извещения о непригодности узлом type данных документа.
        [Fact]
        public void CertificateDataIsTypedApartFromTheNoticeOfUnsuitability()
        {
            // The transducer library comes from mMain with no device in the database; only Success
            // is set, to true, so the document is a certificate.
            var device = (ServiceApplication.Devices.Transducer.Transducer)mMain.GetLibrary(new ServiceApplication.Devices.Transducer.PluginInfo());
            device.CheckData.ResultsInfo.Success = true;
            var selector = Show(new ReportSelector2(mLib, device));
            var broker = Field<ServiceApplication.Report.Broker.LibBroker>(selector, "mLibReport");
            broker.SelectFormatById(new Guid("{013216BC-01D9-4105-8B68-1BA11E38AC2F}"));
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N"))).FullName;
            string template = System.IO.Path.Combine(folder, "type.xslt");
            // A template that outputs only the text of /data/type inside a type element, so the
            // document holds just what the data's type node says.
            System.IO.File.WriteAllText(template, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:template match=\"/\"><type><xsl:value-of select=\"/data/type\"/></type></xsl:template></xsl:stylesheet>");
            broker.SelectTemplateFor(new ServiceApplication.Devices.Transducer.PluginInfo().Name + ", Свидетельство о поверке", template);
            string document = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N") + ".html");
            // bMakeNotification with Success true must type the data as certificate.
            using (new ReportsDialogs(document))
                Click(selector, "bMakeNotification");
            Assert.Contains("<type>certificate</type>", System.IO.File.ReadAllText(document));
        }

        // Вкладка "Поверка" главного окна (Вход - Список приборов - Список поверок - стенд - ...): с
        // процедуры поверки ссылка "Список поверок" возвращает к списку, с него начинается следующая
        // поверка, "Закрыть" возвращает стартовую страницу.
        [Fact]
        public void CheckTab_GoesBackToTheCheckListAndClosesToTheStartPage()
        {
            Control next = null;
            mLib.OnShowNextControl += (s, e) => next = e.Control;
            // The rig screen is reached as the operator reaches it in the tab: the check library
            // is shown in mMain, the login is pressed with the empty password, the first device is
            // selected and both lists are passed with Next.
            var rig = BuildRig("SN-10", () => next, id =>
            {
                mScreen.Controls.Clear();
                mScreen.Controls.Add(mMain);
                mMain.ShowLibrary(mLib);
                Click(mLib.LibControl, "buttonLogin");
                var devices = Show((DeviceDBList)next);
                Field<DataGridView>(devices, "deviceListTable").Rows[0].Selected = true;
                Click(devices, "buttonNext");
                Click(Show((CheckDBList)next), "buttonNext");
                return (SecondaryDevices)next;
            });
            // The leak test is passed over and the final check shown, so the tab's stack runs from
            // the login to FinalCheck.
            Click(rig.Hermetic, "bNext");
            Show((FinalCheck)next);
            var tab = (LibraryControl)mMain.SelectedTab;
            // Clicks a navigation bar item: the items are plain controls, so their protected
            // OnClick is invoked, followed by 300 ms of pumping.
            Action<Func<Control, bool>> link = which =>
            {
                var item = tab.Controls.OfType<NavigationBar>().Single().Controls.Cast<Control>().Single(which);
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { EventArgs.Empty });
                Pause(300);
            };
            link(c => c.Text == "Список поверок");
            // The check list is back in the tab, and Next from it opens a new rig screen.
            var list = All(tab).OfType<CheckDBList>().Single();
            Click(list, "buttonNext");
            Assert.IsType<SecondaryDevices>(Show(next));
            // The item whose Tag is -1 closes the tab; only the start page is left afterwards.
            link(c => Equals(c.Tag, -1));
            Assert.IsType<StartPage>(Assert.Single(mMain.TabPages.Cast<TabPage>()));
        }

        // Проверка герметичности: падение давления за время проверки пересчитывается в минуту и
        // сравнивается с допуском %ЗД/мин (16 бар, 0,15 %/мин - 0,024 бар/мин; падение 0,01 бар
        // за 5 с - 0,12 бар/мин, негерметична).
        [Fact]
        public void LeakTestJudgesThePressureDropPerMinute()
        {
            Control next = null;
            mLib.OnShowNextControl += (s, e) => next = e.Control;
            // HermTestLimit is the allowed drop, 0.15 %/min of the span.
            CheckConfiguration.Instance.HermTestLimit = 0.15;
            var rig = BuildRig("SN-6", () => next);
            var hermetic = rig.Hermetic;
            var tester = Field<HermeticalTester>(hermetic, "mHermeticalTester");
            // The reference is set to 0 bar before the test starts.
            SetStandard(rig, new LoadPoint(0, HartUnits.bars));
            // The picker's time of day 0:00:05 gives the 5 s interval of the worked example above.
            Field<DateTimePicker>(hermetic, "dtpTestInterval").Value = new DateTime(2000, 1, 1, 0, 0, 5);

            Click(hermetic, "buttonStartStop");
            // The test waits until the pump asks for a pressure, sets the reference to it and
            // confirms, which lets the leak test start running.
            WaitFor(() => Field<Button>(rig.PumpPanel, "bSetPressure").Enabled, 20, "запрос давления");
            var p = Field<LoadPoint>(rig.PumpPanel, "mShowValue");
            SetStandard(rig, p);
            Field<Button>(rig.PumpPanel, "bSetPressure").PerformClick();
            WaitFor(() => tester.State == HermeticTestState.Running, 20, "начало проверки");
            // After a second of running the reference drops by 0.01 bar and stays there until the
            // end.
            Pause(1000);
            SetStandard(rig, new LoadPoint(UnitsConvertor.Convert(p, HartUnits.bars).Value - 0.01, HartUnits.bars));
            // The start/stop button gets back its start text when the test is over.
            WaitFor(() => Field<Button>(hermetic, "buttonStartStop").Text == "Начать проверку герметичности", 20, "конец проверки");

            Assert.Contains(HermeticalTester.RESULT_SYSTEM_IS_BAD, tester.ResultMessage);
            // A leaking system marks the transducer's examination as not valid.
            Assert.Equal("Система негерметична", rig.Transducer.CheckData.ExaminationInfo.HermeticalValue);
            Assert.False(rig.Transducer.CheckData.ExaminationInfo.Valid);
        }

        // "Остановить" прерывает ожидание установки давления сразу, а не по истечении двух минут.
        [Fact]
        public void LeakTestStopEndsTheWaitForThePressure()
        {
            Control next = null;
            mLib.OnShowNextControl += (s, e) => next = e.Control;
            var rig = BuildRig("SN-9", () => next);
            var hermetic = rig.Hermetic;
            var tester = Field<HermeticalTester>(hermetic, "mHermeticalTester");
            Click(hermetic, "buttonStartStop");
            WaitFor(() => Field<Button>(rig.PumpPanel, "bSetPressure").Enabled, 20, "запрос давления");
            // A second click on the same button stops the test while it still waits for the
            // pressure.
            Click(hermetic, "buttonStartStop");
            // Проверка, прерванная до конца, отмечает приборы негерметичными, когда её задача завершится.
            WaitFor(() => rig.Transducer.CheckData.ExaminationInfo.HermeticalValue == "Система негерметична", 10, "остановка");
            Assert.Equal(HermeticTestState.Interrupt, tester.State);
        }

        // Давление не установилось и не изменилось: ответ Ignore на вопрос оператору ("игнорировать
        // и продолжить далее") продолжает проверку, а не прерывает её, как Abort.
        [Fact]
        public void LeakTestGoesOnWhenTheUnchangedPressureIsIgnored()
        {
            Control next = null;
            mLib.OnShowNextControl += (s, e) => next = e.Control;
            var rig = BuildRig("SN-10", () => next);
            var tester = Field<HermeticalTester>(rig.Hermetic, "mHermeticalTester");
            // The tester's reading of the reference must have arrived before its private steps are
            // called directly.
            WaitFor(() => tester.CurrentPressure != null, 20, "показания эталона");
            Assert.True((bool)Call(tester, "SetupPressure"));
            // The state is forced through the auto-property's backing field, so the
            // pressure-source step runs without the rest of the procedure.
            Field<HermeticTestStateData>(tester, "<HermeticTestStateData>k__BackingField").State = HermeticTestState.PressureSourceTest;
            // A WinForms timer ticks on the UI thread; the modal question box runs its own message
            // loop, so the timer keeps ticking while InputSignalControllerTest waits on it, finds
            // the modal form titled Внимание and answers Ignore by setting its DialogResult, which
            // closes it.
            var answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Text == "Внимание");
                if (box != null)
                {
                    answer.Stop();
                    box.DialogResult = DialogResult.Ignore;
                }
            };
            answer.Start();
            // The overload taking one double is chosen by its parameter types; true means the
            // check goes on.
            bool goesOn = (bool)typeof(HermeticalTester).GetMethod("InputSignalControllerTest", BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(double) }, null).Invoke(tester, new object[] { 1.0 });
            answer.Dispose();
            Assert.True(goesOn);
        }

        // Поверка прибора в базе (как её пишет прибор: строка check_checks с данными и точкой, error -
        // её погрешность и вариация).
        private static Guid AddCheck(Guid deviceId, double error)
        {
            // The check data carries the device id and a successful result.
            var data = new XmlCheckData();
            data.CommonInfo.DeviceId = deviceId;
            data.ResultsInfo.Success = true;
            var dataSet = new DataSet("data");
            dataSet.Tables.Add(Database.Instance.GetTableTemplate("check_checks"));
            object client = new object();
            Assert.True(Database.Instance.Open(client));
            try
            {
                System.Data.Common.DataAdapter adapter;
                // A query that matches no rows gives the table's columns and the adapter the
                // insert goes through.
                Database.Instance.GetTable("select * from check_checks where 0 = 1;", dataSet, "check_checks", out adapter);
                Guid checkId = Guid.NewGuid();
                // Values go in the column order of check_checks: id, device, date, next date a
                // year later, successful 1, one point whose error and variation both equal error,
                // and the data XML. Invariant culture writes 0.31 as 0.31, where a culture with a
                // decimal comma would write 0,31.
                dataSet.Tables["check_checks"].Rows.Add(checkId, deviceId, DateTime.Today, DateTime.Today.AddYears(1), 1,
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "<load><points><id>0</id><point>0</point><error>{0}</error><variation>{0}</variation></points></load>", error), data.GetXml());
                // UpdateTable writes the added row through the adapter.
                Assert.True(Database.Instance.UpdateTable(dataSet, "check_checks", adapter));
                return checkId;
            }
            finally { Database.Instance.Close(client); }
        }

        private static void Execute(string sql)
        {
            object client = new object();
            Assert.True(Database.Instance.Open(client));
            try { Assert.True(Database.Instance.ExecuteNonQuery(sql)); }
            finally { Database.Instance.Close(client); }
        }

        // Экспорт выбранных приборов и поверок в файл и импорт архива из него: прибор, который уже
        // есть в базе (та же модель и номер), не добавляется, его новые поверки идут к нему, каждая -
        // с наибольшими погрешностью и вариацией своих точек.
        [Fact]
        public void ExportedChecksImportBackOntoTheDeviceAlreadyInTheDatabase()
        {
            Guid oldId = AddTransducer("SN-7");
            // Each check id maps to the error of its single point, which after import must also be
            // that check's maximum error and variation.
            var maxima = new Dictionary<Guid, double> { { AddCheck(oldId, 0.11), 0.11 }, { AddCheck(oldId, 0.31), 0.31 } };
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N") + ".xml");
            var export = Show(new ExportCheckSelection(mLib, new[] { oldId }));
            // The export is saved to the file given to ReportsDialogs.
            using (new ReportsDialogs(file))
                Click(export, "buttonSaveFile");
            Assert.True(System.IO.File.Exists(file));

            // Checks are deleted before devices; SN-7 is then added again with a new id, so the
            // file's device matches one already in the database.
            Execute("delete from check_checks;");
            Execute("delete from check_devices;");
            Guid newId = AddTransducer("SN-7");

            var import = Show(new ImportArchive(mLib));
            var worker = Field<ArchiveDataWorker>(import, "mArchiveDataWorker");
            using (new ReportsDialogs(file))
                Click(import, "buttonOpenFile");
            // The file is read after the click; the wait lasts until both checks are read and the
            // grid is bound.
            WaitFor(() => worker.Checks.Rows.Count == 2 && Field<DataGridView>(import, "checkListTable").DataSource != null, 20, "чтение файла");
            // The device is already in the database, so it is not marked for import, while both
            // checks are.
            Assert.False((bool)worker.Devices.Rows[0]["use"]);
            Assert.All(worker.Checks.Rows.Cast<DataRow>(), r => Assert.True((bool)r["use"]));

            Click(import, "buttonApplyData");
            Assert.Single(Query("check_devices", "select * from check_devices;").Rows.Cast<DataRow>());
            var checks = Query("check_checks", "select * from check_checks;").Rows.Cast<DataRow>().ToList();
            // The checks keep their ids, hang on the new device id, and their data hold the point
            // values as maxima: 0.11 and 0.31.
            Assert.Equal(maxima.Keys.OrderBy(k => k), checks.Select(c => (Guid)c["checkId"]).OrderBy(k => k));
            foreach (DataRow check in checks)
            {
                Assert.Equal(newId, check["deviceId"]);
                var data = new XmlCheckData();
                data.LoadXml(check["xmldata"].ToString());
                Assert.Equal(maxima[(Guid)check["checkId"]], data.ResultsInfo.AccuracyMax);
                Assert.Equal(maxima[(Guid)check["checkId"]], data.ResultsInfo.VariationMax);
            }
        }

        private static IEnumerable<Control> All(Control control)
        {
            // Depth-first: each child comes before its own children, so the whole tree of a screen
            // can be searched with OfType.
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }
    }
}
