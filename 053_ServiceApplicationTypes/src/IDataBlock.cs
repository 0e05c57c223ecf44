/*
 * Contract for a dated, commented record keyed by Guid that loads from and saves to a named table,
 * reporting DatabaseResult.
 */
using System;
using ServiceApplication.Core;

namespace ServiceApplication.Types
{
    public interface IDataBlock 
    {
        DateTime Date { get; set; }

        Guid Id { get; set; }

        string Comment { get; set; }

        DatabaseResult LoadData();

        DatabaseResult SaveData();

        string TableName { get; set; }

        void Clear();

        string ColumnId { get; set; }
    }
}
