using System;

namespace ServiceApplication.Core.DB
{
    /// <summary>
    /// Параметры вызова события выполнения запроса.
    /// </summary>
	public class QueryExecutedEventArgs : EventArgs
	{
        /// <summary>
        /// SQL запрос.
        /// </summary>
		public string Query { get; private set; }

        /// <summary>
        /// Создает экземпляр параметра.
        /// </summary>
        /// <param name="query">SQL запрос</param>
		public QueryExecutedEventArgs(string query)
		{
			// Holds the SQL text of a query that has run. It is set once here and read-only
			// afterwards.
			Query = query;
		}
	}
}
