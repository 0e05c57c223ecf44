/*
 * Keeps a table of serial codes per library and stores it as XML in Serials.xml under the
 * application data directory. Each row holds the library name, its Guid, the time it was added,
 * the code and a number. Load replaces the rows in memory from that file, and Save writes them
 * back. AddSerial appends a row unless the same library and code pair already exists. GetKeys
 * returns every code stored for one library. Rows added by AddSerial stay in memory until Save is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.IO;

using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Core.Logger;

namespace ServiceApplication.Types
{
    public class SerialNumbersList : ISerialKeyProvider
    {
        IHostWindow mHostWindow;
        string mFileName;
        DataTable mTableCodes;

        public SerialNumbersList(IHostWindow hostWindow)
        {
            mHostWindow = hostWindow;
            mFileName = System.IO.Path.Combine(AppOptions.DataDir, @"Serials.xml");
            mTableCodes = new DataTable("serials");
            mTableCodes.Columns.Add("name", typeof(string));
            mTableCodes.Columns.Add("guid", typeof(System.Guid));
            mTableCodes.Columns.Add("date", typeof(DateTime));
            mTableCodes.Columns.Add("code", typeof(string));
            mTableCodes.Columns.Add("number", typeof(string));
        }

        public System.Data.DataTable TableCodes
        {
            get { return mTableCodes; }
        }

        public void Load()
        {
            try
            {
                // If the file is missing or unreadable, the catch builds a new empty table with
                // the same columns. TableCodes then returns that new object, so references taken
                // earlier still point at the old table.
                mTableCodes.ReadXml(mFileName);
            }
            catch
            {
                mTableCodes = new DataTable("serials");
                mTableCodes.Columns.Add("name", typeof(string));
                mTableCodes.Columns.Add("guid", typeof(System.Guid));
                mTableCodes.Columns.Add("date", typeof(DateTime));
                mTableCodes.Columns.Add("code", typeof(string));
                mTableCodes.Columns.Add("number", typeof(string));
            }
        }

        public void Save()
        {
            try
            {
                // Creates the data directory first so WriteXml has somewhere to write. Failures
                // are logged and not rethrown.
                if (!Directory.Exists(AppOptions.DataDir)) Directory.CreateDirectory(AppOptions.DataDir);
                mTableCodes.WriteXml(mFileName);
            }
            catch (Exception exc)
            {
                EventLogger.Instance.Log(exc);
            }
        }

        public string[] GetKeys(Guid libraryId)
        {
            List<string> list_ret = new List<string>();
            // The Guid is formatted into a DataTable filter expression; the result is an empty
            // array when no row matches.
            DataRow[] rows = mTableCodes.Select(string.Format("guid='{0}'", libraryId));
            foreach (DataRow row in rows)
            {
                list_ret.Add(Convert.ToString(row["code"]));
            }
            return list_ret.ToArray();
        }

        public void AddSerial(Guid libraryId, string libraryName, string code, string number)
        {
            // Single quotes are doubled so a code that contains one stays inside the quoted filter
            // literal; a null code stays null.
            string filterCode = code == null ? null : code.Replace("'", "''");
            DataRow[] rows = mTableCodes.Select(string.Format("guid='{0}' and code='{1}'", libraryId, filterCode));
            if (rows.Length == 0)
            {
                DataRow row = mTableCodes.NewRow();
                row["name"] = libraryName;
                row["guid"] = libraryId;
                // Records the local time at which the row was added.
                row["date"] = DateTime.Now;
                row["code"] = code;
                row["number"] = number;
                mTableCodes.Rows.Add(row);
            }
        }
    }
}
