using System;
using System.Collections.Generic;
using System.Data;
using ServiceApplication.Core.DB;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Учётные записи поверителей из таблицы accounts.
    /// </summary>
    public class Accounts : List<Account>
    {
        /// <summary>
        /// Учётная запись по логину; null, если такой нет.
        /// </summary>
        public Account this[string login]
        {
            // Exact, case-sensitive match; if logins repeat, the first one in the list wins.
            get { return Find(account => account.Login == login); }
        }

        /// <summary>
        /// Читает учётные записи из базы данных.
        /// </summary>
        public bool Load()
        {
            // Cleared first, so a repeated Load replaces the list rather than appending to it.
            Clear();
            DataSet dataSet = new DataSet("data");
            dataSet.Tables.Add(Database.Instance.GetTableTemplate("accounts"));
            bool result = false;
            if (Database.Instance.Open(this))
            {
                result = Database.Instance.GetTable("select * from accounts;", dataSet, "accounts");
                Database.Instance.Close(this);
            }
            // Runs even when the database could not be opened; the result is then false.
            foreach (DataRow row in dataSet.Tables["accounts"].Rows)
            {
                // The Guid casts throw if an id column holds DBNull, while Convert.ToString turns
                // DBNull into an empty string.
                Add(new Account(Convert.ToString(row["login"]), (Guid)row["id"],
                    Convert.ToString(row["name"]), (Guid)row["nameId"],
                    Convert.ToString(row["job"]), (Guid)row["jobId"],
                    Convert.ToString(row["directorName"]), (Guid)row["directorNameId"],
                    Convert.ToString(row["directorJob"]), (Guid)row["directorJobId"],
                    (AccountType)Convert.ToInt32(row["type"]), Convert.ToString(row["password"])));
            }
            return result;
        }
    }
}
