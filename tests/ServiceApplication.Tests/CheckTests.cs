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
            // Database.Instance may have been made before the layer was in the list.
            Database.Instance.SelectDriver(new ServiceApplication.DB.SQLite.PluginInfo().Name);
            Register(new ServiceApplication.Devices.Transducer.PluginInfo());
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
            Application.DoEvents();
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
        public void DeviceScreenTakesMetersByTagAndTheAmbientMeterFillsTheConditions()
        {
            CheckConfiguration.Instance.LoggedAccount = "admin";
            Guid id = AddTransducer("SN-4");
            using (var sim = new Serial.SerialSimulator("ivtm7m", "t=21.5", "rh=45.2", "p=748"))
            {
                // ИВТМ-7 М (013) за лицензией: экземпляр добавляется так, как его добавляет меню приборов.
                var meter = (ServiceApplication.Devices.IBTM_7M.IBTM_7MLib)new ServiceApplication.Devices.IBTM_7M.PluginInfo().GetPluginInstance(mMain);
                meter.PortName = sim.Port;
                Show(new SecondaryDevices(mLib, new[] { id }));
                mLib.ObjectInstanceCollection.Add(meter);
                Assert.Same(meter, mLib.CheckSchema.AmbientConditionsMeasurer.Device);
                // Плата сигналов (033) помечена "measuring device": списки измерителей берут её как измеритель.
                var board = new ServiceApplication.Devices.SignalsBoard.Classes.PluginInfo().GetPluginInstance(mMain);
                mLib.ObjectInstanceCollection.Add((ILibraryControl)board);
                Assert.Same(board, mLib.CheckSchema.OutputSignalMeasurer.Device);

                var conditions = Show(new CheckConditions(mLib));
                Click(conditions, "buttonMeasureAmbientConditions");
                var pressure = Field<NumericUpDown>(conditions, "numAtmosphericPressure");
                for (int i = 0; i < 100 && pressure.Enabled; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
                Assert.False(pressure.Enabled);
                Assert.Equal(748m, pressure.Value);
                Assert.Equal(45.2, (double)Field<NumericUpDown>(conditions, "numHumidity").Value, 0);
                Assert.Equal(21.5, (double)Field<NumericUpDown>(conditions, "numTemperature").Value, 0);
            }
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
    }
}
