using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace ServiceApplication.PneumaticOutputCheck.Extensions
{
    /// <summary>
    /// Доступ к строкам источника данных из строк таблиц DataGridView.
    /// </summary>
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// Строка таблицы данных, к которой привязана строка DataGridView.
        /// </summary>
        public static DataRow GetDataRow(this DataGridViewRow row)
        {
            return ((DataRowView)row.DataBoundItem).Row;
        }

        /// <summary>
        /// Привязана ли строка DataGridView к строке данных (у новой строки ввода привязки нет).
        /// </summary>
        public static bool IsGetItemEnabled(this DataGridViewRow row)
        {
            return row.DataBoundItem is DataRowView;
        }

        /// <summary>
        /// Значение столбца данных строки.
        /// </summary>
        public static object GetItemFromColumn(this DataGridViewRow row, string columnName)
        {
            return row.GetDataRow()[columnName];
        }

        /// <summary>
        /// Значение столбца данных строки как Guid.
        /// </summary>
        public static Guid GetGuidFromColumn(this DataGridViewRow row, string columnName)
        {
            return new Guid(Convert.ToString(row.GetItemFromColumn(columnName)));
        }

        /// <summary>
        /// Первая строка, у которой значение столбца совпадает с value, или null.
        /// </summary>
        public static DataRow Select(this DataRowCollection rows, object value, string columnName)
        {
            foreach (DataRow row in rows)
            {
                if (Convert.ToString(row[columnName]) == Convert.ToString(value))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Строки, соединённые переводами строки.
        /// </summary>
        public static string ToLine(this IEnumerable<string> lines)
        {
            return String.Join(Environment.NewLine, lines);
        }
    }
}
