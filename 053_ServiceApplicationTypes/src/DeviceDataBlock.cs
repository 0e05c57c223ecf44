/*
 * Holds one device record (id, library id, creation date, serial number and comment) and moves it
 * between memory and a database table through the Database singleton. LoadData and SaveData each
 * open a connection, build a five-column DataSet table, select the rows whose key column equals
 * Id, and close the connection again. LoadData copies a single found row into the fields, while
 * SaveData inserts a row when none exists or updates the single existing one. Both turn exceptions
 * into a Failed result, and more than one row for an Id counts as failure. TableName and ColumnId
 * name the table and key column used in the query.
 */
using System;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using System.Data;
using System.Data.Common;

namespace ServiceApplication.Types
{
    public class DeviceDataBlock : IDataBlock
    {
        #region Members
        DateTime mDate;
        Guid mId;
        Guid mLibraryId;
        string mComment;

        /// <summary>
        /// Key column and table used to build the select query; the constructor sets them to
        /// deviceId and calibr_devices, but Clear empties both.
        /// </summary>
        string mColumnId;
        string mSerialNumber;
        string mTableName;
        #endregion

        #region Events
        public event EventHandler IdChanged;
        #endregion
        #region Constructor
        public DeviceDataBlock()
        {
            // The date is set here because Clear leaves mDate untouched.
            mDate = DateTime.Now;

            Clear();

            // These defaults must come after Clear, which sets both to empty; with an empty table
            // name LoadData returns InvalidArgument.
            mTableName  = "calibr_devices";
            mColumnId   = "deviceId";
        }

        #endregion
        #region Properties
        public DateTime Date
        {
            set
            {
                mDate = value;
            }
            get
            {
                return mDate;
            }
        }
        public Guid Id
        {
            // IdChanged is raised on every assignment, even when the new Guid equals the old one.
            set
            {
                mId = value;
                if (IdChanged != null)
                {
                    IdChanged(this, EventArgs.Empty);
                }
            }
            get
            {
                return mId;
            }
        }
        public Guid LibraryId
        {
            set
            {
                mLibraryId = value;
            }
            get
            {
                return mLibraryId;
            }
        }
        public string Comment
        {
            set
            {
                mComment = value;
            }
            get
            {
                return mComment;
            }
        }
        public string SerialNumber
        {
            set
            {
                mSerialNumber = value;
            }
            get
            {
                return mSerialNumber;
            }
        }

        public string TableName
        {
            set
            {
                mTableName = value;
            }
            get
            {
                return mTableName;
            }
        }
        public string ColumnId
        {
            set
            {
                mColumnId = value; 
            }
            get
            {
                return mColumnId;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads the row for Id into Date, Comment, SerialNumber and LibraryId. It returns Success
        /// only when exactly one row is found; zero or several rows, or any exception, give Failed
        /// after logging, and a failed Open is returned as Open reported it.
        /// </summary>
        public DatabaseResult LoadData()
        {
            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.InvalidArgument);
            try
            {
                // An empty Id or table name returns InvalidArgument without touching the database.
                if (mId != Guid.Empty && !string.IsNullOrEmpty(mTableName))
                {
                    // The DatabaseResult is tested as a boolean; on failure nothing more is done
                    // and that result is returned.
                    res = ServiceApplication.Core.DB.Database.Instance.Open(this);

                    if (res)
                    {

                        DataSet data = new DataSet("data");

                        // The local table is created with the five expected columns and their
                        // types before GetTable fills it under the same table name.
                        data.Tables.Add(mTableName);
                        data.Tables[mTableName].Columns.Add(mColumnId, typeof(Guid));
                        data.Tables[mTableName].Columns.Add("libraryId", typeof(Guid));
                        data.Tables[mTableName].Columns.Add("whencreated", typeof(DateTime));
                        data.Tables[mTableName].Columns.Add("serialNumber", typeof(string));
                        data.Tables[mTableName].Columns.Add("comment", typeof(string));

                        try
                        {
                            try
                            {
                                // With the defaults this sends select * from calibr_devices where
                                // deviceId = '<Id>'; exceptions from GetTable are discarded here,
                                // so a failed query is noticed only through the row count checked
                                // below.
                                res = ServiceApplication.Core.DB.Database.Instance.GetTable(string.Format(@"select * from {0} where {1} = '{2}';", mTableName, mColumnId, mId), data, mTableName);
                            }
                            catch { };
                        }
                        finally
                        {
                            // The connection is closed in finally, so it is released whatever the
                            // query did.
                            ServiceApplication.Core.DB.Database.Instance.Close(this);
                        }

                        if (data.Tables[mTableName].Rows.Count == 0)
                        {
                            // Zero rows throws, and the outer catch below logs the exception and
                            // turns the result into Failed.
                            throw new Exception("Отсутствуют нужные данные в базе данных");
                        }
                        else if (data.Tables[mTableName].Rows.Count == 1)
                        {
                            mDate = Convert.ToDateTime(data.Tables[mTableName].Rows[0]["whencreated"]);
                            mComment = Convert.ToString(data.Tables[mTableName].Rows[0]["comment"]);
                            mSerialNumber = Convert.ToString(data.Tables[mTableName].Rows[0]["serialNumber"]);
                            // libraryId is converted through its string form and new Guid(string),
                            // which throws into the outer catch if the stored value is not a Guid.
                            mLibraryId = new Guid(Convert.ToString(data.Tables[mTableName].Rows[0]["libraryId"]));

                            res = DatabaseResult.With(DatabaseResult.Codes.Success);
                        }
                        else if (data.Tables[mTableName].Rows.Count >= 2)
                        {
                            // Setting Failed before throwing matches what the outer catch assigns
                            // anyway.
                            res = DatabaseResult.With(DatabaseResult.Codes.Failed);
                            throw new Exception(string.Format("В базе данных обнаружено излишнее число записей ({0}) для одного идентификатора {1}",
                                data.Tables[mTableName].Rows.Count, mId));
                        }

                        // This cleanup is reached only after the single-row case, since the other
                        // cases throw.
                        data.Tables[mTableName].Clear();
                        data.Tables.Clear();
                        data.Dispose();

                    }
                }
            }
            catch (Exception error)
            {
                ServiceApplication.Core.Logger.EventLogger.Instance.Log(error);
                res = DatabaseResult.With(DatabaseResult.Codes.Failed);
            }


            return res;
        }


        /// <summary>
        /// Writes the fields to the row for Id: inserts a new row when none exists, otherwise
        /// updates the single one found. Returns the UpdateTable result on success and Failed on
        /// any error or on duplicate rows.
        /// </summary>
        public DatabaseResult SaveData()
        {
            // Starts as Failed so an exception thrown by Open still yields Failed.
            DatabaseResult res = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                res = ServiceApplication.Core.DB.Database.Instance.Open(this);
                if (res)
                {
                    try
                    {


                        DataSet data = new DataSet("data");



                        data.Tables.Add(mTableName);
                        data.Tables[mTableName].Columns.Add(mColumnId, typeof(Guid));
                        data.Tables[mTableName].Columns.Add("libraryId", typeof(Guid));
                        data.Tables[mTableName].Columns.Add("whencreated", typeof(DateTime));
                        data.Tables[mTableName].Columns.Add("serialNumber", typeof(string));
                        data.Tables[mTableName].Columns.Add("comment", typeof(string));

                        DataAdapter adapter;

                        // The adapter returned with the selected rows is the one passed to
                        // UpdateTable, so the insert or update is written back through the same
                        // select.
                        res = ServiceApplication.Core.DB.Database.Instance.GetTable(string.Format(@"select * from {0} where {1} = '{2}';", mTableName, mColumnId, mId), data, mTableName, out adapter);


                        if (data.Tables[mTableName].Rows.Count == 0)
                        {
                            // No row exists yet, so a new one is built with the key column set to
                            // Id and added for insertion.
                            System.Data.DataRow row = data.Tables[mTableName].NewRow();
                            row[mColumnId] = mId;
                            row["comment"] = mComment;
                            row["whencreated"] = mDate;
                            row["libraryId"] = mLibraryId;
                            row["serialNumber"] = mSerialNumber;
                            data.Tables[mTableName].Rows.Add(row);

                            res = ServiceApplication.Core.DB.Database.Instance.UpdateTable(data, mTableName, adapter);
                            if (res)
                            {
                                // AcceptChanges marks the written row unchanged once the database
                                // has accepted it.
                                data.Tables[mTableName].AcceptChanges();
                            }
                            else
                            {
                                throw new Exception("Не удалось добавить данные в бд");
                            }
                        }
                        else if (data.Tables[mTableName].Rows.Count == 1)
                        {
                            // The key column is not rewritten; only the four data columns of the
                            // existing row change.
                            data.Tables[mTableName].Rows[0]["comment"] = mComment;
                            data.Tables[mTableName].Rows[0]["whencreated"] = mDate;
                            data.Tables[mTableName].Rows[0]["libraryId"] = mLibraryId;
                            data.Tables[mTableName].Rows[0]["serialNumber"] = mSerialNumber;

                            res = ServiceApplication.Core.DB.Database.Instance.UpdateTable(data, mTableName, adapter);
                            if (res)
                            {
                                data.Tables[mTableName].AcceptChanges();
                            }
                            else
                            {
                                throw new Exception("Не удалось обновить данные в бд");
                            }
                        }
                        else if (data.Tables[mTableName].Rows.Count >= 2)
                        {
                            res = DatabaseResult.With(DatabaseResult.Codes.Failed);
                            throw new Exception(string.Format("В базе данных обнаружено излишнее число записей ({0}) для одного идентификатора {1}",
                                data.Tables[mTableName].Rows.Count, mId));
                        }

                        // The adapter and DataSet are released only on the paths that do not
                        // throw.
                        adapter.Dispose();

                        data.Tables[mTableName].Clear();
                        data.Tables.Clear();
                        data.Dispose();


                    }
                    catch
                    {
                        // Exceptions inside the open connection become Failed here without being
                        // logged; only errors outside this block reach the outer catch and its
                        // logger.
                        res = DatabaseResult.With(DatabaseResult.Codes.Failed);
                    }
                    finally
                    {
                        ServiceApplication.Core.DB.Database.Instance.Close(this);
                    }
                }



            }
            catch (Exception error)
            {
                // Reached for exceptions outside the inner block, such as those from Open; the
                // error is logged and Failed returned.
                res = DatabaseResult.With(DatabaseResult.Codes.Failed);
                ServiceApplication.Core.Logger.EventLogger.Instance.Log(error);
            }

            return res;
        }

        public void Clear()
        {
            // Resets the record to empty values, including TableName and ColumnId, and raises
            // IdChanged; the date is not reset.
            mId = Guid.Empty;
            mLibraryId = Guid.Empty;
            mComment = string.Empty;

            mColumnId = string.Empty;
            // The serial number resets to "0" rather than to an empty string.
            mSerialNumber = "0";
            mTableName = string.Empty;

            if (IdChanged != null)
            {
                IdChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The text form is the Id alone, as Guid.ToString gives it.
        /// </summary>
        public override string ToString()
        {
            return mId.ToString();
        }

        #endregion

    }
}
