/*
 * Shows the devices stored in the "check_devices" database table in a read-only grid, lets the
 * user narrow them by type, model, inventory number, serial number and site, and opens other views
 * for the selected rows. The constructor builds one DataSet with lookup tables for device types
 * and units, the device table and a vocabulary table, then sets up the grid columns and binds the
 * filter combo boxes. InitializeData fills the vocabulary and device tables from Database and
 * binds the grid to them. It runs after a delete and when this view is shown again from the stack.
 * Search and reset do not query again: the Filter property builds a row filter string that is set
 * on the device table's DefaultView. The add, edit, delete, import and export buttons become
 * visible only for accounts with write or administrator rights.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security;

using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Check.Common;
using ServiceApplication.Check.Common.DataViewFactories;
using ServiceApplication.PneumaticOutputCheck.Data;
using ServiceApplication.PneumaticOutputCheck.Extensions;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Вид со списком приборов поверки.
    /// </summary>
    [ToolboxItem(false)]
    public partial class DeviceDBList : UserControl, ILibraryInterfacePart
    {
        /// <summary>
        /// Инициализация нового объекта
        /// </summary>
        /// <param name="libObject">Ссылка на родительский интерфейсный объект.</param>
        public DeviceDBList(LibCheck libObject)
        {
            // InitializeComponent must run first, because ValidateRules calls Show on the command
            // group box, which the designer creates hidden.
            InitializeComponent();
            this.ValidateRules();

            this.Text = "Список приборов";

            mLibObject = libObject;
            // The ControlViewer hosts the views that this control opens (edit, check list, import,
            // export); it is disposed again in BeforeDisposing and PrepareControlBackFromStack.
            mControlViewer = new ControlViewer(libObject);

            // InitDataSet must come before InitComboBoxModel and InitComboBoxWorkSites, since both
            // build views over mDataSet's vocabulary table; that table stays empty until
            // InitializeData runs.
            this.InitDataSet();
            this.InitDeviceListTable();
            this.InitComboBoxFilterTypes();
            this.InitComboBoxModel();
            this.InitComboBoxWorkSites();
        }

        /// <summary>
        /// Инициализирует кнопки управления для добавления, изменения и удаления устройств.
        /// </summary>
        private void ValidateRules()
        {
            // With no logged account (null or empty name) the command group stays hidden, so none
            // of its buttons can be reached.
            if (!String.IsNullOrEmpty(SavedContainer<CheckConfiguration>.Instance.LoggedAccount))
            {
                Accounts accounts = new Accounts();
                accounts.Load();
                // The account is looked up by the logged name in a freshly loaded Accounts list;
                // only the AllowWrite and Administrator types reveal the commands.
                if (accounts[SavedContainer<CheckConfiguration>.Instance.LoggedAccount].Type == AccountType.AllowWrite || accounts[SavedContainer<CheckConfiguration>.Instance.LoggedAccount].Type == AccountType.Administrator)
                {
                    groupBoxCmd.Show();
                }
            }
        }

        /// <summary>
        /// Инициализирует таблицу со списком прибором поверки.
        /// </summary>
        private void InitDeviceListTable()
        {
            // Turning off column generation means only the nine columns added below are shown,
            // although the bound device table carries more columns, such as lrv and urv, which
            // feed "range".
            deviceListTable.AutoGenerateColumns = false;

            //Инициализация источника столбцов.
            DataViewColumnFactory factory = new ReadOnlyDataViewColumnFactoryDecorator(new DataViewColumnFactory());
            // The read-only decorator wraps the plain column factory. Only the type and units
            // columns get lookup tables from DataTemplateFactory; the rest get null. The order in
            // this array is the display order.
            deviceListTable.Columns.AddRange(new DataGridViewColumn[] {
                    factory.GetDataGridViewColumn(CreatingColumnTypes.DeviceType, DataTemplateFactory.CreateCheckingDeviceTypeTemplate()),
                    factory.GetDataGridViewColumn(CreatingColumnTypes.ModelName, null),
                    factory.GetDataGridViewColumn(CreatingColumnTypes.ComissioningDate, null),
                    factory.GetDataGridViewColumn(CreatingColumnTypes.HartUnits, DataTemplateFactory.CreateHartUnitsTemplate(Variable.PressureId, Variable.DistanceId)),
                    factory.GetDataGridViewColumn(CreatingColumnTypes.Range, null),
                    factory.GetDataGridViewColumn(CreatingColumnTypes.SerialNumber, null),
                    factory.GetDataGridViewColumn(CreatingColumnTypes.InventoryNumber, null),
                    factory.GetDataGridViewColumn(CreatingColumnTypes.SiteName, null),
                    factory.GetDataGridViewColumn(CreatingColumnTypes.Accuracy, null),
                });
        }

        /// <summary>
        /// Инициализация объекта помещаемого в источник данных таблицы со списком приборов.
        /// </summary>
        private void InitDevicesDataTable()
        {
            // The schema comes from the database template for "check_devices". An extra "range"
            // column is added to it and computed by ADO.NET from the lower and upper range values,
            // joined with " ..." between them.
            mDataSet.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));
            mDataSet.Tables["check_devices"].Columns.Add("range", typeof(String));
            mDataSet.Tables["check_devices"].Columns["range"].Expression = "lrv + ' ...' + urv";
        }

        /// <summary>
        /// Инициализация объекта помещаемого в источник данных выпадающего списка со всеми справочниками.
        /// </summary>
        private void InitDataSet()
        {
            // Tables are added in this order: device types, units for pressure and distance,
            // devices, vocabulary. Later code looks them up by name, not by position.
            mDataSet = new DataSet("data");
            mDataSet.Tables.Add(DataTemplateFactory.CreateCheckingDeviceTypeTemplate());
            mDataSet.Tables.Add(DataTemplateFactory.CreateHartUnitsTemplate(Variable.PressureId, Variable.DistanceId));
            this.InitDevicesDataTable();
            mDataSet.Tables.Add(Database.Instance.GetTableTemplate("check_vocabulary"));
        }

        /// <summary>
        /// Инициализация выпадающего списка с типами устройств.
        /// </summary>
        private void InitComboBoxFilterTypes()
        {
            // The type combo is bound to its own new type template, not the one inside mDataSet.
            // Its ValueMember typeId is what Filter puts into the typeId condition.
            comboBoxFilterType.DataSource = DataTemplateFactory.CreateCheckingDeviceTypeTemplate();
            comboBoxFilterType.DisplayMember = "typeName";
            comboBoxFilterType.ValueMember = "typeId";
        }

        /// <summary>
        /// Инициализация выпадающего списка с названием моделей прибора.
        /// </summary>
        private void InitComboBoxModel()
        {
            // The model and site combos both view the shared check_vocabulary table, split by item
            // type. Because of this, refilling that table in InitializeData also refreshes their
            // lists.
            comboBoxModel.DataSource = DataTemplateFactory.CreateVocabularyView(mDataSet, Database.VocabularyItemTypes.Model);
            comboBoxModel.DisplayMember = "textValue";
            comboBoxModel.ValueMember = "textId";
        }

        /// <summary>
        /// Инициализация выпадающего списка с местами экплуатации.
        /// </summary>
        private void InitComboBoxWorkSites()
        {
            comboBoxWorkSite.DataSource = DataTemplateFactory.CreateVocabularyView(mDataSet, Database.VocabularyItemTypes.Site);
            comboBoxWorkSite.DisplayMember = "textValue";
            comboBoxWorkSite.ValueMember = "textId";
        }

        /// <summary>
        /// Устанавливает первоначальные значения для элеметов контролирующих фильтр.
        /// </summary>
        private void ResetFilterControls()
        {
            // Clearing the selected type makes Filter skip the typeId condition. The other
            // controls become empty, which AppendSpecialFormat ignores, so the filter string comes
            // out empty and every row is shown again.
            comboBoxFilterType.SelectedItem = null;
            comboBoxModel.ResetText();
            comboBoxWorkSite.ResetText();
            textBoxInventoryNumber.ResetText();
            textBoxSerialNumber.ResetText();
        }

        /// <summary>
        /// Устанавливает фильтр к источнику данных.
        /// </summary>
        private void SetFilterToDevicesDataTable()
        {
            // The grid shows the table through its DefaultView, so rows are hidden or shown
            // without going back to the database. An empty filter removes all filtering.
            mDataSet.Tables["check_devices"].DefaultView.RowFilter = this.Filter;
        }

        /// <summary>
        /// Добаляет к строке фильтра формат.
        /// </summary>
        /// <param name="stringBuilder"></param>
        /// <param name="header">Заголовок столбца в фильтре.</param>
        /// <param name="value">Значение столбца в фильтре.</param>
        private void AppendSpecialFormat(StringBuilder stringBuilder, String header, String value)
        {
            // An empty value, or an empty header, adds no condition, so blank filter fields match
            // everything.
            if(!String.IsNullOrEmpty(value) && !String.IsNullOrEmpty(header))
            {
                // Conditions are joined with " and " only between entries, so the first one has no
                // leading connector.
                if(stringBuilder.Length > 0)
                {
                    stringBuilder.Append(" and ");
                }
                // Single quotes are doubled to stay inside the filter literal. For example, model
                // A'1 gives (modelName = 'A''1'). The match is exact equality, not a substring
                // search.
                stringBuilder.AppendFormat("({0} = '{1}')", header, value.Replace("'", "''"));
            }
        }

        /// <summary>
        /// Добавляет данные в таблицу со списком единиц измерения.
        /// </summary>
        /// <param name="variableGuid">Идентификатор переменной.</param>
        private void AddDataToHartUnitsDataTableFrom(Guid variableGuid)
        {
            // Adds one row to the "units" table for each unit of the variable: the unit's integer
            // code and its display text from GlobalEnumConverter, in that column order.
            HartUnits[] units = UnitsConvertor.GetUnits(variableGuid);
            foreach(HartUnits unit in units)
            {
                mDataSet.Tables["units"].Rows
                    .Add((Int32)unit, GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(unit));
            }
        }

        /// <summary>
        /// Builds the text "&lt;header&gt; {&lt;value&gt;} отсутствует в базе данных." from the raw
        /// value that the failing row holds under dataPropertyName. The doubled braces print
        /// literal braces around that value.
        /// </summary>
        private String CreateDataErrorMessage(String header, String dataPropertyName, DataGridViewDataErrorEventArgs e)
        {
            return String.Format("{0} {{{1}}} отсутствует в базе данных.", header, deviceListTable.Rows[e.RowIndex].GetItemFromColumn(dataPropertyName));
        }

        /// <summary>
        /// Выполняет действие перед началом освобождения управляемых ресурсов.
        /// </summary>
        private void BeforeDisposing()
        {
            // Called from Dispose before the designer components are released, so the hosted child
            // view is disposed together with this control.
            mControlViewer.Dispose();
        }
        #region Обработчики событиый клавиш управления.

        /// <summary>
        /// Обработчик события нажатия кнопки "Далее".
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Requires at least one selected row, and every selected row must share the first
            // selected row's typeId. Otherwise the warning below is shown.
            if (this.IsSelectedOneOrMoreDevice && this.IsSelectedTheSameDevices)
            {
                // With a single selected row this check is always false, so a group check is
                // refused only for two or more devices whose type has no switcher.
                if (!this.IsSelectedMoreThanOneDeviceThatNotSupportSwitch)
                {                 
                    // Setting Control opens the check list for the deviceId values of all selected
                    // rows.
                    mControlViewer.Control = new CheckDBList(mLibObject, this.SelectedDeviceGuids);
                }
                else
                {
                    MessageBox.Show(mLibObject.HostWindow.Win, "Для выбранных приборов не предусмотрена групповая поверка.",
                        "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                MessageBox.Show(mLibObject.HostWindow.Win, "Для проведенеия поверки необходимо хотябы один прибор (приборы должны быть одинакового типа).",
                    "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }         
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Добавить прибор...".
        /// </summary>
        private void buttonDeviceAdd_Click(object sender, EventArgs e)
        {
            // Passes Guid.Empty where the edit button passes the current row's deviceId.
            mControlViewer.Control = new DeviceEdit(mLibObject, Guid.Empty);
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Изменить данные прибора...".
        /// </summary>
        private void buttonDeviceEdit_Click(object sender, EventArgs e)
        {
            // Edit acts on the focused row (CurrentRow), not on the whole selection. It does
            // nothing when the grid has no current row.
            if (deviceListTable.CurrentRow != null)
            {
                mControlViewer.Control = new DeviceEdit(mLibObject, deviceListTable.CurrentRow.GetGuidFromColumn("deviceId"));
            }
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Удалить".
        /// </summary>
        private void buttonDeviceDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Because of the short-circuit, the confirmation appears only when rows are
                // selected. Cancel leaves the database untouched.
                if (this.IsSelectedOneOrMoreDevice && MessageBox.Show(mLibObject.HostWindow.Win, "Вы действительно хотите удалить выбранные приборы и все их поверки?\nОперация необратима!", "Подтверждение удаления информации", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    if (Database.Instance.Open(this))
                    {
                        // The checks of the selected devices are deleted first, then the devices
                        // themselves, both from the same id array.
                        Database.Instance.ExecuteNonQuery(QueuryFactory.CreateDeleteCheckDevicesChecksQueury(this.SelectedDeviceGuids));
                        Database.Instance.ExecuteNonQuery(QueuryFactory.CreateDeleteCheckDevicesQueury(this.SelectedDeviceGuids));
                        Database.Instance.Close(this);
                        // Reloading from the database removes the deleted rows from the grid. Any
                        // exception in the block is logged and not rethrown.
                        this.InitializeData();
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Opens the view for importing a file into the database, in place of this list.
        /// </summary>
        private void buttonImportFromFileInDatabase_Click(object sender, EventArgs e)
        {
            mControlViewer.Control = new ImportFromFileInDatabase(mLibObject);
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Сброс".
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Clears the controls first and then applies the resulting empty filter, so every
            // device shows again.
            this.ResetFilterControls();
            this.SetFilterToDevicesDataTable();
        }

        /// <summary>
        /// Обработчик события нажатия кнопки "Поиск".
        /// </summary>
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            // Applies the current contents of the filter controls; editing those controls alone
            // changes nothing until Search is pressed.
            this.SetFilterToDevicesDataTable();
        }
        #endregion

        /// <summary>
        /// Проверяет выделены 1 или боле прибор.
        /// </summary>
        public bool IsSelectedOneOrMoreDevice
        {
            get
            {
                // Because of FullRowSelect, the selection consists of whole rows, and this counts
                // them.
                return deviceListTable.SelectedRows.Count > 0;
            }
        }

        /// <summary>
        /// Проверяет выделены 2 и больше приборов, которые не поддерживают переключения цепей внешних устройств
        /// (самописцы, печатающие устройства и т.п).
        /// </summary>
        public bool IsSelectedMoreThanOneDeviceThatNotSupportSwitch
        {
            get
            {
                // Reads the device type from the current row only. It creates an empty device of
                // that type and asks whether its secondary devices have a switcher. In buttonNext,
                // IsSelectedTheSameDevices is evaluated first, so all selected rows then share
                // that type.
                return deviceListTable.SelectedRows.Count > 1 &&
                    !new CheckingDeviceFactory(mLibObject).CreateEmpty((Guid)deviceListTable.CurrentRow.GetDataRow()["typeId"]).SecondaryDevicesTitles.IsSwitcherExist;
            }
        }

        /// <summary>
        /// Проверяет выделенные приборы - все одного наименования или нет.
        /// </summary>
        private bool IsSelectedTheSameDevices
        {
            get
            {
                // Compares each selected row's typeId with the first one and stops at the first
                // mismatch. For example, types A, A, B give false. An empty selection gives true,
                // which is why buttonNext also checks IsSelectedOneOrMoreDevice.
                Boolean isTheSame = true;
                foreach (DataGridViewRow row in deviceListTable.SelectedRows)
                {
                    if (row.GetGuidFromColumn("typeId") != this.FirstSelectedDeviceGuid)
                    {
                        isTheSame = false;
                        break;
                    }
                }
                return isTheSame;
            }
        }

        /// <summary>
        /// Возвращает глобальный идентификатор типа 1-го выделенного устройства.
        /// </summary>
        private Guid FirstSelectedDeviceGuid
        {
            get
            {
                // Returns Guid.Empty when no row is selected instead of reading SelectedRows[0].
                if (!IsSelectedOneOrMoreDevice)
                {
                    return Guid.Empty;
                }                
                return deviceListTable.SelectedRows[0].GetGuidFromColumn("typeId");
            }
        }

        /// <summary>
        /// Возвращает последовательность глобальных идентификаторов выделенных устройств.
        /// </summary>
        private Guid[] SelectedDeviceGuids
        {
            get
            {
                // Collects the deviceId of each selected row in SelectedRows order. The result
                // feeds delete, export and the check list.
                List<Guid> selectedGuids = new List<Guid>();
                foreach (DataGridViewRow row in deviceListTable.SelectedRows)
                {
                    selectedGuids.Add(row.GetGuidFromColumn("deviceId"));
                }

                return selectedGuids.ToArray();
            }
        }

        /// <summary>
        /// Позволяет получить текущий фильтр.
        /// </summary>
        private String Filter
        {
            get
            {
                // Example: a selected type and serial number 123 produce "(typeId = '<lower-case
                // type guid>') and (serialNumber = '123')". The type value is lower-cased before
                // it is compared.
                StringBuilder stringBuilder = new StringBuilder();

                if (comboBoxFilterType.SelectedItem != null)
                {
                    this.AppendSpecialFormat(stringBuilder, "typeId", comboBoxFilterType.SelectedValue.ToString().ToLower());
                }
                this.AppendSpecialFormat(stringBuilder, "modelName", comboBoxModel.Text);
                this.AppendSpecialFormat(stringBuilder, "inventoryNumber", textBoxInventoryNumber.Text);
                this.AppendSpecialFormat(stringBuilder, "serialNumber", textBoxSerialNumber.Text);
                this.AppendSpecialFormat(stringBuilder, "siteName", comboBoxWorkSite.Text);

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Подготавливает это управляющий элемент для показа пользователю.
        /// </summary>
        public void PrepareControlBackFromStack()
        {
            // When this view is shown again after a child view, the device data is reloaded first
            // and then the ControlViewer hosting that child is disposed.
            this.InitializeData();
            mControlViewer.Dispose();
        }

        /// <summary>
        /// Позволяет отменить показ управляющего элемента на родительской форме.
        /// </summary>
        [Obsolete("Не реализован")]
        public void RevokeControlFromInterface()
        {
            
        }

        /// <summary>
        /// Инициализация таблицы с устройствами.
        /// </summary>
        public void InitializeData()
        {
            try
            {
                if (Database.Instance.Open(this))
                {
                 // The vocabulary is filled with model and site entries only, into the
                 // "check_vocabulary" table that the model and site combos view.
                 Database.Instance.GetTable(QueuryFactory.CreateCheckVocabularyQueury(new Database.VocabularyItemTypes[] {Database.VocabularyItemTypes.Model,Database.VocabularyItemTypes.Site}),
                         mDataSet, "check_vocabulary");

                    // The devices are read into the same "check_devices" table that carries the
                    // computed range column and the row filter, and the grid is bound to it.
                    Database.Instance.GetTable(QueuryFactory.CreateSelectWidedCheckingDevicesQueury(), mDataSet, "check_devices");
                    deviceListTable.DataSource = mDataSet.Tables["check_devices"];       
              
                    Database.Instance.Close(this);
                    // Clears the error marks that deviceListTable_DataError put on cells, so stale
                    // marks do not stay on the rows.
                    foreach (DataGridViewRow row in deviceListTable.Rows)
                    {
                        foreach (DataGridViewCell cell in row.Cells)
                        {
                            cell.ErrorText = String.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed open or query is logged and leaves the grid with whatever it showed
                // before.
                EventLogger.Instance.Log(ex);
            }
        }

        private void buttonImportArchive_Click(object sender, EventArgs e)
        {
            // Opens the view for importing a check archive, in place of this list.
            mControlViewer.Control = new ImportArchive(mLibObject);
        }

        private void buttonExportDevicesChecks_Click(object sender, EventArgs e)
        {
            // Export does nothing without a selection; otherwise it passes the deviceId values of
            // all selected rows.
            if(IsSelectedOneOrMoreDevice)
            {
                mControlViewer.Control = new ExportCheckSelection(mLibObject, SelectedDeviceGuids);
            }
        }

        private void deviceListTable_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // The failing column's DataPropertyName picks the message. For type, model and site
            // ids, CreateDataErrorMessage reports that the raw value is missing from the database.
            // Any other column shows the exception's own message.
            String columnName = deviceListTable.Columns[e.ColumnIndex].DataPropertyName;

            switch (columnName)
            {
                case "typeId":
                    deviceListTable[e.ColumnIndex, e.RowIndex].ErrorText = this.CreateDataErrorMessage("Библиотека прибора", columnName, e);
                    break;
                case "modelId":
                    deviceListTable[e.ColumnIndex, e.RowIndex].ErrorText = this.CreateDataErrorMessage("Модель прибора", columnName, e);
                    break;
                case "workSiteId":
                    deviceListTable[e.ColumnIndex, e.RowIndex].ErrorText = this.CreateDataErrorMessage("Место экплуатации", columnName, e);
                    break;
                default:
                    deviceListTable[e.ColumnIndex, e.RowIndex].ErrorText = e.Exception.Message;
                    break;
            }           
        }
    }
}
