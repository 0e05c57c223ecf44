/*
 * Wraps a database plugin behind one shared instance. The constructor builds in-memory table
 * templates, then SelectDriver loads the plugin named in the saved options, hooks its
 * QueryExecuted event and runs ConnectionTest, which creates and seeds any template table the
 * database lacks. Callers share one connection by registering with Open and releasing with Close:
 * the connection is opened for the first client and closed when the last one leaves. Most data
 * calls pass straight through to the plugin's IDatabase. Each reported delete, insert or update
 * that does not touch accounts_log is recorded there under LoggedName, together with the template
 * table named earliest in the query.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using System.Globalization;
using System.Security.Cryptography;
using ServiceApplication.Core.Classes.Options;
using ServiceApplication.Core.Plugins;

#pragma warning disable 1591

namespace ServiceApplication.Core.DB
{
    public class Database : IDisposable
    {
		/// <summary>
		/// Kinds of entries in check_vocabulary, stored as int in textType. The values run in order
		/// from None = 0, so Medium is 1 and DirectorJob is 11, and reordering members changes what
		/// stored rows mean.
		/// </summary>
		public enum VocabularyItemTypes
		{
			None = 0,
			Medium,
			Model,
			Site,
			Hermetical,
			Operability,
			Revision,
			Zero,
			CheckerName,
			CheckerJob,
			DirectorName,
			DirectorJob
		}

        #region STATIC MEMBERS
        /// <summary>
        /// Holds the one shared Database. The runtime runs this static field initializer once and
        /// thread-safely, and Database.Instance reads it through this class.
        /// </summary>
        private sealed class DatabaseCreator
        {
            private static readonly Database mInstance = new Database();

            public static Database Instance
            {
                get
                {
                    return mInstance;
                }
            }
        }
        #endregion

        #region FIELDS
        /// <summary>
        /// Objects that currently hold the connection through Open. Open and Close also lock on
        /// this list, so registration and the open or close decision happen under one lock.
        /// </summary>
        private List<Object> mClients;
        /// <summary>
        /// Loaded driver plugin. Its PluginInfo.Name is what SelectDriver compares against and what
        /// Dispose saves. SelectDriver sets it to null before searching, so it stays null when no
        /// plugin has the requested name.
        /// </summary>
        private ILibraryControl mLibDb;
        /// <summary>
        /// The same plugin object seen as IDatabase. Every pass-through call uses it, so those
        /// calls need a driver that implements IDatabase to have been selected.
        /// </summary>
        private IDatabase mDatabase;
        /// <summary>
        /// Schema-only tables built once by CreateTemplates. ConnectionTest creates missing
        /// database tables from them, and the query logger uses their names to tell which table a
        /// query touched.
        /// </summary>
        private DataSet mDataTemplates = null;
        /// <summary>
        /// Static so it can be set before the singleton is built; SelectDriver hands it to each
        /// plugin instance it creates.
        /// </summary>
        private static IHostWindow mHostWindow = null;
        #endregion

        #region EVENT HANDLERS
        /// <summary>
        /// Logs data-changing queries that the plugin reports. A query whose lowered text contains
        /// delete, insert or update, and does not contain accounts_log, gets one row in
        /// accounts_log. The accounts_log test also keeps the handler's own insert below from being
        /// logged again.
        /// </summary>
        private void database_QueryExecuted(object sender, QueryExecutedEventArgs e)
        {
            StringBuilder sb = new StringBuilder(e.Query);

            // Doubles every single quote so the query can sit inside a quoted SQL literal: where x
            // = 'a' becomes where x = ''a''. After the insert, i is moved onto the original quote
            // so the loop's own increment steps past it and it is not doubled again.
            for ( int i = 0; i < sb.Length; i++ )
            {
                if ( sb[i].ToString() == "'" )
                {
                    sb.Insert(i, "'");
                    i++;
                }
            }

            String query = sb.ToString();
            // Keywords are matched on a lowered copy, while table names are looked up,
            // case-sensitively, in the quote-doubled text.
            String query_lower = e.Query.ToLower();

            if ( !query_lower.Contains("accounts_log") )
            {
                if ( query_lower.Contains("delete") || query_lower.Contains("insert") || query_lower.Contains("update") )
                {
                    String tableName = String.Empty;
                    List<String> tableNames = new List<String>();

                    foreach ( System.Data.DataTable table in mDataTemplates.Tables )
                    {
                        tableNames.Add(table.TableName);
                    }

                    // Picks the template table name that appears earliest in the query; -1 means
                    // none found yet. For update check_devices set ... where deviceId in (select
                    // deviceId from check_checks), check_devices sits at position 7 and wins over
                    // the later check_checks. If no name occurs, tableName stays empty.
                    int index = -1;

                    foreach ( String name in tableNames )
                    {
                        int currIndex = query.IndexOf(name);

                        if ( currIndex > -1 )
                        {
                            if ( (currIndex < index) || index == -1 )
                            {
                                index = currIndex;
                                tableName = name;
                            }
                        }
                    }

                    // Each log row gets a fresh Guid and LoggedName with its quotes doubled (empty
                    // when null). It also gets the local time in invariant yyyy-MM-dd HH:mm:ss
                    // form, so the text does not depend on the machine culture, plus the
                    // quote-doubled query and the detected table name.
                    mDatabase.ExecuteNonQuery(
                        "insert into 'accounts_log' (id, name, date, query, tableName) values " +
                        String.Format(
                            "('{0}', '{1}', '{2}', '{3}', '{4}')",
                            Guid.NewGuid(),
                            (LoggedName ?? String.Empty).Replace("'", "''"),
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                            query,
                            tableName
                        )
                    );
                }
            }
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Reports the provider stored in the saved options, not the loaded plugin. SelectDriver
        /// writes that setting only after a successful connection test, and Dispose writes the
        /// loaded plugin's name.
        /// </summary>
        public String DriverName
        {
            get
            {
                return SavedContainer<DatabaseOptions>.Instance.DatabaseProvider;
            }
        }

        /// <summary>
        /// Reads the plugin directly, so it needs mDatabase to be set. IsConnectionValid is the
        /// variant that returns false when no driver is loaded.
        /// </summary>
        public Boolean IsConnectionOpen
        {
            get
            {
                return mDatabase.IsConnected;
            }
        }

        /// <summary>
        /// Returns the shared template set itself, so changes made through it affect ConnectionTest
        /// and the logger. GetTableTemplate hands out copies instead.
        /// </summary>
        public DataSet DataTemplates
        {
            get
            {
                return mDataTemplates;
            }
        }

        public Boolean IsConnectionValid
        {
            get
            {
                return (mDatabase != null) && (mDatabase.ConnectionValid);
            }
        }

        /// <summary>
        /// The only way outside code gets a Database, since the constructor is protected. The first
        /// read builds it, which loads and tests the saved driver.
        /// </summary>
        public static Database Instance
        {
            get
            {
                return DatabaseCreator.Instance;
            }
        }

        /// <summary>
        /// Name written into every accounts_log row; the constructor sets a default before the
        /// driver is selected.
        /// </summary>
        public String LoggedName
        {
            get;
            set;
        }

        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Templates are built first because SelectDriver runs ConnectionTest, which walks
        /// mDataTemplates, and the logging handler it hooks up reads them too. LoggedName is set
        /// before the driver is selected so queries logged during that test already carry a name.
        /// </summary>
        protected Database()
        {
            CreateTemplates();

            LoggedName = "Поверка СИД";
            SelectDriver(SavedContainer<DatabaseOptions>.Instance.DatabaseProvider);
            mClients = new List<Object>();
        }
        #endregion

        #region DESTRUCTOR
        /// <summary>
        /// Saves the loaded driver's name as the provider setting and disposes the plugin. Nothing
        /// happens when no driver is loaded.
        /// </summary>
        public void Dispose()
        {
            if ( mLibDb != null )
            {
                SavedContainer<DatabaseOptions>.Instance.DatabaseProvider = mLibDb.PluginInfo.Name;
                SavedContainer<DatabaseOptions>.Save();

                if ( mDatabase != null )
                {
                    (mDatabase as ILibraryControl).Dispose();
                }
            }
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Окно приложения, передаваемое плагину базы данных для его диалогов.
        /// </summary>
        public static void SetHostWindow(IHostWindow value)
        {
            // Only plugins created by later SelectDriver calls receive the window. For the driver
            // loaded at start-up to get it, this must be called before Instance is first read.
            mHostWindow = value;
        }

        /// <summary>
        /// Switches to the database-layer plugin with the given name. It returns Success only when
        /// that plugin is already loaded or passes ConnectionTest. An unknown name or a failed test
        /// leaves the result as InvalidArgument; a failed test also shows an error box but keeps
        /// the newly loaded plugin.
        /// </summary>
        public DatabaseResult SelectDriver(String name)
        {
            DatabaseResult dbResult = DatabaseResult.With(DatabaseResult.Codes.InvalidArgument);

            // The same plugin is already loaded, so nothing is reloaded or retested.
            if ( (mLibDb != null) && (mLibDb.PluginInfo.Name == name) )
            {
                dbResult = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            else
            {
                // If several plugins share the name, each is loaded and tested in turn, and the
                // last one stays selected.
                IPluginInfo[] plugins = Plugins.Plugins.Instance.GetByCustomInfo("database layer");
                mLibDb = null;

                foreach ( IPluginInfo plugin in plugins )
                {
                    if ( plugin.Name == name )
                    {
                        mLibDb = (ILibraryControl)plugin.GetPluginInstance(mHostWindow);

                        if ( mDatabase != null )
                        {
                            // The handler is detached from the previous driver first, so the old
                            // object no longer feeds the log once it is replaced.
                            mDatabase.QueryExecuted -= database_QueryExecuted;
                        }

                        mDatabase = mLibDb as IDatabase;

                        // The event is hooked only when the plugin implements IDatabase; otherwise
                        // mDatabase is null here.
                        if ( mDatabase != null )
                        {
                            mDatabase.QueryExecuted += database_QueryExecuted;
                        }

                        String errorMessage;
                        DatabaseResult connectResult = ConnectionTest(out errorMessage);

                        if ( connectResult )
                        {
                            dbResult = DatabaseResult.With(DatabaseResult.Codes.Success);
                            SavedContainer<DatabaseOptions>.Instance.DatabaseProvider = name;
                            SavedContainer<DatabaseOptions>.Save();
                        }
                        else
                        {
                            MessageBox.Show(String.Format("При проверке подключения к БД выявлена ошибка:\n{0}\nПроверьте настройки БД.", errorMessage), "Ошибка подключения к базе данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }

            return dbResult;
        }

        /// <summary>
        /// Registers client as a user of the shared connection and opens the connection if needed.
        /// A new non-null client is added only when the connection is open afterwards. A client
        /// already registered gets Success, with the connection reopened for it if it was closed. A
        /// null client or a failed open gives NotConnected. Example: A opens, the connection opens
        /// and the list is [A]; B opens and is added without reopening; A opening again adds no
        /// duplicate.
        /// </summary>
        public DatabaseResult Open(Object client)
        {
            lock ( mClients )
            {
                DatabaseResult opened = DatabaseResult.With(DatabaseResult.Codes.NotConnected);

                if ( (mClients.IndexOf(client) < 0) && (client != null) )
                {
                    if ( !IsConnectionOpen )
                    {
                        mDatabase.Open();
                    }

                    if ( IsConnectionOpen )
                    {
                        mClients.Add(client);
                        opened = DatabaseResult.With(DatabaseResult.Codes.Success);
                    }
                }

                // Covers both a client added just above and one registered earlier.
                if ( mClients.IndexOf(client) >= 0 )
                {
                    if ( !IsConnectionOpen )
                    {
                        mDatabase.Open();
                    }

                    opened = DatabaseResult.With(DatabaseResult.Codes.Success);
                }

                return opened;
            }
        }

        /// <summary>
        /// Unregisters client and closes the connection only when the last client leaves. An
        /// unregistered client gives Failed, and so does a close that leaves the connection still
        /// open.
        /// </summary>
        public DatabaseResult Close(Object client)
        {
            lock ( mClients )
            {
                DatabaseResult closed = DatabaseResult.With(DatabaseResult.Codes.Failed);

                if ( mClients.IndexOf(client) >= 0 )
                {
                    mClients.Remove(client);
                    closed = DatabaseResult.With(DatabaseResult.Codes.Success);

                    if ( mClients.Count == 0 )
                    {
                        if ( IsConnectionOpen )
                        {
                            mDatabase.Close();

                            if ( !IsConnectionOpen )
                            {
                                closed = DatabaseResult.With(DatabaseResult.Codes.Success);
                            }
                            else
                            {
                                closed = DatabaseResult.With(DatabaseResult.Codes.Failed);
                            }
                        }
                    }
                }

                return closed;
            }
        }

        /// <summary>
        /// The adapter returned here is the one UpdateTable needs to write changes in that table
        /// back.
        /// </summary>
        public DatabaseResult GetTable(String query, DataSet dataSet, String tableName, out DataAdapter adapter)
        {
            return mDatabase.GetTable(query, dataSet, tableName, out adapter);
        }

        public DatabaseResult GetTable(String query, DataSet dataSet, String tableName)
        {
            return mDatabase.GetTable(query, dataSet, tableName);
        }

        public DatabaseResult UpdateTable(DataSet dataset, String tableName, DataAdapter adapter)
        {
            return mDatabase.UpdateTable(dataset, tableName, adapter);
        }

        /// <summary>
        /// Returns the plugin's setup control, or null when the driver is not an ILibraryControl.
        /// DBSetupControlReturn is its counterpart and calls the plugin's MainControlReturn.
        /// </summary>
        public Control DBSetupControlGet()
        {
            return (mDatabase as ILibraryControl)?.LibControl;
        }

        public void DBSetupControlReturn()
        {
            (mDatabase as ILibraryControl)?.MainControlReturn();
        }

        /// <summary>
        /// Tests the plugin's connection, then makes sure every template table exists. Missing
        /// tables are created in template order and seeded with default rows. The result is the
        /// connection test's, replaced by each CreateTable result, and the first failed creation
        /// ends the loop. Tables are not checked when the test fails or the table list cannot be
        /// read.
        /// </summary>
        public DatabaseResult ConnectionTest(out String errorMsg)
        {
            DatabaseResult connectionResult = mDatabase.ConnectionTest(out errorMsg);
            List<String> tables;

            if ( connectionResult && ExistsTables(out tables) )
            {
                foreach ( DataTable table in mDataTemplates.Tables )
                {
                    if ( !tables.Contains(table.TableName) )
                    {
                        // Seeding is still tried after a failed creation, as long as the
                        // connection opens; the failure is acted on only afterwards.
                        connectionResult = mDatabase.CreateTable(table);

                        if ( mDatabase.Open() )
                        {
                            // A DataTable can belong to one DataSet only, so a schema-only clone
                            // goes into a new set. The adapter from GetTable then lets UpdateTable
                            // send the added default rows as inserts.
                            DataSet dataset = new DataSet("set");
                            dataset.Tables.Add(table.Clone());
                            DataAdapter adapter;
                            mDatabase.GetTable(String.Format("select * from {0}", table.TableName), dataset, table.TableName, out adapter);

                            AddDefaultRowsTo(dataset.Tables[table.TableName]);

                            mDatabase.UpdateTable(dataset, table.TableName, adapter);
                            mDatabase.Close();
                        }

                        if ( !connectionResult )
                        {
                            break;
                        }
                    }
                }
            }

            return connectionResult;
        }

        public DatabaseResult ExecuteNonQuery(String query)
        {
            return mDatabase.ExecuteNonQuery(query);
        }

        public Object ExecuteScalar(String query)
        {
            return mDatabase.ExecuteScalar(query);
        }

        /// <summary>
        /// Returns an empty copy of a template's columns and key, or null for an unknown name.
        /// Callers can change the copy without touching the templates.
        /// </summary>
        public DataTable GetTableTemplate(String name)
        {
            DataTable template = null;

            if ( mDataTemplates.Tables.Contains(name) )
            {
                template = mDataTemplates.Tables[name].Clone();
            }

            return template;
        }

        /// <summary>
        /// On success, tables holds the names of existing tables. ConnectionTest compares template
        /// names against it with an exact, case-sensitive match.
        /// </summary>
        public DatabaseResult ExistsTables(out List<String> tables)
        {
            return mDatabase.ExistsTables(out tables);
        }

        /// <summary>
        /// Adds each template table only when no table of that name exists, so repeated calls leave
        /// existing templates alone. Column order matters because AddDefaultRowsTo fills rows by
        /// position.
        /// </summary>
        private void CreateTemplates()
        {
            if ( mDataTemplates == null )
            {
                mDataTemplates = new DataSet("templates");
            }

            // accounts_log comes first: ConnectionTest creates and seeds the tables in this order,
            // and every seed row is logged into it.
            if ( !mDataTemplates.Tables.Contains("accounts_log") )
            {
                mDataTemplates.Tables.Add("accounts_log");
                mDataTemplates.Tables["accounts_log"].Columns.Add("id", typeof(Guid));
                mDataTemplates.Tables["accounts_log"].Columns.Add("name", typeof(String));
                mDataTemplates.Tables["accounts_log"].Columns.Add("date", typeof(DateTime));
                mDataTemplates.Tables["accounts_log"].Columns.Add("queryType", typeof(String));
                mDataTemplates.Tables["accounts_log"].Columns.Add("query", typeof(String));
                mDataTemplates.Tables["accounts_log"].Columns.Add("tableName", typeof(String));
                mDataTemplates.Tables["accounts_log"].PrimaryKey = new DataColumn[ 1 ] { mDataTemplates.Tables["accounts_log"].Columns["id"] };
            }

            if ( !mDataTemplates.Tables.Contains("accounts") )
            {
                mDataTemplates.Tables.Add("accounts");
                mDataTemplates.Tables["accounts"].Columns.Add("login", typeof(String));
                mDataTemplates.Tables["accounts"].Columns.Add("id", typeof(Guid));
                mDataTemplates.Tables["accounts"].Columns.Add("name", typeof(String));
                mDataTemplates.Tables["accounts"].Columns.Add("nameId", typeof(Guid));
                mDataTemplates.Tables["accounts"].Columns.Add("job", typeof(String));
                mDataTemplates.Tables["accounts"].Columns.Add("jobId", typeof(Guid));
                mDataTemplates.Tables["accounts"].Columns.Add("directorName", typeof(String));
                mDataTemplates.Tables["accounts"].Columns.Add("directorNameId", typeof(Guid));
                mDataTemplates.Tables["accounts"].Columns.Add("directorJob", typeof(String));
                mDataTemplates.Tables["accounts"].Columns.Add("directorJobId", typeof(Guid));
                mDataTemplates.Tables["accounts"].Columns.Add("password", typeof(String));
                mDataTemplates.Tables["accounts"].Columns.Add("type", typeof(int));
                mDataTemplates.Tables["accounts"].PrimaryKey = new DataColumn[ 1 ] { mDataTemplates.Tables["accounts"].Columns["id"] };
            }

            if ( !mDataTemplates.Tables.Contains("check_checks") )
            {
                mDataTemplates.Tables.Add("check_checks");
                mDataTemplates.Tables["check_checks"].Columns.Add("checkId", typeof(Guid));
                mDataTemplates.Tables["check_checks"].Columns.Add("deviceId", typeof(Guid));
                mDataTemplates.Tables["check_checks"].Columns.Add("checkDate", typeof(DateTime));
                mDataTemplates.Tables["check_checks"].Columns.Add("nextDate", typeof(DateTime));
                mDataTemplates.Tables["check_checks"].Columns.Add("successful", typeof(int));
                mDataTemplates.Tables["check_checks"].Columns.Add("pointsTable", typeof(String));
                // The length extended property reaches the plugin with the template table passed
                // to CreateTable; how it is used is up to the plugin.
                mDataTemplates.Tables["check_checks"].Columns["pointsTable"].ExtendedProperties.Add("length", 100000);
                mDataTemplates.Tables["check_checks"].Columns.Add("xmldata", typeof(String));
                mDataTemplates.Tables["check_checks"].Columns["xmldata"].ExtendedProperties.Add("length", 1000000);
                mDataTemplates.Tables["check_checks"].PrimaryKey = new DataColumn[ 1 ] { mDataTemplates.Tables["check_checks"].Columns["checkId"] };
            }

            if ( !mDataTemplates.Tables.Contains("check_devices") )
            {
                mDataTemplates.Tables.Add("check_devices");
                mDataTemplates.Tables["check_devices"].Columns.Add("deviceId", typeof(Guid));
                mDataTemplates.Tables["check_devices"].Columns.Add("typeId", typeof(Guid));
                mDataTemplates.Tables["check_devices"].Columns.Add("modelId", typeof(Guid));
                mDataTemplates.Tables["check_devices"].Columns.Add("serialNumber", typeof(String));
                mDataTemplates.Tables["check_devices"].Columns["serialNumber"].ExtendedProperties.Add("length", 40);
                mDataTemplates.Tables["check_devices"].Columns.Add("inventoryNumber", typeof(String));
                mDataTemplates.Tables["check_devices"].Columns["inventoryNumber"].ExtendedProperties.Add("length", 40);
                mDataTemplates.Tables["check_devices"].Columns.Add("comissioningDate", typeof(DateTime));
                mDataTemplates.Tables["check_devices"].Columns.Add("checkInterval", typeof(double));
                mDataTemplates.Tables["check_devices"].Columns.Add("accuracy", typeof(double));
                mDataTemplates.Tables["check_devices"].Columns.Add("variationLimit", typeof(double));
                mDataTemplates.Tables["check_devices"].Columns.Add("workSiteId", typeof(Guid));
                mDataTemplates.Tables["check_devices"].Columns.Add("urv", typeof(double));
                mDataTemplates.Tables["check_devices"].Columns.Add("lrv", typeof(double));
                mDataTemplates.Tables["check_devices"].Columns.Add("units", typeof(int));
                mDataTemplates.Tables["check_devices"].Columns.Add("infoCustom", typeof(String));
                mDataTemplates.Tables["check_devices"].Columns["infoCustom"].ExtendedProperties.Add("length", 10000);
                mDataTemplates.Tables["check_devices"].PrimaryKey = new DataColumn[ 1 ] { mDataTemplates.Tables["check_devices"].Columns["deviceId"] };
            }

            if ( !mDataTemplates.Tables.Contains("check_vocabulary") )
            {
                mDataTemplates.Tables.Add("check_vocabulary");
                mDataTemplates.Tables["check_vocabulary"].Columns.Add("textId", typeof(Guid));
                mDataTemplates.Tables["check_vocabulary"].Columns.Add("textType", typeof(int));
                mDataTemplates.Tables["check_vocabulary"].Columns.Add("textValue", typeof(String));
                mDataTemplates.Tables["check_vocabulary"].Columns["textValue"].ExtendedProperties.Add("length", 255);
                // The key is textId plus textType, so one textId may appear once under each type.
                mDataTemplates.Tables["check_vocabulary"].PrimaryKey = new DataColumn[ 2 ] {
                    mDataTemplates.Tables["check_vocabulary"].Columns["textId"],
                    mDataTemplates.Tables["check_vocabulary"].Columns["textType"]
                };
            }

            if ( !mDataTemplates.Tables.Contains("def_series") )
            {
                mDataTemplates.Tables.Add("def_series");
                mDataTemplates.Tables["def_series"].Columns.Add("seriesId", typeof(Guid));
                mDataTemplates.Tables["def_series"].Columns.Add("varId", typeof(Guid));
                mDataTemplates.Tables["def_series"].Columns.Add("urv", typeof(double));
                mDataTemplates.Tables["def_series"].Columns.Add("lrv", typeof(double));
                mDataTemplates.Tables["def_series"].Columns.Add("units", typeof(int));
                mDataTemplates.Tables["def_series"].Columns.Add("comment", typeof(String));
                mDataTemplates.Tables["def_series"].Columns["comment"].ExtendedProperties.Add("length", 255);
                mDataTemplates.Tables["def_series"].PrimaryKey = new DataColumn[ 1 ] { mDataTemplates.Tables["def_series"].Columns["seriesId"] };
            }

            if ( !mDataTemplates.Tables.Contains("def_subranges") )
            {
                mDataTemplates.Tables.Add("def_subranges");
                mDataTemplates.Tables["def_subranges"].Columns.Add("subrangeId", typeof(Guid));
                mDataTemplates.Tables["def_subranges"].Columns.Add("seriesId", typeof(Guid));
                mDataTemplates.Tables["def_subranges"].Columns.Add("urv", typeof(double));
                mDataTemplates.Tables["def_subranges"].Columns.Add("lrv", typeof(double));
                mDataTemplates.Tables["def_subranges"].PrimaryKey = new DataColumn[ 1 ] { mDataTemplates.Tables["def_subranges"].Columns["subrangeId"] };
            }

            if ( !mDataTemplates.Tables.Contains("def_points") )
            {
                mDataTemplates.Tables.Add("def_points");
                mDataTemplates.Tables["def_points"].Columns.Add("pointId", typeof(Guid));
                mDataTemplates.Tables["def_points"].Columns.Add("subrangeId", typeof(Guid));
                mDataTemplates.Tables["def_points"].Columns.Add("value", typeof(double));
                mDataTemplates.Tables["def_points"].PrimaryKey = new DataColumn[ 1 ] { mDataTemplates.Tables["def_points"].Columns["pointId"] };
            }

            // Блоки данных калибровки приборов: DeviceDataBlock (calibr_devices) и XmlDataBlock
            // настроек, строк и памяти приборов (таблица, столбец блока, столбец родителя).
            if ( !mDataTemplates.Tables.Contains("calibr_devices") )
            {
                mDataTemplates.Tables.Add("calibr_devices");
                mDataTemplates.Tables["calibr_devices"].Columns.Add("deviceId", typeof(Guid));
                mDataTemplates.Tables["calibr_devices"].Columns.Add("libraryId", typeof(Guid));
                mDataTemplates.Tables["calibr_devices"].Columns.Add("whencreated", typeof(DateTime));
                mDataTemplates.Tables["calibr_devices"].Columns.Add("serialNumber", typeof(String));
                mDataTemplates.Tables["calibr_devices"].Columns["serialNumber"].ExtendedProperties.Add("length", 40);
                mDataTemplates.Tables["calibr_devices"].Columns.Add("comment", typeof(String));
                mDataTemplates.Tables["calibr_devices"].Columns["comment"].ExtendedProperties.Add("length", 255);
                mDataTemplates.Tables["calibr_devices"].PrimaryKey = new DataColumn[ 1 ] { mDataTemplates.Tables["calibr_devices"].Columns["deviceId"] };
            }

            foreach ( string[] block in new string[][] { new string[] { "calibr_datablocks", "blockId", "deviceId" },
                new string[] { "calibr_rowsets", "rowsetId", "blockId" }, new string[] { "calibr_memory", "memoryId", "blockId" } } )
            {
                if ( !mDataTemplates.Tables.Contains(block[ 0 ]) )
                {
                    // For calibr_memory this yields memoryId as key, then blockId, whencreated,
                    // comment and xmldata.
                    DataTable table = mDataTemplates.Tables.Add(block[ 0 ]);
                    table.Columns.Add(block[ 1 ], typeof(Guid));
                    table.Columns.Add(block[ 2 ], typeof(Guid));
                    table.Columns.Add("whencreated", typeof(DateTime));
                    table.Columns.Add("comment", typeof(String));
                    table.Columns["comment"].ExtendedProperties.Add("length", 255);
                    table.Columns.Add("xmldata", typeof(String));
                    table.Columns["xmldata"].ExtendedProperties.Add("length", 1000000);
                    table.PrimaryKey = new DataColumn[ 1 ] { table.Columns[block[ 1 ]] };
                }
            }
        }

        /// <summary>
        /// Fills a freshly created table with its default rows, chosen by table name; other tables
        /// come back unchanged. Values are matched to columns by position, so they must follow the
        /// template's column order.
        /// </summary>
        private DataTable AddDefaultRowsTo(DataTable dataTable)
        {
            // These two fixed ids link the seeded tables. Each def_points row refers to the
            // def_subranges row whose id is humidityValueId, and that row refers to the def_series
            // row whose id is humidityRangeId. Template order seeds def_series, then
            // def_subranges, then def_points.
            Guid humidityRangeId = new Guid("{84330a11-0180-470c-9c32-e39ea5bbf204}");
            Guid humidityValueId = new Guid("{255668a3-8480-477d-b4d3-30411ed2cb47}");

			switch ( dataTable.TableName )
			{
				case "accounts":
					// Администратор с пустым паролем (MD5 пустой строки), чтобы войти в новую базу.
					StringBuilder md5 = new StringBuilder();
					// The hash is written as lowercase hex, two characters per byte, so the
					// 16-byte MD5 gives a 32-character password value.
					foreach ( byte b in MD5.Create().ComputeHash(Encoding.Default.GetBytes(String.Empty)) )
						md5.Append(b.ToString("x2"));
					dataTable.Rows.Add("admin", Guid.NewGuid(), String.Empty, Guid.Empty, String.Empty, Guid.Empty,
						String.Empty, Guid.Empty, String.Empty, Guid.Empty, md5.ToString(), 0);
					break;

				case "check_vocabulary":
					// Rows that use a new Guid get their own id. The four rows below that share
					// Guid.Empty stay distinct through their textType under the two-column key.
					dataTable.Rows.Add(Guid.NewGuid(), (int)VocabularyItemTypes.Medium, "Воздух");
					dataTable.Rows.Add(Guid.NewGuid(), (int)VocabularyItemTypes.Model, "Модель");
					dataTable.Rows.Add(Guid.NewGuid(), (int)VocabularyItemTypes.Site, "Челябинск");
					dataTable.Rows.Add(Guid.Empty, (int)VocabularyItemTypes.Hermetical, "Соответствует");
					dataTable.Rows.Add(Guid.Empty, (int)VocabularyItemTypes.Operability, "Соответствует");
					dataTable.Rows.Add(Guid.Empty, (int)VocabularyItemTypes.Revision, "Соответствует");
					dataTable.Rows.Add(Guid.Empty, (int)VocabularyItemTypes.Zero, "Соответствует");
					dataTable.Rows.Add(Guid.NewGuid(), (int)VocabularyItemTypes.CheckerName, "Петров");
					dataTable.Rows.Add(Guid.NewGuid(), (int)VocabularyItemTypes.CheckerJob, "Поверитель");
					dataTable.Rows.Add(Guid.NewGuid(), (int)VocabularyItemTypes.DirectorName, "Сидоров");
					dataTable.Rows.Add(Guid.NewGuid(), (int)VocabularyItemTypes.DirectorJob, "Начальник");
					break;

				case "def_points":
					// Ten points from 0 to 160, all within the subrange's urv and lrv values of 0
					// and 160.
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 0);
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 10);
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 20);
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 30);
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 40);
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 60);
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 80);
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 100);
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 130);
					dataTable.Rows.Add(Guid.NewGuid(), humidityValueId, 160);
					break;

				case "def_subranges":
					dataTable.Rows.Add(humidityValueId, humidityRangeId, 0, 160);
					break;

				case "def_series":
					// Values in column order: seriesId, varId, urv 0, lrv 160, units 12 and an
					// empty comment.
					dataTable.Rows.Add(humidityRangeId, new Guid("{842C84CE-F257-47f7-A342-0A9E2DE57437}"), 0, 160, 12, String.Empty);
					break;
			}

            return dataTable;
        }
        #endregion
    }
}
