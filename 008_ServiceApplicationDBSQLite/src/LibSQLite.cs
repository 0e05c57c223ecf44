/*
 * Provides database access to a single SQLite file whose path comes from the shared Options
 * settings, as a plugin that implements IDatabase. ConnectionTest checks that the file's directory
 * exists (creating it if needed) and tries a throwaway connection. Open makes a backup and then
 * keeps one connection in mConnectDB for the other calls. GetTable fills a predefined DataTable
 * and hands back an adapter whose insert, update and delete commands follow that table's column
 * and key definitions. UpdateTable later uses that adapter to write the changes back, raising
 * QueryExecuted for every row it sends. CreateTable, DropTable and ExistsTables open and close the
 * connection themselves, so they expect it to be closed when they are called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SQLite;
using System.Text.RegularExpressions;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core;
using ServiceApplication.Types;

namespace ServiceApplication.DB.SQLite
{
    /// <summary>
	/// Плагин для взаимодействия с SQLite базами данных
    /// </summary>
    public class LibSQLite : LibraryControlBase, IDatabase
    {
        #region Класс-владелец полей

        #region Property

        /// <summary>
        /// Result of the last ConnectionTest or SureBaseExists call, exposed through
        /// ConnectionValid; nothing else updates it.
        /// </summary>
        private bool mConnectionValid;
        private DataSet mDataSet;
        /// <summary>
        /// The one shared connection; Open replaces it with a new object each time it succeeds, and
        /// every query method runs on it.
        /// </summary>
        private SQLiteConnection mConnectDB;
        /// <summary>
        /// Transaction attached to every command built or run here whenever it is not null; with
        /// null, commands run outside any transaction.
        /// </summary>
        private SQLiteTransaction mTrans;
        #endregion

        #region Parameteres

        private Regex mRegExs;
        private string mStrForMatchReplace = string.Empty;

        #endregion

        #endregion

        #region Public

        /// <summary>
        /// The host window passed to the base class becomes mHostWindow, whose Win is used as the
        /// owner of the message boxes shown below.
        /// </summary>
        public LibSQLite(IHostWindow hostWindow)
            : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();

            mDataSet = new DataSet("Main Dataset");

            mRegExs = new Regex("[0-9A-Fa-f]{8,8}-[0-9A-Fa-f]{4,4}-[0-9A-Fa-f]{4,4}-[0-9A-Fa-f]{4,4}-[0-9A-Fa-f]{12,12}",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Attached only for the duration of UpdateTable's Update call, so QueryExecuted fires once
        /// per row the adapter sends, with parameter values substituted into the text.
        /// </summary>
        void dataAdapter_RowUpdated(object sender, System.Data.Common.RowUpdatedEventArgs e)
        {
            if (QueryExecuted != null)
                QueryExecuted(this, new QueryExecutedEventArgs(GetCommandDetailsText(e.Command)));
        }
        /// <summary>
        /// Возвращает запрос, сформированный на основе структуры команды
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private string GetCommandDetailsText(IDbCommand command)
        {

            // Builds a readable form of the command by textual replacement. For example, with
            // "update t set name = @Name where id = @Id", Name = "A" and Id = 5, the result is
            // "update t set name = A where id = 5". Values are inserted as their ToString text
            // with no quoting, and null values become an empty string.
            string o = command.CommandText;

            foreach (IDbDataParameter pr in command.Parameters)
            {
                o = o.Replace(pr.ParameterName, pr.Value != null ? pr.Value.ToString() : string.Empty);
            }

            return o;
        }
        #region Реализация интерфейса IDatabase

        public DatabaseResult Initialize()
        {
            throw new Exception("The method or operation is not implemented.");
        }

		/// <summary>
		/// The backup is attempted on every call, before the connection state is checked, so it
		/// also runs when the call later fails.
		/// </summary>
		public DatabaseResult Open()
		{
			// создаем резервную копию
			Backuper.Process( SavedContainer<Options>.Instance.DatabaseFile,
				SavedContainer<Options>.Instance.BackupDirectory, TimeSpan.FromDays( SavedContainer<Options>.Instance.BackupDaysLimit ),
					TimeSpan.FromDays( SavedContainer<Options>.Instance.BackupDaysInterval ) );

            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.ConnectionError);
            try
            {
                // Calling Open while already connected throws inside the try; the catch logs it
                // and the caller receives ConnectionError, while the existing connection stays
                // open.
                if (mConnectDB != null && mConnectDB.State == ConnectionState.Open)
                    throw new Exception("Соединение с базой данных уже установлено!");

                // With an empty database path no connection is made and the ConnectionError result
                // set above is returned.
                if (SavedContainer<Options>.Instance.DatabaseFile != string.Empty)
                {
                    string connectString = string.Format("Data Source={0}; Version=3;",
                        SavedContainer<Options>.Instance.DatabaseFile);
                    mConnectDB = new SQLiteConnection(connectString);
                    mConnectDB.Open();
                    res = DatabaseResult.With(DatabaseResult.Codes.Success);
                }
            }
            catch (Exception e)
            {
                EventLogger.Instance.Log(e);
                // Covers any failure from creating or opening the connection, such as a path that
                // cannot be opened.
                res = DatabaseResult.With(DatabaseResult.Codes.ConnectionError);
            }

            return res;
        }

        public DatabaseResult Close()
        {
            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.Failed);
            // Closing a connection that is not open does nothing and returns Failed.
            if (IsConnectionOpened)
            {
                try
                {
                    if (mConnectDB != null && mConnectDB.State == ConnectionState.Closed)
                        throw new Exception("Соединение с базой данных уже закрыто!");

                    // Success is reported only when the connection's state reads Closed after the
                    // call.
                    mConnectDB.Close();
                    if (mConnectDB.State == ConnectionState.Closed)
                        res = DatabaseResult.With(DatabaseResult.Codes.Success);
                }
                catch (Exception e)
                {
                    EventLogger.Instance.Log(e);
                }
            }
            
            return res;
        }

        public bool IsConnected
        {
            // Open only in the Open state; a connection that was never created, or one in any
            // other state, counts as not connected.
            get { return mConnectDB != null && mConnectDB.State == ConnectionState.Open; }
        }
        /// <summary>
        /// Отображает все SQL команды, которые были выполнены
        /// </summary>
        public event EventHandler<QueryExecutedEventArgs> QueryExecuted;
        /// <summary>
        /// Загружает запрос в указанный DataSet
        /// </summary>
        /// <param name="query"></param>
        /// <param name="dataSet"></param>
        /// <param name="tableName"></param>
        /// <param name="adapter"></param>
        /// <returns></returns>
        public DatabaseResult GetTable(string query, DataSet dataSet, string tableName, out System.Data.Common.DataAdapter adapter)
        {
            // On any failure the result stays Failed and the wrapped error, with the query text,
            // is logged instead of being thrown.
            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.Failed);
            adapter = null;
            try
            {
                // The table must already exist in the DataSet with its columns defined, because
                // the key and virtual-column rules below are read from that definition; otherwise
                // nothing is loaded and Failed is returned.
                if (!dataSet.Tables.Contains(tableName) || dataSet.Tables[tableName].Columns.Count == 0)
                    throw new ArgumentNullException(tableName,
                        string.Format("Таблица {0} в DataSet не инициализирована. Необходимо заранее описать структуру таблицы для корректного отображения данных.", tableName));

                dataSet.Tables[tableName].Rows.Clear();
                SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(query, mConnectDB);
                // The adapter is handed out before its commands are built, so when a later step
                // throws, the caller gets a partly configured adapter together with Failed.
                adapter = dataAdapter;

                // Следующие действия должны выполняться для осуществления обновлений в БД из Datagrid
                SQLiteCommandBuilder cb = new SQLiteCommandBuilder(dataAdapter);

                // Brackets make the command builder quote table and column names the way SQLite
                // accepts.
                cb.QuotePrefix = "[";
                cb.QuoteSuffix = "]";

                // Each generated command is given the current transaction; UpdateTable assigns it
                // again before writing in case it has changed since.
                SQLiteCommand cmd = cb.GetInsertCommand();
                cmd.Transaction = mTrans;
                dataAdapter.InsertCommand = cmd;

                cmd = cb.GetUpdateCommand();
                cmd.Transaction = mTrans;
                dataAdapter.UpdateCommand = cmd;

                // With a primary key defined on the DataTable, the builder's update command is
                // replaced by one that matches rows on the key columns only.
                if (dataSet.Tables[tableName].PrimaryKey.Length > 0)
                {
                    /*
                     * Если мы работает с первичным ключем, то нам необходимо создавать запрос вручную
                     * т.к. SQLiteCommandBuilder не поддерживает данную возможность
                     * */
                    List<DataColumn> pk = new List<DataColumn>();
                    pk.AddRange(dataSet.Tables[tableName].PrimaryKey);
                    string upd = string.Empty;
                    SQLiteCommand updCmd = new SQLiteCommand(mConnectDB);

                    foreach (DataColumn col in dataSet.Tables[tableName].Columns)
                    {
                        if (!pk.Contains(col))
                        {
                            // работаем только с обычными колонками, не виртуальными
                            bool isVirtual = Convert.ToBoolean(col.ExtendedProperties["virtual"]);
                            if (!isVirtual)
                            {
                                if (!String.IsNullOrEmpty(upd))
                                    upd += " , ";

                                // Builds the SET list in lower-cased column names. For table Emp
                                // with key Id and columns Id, Name and a virtual Full, the final
                                // text is "update Emp set name = @Name where id = @Id".
                                upd += String.Format("{0} = @{1}", col.ColumnName.ToLower(), col.ColumnName);
                                // Each parameter is bound to the DataRow column of the same name,
                                // so the adapter fills it from the row being updated; size 40 is
                                // passed for every type.
                                updCmd.Parameters.Add("@" + col.ColumnName, Type2DbType(col.DataType), 40, col.ColumnName);
                            }
                        }
                    }

                    string whe = string.Empty;
                    foreach (DataColumn col in pk)
                    {
                        if (!String.IsNullOrEmpty(whe))
                            whe += " and ";

                        whe += String.Format("{0} = @{1}", col.ColumnName.ToLower(), col.ColumnName);
                        updCmd.Parameters.Add("@" + col.ColumnName, Type2DbType(col.DataType), 40, col.ColumnName);
                    }

                    // The table name goes into the SQL as given, without brackets.
                    string updText = string.Format("update {0} set {1} where {2}", tableName, upd, whe);
                    updCmd.CommandText = updText;

                    dataAdapter.UpdateCommand = updCmd;
                }

                cmd = cb.GetDeleteCommand();
                cmd.Transaction = mTrans;
                dataAdapter.DeleteCommand = cmd;

                if (dataSet.Tables[tableName].PrimaryKey.Length > 0)
                {
                    /*
                    * Если мы работает с первичным ключем, то нам необходимо создавать запрос вручную
                    * т.к. SQLiteCommandBuilder не поддерживает данную возможность
                    * */

                    SQLiteCommand delCmd = new SQLiteCommand(mConnectDB);
                    // Same key-only matching for deletes; for table Emp with key Id this gives
                    // "delete from Emp where id = @Id;".
                    string delText = "delete from " + dataSet.Tables[tableName].TableName + " where ";

                    string whe = string.Empty;
                    foreach (DataColumn col in dataSet.Tables[tableName].PrimaryKey)
                    {
                        if (!String.IsNullOrEmpty(whe))
                            whe += " and ";

                        whe += String.Format("{0} = @{1}", col.ColumnName.ToLower(), col.ColumnName);
                        delCmd.Parameters.Add("@" + col.ColumnName, Type2DbType(col.DataType), 40, col.ColumnName);
                    }

                    delText += whe + ";";

                    delCmd.CommandText = delText;

                    delCmd.Transaction = mTrans;

                    dataAdapter.DeleteCommand = delCmd;
                }

                // Rows were cleared beforehand, so after Fill the table holds exactly what the
                // query returned, loaded into the predefined columns.
                dataAdapter.Fill(dataSet, tableName);

                res = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception e)
            {
                Exception error = new Exception(string.Format("Ошибка при выполнении запроса:\n{0}", query), e);
                EventLogger.Instance.Log(error);
            }

            return res;
        }

        /// <summary>
        /// Maps a column's CLR type to the parameter DbType: Guid to String, short, int and long to
        /// Int64, DateTime to DateTime, float and double to Double, and every other type (for
        /// example bool or decimal) to String.
        /// </summary>
        DbType Type2DbType(Type tp)
        {
            DbType rt = DbType.String;
            if (tp == typeof(Guid))
                rt = DbType.String;

            if (tp == typeof(short) || tp == typeof(int) || tp == typeof(long))
               rt = DbType.Int64;

            if (tp == typeof(DateTime))
                rt = DbType.DateTime;

            if (tp == typeof(float) || tp == typeof(Double))
                rt = DbType.Double;
            
            return rt;

        }

        /// <summary>
        /// A read-only load: the adapter builds no insert, update or delete commands and is
        /// disposed after Fill, so rows loaded this way cannot be written back through UpdateTable.
        /// </summary>
        public DatabaseResult GetTable(string query, DataSet dataSet, string tableName)
        {
            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                // Same requirement as in the other overload: the DataTable must already exist and
                // have its columns defined.
                if (!dataSet.Tables.Contains(tableName) || dataSet.Tables[tableName].Columns.Count == 0)
                    throw new ArgumentNullException(tableName,
                        string.Format("Таблица {0} в DataSet не инициализирована. Необходимо заранее описать структуру таблицы для корректного отображения данных.", tableName));

                dataSet.Tables[tableName].Clear();

                SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(query, mConnectDB);
                dataAdapter.Fill(dataSet, tableName);
                dataAdapter.Dispose();
                
                res = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception e)
            {
                Exception error = new Exception(string.Format("Ошибка при выполнении запроса:\n{0}", query), e);
                EventLogger.Instance.Log(error);
            }

            return res;
        }

        /// <summary>
        /// Expects an adapter returned by the GetTable overload that builds commands, together with
        /// the same DataSet and table name, so that its commands match the row columns.
        /// </summary>
        public DatabaseResult UpdateTable(DataSet dataset, string tableName, System.Data.Common.DataAdapter adapter)
        {
            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                SQLiteDataAdapter d = adapter as SQLiteDataAdapter;

                // An adapter that is not an SQLiteDataAdapter is ignored and the result stays
                // Failed.
                if ( d != null )
                {
                    if ( d.InsertCommand != null )
                        d.InsertCommand.Transaction = mTrans;

                    if ( d.UpdateCommand != null )
                        d.UpdateCommand.Transaction = mTrans;

                    if ( d.DeleteCommand != null )
                        d.DeleteCommand.Transaction = mTrans;

                    // The handler is removed again after Update, so repeated calls do not stack
                    // subscriptions.
                    d.RowUpdated += dataAdapter_RowUpdated;
                    // Sends the pending row changes of the table, one row at a time, through the
                    // matching insert, update or delete command.
                    d.Update( dataset, tableName );
                    d.RowUpdated -= dataAdapter_RowUpdated;
                    res = DatabaseResult.With(DatabaseResult.Codes.Success);
                }
            }
            catch (DBConcurrencyException e)
            {
                // Update raises this when a command affects no rows, for example when the key of
                // an updated or deleted row no longer exists. The user is told, and Failed is
                // returned.
                MessageBox.Show(mHostWindow.Win,
                    string.Format("При обновлении данных произошла ошибка {0}.\nВозможно они были изменены другим пользователем", e.Message),
                    "Не удалось обновить данные", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            catch (Exception e)
            {
                EventLogger.Instance.Log(e);
            }

            return res;
        }

        /// <summary>
        /// Works without using mConnectDB: it opens a separate connection and closes it again, so
        /// it can run while the main connection is closed.
        /// </summary>
        public DatabaseResult ConnectionTest(out string errorMsg)
        {
            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.Failed);
            errorMsg = string.Empty;
            try
            {
                bool canConnect = false;

                string filename = SavedContainer<Options>.Instance.DatabaseFile;

                // A missing file is allowed as long as its directory exists or can be created,
                // because opening a connection to a missing path creates a new empty database
                // file.
                if ( !System.IO.File.Exists( filename ) )
                {
                    string dir = System.IO.Path.GetDirectoryName( filename );

                    if ( !System.IO.Directory.Exists( dir ) )
                        System.IO.Directory.CreateDirectory( dir );

                    if ( System.IO.Directory.Exists( dir ) )
                        canConnect = true;
                }
                else
                    canConnect = true;

                if (canConnect)
                {
                    string connectString = string.Format("Data Source={0}; Version=3;",
                        SavedContainer<Options>.Instance.DatabaseFile);

                    SQLiteConnection dbConnectWrap = new SQLiteConnection(connectString);
                    dbConnectWrap.Open();

                    if (dbConnectWrap.State == ConnectionState.Open)
                    {
                        res = DatabaseResult.With(DatabaseResult.Codes.Success);
                        dbConnectWrap.Close();
                    }
                }
                else
                {
                    // Reached only when the directory still does not exist after the attempt to
                    // create it.
                    errorMsg = "Не указан путь к базе данных SQLite";
                    res = DatabaseResult.With(DatabaseResult.Codes.InvalidArgument);
                }
            }
            catch (Exception e)
            {
                // errorMsg carries the exception text of a failed directory creation or open, so
                // the caller can show it.
                errorMsg = e.Message;
                res = DatabaseResult.With(DatabaseResult.Codes.Failed);
            }

            // Stored through the result's conversion to bool, the same conversion the if (res)
            // checks rely on.
            mConnectionValid = res;

            return res;
        }

        /// <param name="query">Текст запроса SQL</param>
        public DatabaseResult ExecuteNonQuery(string query)
        {
            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.Failed);

            try
            {
                // Runs on the shared connection, so Open must have succeeded first; otherwise the
                // call throws, the error is logged and Failed is returned.
                SQLiteCommand c = new SQLiteCommand(query, mConnectDB);
                if (mTrans != null)
                    if (mTrans != null) c.Transaction = mTrans;

                c.ExecuteNonQuery();
                // Listeners hear about the query only after it succeeds, and they receive the raw
                // text.
                if (QueryExecuted != null)
                    QueryExecuted(this, new QueryExecutedEventArgs(c.CommandText));

                c.Dispose();
                res = DatabaseResult.With(DatabaseResult.Codes.Success);
            }
            catch (Exception e)
            {
                Exception error = new Exception(string.Format("Ошибка при выполнении запроса:\n{0}", query), e);
                EventLogger.Instance.Log(error);
            }

            return res;
        }

        /// <summary>
        /// Выполняет запрос и возвращает только первый параметр, не смотря на то
        /// сколько затрагивается строк и столбцов
        /// </summary>
        public object ExecuteScalar(string query)
        {
            // Null comes back both when the query fails and when it returns no rows, so callers
            // cannot tell the two cases apart from the result.
            object obj = null;
            try
            {
                SQLiteCommand c = new SQLiteCommand(query, mConnectDB);
                if (mTrans != null)
                    if (mTrans != null) c.Transaction = mTrans;
                
                // Returns the first column of the first row. A database NULL arrives as DBNull,
                // not as null.
                obj = c.ExecuteScalar();
                if (QueryExecuted != null)
                    QueryExecuted(this, new QueryExecutedEventArgs(c.CommandText));

                c.Dispose();
            }
            catch (Exception e)
            {
                Exception error = new Exception(string.Format("Ошибка при выполнении запроса:\n{0}", query), e);
                EventLogger.Instance.Log(error);
            }

            return obj;
        }


        public bool ConnectionValid
        {
            // Not a live check: it reports the last ConnectionTest or SureBaseExists outcome and
            // is false until one of them has run.
            get { return mConnectionValid; }
        }

        public DataTable GetTableTemplate(string name)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Создает таблицу из указанного DataTable
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DatabaseResult CreateTable(DataTable table)
        {
            // Each of these opens its own connection and always closes it in finally, so it fails
            // with ConnectionError if a connection is already open.
            string query = GetCreateTableQuery(table);
            string error;
            // The file check runs first, so Open (and its backup) is attempted only when the
            // database location is reachable.
            DatabaseResult res = ConnectionTest(out error);
            if (res)
            {
                try
                {
                    res = Open();
                    if (res)
                        res = ExecuteNonQuery(query);
                }
                catch (Exception e)
                {
                    res = DatabaseResult.With(DatabaseResult.Codes.Failed);
                    EventLogger.Instance.Log(e);
                }
                finally
                {
                    // Runs even when Open failed; Close then returns Failed, and its result is not
                    // used.
                    Close();
                }
            }
            return res;
        }
        /// <summary>
        /// Удаляет таблицу
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DatabaseResult DropTable(DataTable table)
        {
            // The table name is inserted unquoted. Dropping a table that does not exist fails
            // inside ExecuteNonQuery, which logs the error and returns Failed.
            string query = String.Format("drop table {0};", table.TableName);
           
            string error;
            // Same sequence as CreateTable: file check, Open, one statement, then Close in
            // finally.
            DatabaseResult res = ConnectionTest(out error);
            if (res)
            {
                try
                {
                    res = Open();
                    if (res)
                        res = ExecuteNonQuery(query);
                }
                catch (Exception e)
                {
                    res = DatabaseResult.With(DatabaseResult.Codes.Failed);
                    EventLogger.Instance.Log(e);
                }
                finally
                {
                    Close();
                }
            }
            return res;
        }
        
        /// <summary>
        /// Возвращает все доступные таблицы
        /// </summary>
        /// <param name="tables"></param>
        /// <returns></returns>
        public DatabaseResult ExistsTables(out List<string> tables)
        {
            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.Failed);
            tables = new List<string>();
            // Tables are listed through the sqlite_master catalogue; the SQL text is read as well
            // but only the names are returned. An empty database yields an empty list with
            // Success.
            if (Open())
            {
                // Lists every row of type table in the catalogue, including any internal SQLite
                // tables, because no name filter is applied.
                SQLiteCommand cmd = new SQLiteCommand("select name, sql from sqlite_master where type='table';", mConnectDB);
                SQLiteDataReader rdr = cmd.ExecuteReader();

                if (rdr.HasRows)
                {
                    List<string> sqls = new List<string>();
                    List<string> names = new List<string>();
                    while (rdr.Read())
                    {
                        names.Add(Convert.ToString(rdr["name"]));
                        sqls.Add(Convert.ToString(rdr["sql"]));
                    }
                    rdr.Close();
                    tables.AddRange(names);
                }
                res = DatabaseResult.With(DatabaseResult.Codes.Success);
                // Closing here means the connection is closed after the call; when Open fails, the
                // result is Failed and the list stays empty.
                Close();
            }

            return res;
        }

        #endregion

        #region Reimplementation

        protected override System.Windows.Forms.Control MainControlCreate()
        {
            // Gives the host window the plugin's main control, built around the same host window.
            return new MainLibInterface(mHostWindow);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Writes the shared Options settings after the base disposal, so settings changed
            // during the session are persisted when the plugin is released.
            SavedContainer<Options>.Save();
        }

        #endregion

        #endregion

        #region Other

        private string GuidsToUpper(string query)
        {
            string queryRes = query;
            if (mRegExs.IsMatch(query))
            {
                MatchEvaluator eval = new MatchEvaluator(this.StringGuidReplaceEvaluate);
                lock (mStrForMatchReplace)
                {
                    mStrForMatchReplace = query;
                    queryRes = mRegExs.Replace(query, eval);
                }
            }

            return queryRes;
        }

        private string StringGuidReplaceEvaluate(Match match)
        {
            return mStrForMatchReplace.Substring(match.Index, match.Length).ToUpper();
        }


        /// <summary>
        /// Only checks that the file exists. The dialog offers OK and Cancel, but the button chosen
        /// does not change the result.
        /// </summary>
        public bool SureBaseExists()
        {
            bool res = true;
            if (!System.IO.File.Exists(SavedContainer<Options>.Instance.DatabaseFile))
            {
                MessageBox.Show(mHostWindow.Win,
                    string.Format("Не найдена база данных по пути {0}\nПроверьте настройки.", SavedContainer<Options>.Instance.DatabaseFile),
                    "База данных не найдена", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                res = false;
            }

            // Overwrites the value from the last ConnectionTest, so ConnectionValid reflects
            // whichever of the two checks ran last.
            mConnectionValid = res;
            return res;
        }

        public bool IsConnectionOpened
        {
            get
            {
                // Same test as IsConnected: true only for a created connection in the Open state.
                bool dbOpened = false;
                if (mConnectDB != null)
                    dbOpened = mConnectDB.State == ConnectionState.Open;
                else
                {
                    dbOpened = false;
                }
                return dbOpened;
            }
        }
        /// <summary>
        /// Возвращает запрос на основе структуры указанного объекта DataTable
        /// </summary>
        private string GetCreateTableQuery(DataTable table)
        {
            // "if not exists" makes the statement do nothing when the table is already there, so
            // existing tables are never altered. For table Emp with Guid column Id, string column
            // Name of length 100 and key Id, the result is "create table if not exists Emp (\n  Id
            // varchar(40),\n  Name varchar(100),\n  primary key (Id)\n);".
            StringBuilder sql = new StringBuilder("create table if not exists ");
            sql.AppendFormat("{0} (", table.TableName);
            for (int i = 0; i < table.Columns.Count; i++)
            {
                string line = GetColumnDefinition(table.Columns[i]);

                // Commas go before every column except the first, so the list has no trailing
                // comma before the constraint or the closing bracket.
                if (i > 0)
                    sql.Append(",");

                sql.AppendFormat("\n  {0}", line);
            }

            string constraints = GetTableConstraint(table);

            // The constraint is appended only when the table has a primary key, which is when
            // GetTableConstraint returns a non-empty string.
            if (!String.IsNullOrEmpty(constraints))
                sql.AppendFormat(",\n  {0}", constraints);

            sql.Append("\n);");

            return sql.ToString();
        }
        /// <summary>
        /// Возвращает тип значения столбца
        /// </summary>
        private string GetColumnDefinition(DataColumn column)
        {
            // Maps CLR types to SQLite column types: double and float to real, Guid to varchar,
            // DateTime to datetime, int and long to integer, and string to varchar or text.
            StringBuilder sql = new StringBuilder(column.ColumnName);

            if (column.DataType == typeof(double) || column.DataType == typeof(float))
                sql.Append(" real");
            else if (column.DataType == typeof(Guid))
            {
                // Guid columns default to varchar(40); the "length" extended property overrides
                // the default.
                int length = 40;
                if (column.ExtendedProperties.Contains("length"))
                {
                    length = Convert.ToInt32(column.ExtendedProperties["length"]);
                }
                sql.AppendFormat(" varchar({0})", length);
            }
            else if (column.DataType == typeof(DateTime))
                sql.Append(" datetime");
            else if (column.DataType == typeof(int) || column.DataType == typeof(long))
                sql.Append(" integer");
            else if (column.DataType == typeof(string))
            {
                if (column.ExtendedProperties.Contains("length"))
                {
                    int length = Convert.ToInt32(column.ExtendedProperties["length"]);

                    // String lengths below 256 become varchar(n). For example, length 100 gives
                    // varchar(100), while 255 stays varchar(255) and 256 becomes text. A string
                    // column without a length is always text.
                    if (length < 256)
                        sql.AppendFormat(" varchar({0})", length);
                    else
                        sql.Append(" text");
                }
                else
                    sql.Append(" text");
            }
            else
                MessageBox.Show(mHostWindow.Win, "Непредусмотренный тип колонки " + column.DataType.Name);

            return sql.ToString();
        }

        /// <summary>
        /// Возвращает первичные ключи
        /// </summary>
        private string GetTableConstraint(DataTable table)
        {
            StringBuilder sql = new StringBuilder();
            // No key, or an empty key array, gives an empty string, which the caller treats as "no
            // constraint".
            if ((table.PrimaryKey != null) && (table.PrimaryKey.Length > 0))
            {
                sql.Append("primary key (");
                for (int i = 0; i < table.PrimaryKey.Length; i++)
                {
                    if (i > 0)
                        sql.Append(",");

                    // Key columns are listed in the order of the DataTable's PrimaryKey array; a
                    // composite key A, B gives "primary key (A,B)".
                    sql.Append(table.PrimaryKey[i].ColumnName);
                }
                sql.Append(")");
            }
            return sql.ToString();
        }

        #endregion
    }
}
