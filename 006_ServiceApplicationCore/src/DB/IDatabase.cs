/*
 * Declares a database abstraction whose operations mostly return a DatabaseResult instead of
 * throwing, and which raises QueryExecuted for executed queries. It covers connection lifetime,
 * reading tables into a DataSet and writing them back, and creating, dropping and listing tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace ServiceApplication.Core.DB
{
    public interface IDatabase
    {
        event EventHandler<QueryExecutedEventArgs> QueryExecuted;
        DatabaseResult Initialize();
        DatabaseResult Open();
        DatabaseResult Close();
        bool IsConnected { get; }
        /// <summary>
        /// Hands back the adapter through an out parameter; UpdateTable takes a DataAdapter of the
        /// same type to write the named table back.
        /// </summary>
        DatabaseResult GetTable(string query, DataSet dataSet, string tableName, out DataAdapter adapter);
        DatabaseResult GetTable(string query, DataSet dataSet, string tableName);
        DatabaseResult UpdateTable(DataSet dataset, string tableName, DataAdapter adapter);
        /// <summary>
        /// Reports failure detail as text in errorMsg alongside the result.
        /// </summary>
        DatabaseResult ConnectionTest(out string errorMsg);
        DatabaseResult ExecuteNonQuery(string query);
        object ExecuteScalar(string query);
        bool ConnectionValid { get; }
        DataTable GetTableTemplate(string name);
        DatabaseResult CreateTable(DataTable table);
        DatabaseResult DropTable(DataTable table);
        DatabaseResult ExistsTables(out List<string> tables);
    }
}
