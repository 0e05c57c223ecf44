/*
 * Makes every column from the wrapped factory read-only. Creation goes through the base decorator
 * to the wrapped factory, then ReadOnly is set before this factory's own shared settings apply.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Check.Common.DataViewFactories;

namespace ServiceApplication.Check.Common.DataViewFactories
{
    public class ReadOnlyDataViewColumnFactoryDecorator : DataViewColumnFactoryDecorator
    {
        protected override DataGridViewColumn CreateDataGridViewColumn(CreatingColumnTypes columnType, Object dataSource)
        {
            var column = base.CreateDataGridViewColumn(columnType, dataSource);

            column.ReadOnly = true;

            return column;
        }

        public ReadOnlyDataViewColumnFactoryDecorator(DataViewColumnFactory decoratingObject) : base(decoratingObject)
        {

        }
    }
}
