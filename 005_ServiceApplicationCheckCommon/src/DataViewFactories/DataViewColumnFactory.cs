/*
 * Builds ready-to-use DataGridView columns from a CreatingColumnTypes value, choosing for each
 * kind the column class, bound property name, header text and display format. Callers use
 * GetDataGridViewColumn. It calls the virtual CreateDataGridViewColumn and then applies settings
 * shared by every column, so subclasses that override the creation step still get the same sizing,
 * alignment and name. Lookup columns get a combo cell that turns a stored key into display text
 * taken from the column's data source. A static ColumnAdded handler gives each added column its
 * own header cell and default style.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Types;

namespace ServiceApplication.Check.Common.DataViewFactories
{
    public class DataViewColumnFactory
    {
        /// <summary>
        /// Fixed-point format with three decimals, used for the numeric columns; a value of 1.5
        /// shows as "1.500" with the current culture's decimal separator.
        /// </summary>
        public const String DEFAULT_NUMBER_FORMAT = "F3";

        /// <summary>
        /// Creates the column through its public parameterless constructor and binds it to one
        /// property of the row object by name; a column type without such a constructor fails at
        /// run time rather than at compile time.
        /// </summary>
        private TColumn CreateColumn<TColumn>(String dataPropertyName, String headerText)
            where TColumn : DataGridViewColumn
        {
            var column = Activator.CreateInstance<TColumn>();

            column.DataPropertyName = dataPropertyName;
            column.HeaderText = headerText;

            return column;
        }

        /// <summary>
        /// Puts a .NET format string on the column's default cell style; it changes formattable
        /// values such as Double or DateTime and leaves plain string values as they are.
        /// </summary>
        private TColumn CreateColumn<TColumn>(String dataPropertyName, String headerText, String format)
            where TColumn : DataGridViewColumn
        {
            var column = CreateColumn<TColumn>(dataPropertyName, headerText);

            column.DefaultCellStyle.Format = format;

            return column;
        }

        /// <summary>
        /// Builds a lookup column: the bound value is a key, and the replaced cell template shows
        /// the matching entry of the data source instead of the raw key. DisplayStyle Nothing draws
        /// cells as plain text while they are not being edited. A null source leaves DataSource
        /// unset.
        /// </summary>
        private DataGridViewComboBoxColumn CreateDataSourceColumn(String dataPropertyName, String headerText, Object dataSource)
        {
            var column = CreateColumn<DataGridViewComboBoxColumn>(dataPropertyName, headerText);

            column.CellTemplate = new DataSourceComboBoxCell();
            column.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            if (dataSource != null)
            {
                column.DataSource = dataSource;
            }

            return column;
        }

        /// <summary>
        /// Sets the key and text member names; DataSourceComboBoxCell needs both, and if either is
        /// empty it falls back to default formatting.
        /// </summary>
        private DataGridViewComboBoxColumn CreateDataSourceColumn(String dataPropertyName, String headerText, Object dataSource, String valueMember, String displayMember)
        {
            var column = CreateDataSourceColumn(dataPropertyName, headerText, dataSource);

            column.ValueMember = valueMember;
            column.DisplayMember = displayMember;

            return column;
        }

        /// <summary>
        /// Lookup column for vocabulary lists whose items expose textId as the key and textValue as
        /// the text; the ModelNameFromDataSource and WorkSiteNameFromDataSource kinds bind a stored
        /// id this way.
        /// </summary>
        private DataGridViewComboBoxColumn CreateVocabularyColumn(String dataPropertyName, String headerText, Object dataSource)
        {
            var column = CreateDataSourceColumn(dataPropertyName, headerText, dataSource);

            column.ValueMember = "textId";
            column.DisplayMember = "textValue";
            column.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;

            if (dataSource != null)
            {
                column.DataSource = dataSource;
            }

            return column;
        }

        /// <summary>
        /// Maps each column kind to a finished column; decorators override this step. dataSource
        /// has two roles. For lookup kinds (DeviceType, HartUnits, CheckInterval and the
        /// FromDataSource kinds) it is the list of entries. For numeric text kinds it is appended
        /// to the header as a unit suffix, so passing "kPa" for Error gives the base header
        /// followed by ", kPa". Kinds that do not use it accept null.
        /// </summary>
        protected virtual DataGridViewColumn CreateDataGridViewColumn(CreatingColumnTypes columnType, Object dataSource)
        {
            switch(columnType)
            {
                case CreatingColumnTypes.DeviceType:
                    // Device types are keyed by typeId and shown by typeName of the data source
                    // entries.
                    return CreateDataSourceColumn("typeId", "Тип", dataSource, "typeId", "typeName");

                case CreatingColumnTypes.ModelName:
                    return CreateColumn<DataGridViewTextBoxColumn>("modelName", "Модель");

                case CreatingColumnTypes.ModelNameFromDataSource:
                    return CreateVocabularyColumn("modelId", "Модель", dataSource);

                case CreatingColumnTypes.Range:
                    return CreateColumn<DataGridViewTextBoxColumn>("range", "Диапазон");

                case CreatingColumnTypes.HartUnits:
                    // The stored units value is matched against unitId and displayed as unitName.
                    return CreateDataSourceColumn("units", "Ед.изм.", dataSource, "unitId", "unitName");

                case CreatingColumnTypes.Accuracy:
                    // The suffix appears only when dataSource is non-null; with null the header is
                    // the base text alone.
                    return CreateColumn<DataGridViewTextBoxColumn>("accuracy", "Кл. т./погрешность" + ((dataSource != null) ? ", " + dataSource : ""), DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.Error:
                    return CreateColumn<DataGridViewTextBoxColumn>("error", "Погрешность" + ((dataSource != null) ? ", " + dataSource : ""), DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.MaxError:
                    return CreateColumn<DataGridViewTextBoxColumn>("maxError", "Макс. погрешность" + ((dataSource != null) ? ", " + dataSource : ""), DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.SerialNumber:
                    return CreateColumn<DataGridViewTextBoxColumn>("serialNumber", "Серийный номер");

                case CreatingColumnTypes.InventoryNumber:
                    return CreateColumn<DataGridViewTextBoxColumn>("inventoryNumber", "Инв.номер");

                case CreatingColumnTypes.SiteName:
                    return CreateColumn<DataGridViewTextBoxColumn>("siteName", "Место эксплуатации");

                case CreatingColumnTypes.ComissioningDate:
                    // Shows the year followed by the full month name in the current culture.
                    return CreateColumn<DataGridViewTextBoxColumn>("comissioningDate", "Дата ввода в экспл.", "yyyy MMMM");

                case CreatingColumnTypes.TextValue:
                    return CreateColumn<DataGridViewTextBoxColumn>("textValue", "Значение");

                case CreatingColumnTypes.IsUse:
                    return CreateColumn<DataGridViewCheckBoxColumn>("use", "Будет добавлено");

                case CreatingColumnTypes.CheckInterval:
                    // Interval entries are keyed by years and shown through their member named
                    // string.
                    return CreateDataSourceColumn("checkInterval", "Интервал поверки", dataSource, "years", "string");

                case CreatingColumnTypes.Variation:
                    return CreateColumn<DataGridViewTextBoxColumn>("variation", "Вариация" + ((dataSource != null) ? ", " + dataSource : ""), DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.VariationLimit:
                    return CreateColumn<DataGridViewTextBoxColumn>("variationLimit", "Вариация" + ((dataSource != null) ? ", " + dataSource : ""), DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.MaxVariation:
                    return CreateColumn<DataGridViewTextBoxColumn>("maxVariation", "Макс. вариация" + ((dataSource != null) ? ", " + dataSource : ""), DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.LRV:
                    // LRV and URV get three decimals but never a unit suffix, even when dataSource
                    // is given.
                    return CreateColumn<DataGridViewTextBoxColumn>("lrv", "НПИ", DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.URV:
                    return CreateColumn<DataGridViewTextBoxColumn>("urv", "ВПИ", DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.WorkSiteNameFromDataSource:
                    return CreateVocabularyColumn("workSiteId", "Место эксплуатации", dataSource);

                case CreatingColumnTypes.CheckDate:
                    // These use DataGridViewCalendarColumn rather than a text column; that type
                    // must also have a public parameterless constructor for CreateColumn.
                    return CreateColumn<DataGridViewCalendarColumn>("checkDate", "Дата поверки");

                case CreatingColumnTypes.NextDate:
                    return CreateColumn<DataGridViewCalendarColumn>("nextDate", "Дата следующей поверки");

                case CreatingColumnTypes.IsSuccessful:
                    return CreateColumn<DataGridViewCheckBoxColumn>("successful", "Годен");

                case CreatingColumnTypes.CheckSiteName:
                    return CreateColumn<DataGridViewTextBoxColumn>("checkSite", "Место поверки");

                case CreatingColumnTypes.OutputSignalRange:
                    return CreateColumn<DataGridViewTextBoxColumn>("outputSignalRange", "Диапазон выходного сигнала");

                case CreatingColumnTypes.PointId:
                    return CreateColumn<DataGridViewTextBoxColumn>("id", "№ Точки");

                case CreatingColumnTypes.PointValue:
                    // The point value header takes the unit suffix but gets no number format, so
                    // values show with default formatting.
                    return CreateColumn<DataGridViewTextBoxColumn>("point", "Поверочная точка" + ((dataSource != null) ? ", " + dataSource : ""));

                case CreatingColumnTypes.StandartValue:
                    return CreateColumn<DataGridViewTextBoxColumn>("standartValue", "Показания эталона" + ((dataSource != null) ? ", " + dataSource : ""), DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.StandartSignal:
                    return CreateColumn<DataGridViewTextBoxColumn>("standartSignal", "Расч. сигнал" + ((dataSource != null) ? ", " + dataSource : ""), DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.OutputValue:
                    return CreateColumn<DataGridViewTextBoxColumn>("electricValue", "Изм. вых. сигнал" + ((dataSource != null) ? ", " + dataSource : ""), DEFAULT_NUMBER_FORMAT);

                case CreatingColumnTypes.DeviceIcon:
                    // Image column bound to devIcon with an empty header.
                    return CreateColumn<DataGridViewImageColumn>("devIcon", String.Empty);

                case CreatingColumnTypes.DeviceName:
                    return CreateColumn<DataGridViewTextBoxColumn>("devName", "Прибор");

                case CreatingColumnTypes.Expression:
                    return CreateColumn<DataGridViewTextBoxColumn>("expr", "Описание");

                case CreatingColumnTypes.VariationComputingMethod:
                    return CreateColumn<DataGridViewTextBoxColumn>("variationComputingMethod", "Способ поверки");

                case CreatingColumnTypes.Testing:
                    return CreateColumn<DataGridViewTextBoxColumn>("testing", "Опробование");

                case CreatingColumnTypes.CheckGuid:
                    // Hidden but still bound, so each row's check id stays readable from the grid
                    // cells without being shown.
                    var checkGuidColumn = CreateColumn<DataGridViewTextBoxColumn>("checkId", "Идентификатор поверки");
                    checkGuidColumn.Visible = false;
                    return checkGuidColumn;

                case CreatingColumnTypes.PointsTableXml:
                    // Also hidden and bound, which keeps the points table value in the row without
                    // displaying it.
                    var pointsTableColumn = CreateColumn<DataGridViewTextBoxColumn>("pointsTable", "Точки поверки");
                    pointsTableColumn.Visible = false;
                    return pointsTableColumn;

                case CreatingColumnTypes.DeviceFirmwareVersion:
                    return CreateColumn<DataGridViewTextBoxColumn>("firmwareVersion", "Версия ПО");

                case CreatingColumnTypes.DeviceProductDate:
                    // "d" is the current culture's short date pattern.
                    return CreateColumn<DataGridViewTextBoxColumn>("productDate", "Дата выпуска", "d");

                default:
                    // Reached for any CreatingColumnTypes value that has no case here.
                    throw new ArgumentException("Такое значение типа создаваемой колонки не предусмотрено");
            }

        }

        /// <summary>
        /// Ячейка списка, показывающая DisplayMember строки источника, чей ValueMember равен
        /// значению ячейки (ячейка списка Mono показывает само значение).
        /// </summary>
        private class DataSourceComboBoxCell : DataGridViewComboBoxCell
        {
            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
                System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter,
                DataGridViewDataErrorContexts context)
            {
                // Takes the items from the owning column's DataSource. An IListSource such as a
                // DataTable gives its list, and otherwise an IList is used directly. Any other
                // source gives null, and the cell falls back to base formatting.
                var column = OwningColumn as DataGridViewComboBoxColumn;
                var source = (column == null) ? null : column.DataSource;
                var list = (source is System.ComponentModel.IListSource) ? ((System.ComponentModel.IListSource)source).GetList() : source as System.Collections.IList;
                if (list != null && !String.IsNullOrEmpty(column.ValueMember) && !String.IsNullOrEmpty(column.DisplayMember))
                {
                    // Linear scan where the first item whose ValueMember property equals the cell
                    // value wins. Comparison uses object.Equals, so key and value must have the
                    // same type; a Guid key never matches its string form. The shown text is the
                    // DisplayMember property passed through Convert.ToString.
                    foreach (object item in list)
                    {
                        var properties = System.ComponentModel.TypeDescriptor.GetProperties(item);
                        if (Equals(properties[column.ValueMember].GetValue(item), value))
                        {
                            return Convert.ToString(properties[column.DisplayMember].GetValue(item));
                        }
                    }
                }
                // Used when there is no list, a member name is empty or no key matches: standard
                // combo cell formatting.
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }
        }

        /// <summary>
        /// Public entry point; dataSource defaults to null for kinds that do not need it. After
        /// creation every column sizes to all its cells, centers its content and is named after its
        /// bound property, so callers can find it as Columns["error"].
        /// </summary>
        public DataGridViewColumn GetDataGridViewColumn(CreatingColumnTypes columnType, Object dataSource = null)
        {
            var column = CreateDataGridViewColumn(columnType, dataSource);

            column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column.Name = column.DataPropertyName;

            return column;
        }

        /// <summary>
        /// ColumnAdded handler for grids whose columns are clones of one template column: Mono's
        /// Clone() leaves the clone with the template's header cell and cell style, so every column
        /// would show the last header and format set on the template. The added column gets copies.
        /// </summary>
        public static void CopyHeaderCellAndStyle(object sender, DataGridViewColumnEventArgs e)
        {
            // Must be subscribed to the grid's ColumnAdded event before the cloned columns are
            // added; columns added earlier keep the shared objects. The style is copied through
            // the DataGridViewCellStyle copy constructor.
            e.Column.HeaderCell = (DataGridViewColumnHeaderCell)e.Column.HeaderCell.Clone();
            e.Column.DefaultCellStyle = new DataGridViewCellStyle(e.Column.DefaultCellStyle);
        }
    }
}
