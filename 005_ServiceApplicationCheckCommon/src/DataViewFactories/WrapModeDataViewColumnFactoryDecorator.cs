using System.Windows.Forms;

namespace ServiceApplication.Check.Common.DataViewFactories
{
    /// <summary>
    /// Реализует расширение базового класса DataViewColumnFactory добавлением свойства
    /// определяющего режим переноса текста в ячейках столбца.
    /// </summary>
    public class WrapModeDataViewColumnFactoryDecorator : DataViewColumnFactoryDecorator
    {
        /// <summary>
        /// Режим переноса текста определяющий как данные будут отображены в столбце при их 
        /// выходе за границы одной строки
        /// </summary>
        private DataGridViewTriState mWrapMode;

		/// <summary>
		/// Создает столбец согласно параметру определяющему тип столбца
		/// </summary>
		/// <param name="columnType">Тип создаваемого столбца</param>
		/// <param name="dataSource">Таблица или строка данных</param>
		/// <returns>Столбец</returns>
		protected override DataGridViewColumn CreateDataGridViewColumn( CreatingColumnTypes columnType, object dataSource )
		{
			DataGridViewColumn dataGridViewColumn = base.CreateDataGridViewColumn( columnType, dataSource );

			// The wrap mode goes into DefaultCellStyle, so it applies to every cell of the column
			// unless a cell sets its own.
			dataGridViewColumn.DefaultCellStyle.WrapMode = mWrapMode;

			return dataGridViewColumn;
		}

        /// <summary>
        /// Конструктор фабрики с параметром
        /// </summary>
        /// <param name="decoratingObject">Объект расширяемый фабрикой</param>
		/// <param name="wrapMode">Режим переноса текста</param>
        public WrapModeDataViewColumnFactoryDecorator( DataViewColumnFactory decoratingObject,
            DataGridViewTriState wrapMode ) : base( decoratingObject )
        {
			// The mode is fixed at construction for all columns made by this decorator.
			mWrapMode = wrapMode;
		}
    }
}
