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
        private readonly Form mScreen;
        private readonly string mDatabaseFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly string mSavedDatabaseFile;
        private readonly LibCheck mLib;

        public CheckTests()
        {
            mForm = new FormMain();
            mMain = new MainControl(mForm);
            mScreen = new Form { Size = new System.Drawing.Size(1000, 800) };
            Register(new ServiceApplication.DB.SQLite.PluginInfo());
            Register(new ServiceApplication.Devices.Transducer.PluginInfo());
            Register(new ServiceApplication.Devices.VirtualMeter.Classes.PluginInfo());
            Register(new ServiceApplication.Devices.VirtualGen.Classes.PluginInfo());
            Register(new ServiceApplication.Devices.Pump.Classes.PluginInfo());
            Register(new ServiceApplication.Report.Broker.PluginInfo());
            Register(new ServiceApplication.Report.Html.PluginInfo());
            mSavedDatabaseFile = SavedContainer<ServiceApplication.DB.SQLite.Options>.Instance.DatabaseFile;
            SavedContainer<ServiceApplication.DB.SQLite.Options>.Instance.DatabaseFile = mDatabaseFile;
            string error;
            Assert.True(Database.Instance.ConnectionTest(out error), error);
            mLib = (LibCheck)new ServiceApplication.PneumaticOutputCheck.PluginInfo().GetPluginInstance(mMain);
        }

        public void Dispose()
        {
            mScreen.Dispose();
            mForm.Dispose();
            SavedContainer<ServiceApplication.DB.SQLite.Options>.Instance.DatabaseFile = mSavedDatabaseFile;
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { System.IO.File.Delete(mDatabaseFile); } catch (System.IO.IOException) { }
        }

        private static void Register(IPluginInfo info)
        {
            var list = (List<IPluginInfo>)typeof(Plugins).GetField("mPluginsInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Plugins.Instance);
            if (!Plugins.Instance.Contains(info.Guid))
                list.Add(info);
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Click(object owner, string button)
        {
            Field<Button>(owner, button).PerformClick();
        }

        private static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        // Строки таблицы базы (table - её имя, по нему берётся шаблон столбцов).
        private static DataTable Query(string table, string sql)
        {
            object client = new object();
            DataSet data = new DataSet();
            data.Tables.Add(Database.Instance.GetTableTemplate(table));
            Assert.True(Database.Instance.Open(client));
            try { Assert.True(Database.Instance.GetTable(sql, data, table)); }
            finally { Database.Instance.Close(client); }
            return data.Tables[table];
        }

        // Показывает элемент на форме, как его показывает вкладка программы.
        private T Show<T>(T control) where T : Control
        {
            control.Dock = DockStyle.Fill;
            mScreen.Controls.Clear();
            mScreen.Controls.Add(control);
            mScreen.Show();
            (control as ILibraryInterfacePart)?.InitializeData();
            Pause(600);
            return control;
        }

        // Прибор-датчик (038) в реестре через вид изменения прибора.
        private Guid AddTransducer(string serial)
        {
            var edit = Show(new DeviceEdit(mLib, Guid.Empty));
            var info = ((ICheckingDevice)Field<ICheckingDevice>(edit, "mCheckingDevice")).CheckData.CommonInfo;
            info.ModelId = (Guid)Query("check_vocabulary", "select * from check_vocabulary where textType = 2;").Rows[0]["textId"];
            info.ModelName = "Модель";
            info.SerialNumber = serial;
            info.InventoryNumber = "INV-" + serial;
            info.SiteId = (Guid)Query("check_vocabulary", "select * from check_vocabulary where textType = 3;").Rows[0]["textId"];
            info.SiteName = "Челябинск";
            info.LRV = 0;
            info.URV = 16;
            info.Units = HartUnits.bars;
            info.AccuracyLimit = 0.5;
            Assert.True((bool)Call(edit, "ValidateData"));
            Click(edit, "buttonSave");
            edit.Dispose();
            return (Guid)Query("check_devices", string.Format("select * from check_devices where serialNumber = '{0}';", serial)).Rows[0]["deviceId"];
        }

        [Fact]
        public void LoginRefusesWrongPasswordAndLetsTheSeededAdministratorIn()
        {
            var login = Show((Login)mLib.LibControl);
            Control next = null;
            mLib.OnShowNextControl += (s, e) => next = e.Control;

            Field<TextBox>(login, "textBoxPassword").Text = "wrong";
            Click(login, "buttonLogin");
            Assert.Null(next);
            Assert.NotEqual(string.Empty, Field<Label>(login, "labelMessage").Text);

            Field<TextBox>(login, "textBoxPassword").Text = string.Empty;
            Click(login, "buttonLogin");
            Assert.IsType<DeviceDBList>(next);
            Assert.Equal("admin", CheckConfiguration.Instance.LoggedAccount);
        }

        [Fact]
        public void DeviceRegisterAddsEditsListsAndDeletesADevice()
        {
            CheckConfiguration.Instance.LoggedAccount = "admin";
            Guid id = AddTransducer("SN-1");
            var row = Query("check_devices", "select * from check_devices;").Rows[0];
            Assert.Equal(new ServiceApplication.Devices.Transducer.PluginInfo().Guid, row["typeId"]);
            Assert.Equal(16.0, (double)row["urv"]);
            Assert.Equal((int)HartUnits.bars, Convert.ToInt32(row["units"]));
            Assert.Contains("<signalType>", row["infoCustom"].ToString());

            var edit = Show(new DeviceEdit(mLib, id));
            Assert.Equal("SN-1", Field<ICheckingDevice>(edit, "mCheckingDevice").CheckData.CommonInfo.SerialNumber);
            Field<ICheckingDevice>(edit, "mCheckingDevice").CheckData.CommonInfo.URV = 25;
            Call(edit, "ValidateData");
            Click(edit, "buttonSave");
            edit.Dispose();
            Assert.Equal(25.0, (double)Query("check_devices", "select * from check_devices;").Rows[0]["urv"]);

            var list = Show(new DeviceDBList(mLib));
            var grid = Field<DataGridView>(list, "deviceListTable");
            Assert.Equal(1, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            Assert.Equal("SN-1", grid.Rows[0].Cells["serialNumber"].Value);

            Field<TextBox>(list, "textBoxSerialNumber").Text = "SN-1";
            Click(list, "buttonSearch");
            Assert.Equal(1, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            Field<TextBox>(list, "textBoxSerialNumber").Text = "SN-2";
            Click(list, "buttonSearch");
            Assert.Equal(0, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
        }

        [Fact]
        public void CheckHistoryListsTheSelectedDevice()
        {
            CheckConfiguration.Instance.LoggedAccount = "admin";
            Guid id = AddTransducer("SN-3");
            var history = Show(new CheckDBList(mLib, new[] { id }));
            var devices = Field<DataGridView>(history, "deviceListTable");
            Assert.Equal("SN-3", devices.Rows[0].Cells["serialNumber"].Value);
        }

        [Fact]
        public void RigIsBuiltFromTheSelectedDevicesAndTheAddMenuHonoursTheLicence()
        {
            Guid id = AddTransducer("SN-4");
            var rig = Show(new SecondaryDevices(mLib, new[] { id }));
            Assert.IsType<ServiceApplication.Devices.Transducer.Transducer>(mLib.CheckSchema.CheckingDeviceList.Single());
            var checking = Field<DataGridView>(rig, "checkingDeviceListTable");
            Assert.Contains("SN-4", Convert.ToString(checking.Rows[0].Cells[1].FormattedValue));

            var menu = Field<ContextMenuStrip>(rig, "contextMenuDeviceAdd").Items.Cast<ToolStripMenuItem>().ToList();
            Assert.False(menu.Single(i => i.Text == new ServiceApplication.Devices.VirtualGen.Classes.PluginInfo().Name).Enabled);
            var meter = menu.Single(i => i.Text == new ServiceApplication.Devices.VirtualMeter.Classes.PluginInfo().Name);
            Assert.True(meter.Enabled);
            meter.PerformClick();
            Assert.NotNull(mLib.CheckSchema.InputSignalMeasurer.Device);
            Assert.Same(mLib.CheckSchema.InputSignalMeasurer.Device, mLib.CheckSchema.OutputSignalMeasurer.Device);
        }

        // Пауза оператора: очередь сообщений (таймеры панелей приборов) прокручивается.
        private static void Pause(int milliseconds)
        {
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
            var series = new System.Xml.XmlDocument();
            series.LoadXml("<data><range urv='16' lrv='0' units='bars' back='True'><subrange urv='16' lrv='0' units='bars'>" +
                "<point units='bars' displaytext='0'>0</point><point units='bars' displaytext='8'>8</point><point units='bars' displaytext='16'>16</point>" +
                "</subrange></range></data>");
            return series;
        }

        // Поверка датчика (038) виртуальными приборами: насос (030, за лицензией - создаётся своим
        // PluginInfo), P/I/U-метр (041) эталоном давления и тока; оператор - этот тест.
        [Fact]
        public void AutomaticCheckRunsFromTheRigToTheSavedCheckAndItsReport()
        {
            CheckConfiguration.Instance.LoggedAccount = "admin";
            CheckConfiguration.Instance.IsAutoCheck = false;
            Guid id = AddTransducer("SN-5");
            Control next = null;
            mLib.OnShowNextControl += (s, e) => next = e.Control;

            var rig = Show(new SecondaryDevices(mLib, new[] { id }));
            var transducer = (ServiceApplication.Devices.Transducer.Transducer)mLib.CheckSchema.CheckingDeviceList.Single();
            transducer.GetVariable(Variable.PressureId).XmlLoadSeries = Series();
            var pump = (ILibraryControl)new ServiceApplication.Devices.Pump.Classes.PluginInfo().GetPluginInstance(mMain);
            mLib.ObjectInstanceCollection.Add(pump);
            Field<ContextMenuStrip>(rig, "contextMenuDeviceAdd").Items.Cast<ToolStripMenuItem>()
                .Single(i => i.Text == new ServiceApplication.Devices.VirtualMeter.Classes.PluginInfo().Name).PerformClick();
            Assert.Same(pump, ((DeviceControllerDecorator)mLib.CheckSchema.InputSignalController.Device).Controller);
            var meter = (ServiceApplication.Devices.VirtualMeter.VirtualMeter)mLib.CheckSchema.InputSignalMeasurer.Device;

            Click(rig, "buttonNext");
            var validation = Show((ServiceApplication.PneumaticOutputCheck.Controls.SelectedDevicesParametersValidation)next);
            var tests = Field<DataTable>(validation, "<TestsDataSource>k__BackingField");
            WaitFor(() => tests.Rows.Count == 6, 20, "проверка конфигурации");
            foreach (DataRow row in tests.Rows)
                Console.WriteLine("CHK " + row["isSuccess"] + " " + row["testDescription"] + ": " + row["help"]);
            Assert.True(Field<Button>(validation, "buttonNext").Enabled);

            Click(validation, "buttonNext");
            var conditions = Show((CheckConditions)next);
            Click(conditions, "bNext");
            var hermetic = Show((HermeticTest)next);
            Click(hermetic, "bNext");
            var final = Show((FinalCheck)next);
            Assert.Equal(CurrentCheckState.ReadData, transducer.State);

            // Оператор: на каждой точке задаёт эталону давление и ток датчика (4-20 мА на 0-16 бар),
            // подтверждает давление на панели насоса и фиксирует точку на панели датчика.
            var pumpPanel = pump.GetType().GetField("mDataDisplayControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pump);
            var meterForm = Field<Form>(meter, "mForm");
            var fix = Field<Button>(transducer.GetCheckControl(), "bFixPoint");
            Click(final, "bStartPressurePoint");
            int points = 0;
            while (!Field<Button>(final, "bNext").Enabled)
            {
                WaitFor(() => Field<Button>(pumpPanel, "bSetPressure").Enabled || Field<Button>(final, "bNext").Enabled, 20, "запрос давления");
                if (Field<Button>(final, "bNext").Enabled)
                    break;
                var p = Field<LoadPoint>(pumpPanel, "mShowValue");
                double bars = UnitsConvertor.Convert(p, HartUnits.bars).Value;
                Field<NumericUpDown>(meterForm, "numPressureValue").Value = (decimal)UnitsConvertor.Convert(p, meter.Pmeas.UsedUnits).Value;
                Field<NumericUpDown>(meterForm, "numCurrentValue").Value = (decimal)(4 + bars);
                double pressure = UnitsConvertor.Convert(p, meter.Pmeas.UsedUnits).Value;
                WaitFor(() => Math.Abs(transducer.StoredSignal.SubValues["Value"].Value - (4 + bars)) < 1e-6
                    && Math.Abs(meter.Pmeas.SubValues["Value"].Value - pressure) < 1e-6, 20, "показания эталона");
                Field<Button>(pumpPanel, "bSetPressure").PerformClick();
                Pause(1200); // панель датчика обновляет показания раз в секунду
                WaitFor(() => fix.Enabled, 20, "фиксация точки " + bars);
                fix.PerformClick();
                points++;
            }
            Assert.Equal(5, points);
            Assert.Equal(CurrentCheckState.Completed, transducer.State);
            Assert.All(transducer.TablePoints.Rows.Cast<DataRow>(), r => Assert.InRange((double)r["error"], -0.01, 0.01));

            // Поверка сохранена прибором: строка check_checks с точками и данными поверки.
            var check = Query("check_checks", "select * from check_checks;").Rows.Cast<DataRow>().Single();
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
            broker.SelectFormatById(new Guid("{013216BC-01D9-4105-8B68-1BA11E38AC2F}"));
            string key = new ServiceApplication.Devices.Transducer.PluginInfo().Name + ", Протокол поверки";
            broker.SelectTemplateFor(key, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(broker.GetType().Assembly.Location), "Resources", "html_report.xslt"));
            string report = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "check-" + Guid.NewGuid().ToString("N") + ".html");
            using (new ReportsDialogs(report))
                Click(selector, "bMakeReport");
            Assert.Contains("SN-5", System.IO.File.ReadAllText(report));

            // История: поверка в списке поверок прибора и её просмотр.
            var history = Show(new CheckDBList(mLib, new[] { id }));
            Assert.Equal(1, Field<DataGridView>(history, "checkListTable").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            Click(history, "buttonShowCheckDetails");
            Assert.IsType<CheckDetails>(next);
        }

        private static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }
    }
}
