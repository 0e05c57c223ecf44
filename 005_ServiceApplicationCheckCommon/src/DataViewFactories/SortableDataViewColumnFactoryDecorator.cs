using System.Windows.Forms;

namespace ServiceApplication.Check.Common.DataViewFactories
{
    /// <summary>
    /// Реализует расширение базового класса DataViewColumnFactory 
    /// добавлением флага, отвечающего за возможность/невозможность 
    /// сортировки отображаемых в столбцах данных
    /// </summary>
    public class SortableDataViewColumnFactoryDecorator : DataViewColumnFactoryDecorator
    {
		/// <summary>
		/// Создает столбец согласно параметру определяющему тип столбца
		/// </summary>
		/// <param name="columnType">Тип создаваемого столбца</param>
		/// <param name="dataSource">Таблица или строка данных</param>
		/// <returns>Столбец</returns>
		protected override DataGridViewColumn CreateDataGridViewColumn( CreatingColumnTypes columnType, object dataSource )
		{
			// The wrapped factory builds the column first; only its sort mode is then overwritten.
			DataGridViewColumn dataGridViewColumn = base.CreateDataGridViewColumn( columnType, dataSource );

			dataGridViewColumn.SortMode = SortMode;

			return dataGridViewColumn;
        }

        private DataGridViewColumnSortMode SortMode
        {
            get;
            set;
        }

        /// <summary>
        /// Конструктор фабрики с параметром
        /// </summary>
        /// <param name="decoratingObject">Объект расширяемый фабрикой</param>
        /// <param name="sortMode">Свойство сортировки</param>
        public SortableDataViewColumnFactoryDecorator( DataViewColumnFactory decoratingObject, 
            DataGridViewColumnSortMode sortMode ) : base( decoratingObject )
        {
			// The mode is fixed at construction and applied to every column this decorator
			// creates.
			SortMode = sortMode;
		}

	}
}
