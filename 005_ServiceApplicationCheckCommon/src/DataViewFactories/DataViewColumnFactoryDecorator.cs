/*
 * Abstract base for factory decorators. It wraps another factory and sends column creation to that
 * factory's full GetDataGridViewColumn, so subclasses adjust finished columns and decorators can
 * be nested.
 */
using System;
using System.Windows.Forms;

namespace ServiceApplication.Check.Common.DataViewFactories
{
    public abstract class DataViewColumnFactoryDecorator : DataViewColumnFactory
    {
        private DataViewColumnFactory mDecoratingObject;

        protected override DataGridViewColumn CreateDataGridViewColumn(CreatingColumnTypes columnType, Object dataSource)
        {
            return mDecoratingObject.GetDataGridViewColumn(columnType, dataSource);
        }

        public DataViewColumnFactoryDecorator(DataViewColumnFactory decoratingObject)
        {
            mDecoratingObject = decoratingObject;
        }
    }
}
