/*
 * Holds a block of XML kept as one row of a database table, keyed by a Guid id column and
 * optionally grouped under a parent id column. Creation time, comment and XML text live in fixed
 * columns named whencreated, comment and xmldata. LoadData reads the row for Id into the in-memory
 * document, SaveData inserts or updates that row from it, and InitDefaultDataRow picks the newest
 * row under ParentId or creates one. Each of these opens Database.Instance, builds a throwaway
 * DataSet shaped like the table and closes the connection in finally. TableName and ColumnId, plus
 * ColumnParentId where used, must be set before these calls, and Clear empties them again.
 */
using System;
using ServiceApplication.Core;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms.Design;

using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using System.Data;
using System.Data.Common;

namespace ServiceApplication.Types
{
    /// <summary>
    /// The Editor attribute makes property grids edit this type through
    /// XmlDataBlockSelectorTypeEditor.
    /// </summary>
    [Editor(typeof(XmlDataBlockSelectorTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class XmlDataBlock : IDataBlock
    {
        /// <summary>
        /// Creation time, stored in the whencreated column; Clear sets it to the current time, not
        /// to an empty value.
        /// </summary>
        private DateTime mDate;
        /// <summary>
        /// Id of the database row; while it is Guid.Empty, LoadData returns Failed without touching
        /// the database.
        /// </summary>
        private Guid mId;
        private Guid mParentId;
        private String mComment;
        /// <summary>
        /// Table and column names are formatted into the SQL text and also used as DataTable and
        /// DataColumn names, so they must match the database.
        /// </summary>
        private String mColumnId;
        private String mColumnParentId;
        private String mTableName;

        /// <summary>
        /// Replaced with a new document by Clear; the load methods reload its content in place with
        /// LoadXml.
        /// </summary>
        private XmlDocument mXmlDocument;

        /// <summary>
        /// Raised on every Id assignment, even with the same value, and on Clear; direct writes to
        /// mId inside the load methods do not raise it.
        /// </summary>
        public event EventHandler IdChanged;
        /// <summary>
        /// Raised only after LoadData has read exactly one row and parsed its XML.
        /// </summary>
        public event EventHandler OnLoadData;

        /// <summary>
        /// Clear leaves the table and column names empty, so an instance built this way needs
        /// TableName and ColumnId set before any database call.
        /// </summary>
        public XmlDataBlock()
        {
            this.mXmlDocument = new XmlDocument();
            this.Clear();
        }

        /// <summary>
        /// An empty parent column name makes LoadData and SaveData leave the parent column out of
        /// their local table.
        /// </summary>
        public XmlDataBlock(String tableName, String columnId)
            : this()
        {
            this.mTableName = tableName;
            this.mColumnId = columnId;
            this.mColumnParentId = String.Empty;
        }

        public XmlDataBlock(String tableName, String columnId, String columnParentId)
            : this(tableName, columnId)
        {
            this.mColumnParentId = columnParentId;
        }

        public DateTime Date
        {
            get { return this.mDate; }
            set { this.mDate = value; }
        }

        public Guid Id
        {
            get { return this.mId; }
            set 
            { 
                this.mId = value;
                if (this.IdChanged != null)
                    this.IdChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Changing ParentId raises no event; it is read by SaveData's insert and by
        /// InitDefaultDataRow's query.
        /// </summary>
        public Guid ParentId 
        {
            get { return this.mParentId; }
            set { this.mParentId = value; }
        }

        public String Comment
        {
            get { return this.mComment; }
            set { this.mComment = value; }
        }

        public String TableName
        {
            get { return this.mTableName; }
            set { this.mTableName = value; }
        }

        public String ColumnId
        {
            get { return this.mColumnId; }
            set { this.mColumnId = value; }
        }

        public String ColumnParentId
        {
            get { return this.mColumnParentId; }
            set { this.mColumnParentId = value; }
        }

        /// <summary>
        /// Returns the current root element; after Clear it is the empty data element. A node
        /// obtained earlier is not the root of the document once it is reloaded.
        /// </summary>
        public XmlNode XmlData 
        {
            get { return this.mXmlDocument.DocumentElement; } 
        }

        /// <summary>
        /// Reads the row whose id equals Id and copies its time, comment and XML into this object;
        /// every failure is logged and reported as Failed.
        /// </summary>
        public DatabaseResult LoadData()
        {
            DatabaseResult r = DatabaseResult.With(DatabaseResult.Codes.Failed);
            try
            {
                if ((this.mId != Guid.Empty) && (!String.IsNullOrEmpty(this.mTableName)))
                {
                    r = Database.Instance.Open(this);
                    if (r)
                    {
                        // The parent column is added only when a parent column name is set.
                        DataSet ds = new DataSet("data");
                        ds.Tables.Add(this.mTableName);
                        ds.Tables[this.mTableName].Columns.Add(this.mColumnId, typeof(Guid));
                        if (!String.IsNullOrEmpty(this.mColumnParentId))
                        {
                            ds.Tables[this.mTableName].Columns.Add(this.mColumnParentId, typeof(Guid));
                        }
                        ds.Tables[this.mTableName].Columns.Add("whencreated", typeof(DateTime));
                        ds.Tables[this.mTableName].Columns.Add("comment", typeof(String));
                        ds.Tables[this.mTableName].Columns.Add("xmldata", typeof(String));

                        String q = String.Format("select * from {0} where {1} = '{2}';",
                            this.mTableName, this.mColumnId, this.mId);

                        try
                        {
                            // If GetTable throws, the error is dropped and the connection still
                            // closed, and the empty table then reaches the zero-row branch below.
                            r = Database.Instance.GetTable(q, ds, this.mTableName);
                        }
                        catch { }
                        finally { Database.Instance.Close(this); }

                        // Zero rows throws, and the exception is logged and turned into Failed at
                        // the end; the object's fields stay as they were.
                        if (ds.Tables[this.mTableName].Rows.Count == 0)
                        {
                            throw new Exception("Не удалось считать из бд выбранную строку данных\n" + q);
                        }
                        else if (ds.Tables[this.mTableName].Rows.Count == 1)
                        {
                            // Date and comment are copied before the XML is parsed, so a malformed
                            // xmldata value leaves them updated but the document unchanged.
                            this.mDate = Convert.ToDateTime(ds.Tables[this.mTableName].Rows[0]["whencreated"]);
                            this.mComment = Convert.ToString(ds.Tables[this.mTableName].Rows[0]["comment"]);

                            this.mXmlDocument.LoadXml(Convert.ToString(ds.Tables[this.mTableName].Rows[0]["xmldata"]));
                            // Decimal commas in numeric text become points before listeners are
                            // told the data is loaded.
                            XmlReplacer.Replace(this.mXmlDocument);

                            if (this.OnLoadData != null)
                            {
                                this.OnLoadData(this, EventArgs.Empty);
                            }
                        }
                        else if (ds.Tables[this.mTableName].Rows.Count >= 2)
                        {
                            throw new Exception(String.Format("В базе данных обнаружено излишнее число записей ({0}) для одного идентификатора {1}", ds.Tables[this.mTableName].Rows.Count, this.mId));
                        }

                        // The DataSet is released only on the normal path; after an exception it
                        // is left to the garbage collector.
                        ds.Tables[this.mTableName].Clear();
                        ds.Tables.Clear();
                        ds.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                EventLogger.Instance.Log(e);
                r = DatabaseResult.With(DatabaseResult.Codes.Failed);
            }

            return r;
        }

        /// <summary>
        /// Writes the document into the row for Id. With no such row it inserts one with id,
        /// comment, parent, date and XML; with one row it updates only xmldata and reads the stored
        /// comment back into Comment.
        /// </summary>
        public DatabaseResult SaveData()
        {
            DatabaseResult r = DatabaseResult.With(DatabaseResult.Codes.Failed);
            if (this.mXmlDocument != null)
            {
                try
                {
                    r = Database.Instance.Open(this);
                    if (r)
                    {
                        try
                        {
                            // подготавливаем структуры данных для выполнения файн-файн-тюнинга
                            DataSet ds = new DataSet("data");
                            ds.Tables.Add(this.mTableName);
                            ds.Tables[this.mTableName].Columns.Add(this.mColumnId, typeof(Guid));
                            if (!String.IsNullOrEmpty(this.mColumnParentId))
                            {
                                ds.Tables[this.mTableName].Columns.Add(this.mColumnParentId, typeof(Guid));
                            }
                            ds.Tables[this.mTableName].Columns.Add("whencreated", typeof(DateTime));
                            ds.Tables[this.mTableName].Columns.Add("comment", typeof(String));
                            ds.Tables[this.mTableName].Columns.Add("xmldata", typeof(String));

                            // The parent column joins the id in the key when it is named,
                            // mirroring how rows are identified in the table.
                            if (!String.IsNullOrEmpty(this.mColumnParentId))
                            {
                                ds.Tables[this.mTableName].PrimaryKey = new DataColumn[] { ds.Tables[this.mTableName].Columns[this.mColumnId], ds.Tables[this.mTableName].Columns[this.mColumnParentId] };
                            }
                            else
                            {
                                ds.Tables[this.mTableName].PrimaryKey = new DataColumn[] { ds.Tables[this.mTableName].Columns[this.mColumnId] };
                            }

                            DataAdapter da = null;

                            // The row is selected by id alone; the adapter is kept so the changes
                            // below can be written back.
                            r = Database.Instance.GetTable(
                                String.Format("select * from {0} where {1} = '{2}';", this.mTableName, this.mColumnId, this.mId),
                                ds,
                                this.mTableName,
                                out da);

                            if (ds.Tables[this.mTableName].Rows.Count == 0)
                            {
                                DataRow dr = ds.Tables[this.mTableName].NewRow();
                                dr[this.mColumnId] = this.mId;
                                dr["comment"] = this.mComment;
                                // The parent is part of the key and is what InitDefaultDataRow selects by.
                                if (!String.IsNullOrEmpty(this.mColumnParentId))
                                {
                                    dr[this.mColumnParentId] = this.mParentId;
                                }
                                dr["whencreated"] = this.mDate;
                                dr["xmldata"] = this.mXmlDocument.InnerXml;
                                ds.Tables[this.mTableName].Rows.Add(dr);

                                // Only after a successful update are the rows accepted; a failure
                                // throws, is logged and becomes Failed.
                                r = Database.Instance.UpdateTable(ds, this.mTableName, da);
                                if (r)
                                {
                                    ds.Tables[this.mTableName].AcceptChanges();
                                }
                                else
                                {
                                    throw new Exception("Не удалось добавить данные в бд");
                                }
                            }
                            else if (ds.Tables[this.mTableName].Rows.Count == 1)
                            {
                                // Only xmldata is changed, so the stored comment and creation time
                                // survive; the comment read back reflects a rename made elsewhere,
                                // for example in the selector grid.
                                ds.Tables[this.mTableName].Rows[0]["xmldata"] = this.mXmlDocument.InnerXml;
                                r = Database.Instance.UpdateTable(ds, this.mTableName, da);
                                if (r)
                                {
                                    ds.Tables[this.mTableName].AcceptChanges();
                                    this.mComment = Convert.ToString(ds.Tables[this.mTableName].Rows[0]["comment"]);
                                }
                                else
                                {
                                    throw new Exception("Не удалось обновить данные в бд");
                                }
                            }
                            else if (ds.Tables[this.mTableName].Rows.Count >= 2)
                            {
                                // Two or more rows for one id are reported as a failure and
                                // nothing is written.
                                throw new Exception(String.Format("В базе данных обнаружено излишнее число записей ({0}) для одного идентификатора {1}", ds.Tables[this.mTableName].Rows.Count, this.mId));
                            }

                            // Reached only on the normal path; after a thrown exception the
                            // adapter is not disposed here.
                            da.Dispose();

                            ds.Tables[this.mTableName].Clear();
                            ds.Tables.Clear();
                            ds.Dispose();
                        }
                        catch (Exception ex)
                        {
                            r = DatabaseResult.With(DatabaseResult.Codes.Failed);
                            EventLogger.Instance.Log(ex);
                        }
                        finally
                        {
                            Database.Instance.Close(this);
                        }
                    }
                }
                catch (Exception e)
                {
                    r = DatabaseResult.With(DatabaseResult.Codes.Failed);
                    EventLogger.Instance.Log(e);
                }
            }
            return r;
        }

        /// <summary>
        /// Binds this object to the newest row under ParentId (highest whencreated), creating a row
        /// when the parent has none. On the create path the new id, fixed comment, empty data
        /// document and current time are set on the object before the insert. Otherwise the XML, id
        /// and comment come from the stored row, while Date keeps its previous value.
        /// ColumnParentId must be set, since the parent column is added and queried
        /// unconditionally.
        /// </summary>
        public DatabaseResult InitDefaultDataRow()
        {
            DatabaseResult r = DatabaseResult.With(DatabaseResult.Codes.Failed);
            if (this.mXmlDocument != null)
            {
                try
                {
                    r = Database.Instance.Open(this);
                    if (r)
                    {
                        try
                        {
                            // подготавливаем структуры данных для выполнения файн-файн-тюнинга
                            DataSet ds = new DataSet("data");
                            ds.Tables.Add(this.mTableName);
                            ds.Tables[this.mTableName].Columns.Add(this.mColumnId, typeof(Guid));
                            ds.Tables[this.mTableName].Columns.Add(this.mColumnParentId, typeof(Guid));
                            ds.Tables[this.mTableName].Columns.Add("whencreated", typeof(DateTime));
                            ds.Tables[this.mTableName].Columns.Add("comment", typeof(String));
                            ds.Tables[this.mTableName].Columns.Add("xmldata", typeof(String));

                            DataAdapter da = null;

                            r = Database.Instance.GetTable(
                                String.Format("select * from {0} where {1} = '{2}' order by whencreated desc limit 1;", this.mTableName, this.mColumnParentId, this.mParentId),
                                ds,
                                this.mTableName,
                                out da);

                            if (ds.Tables[this.mTableName].Rows.Count == 0)
                            {
                                // если не обнаружено ниодной записи, тогда создадим ее
                                DataRow dr = ds.Tables[this.mTableName].NewRow();
                                // Fields are assigned before the insert is attempted, so the
                                // object holds the new id even if the insert then fails.
                                this.mId = Guid.NewGuid();
                                this.mComment = "autogenerated row";
                                this.mXmlDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");
                                this.mDate = DateTime.Now;

                                dr[this.mColumnId] = this.mId;
                                dr[this.mColumnParentId] = this.mParentId;
                                dr["whencreated"] = this.mDate;
                                dr["comment"] = this.mComment;
                                dr["xmldata"] = this.mXmlDocument.InnerXml;
                                ds.Tables[this.mTableName].Rows.Add(dr);

                                r = Database.Instance.UpdateTable(ds, this.mTableName, da);
                                if (r)
                                {
                                    ds.Tables[this.mTableName].AcceptChanges();
                                }
                                else
                                {
                                    throw new Exception("Не удалось добавить данные в бд");
                                }
                            }
                            else
                            {
                                // в противном случае - обновим параметры объекта
                                DataRow dr = ds.Tables[this.mTableName].Rows[0];
                                this.mXmlDocument.LoadXml(Convert.ToString(dr["xmldata"]));
                                XmlReplacer.Replace(this.mXmlDocument);
                                // The id is written to the field directly, so IdChanged is not
                                // raised.
                                this.mId = new Guid(Convert.ToString(dr[this.mColumnId]));
                                this.mComment = Convert.ToString(dr["comment"]);
                                // Nothing is written on this path, so success is set explicitly
                                // rather than taken from an update.
                                r = DatabaseResult.With(DatabaseResult.Codes.Success);
                            }

                            da.Dispose();

                            ds.Tables[this.mTableName].Clear();
                            ds.Tables.Clear();
                            ds.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // Inner failures are shown in a message box instead of being logged,
                            // and r is not reset here, so it keeps the last value assigned before
                            // the failure.
                            System.Windows.Forms.MessageBox.Show(ex.Message, "XmlDataBlock:InitDefaultDataRow");
                        }
                        finally
                        {
                            Database.Instance.Close(this);
                        }
                    }
                }
                catch (Exception e)
                {
                    r = DatabaseResult.With(DatabaseResult.Codes.Failed);
                    EventLogger.Instance.Log(e);
                }
            }
            return r;
        }

        /// <summary>
        /// Resets data and table and column names together and raises IdChanged; a later database
        /// call needs the names set again.
        /// </summary>
        public void Clear()
        {
            this.mDate = DateTime.Now;
            this.mId = Guid.Empty;
            this.mParentId = Guid.Empty;
            this.mComment = String.Empty;

            this.mColumnId = String.Empty;
            this.mColumnParentId = String.Empty;
            this.mTableName = String.Empty;

            this.mXmlDocument = new XmlDocument();
            this.mXmlDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data/>");

            if (this.IdChanged != null)
                this.IdChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Property grids and lists display the block by its comment, which is empty after Clear.
        /// </summary>
        public override string ToString()
        {
            return this.mComment;
        }
    }
}
