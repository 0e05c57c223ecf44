using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Classes.Options;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;
using ServiceApplication.DB.SQLite;
using Xunit;

namespace ServiceApplication.Tests
{
    /// <summary>
    /// Database facade (006 DB/Database.cs) over the SQLite layer (008) and its settings page.
    /// Each test works on its own file in a temporary folder; the saved options are put back after.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests : IDisposable
    {
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "h-db-tests-" + Guid.NewGuid().ToString("N"));
        private readonly Options mSaved = new Options();
        private readonly Dictionary<string, byte[]> mFiles = new Dictionary<string, byte[]>();

        public DatabaseTests()
        {
            Directory.CreateDirectory(mDir);
            // The program finds the layer by scanning its folder; the test host's folder is another one.
            var list = (List<IPluginInfo>)typeof(Plugins).GetField("mPluginsInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Plugins.Instance);
            if (!Plugins.Instance.Contains(new ServiceApplication.DB.SQLite.PluginInfo().Guid))
                list.Add(new ServiceApplication.DB.SQLite.PluginInfo());

            foreach (string name in new[] { typeof(Options).FullName, typeof(DatabaseOptions).FullName })
            {
                string file = Path.Combine(AppOptions.DataDir, name + ".xml");
                mFiles[file] = File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
            Options o = SavedContainer<Options>.Instance;
            mSaved.DatabaseFile = o.DatabaseFile; mSaved.BackupDirectory = o.BackupDirectory;
            mSaved.BackupDaysLimit = o.BackupDaysLimit; mSaved.BackupDaysInterval = o.BackupDaysInterval;
            UseFile(Path.Combine(mDir, "base.db"));
        }

        public void Dispose()
        {
            Options o = SavedContainer<Options>.Instance;
            o.DatabaseFile = mSaved.DatabaseFile; o.BackupDirectory = mSaved.BackupDirectory;
            o.BackupDaysLimit = mSaved.BackupDaysLimit; o.BackupDaysInterval = mSaved.BackupDaysInterval;
            foreach (var f in mFiles)
            {
                if (f.Value != null) File.WriteAllBytes(f.Key, f.Value);
                else if (File.Exists(f.Key)) File.Delete(f.Key);
            }
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { Directory.Delete(mDir, true); } catch (IOException) { }
        }

        private static void UseFile(string file)
        {
            SavedContainer<Options>.Instance.DatabaseFile = file;
            SavedContainer<Options>.Instance.BackupDirectory = Path.GetDirectoryName(file);
        }

        private static object Scalar(string query)
        {
            object client = new object();
            Assert.True(Database.Instance.Open(client));
            try { return Database.Instance.ExecuteScalar(query); }
            finally { Database.Instance.Close(client); }
        }

        [Fact]
        public void ConnectionTestCreatesTheFileWithTablesSeedRowsAndAuditLog()
        {
            string error;
            Assert.True(Database.Instance.ConnectionTest(out error), error);
            Assert.True(File.Exists(Path.Combine(mDir, "base.db")));

            List<string> tables;
            Assert.True(Database.Instance.ExistsTables(out tables));
            Assert.Equal(new[] { "accounts", "accounts_log", "check_checks", "check_devices", "check_vocabulary", "def_points", "def_series", "def_subranges" },
                tables.OrderBy(t => t, StringComparer.Ordinal));
            Assert.Equal(11L, Scalar("select count(*) from check_vocabulary"));
            Assert.Equal(10L, Scalar("select count(*) from def_points"));
            Assert.Equal(1L, Scalar("select count(*) from def_subranges"));
            // The administrator: empty password as its MD5, type 0 (Administrator).
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Scalar("select password from accounts where login = 'admin' and type = 0"));
            Assert.Equal(11L, Scalar("select count(*) from accounts_log where tableName = 'check_vocabulary'"));

            // A change through the facade is written to the log as well; a second test reseeds nothing.
            object client = new object();
            Assert.True(Database.Instance.Open(client));
            Assert.True(Database.Instance.ExecuteNonQuery("update check_vocabulary set textValue = 'Азот' where textValue = 'Воздух'"));
            Database.Instance.Close(client);
            Assert.Equal(1L, Scalar(string.Format("select count(*) from accounts_log where query like 'update check_vocabulary%' and name = '{0}'", Database.Instance.LoggedName)));
            Assert.True(Database.Instance.ConnectionTest(out error), error);
            Assert.Equal(11L, Scalar("select count(*) from check_vocabulary"));
        }

        [Fact]
        public void SettingsPageSavesThePathAndConnectsToTheNewFile()
        {
            string error;
            Assert.True(Database.Instance.ConnectionTest(out error), error);
            string other = Path.Combine(mDir, "sub", "other.db");

            using (var lib = (LibSQLite)new ServiceApplication.DB.SQLite.PluginInfo().GetPluginInstance(null))
            {
                Control page = lib.LibControl;
                page.Controls.Find("tbDatabaseFile", true)[0].Text = other;
                ((Button)page.Controls.Find("btnApply", true)[0]).PerformClick();
                Assert.Equal("Подключение к базе данных установлено.", page.Controls.Find("lStatus", true)[0].Text);
            }

            Assert.Equal(other, SavedContainer<Options>.Load(Path.Combine(AppOptions.DataDir, typeof(Options).FullName + ".xml")).DatabaseFile);
            Assert.True(File.Exists(other));
            Assert.Equal(11L, Scalar("select count(*) from check_vocabulary"));
        }

        [Fact]
        public void PathThatCannotBeOpenedIsReported()
        {
            // A folder under a plain file can be neither created nor opened.
            string plain = Path.Combine(mDir, "plain");
            File.WriteAllText(plain, "x");
            UseFile(Path.Combine(plain, "base.db"));

            string error;
            Assert.False(Database.Instance.ConnectionTest(out error));
            Assert.False(string.IsNullOrEmpty(error));
            Assert.False(Database.Instance.IsConnectionValid);
        }

        [Fact]
        public void OpenBacksUpByTheIntervalAndDropsCopiesOlderThanTheLimit()
        {
            string error;
            Assert.True(Database.Instance.ConnectionTest(out error), error);
            string backups = Path.Combine(mDir, "backups");
            SavedContainer<Options>.Instance.BackupDirectory = backups;
            SavedContainer<Options>.Instance.BackupDaysLimit = 62;
            SavedContainer<Options>.Instance.BackupDaysInterval = 7;
            Directory.CreateDirectory(backups);
            string old = Path.Combine(backups, "base 2000-01-01 00-00-00.gz");
            File.WriteAllText(old, "");

            Scalar("select 1");
            Assert.False(File.Exists(old));
            string[] copies = Directory.GetFiles(backups, "base *.gz");
            Assert.Single(copies);
            Assert.True(new FileInfo(copies[0]).Length > 0);

            // Within the interval no new copy is made.
            Scalar("select 1");
            Assert.Single(Directory.GetFiles(backups, "base *.gz"));
        }

        [Fact]
        public void TablesRoundTripThroughAdaptersScalarsAndTableCommands()
        {
            string error;
            Assert.True(Database.Instance.ConnectionTest(out error), error);
            object client = new object();
            Assert.True(Database.Instance.Open(client));
            try
            {
                var set = new DataSet();
                set.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));
                DataAdapter adapter;
                Assert.True(Database.Instance.GetTable("select * from check_devices", set, "check_devices", out adapter));
                Guid id = Guid.NewGuid();
                DataRow row = set.Tables[0].NewRow();
                row["deviceId"] = id; row["serialNumber"] = "123"; row["urv"] = 1.6; row["comissioningDate"] = new DateTime(2020, 5, 1);
                set.Tables[0].Rows.Add(row);
                Assert.True(Database.Instance.UpdateTable(set, "check_devices", adapter));
                // Guids are stored as lower-case text.
                Assert.Equal(id.ToString(), Database.Instance.ExecuteScalar("select deviceId from check_devices where serialNumber = '123'"));

                Assert.True(Database.Instance.GetTable("select * from check_devices", set, "check_devices", out adapter));
                Assert.Equal(id, set.Tables[0].Rows[0]["deviceId"]);
                Assert.Equal(new DateTime(2020, 5, 1), set.Tables[0].Rows[0]["comissioningDate"]);
                set.Tables[0].Rows[0]["serialNumber"] = "456";
                Assert.True(Database.Instance.UpdateTable(set, "check_devices", adapter));
                Assert.Equal("456", Database.Instance.ExecuteScalar(string.Format("select serialNumber from check_devices where deviceId = '{0}'", id)));
                set.Tables[0].Rows[0].Delete();
                Assert.True(Database.Instance.UpdateTable(set, "check_devices", adapter));
                Assert.Equal(0L, Database.Instance.ExecuteScalar("select count(*) from check_devices"));

                var plain = new DataSet();
                plain.Tables.Add(Database.Instance.GetTableTemplate("def_points"));
                Assert.True(Database.Instance.GetTable("select * from def_points where value >= 100", plain, "def_points"));
                Assert.Equal(3, plain.Tables[0].Rows.Count);
            }
            finally
            {
                Database.Instance.Close(client);
            }

            // The layer's own table commands, on a closed connection as the facade uses them.
            var lib = (IDatabase)new ServiceApplication.DB.SQLite.PluginInfo().GetPluginInstance(null);
            var table = new DataTable("extra");
            table.Columns.Add("id", typeof(Guid));
            table.Columns.Add("note", typeof(string)).ExtendedProperties.Add("length", 20);
            table.PrimaryKey = new[] { table.Columns["id"] };
            List<string> tables;
            Assert.True(lib.CreateTable(table));
            Assert.True(lib.ExistsTables(out tables));
            Assert.Contains("extra", tables);
            Assert.True(lib.DropTable(table));
            Assert.True(lib.ExistsTables(out tables));
            Assert.DoesNotContain("extra", tables);
        }
    }
}
