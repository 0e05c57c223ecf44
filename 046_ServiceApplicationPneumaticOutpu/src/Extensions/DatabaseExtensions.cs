/*
 * Reads and extends a vocabulary table and reads device rows through a Database object.
 * GetDataSetFromVocabulary does the open, query and close. The other vocabulary helpers go through
 * it and then work on the returned check_vocabulary table. AddVocabularyItem writes a new row back
 * with the adapter produced by that same fill.
 */
using System;
using System.Data;
using System.Data.Common;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Types.Classes;
using ServiceApplication.Types.Delegates;

namespace ServiceApplication.PneumaticOutputCheck.Extensions
{
  public static class DatabaseExtensions
  {
    /// <summary>
    /// Loads all check_vocabulary rows whose textType equals the enum's integer value, opening and
    /// closing the connection around the query. Returns null if the open or the query fails.
    /// </summary>
    public static DataSet GetDataSetFromVocabulary(this Database database, Database.VocabularyItemTypes vocabularyItemType, out DataAdapter dataAdapter)
    {
      var dataSet = new DataSet("data");
      // The out adapter stays null when the open fails, because GetTable is never reached.
      dataAdapter = null;

      // Starts as failed, so a failed open falls through to the null return below.
      var databaseResult = DatabaseResult.With(DatabaseResult.Codes.Failed);

      if (database.Open(database))
      {
        // The table template is added before the fill so GetTable has a "check_vocabulary" table
        // to load into.
        dataSet.Tables.Add(database.GetTableTemplate("check_vocabulary"));

        // The enum is converted to its integer value for the textType filter, and the adapter from
        // this fill is handed back to the caller.
        databaseResult = database.GetTable(
          string.Format("select * from check_vocabulary where textType = {0};", Convert.ToInt32(vocabularyItemType))
          , dataSet, "check_vocabulary", out dataAdapter);

        database.Close(database);
      }


      // A result that evaluates false discards the DataSet, even though it may already hold the
      // template table.
      if (!databaseResult)
        return null;

      return dataSet;
    }

    /// <summary>
    /// Unwraps the check_vocabulary table and passes on the adapter for later updates. Gives null
    /// when the load fails.
    /// </summary>
    public static DataTable GetTableFromVocabulary(this Database database, Database.VocabularyItemTypes vocabularyItemType, out DataAdapter dataAdapter)
    {
      var dataSet = GetDataSetFromVocabulary(database, vocabularyItemType, out dataAdapter);

      return dataSet != null ? dataSet.Tables["check_vocabulary"] : null;
    }

    /// <summary>
    /// Same as the overload above for callers that only read and need no adapter.
    /// </summary>
    public static DataTable GetTableFromVocabulary(this Database database, Database.VocabularyItemTypes vocabularyItemType)
    {
      DataAdapter dataAdapter = null;
      
      var dataSet = GetDataSetFromVocabulary(database, vocabularyItemType, out dataAdapter);

      return dataSet != null ? dataSet.Tables["check_vocabulary"] : null;
    }

    /// <summary>
    /// Calls the function only when a vocabulary row matches the value in the given column. A
    /// failed load or no match does nothing.
    /// </summary>
    public static void InvokeFunctionIfDatabaseContains(this Database database, object value, string columnName 
      , Database.VocabularyItemTypes vocabularyItemType, Function<DataRow> function)
    {
      var table = GetTableFromVocabulary(Database.Instance, vocabularyItemType);

      if (table != null)
      {
        // Select is an extension on the row collection that yields a single row, or null when
        // nothing matches.
        var dataRow = table.Rows.Select(value, columnName);

        if (dataRow != null)
          function(dataRow);
      }
    }

    /// <summary>
    /// Inserts a vocabulary entry only if no row of that type already has the same textValue. A
    /// duplicate text, a failed load or a failed open leaves the table unchanged.
    /// </summary>
    public static void AddVocabularyItem(this Database database, Guid itemTextGuid, string itemTextValue, Database.VocabularyItemTypes vocabularyItemType)
    {
      DataAdapter dataAdapter;

      var dataSet = GetDataSetFromVocabulary(database, vocabularyItemType, out dataAdapter);

      if (dataSet != null)
      {
        // Duplicate check on text only: a new Guid with existing text is ignored.
        var dataRow = dataSet.Tables["check_vocabulary"].Rows.Select(itemTextValue, "textValue");

        if (dataRow == null)
        {
          // Values are placed by column position, so the table's first three columns must be the
          // id, the type and the text, in that order.
          dataSet.Tables["check_vocabulary"].Rows.Add(new object[] { itemTextGuid, vocabularyItemType, itemTextValue });

          if (database.Open(database))
          {
            // Written back with the adapter from the initial fill, which knows how to push the
            // added row.
            database.UpdateTable(dataSet, "check_vocabulary", dataAdapter);
            database.Close(database);
          }
        }
      }
    }

    /// <summary>
    /// Loads the check_devices row for one device. The caller must pass a Guid for which a row
    /// exists, since the first row is taken without a check.
    /// </summary>
    public static DataRow GetCheckingDeviceDataRow(this Database database, Guid deviceGuid)
    {
      var dataSet = new DataSet("data");

      dataSet.Tables.Add(database.GetTableTemplate("check_devices"));

      database.GetTable(
        string.Format("select * from check_devices where deviceId = '{0}'", deviceGuid)
        , dataSet, "check_devices");

      // Only the first row is used if several rows share the id.
      return dataSet.Tables["check_devices"].Rows[0];
    }

    /// <summary>
    /// Scans the vocabulary rows of one type in table order and returns the first row the predicate
    /// accepts, or null if none does.
    /// </summary>
    public static DataRow GetDataRowFromVocabulary(this Database database, Database.VocabularyItemTypes vocabularyItemType, Predicate<DataRow> predicate)
    {
      DataRow retVal = null;

      DataTable dataTable = GetTableFromVocabulary(database, vocabularyItemType);

      foreach (DataRow item in dataTable.Rows)
      {
        if (predicate(item))
        {
          retVal = item;
          break;
        }
      }

      return retVal;
    }

    /// <summary>
    /// Looks up the text for a vocabulary id. A row with that textId must exist, because the
    /// indexer is applied directly to the lookup result.
    /// </summary>
    public static string GetValueFromVocabularyByGuid(this Database database, Database.VocabularyItemTypes vocabularyItemType, Guid guid)
    {
      return GetDataRowFromVocabulary(Database.Instance, vocabularyItemType, 
        delegate (DataRow dataRow)
        {
          // textId is unboxed to Guid, so the column must hold Guid values.
          return ((Guid)dataRow["textId"] == guid);
        }
      )["textValue"].ToString();
    }
  }
}
