/*
 * Builds the panel where the user picks the auxiliary devices for a check and reviews the devices
 * under check, with a property grid for editing the selected object. The constructor creates a
 * two-table DataSet, loads the devices under check from the database, binds one device manager per
 * combo box onto mLibObject.CheckSchema, restores the saved auxiliary devices and combo selections
 * from SavedContainer<CheckConfiguration>, and then fills the display columns. Each table row
 * keeps its device object in the column "instanceObject", and that object is also held in
 * mLibObject.ObjectInstanceCollection, so adding and removing must update the row and the
 * collection together. Any change to a device, a property or a combo selection calls
 * RefreshDataTables to rebuild the display text. Dispose calls BeforeDisposing, which releases the
 * managers and rows but leaves the saved device list in place so the next panel can rebuild it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using ServiceApplication.Check.Common;
using ServiceApplication.Check.Common.DataViewFactories;
using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.PneumaticOutputCheck.Data;
using ServiceApplication.PneumaticOutputCheck.Extensions;
using ServiceApplication.Security;
using ServiceApplication.Types;

#region Used classes alias

using IPluginInfo = ServiceApplication.Core.Plugins.IPluginInfo;
using Plugins = ServiceApplication.Core.Plugins.Plugins;
using EventLogger = ServiceApplication.Core.Logger.EventLogger;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;

#endregion

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Панель выбора средств поверки.
    /// </summary>
    [ToolboxItem(false)]
    public partial class SecondaryDevices : UserControl, ILibraryInterfacePart
    {
        #region Constants

        /// <summary>
        /// Определяет максимально возможное количество средств поверки,
        /// обладающих одинаковым измерительным сигналом, используемых в рамках одной поверки.
        /// </summary>
        public const int MAX_SAME_SIGNAL_MEASURING_DEVICE_COUNT = 2;

        #endregion


        #region Построение контрола

        /// <summary>
        /// Конструктор панели.
        /// </summary>
        /// <param name="libObject">Библиотека.</param>
        /// <param name="selectedCheckingDeviceGuids">Guid'ы проверяемых приборов.</param>
        public SecondaryDevices(LibCheck libObject, Guid[] selectedCheckingDeviceGuids)
        {
            // Creates the controls first, because every Init step below reads or fills them.
            InitializeComponent();

            Text = @"Используемые приборы";

            // Saving stays off until InitSelectedDevicesIndexes has applied every saved index, so
            // a DeviceChanged raised during setup cannot write a half-restored set back.
            IsCanSaveSelectedIndexes = false;

            mLibObject = libObject;

            mSelectedCheckingDeviceGuids = selectedCheckingDeviceGuids;

            mControlViewer = new ControlViewer(libObject);

            // The DataSet must exist before the next call, which adds rows to its
            // "checking_devices_view" table.
            InitDataSet();
            InitCheckingDeviceData();

            // Creates the device managers on the check schema and attaches the shared
            // DeviceChanged handler; the saved indexes are applied to these combos later.
            InitCheckSchema();
            InitSecondaryDeviceTitles();

            // Attached after InitCheckingDeviceData, so these handlers only see items added from
            // this point on, which means the auxiliary devices.
            InitObjectInstanceCollection();

            // Grid columns are defined here, but the grids are not bound to mDataSet until
            // InitializeData is called.
            InitSecondaryDeviceListTable();
            InitCheckingDeviceListTable();

            // Runs after the tables, managers and collection handlers exist, because restoring a
            // saved device adds a row and an item to the collection.
            InitSecondaryDeviceData();

            // The access-codes button works only when a plugin tagged "serial keys" is registered;
            // its click handler opens the first one found.
            buttonManageCodes.Enabled = (Plugins.Instance.GetByCustomInfo("serial keys") != null);

            // Editing a property can change the instance name or description shown in the grids,
            // so every edit rebuilds the display columns.
            propertyGrid.PropertyValueChanged += (sender, e) => RefreshDataTables();

            // Runs after InitCheckSchema, so the saved indexes are applied to combos that the
            // managers have already created.
            InitSelectedDevicesIndexes();
            
            // Fills devIcon and devName/expr for every row added during construction, because rows
            // are added with only instanceObject set.
            RefreshDataTables();
        }

        /// <summary>
        /// Подготавливает контрол к возврату из стека контролов контроллера.
        /// </summary>
        public void PrepareControlBackFromStack()
        {
            // Disconnects the schema and releases the viewer that holds the next panel before this
            // panel is shown again.
            mLibObject.CheckSchema.DisconnectAll();
            mControlViewer.Dispose();
        }

        /// <summary>
        /// Метод отзывает контрол. Метод НЕ вызывается при удалении элемента из потока, а также при закрытии окна!
        /// </summary>
        [Obsolete("Не реализован")]
        public void RevokeControlFromInterface()
        {
        }

        /// <summary>
        /// Привязывает таблицы приборов к данным.
        /// </summary>
        public void InitializeData()
        {
            // The DataMember strings must match the table names created by DataTemplateFactory in
            // InitDataSet; the grids show only the columns built by the Init*ListTable methods.
            secondaryDeviceListTable.DataSource = mDataSet;
            secondaryDeviceListTable.DataMember = "secondary_devices_view";
            checkingDeviceListTable.DataSource = mDataSet;
            checkingDeviceListTable.DataMember = "checking_devices_view";
        }

        #endregion


        #region Initializing Methods

        private void TrySetIndex(ComboBox comboBox, int index)
        {
            // Out-of-range indexes are ignored. For example, with 3 items a saved index of 5 or -1
            // leaves the combo unchanged, so a shorter device list never throws.
            if (comboBox.Items.Count > index && index >= 0)
                comboBox.SelectedIndex = index;
        }

        private void InitSelectedDevicesIndexes()
        {
            // Applies all six saved indexes, including combos for hidden device kinds; TrySetIndex
            // skips any index that does not fit.
            TrySetIndex(comboBoxInputSignalController, SavedContainer<CheckConfiguration>.Instance.InputSignalControllerSelectedIndex);
            TrySetIndex(comboBoxInputSignalMeasurer, SavedContainer<CheckConfiguration>.Instance.InputSignalMeasurerSelectedIndex);
            TrySetIndex(comboBoxOutputSignalMeasurer, SavedContainer<CheckConfiguration>.Instance.OutputSignalMeasurerSelectedIndex);
            TrySetIndex(comboBoxContactTester, SavedContainer<CheckConfiguration>.Instance.ContactTesterSelectedIndex);
            TrySetIndex(comboBoxSwitch, SavedContainer<CheckConfiguration>.Instance.SwitcherSelectedIndex);
            TrySetIndex(comboBoxAmbientConditionsMeasurer, SavedContainer<CheckConfiguration>.Instance.AmbientConditionsMeasurerSelectedIndex);
            // From here on, each DeviceChanged handled in InitCheckSchema also saves all six
            // indexes.
            IsCanSaveSelectedIndexes = true;
        }
        
        private void InitSecondaryDeviceTitles()
        {
            // Row captions come from the check schema, so the same panel can label the rows for
            // different check kinds.
            labelInputSignalController.Text = mLibObject.CheckSchema.SecondaryDeviceTitles.DeviceControllerTitle;
            labelInputSignalMeasurer.Text = mLibObject.CheckSchema.SecondaryDeviceTitles.InputSignalMeasurerTitle;
            labelOutputSignalMeasurer.Text = mLibObject.CheckSchema.SecondaryDeviceTitles.OutputSignalMeasurerTitle;
            
            // Each flag that hides a row here is the same flag InitCheckSchema uses to decide
            // whether to create the matching manager, so a hidden combo never gets a manager.
            if (!mLibObject.CheckSchema.SecondaryDeviceTitles.IsOutputSignalMeasurerExist)
            {
                labelOutputSignalMeasurer.Hide();
                comboBoxOutputSignalMeasurer.Hide();
            }
            if (!mLibObject.CheckSchema.SecondaryDeviceTitles.IsContactTesterExist)
            {
                labelContactTester.Hide();
                comboBoxContactTester.Hide();
            }
            if (!mLibObject.CheckSchema.SecondaryDeviceTitles.IsSwitcherExist)
            {
                labelSwitch.Hide();
                comboBoxSwitch.Hide();
            }
        }

        private void InitCheckSchema()
        {
            // A single handler shared by every manager: it refreshes the grids and, once restore
            // has finished, saves all combo indexes.
            EventHandler onDeviceChanged =
                (sender, e) =>
                {
                    RefreshDataTables();
                    if (IsCanSaveSelectedIndexes)
                        SaveSelectedIndexes();
                };

            // The first array lists the plugin tags to include and the second the tags to exclude.
            // The lambda returns true for a device whose SupportedSignals lacks the input signal
            // guid, and it reads InputSignalGuid each time it runs rather than once here.
            mLibObject.CheckSchema.InputSignalController = new SlaveDeviceControllerDecoratorManager(
                null,
                comboBoxInputSignalController,
                mLibObject,
                new[] { "signal controller" },
                new string[] { },
                libraryControl => !(libraryControl as IDeviceVariabled).SupportedSignals.Contains(mLibObject.CheckSchema.InputSignalGuid));
            mLibObject.CheckSchema.InputSignalController.DeviceChanged += onDeviceChanged;


            // The input measurer accepts "measuring device" plugins but excludes ambient-condition
            // meters, and it uses the same input-signal test as the controller.
            mLibObject.CheckSchema.InputSignalMeasurer = new SlaveDeviceManager<IDeviceMeasuring>(
                null,
                comboBoxInputSignalMeasurer,
                mLibObject,
                new[] { "measuring device" },
                new[] { "ambient conditions measuring device" },
                libraryControl => !(libraryControl as IDeviceVariabled).SupportedSignals.Contains(mLibObject.CheckSchema.InputSignalGuid));
            mLibObject.CheckSchema.InputSignalMeasurer.DeviceChanged += onDeviceChanged;

            // The optional managers are created only when the schema declares the device, so in
            // other cases these schema slots are not set here; BeforeDisposing checks them for
            // null for the same reason.
            if (mLibObject.CheckSchema.SecondaryDeviceTitles.IsOutputSignalMeasurerExist)
            {
                // This manager differs from the input measurer only in testing against
                // OutputSignalGuid.
                mLibObject.CheckSchema.OutputSignalMeasurer = new SlaveDeviceManager<IDeviceMeasuring>(
                    null,
                    comboBoxOutputSignalMeasurer,
                    mLibObject,
                    new[] { "measuring device" },
                    new[] { "ambient conditions measuring device" },
                    libraryControl => !(libraryControl as IDeviceVariabled).SupportedSignals.Contains(mLibObject.CheckSchema.OutputSignalGuid));
                mLibObject.CheckSchema.OutputSignalMeasurer.DeviceChanged += onDeviceChanged;
            }

            if (mLibObject.CheckSchema.SecondaryDeviceTitles.IsContactTesterExist)
            {
                // Contact testers and switches are passed no signal filter (null), so only the tag
                // lists select them.
                mLibObject.CheckSchema.ContactTester = new SlaveDeviceManager<IContactTester>(
                    null,
                    comboBoxContactTester,
                    mLibObject,
                    new []{ "contact tester" },
                    new string[] { },
                    null);
                mLibObject.CheckSchema.ContactTester.DeviceChanged += onDeviceChanged;
            }

            if (mLibObject.CheckSchema.SecondaryDeviceTitles.IsSwitcherExist)
            {
                mLibObject.CheckSchema.Switcher = new SlaveDeviceManager<ISwitch>(
                    null,
                    comboBoxSwitch,
                    mLibObject,
                    new[] { "switch" },
                    new string[] { },
                    null);
                mLibObject.CheckSchema.Switcher.DeviceChanged += onDeviceChanged;
            }

            // The ambient-conditions manager is always created, like the two input managers, and
            // BeforeDisposing disposes it without a null check.
            mLibObject.CheckSchema.AmbientConditionsMeasurer = new SlaveDeviceManager<IDeviceMeasuring>(
                null,
                comboBoxAmbientConditionsMeasurer,
                mLibObject,
                new[] { "ambient conditions measuring device" },
                new string[] { },
                null);
            mLibObject.CheckSchema.AmbientConditionsMeasurer.DeviceChanged += onDeviceChanged;
        }
        
        /// <summary>
        /// Инициализация коллекции параметризованных объектов.
        /// </summary>
        private void InitObjectInstanceCollection()
        {
            // Renaming an instance changes the text in devName and expr, so the grids are rebuilt.
            mLibObject.ObjectInstanceCollection.ItemInstanceNameChanged += (sender, e) => RefreshDataTables();
            // Subscribes to SerialNumberChanged so the property grid can refresh when the serial
            // number of the object it shows changes; ItemRemove below removes the subscription
            // again.
            mLibObject.ObjectInstanceCollection.ItemAdd += (sender, e) =>
            {
                (e.Parameter as IDeviceCommon).SerialNumberChanged += secondaryDevice_SerialNumberChanged;
                RefreshDataTables();
            };
            mLibObject.ObjectInstanceCollection.ItemRemove += (sender, e) =>
            {
                (e.Parameter as IDeviceCommon).SerialNumberChanged -= secondaryDevice_SerialNumberChanged;
                RefreshDataTables();
            };
        }

        /// <summary>
        /// Инициализация таблицы вторичных приборов.
        /// </summary>
        private void InitSecondaryDeviceListTable()
        {
            // Automatic column generation is off so that the grid shows only the factory columns
            // and not the raw DataTable columns such as instanceObject.
            secondaryDeviceListTable.AutoGenerateColumns = false;

            // The read-only factory is wrapped again to turn on text wrap, so the two-line "name
            // \n description" text in the second column shows both lines.
            DataViewColumnFactory textFactory = new ReadOnlyDataViewColumnFactoryDecorator(new DataViewColumnFactory()),
                                  wrapTextFactory = new WrapModeDataViewColumnFactoryDecorator(textFactory, DataGridViewTriState.True);

            secondaryDeviceListTable.Columns.AddRange(
                textFactory.GetDataGridViewColumn(CreatingColumnTypes.DeviceIcon),
                wrapTextFactory.GetDataGridViewColumn(CreatingColumnTypes.DeviceName));
        }

        /// <summary>
        /// Инициализация таблицы поверяемых приборов.
        /// </summary>
        private void InitCheckingDeviceListTable()
        {
            // Built the same way as the auxiliary table, except that the second column is the
            // Expression column, which CellFormatting later fills (column index 1).
            checkingDeviceListTable.AutoGenerateColumns = false;

            DataViewColumnFactory textFactory = new ReadOnlyDataViewColumnFactoryDecorator(new DataViewColumnFactory()),
                                  wrapTextFactory = new WrapModeDataViewColumnFactoryDecorator(textFactory, DataGridViewTriState.True);

            checkingDeviceListTable.Columns.AddRange(
                textFactory.GetDataGridViewColumn(CreatingColumnTypes.DeviceIcon),
                wrapTextFactory.GetDataGridViewColumn(CreatingColumnTypes.Expression));
        }

        /// <summary>
        /// Инициализация данных вторичных приборов.
        /// </summary>
        private void InitSecondaryDeviceData()
        {
            // Only "device" plugins that carry one of the four tags are offered in the add menu.
            // For example, a plugin tagged only "contact tester" is skipped.
            foreach (IPluginInfo pluginInfo in Plugins.Instance.GetByCustomInfo("device"))
            {
                if (!pluginInfo.Tags.Contains("signal controller") &&
                    !pluginInfo.Tags.Contains("measuring device") &&
                    !pluginInfo.Tags.Contains("switch") &&
                    !pluginInfo.Tags.Contains("use hart"))
                {
                    continue;
                }

                // Without a license every matching plugin is listed, but only those tagged "use
                // always" can be clicked. With a license, a plugin whose guid fails VerifyBitFlag
                // is left out of the menu entirely.
                bool licenseIsNotPresent = (Defender.Instance.Status != LicenseStatus.Licensed);

                ToolStripMenuItem item = new ToolStripMenuItem(pluginInfo.Name, pluginInfo.Icon, contectMenuDeviceAddItem_Click)
                {
                    Tag = pluginInfo
                };

                if (licenseIsNotPresent)
                {
                    if (!pluginInfo.Tags.Contains("use always"))
                    {
                        item.Enabled = false;
                    }

                    contextMenuDeviceAdd.Items.Add(item);
                }
                else
                {
                    if (!Defender.Instance.VerifyBitFlag(pluginInfo.Guid))
                    {
                        // This continue also skips the restore below, so saved guids for that
                        // plugin stay in SlaveDeviceGuids but get no row.
                        continue;
                    }

                    contextMenuDeviceAdd.Items.Add(item);
                }

                // Restores devices saved from the last session. This also runs for a disabled menu
                // item, because the unlicensed branch does not continue.
                if (!SavedContainer<CheckConfiguration>.Instance.SlaveDeviceGuids.Contains(pluginInfo.Guid)) continue;

                // All saved copies are counted and removed first, because each successful
                // AddSecondaryDeviceRowFrom adds the guid back. For example, two saved copies of G
                // give count 2 and two add calls, which leaves G listed twice again.
                int count = SavedContainer<CheckConfiguration>.Instance.SlaveDeviceGuids.FindAll(guid => guid == pluginInfo.Guid).Count;
                SavedContainer<CheckConfiguration>.Instance.SlaveDeviceGuids.RemoveAll(guid => guid == pluginInfo.Guid);

                for (; count > 0; count--)
                {
                    AddSecondaryDeviceRowFrom(pluginInfo);
                }
            }
        }

        /// <summary>
        /// Инициализация данных поверяемых приборов.
        /// </summary>
        private void InitCheckingDeviceData()
        {
            // Removes devices under check left in the shared collection and schema list by an
            // earlier panel, so that opening the panel again does not duplicate them.
            foreach (ICheckingDevice checkingDevice in mLibObject.CheckSchema.CheckingDeviceList)
            {
                mLibObject.ObjectInstanceCollection.Remove(checkingDevice as ILibraryControl);
            }
            mLibObject.CheckSchema.CheckingDeviceList.Clear();

            foreach (Guid checkingDeviceGuid in mSelectedCheckingDeviceGuids)
            {
                ICheckingDevice checkingDevice = CreateCheckingDeviceByGuid(checkingDeviceGuid);
                // A guid whose plugin cannot be found, or whose library cannot be created, gets no
                // row.
                if (checkingDevice == null)
                    continue;

                ILibraryControl libraryControl = checkingDevice as ILibraryControl;

                mLibObject.ObjectInstanceCollection.Add(libraryControl);

                // The row template is set before the row is added, so the new row is as tall as
                // the plugin icon.
                checkingDeviceListTable.RowTemplate.Height = libraryControl.PluginInfo.Icon.Height;

                DataRow row = mDataSet.Tables["checking_devices_view"].NewRow();
                // Only instanceObject is set here; RefreshDataTables fills the display columns
                // later.
                row["instanceObject"] = checkingDevice;

                mDataSet.Tables["checking_devices_view"].Rows.Add(row);

                mLibObject.CheckSchema.CheckingDeviceList.Add(checkingDevice);
            }
            var inputSignalGuid = mLibObject.CheckSchema.InputSignalGuid;
            var outputSignalGuid = mLibObject.CheckSchema.OutputSignalGuid;
        }

        private void InitDataSet()
        {
            mDataSet = new DataSet("data");
            // These two template tables provide "secondary_devices_view" and
            // "checking_devices_view", which every other method looks up by name.
            mDataSet.Tables.Add(DataTemplateFactory.CreateSecondaryDeviceViewTemplate());
            mDataSet.Tables.Add(DataTemplateFactory.CreateCheckingDeviceViewTemplate());
        }

        #endregion


        #region List Manupulate

        /// <summary>
        /// Добавление строки вторичного прибора из плагина.
        /// </summary>
        /// <param name="pluginInfo">Плагин с данными.</param>
        private void AddSecondaryDeviceRowFrom(IPluginInfo pluginInfo)
        {
            // Limits duplicates: a plugin type already present is added again only if it is a
            // signal measuring device and fewer than MAX_SAME_SIGNAL_MEASURING_DEVICE_COUNT (2)
            // copies exist. For example, one multimeter allows a second, but a second switch is
            // refused.
            if (mLibObject.ObjectInstanceCollection.IsHasSameTypeItem(pluginInfo.Guid))
            {
                if (!IsSignalMeasuringDevice(pluginInfo.Tags) ||
                    (mLibObject.ObjectInstanceCollection.GetSameTypeItemCount(pluginInfo.Guid) >= MAX_SAME_SIGNAL_MEASURING_DEVICE_COUNT))
                {
                    // Returns before RefreshDataTables, so a refused add changes nothing at all.
                    return;
                }
            }

            // GetLibrary may return null; in that case no row, collection item or saved guid is
            // added, but the grids are still refreshed.
            object libObject = mLibObject.HostWindow.GetLibrary(pluginInfo);
            if (libObject != null)
            {
                ILibraryControl libraryControl = libObject as ILibraryControl;
                mLibObject.ObjectInstanceCollection.Add(libraryControl);
                // Each added device adds one guid to the saved list, which is how
                // InitSecondaryDeviceData knows how many copies to restore.
                SavedContainer<CheckConfiguration>.Instance.SlaveDeviceGuids.Add(libraryControl.PluginInfo.Guid);

                secondaryDeviceListTable.RowTemplate.Height = pluginInfo.Icon.Height;

                DataRow row = mDataSet.Tables["secondary_devices_view"].NewRow();
                row["instanceObject"] = libObject;

                mDataSet.Tables["secondary_devices_view"].Rows.Add(row);
            }

            RefreshDataTables();
        }

        private void RemoveSecondaryDevicesWithoutRemembering()
        {
            // Loops backwards because Delete on a newly added row drops it from Rows, which would
            // shift the rows at later indexes.
            for (int i = mDataSet.Tables["secondary_devices_view"].Rows.Count - 1; i >= 0; i--)
            {
                // The guid is read before the row is removed; RemoveSecondaryDeviceRow then
                // removes one copy from the saved list and the Add below puts it back, so the
                // saved count for each type stays the same.
                Guid secondaryDeviceGuid = (mDataSet.Tables["secondary_devices_view"].Rows[i]["instanceObject"] as ILibraryControl).PluginInfo.Guid;
                RemoveSecondaryDeviceRow(mDataSet.Tables["secondary_devices_view"].Rows[i]);
                SavedContainer<CheckConfiguration>.Instance.SlaveDeviceGuids.Add(secondaryDeviceGuid);
            }

            for (int i = mDataSet.Tables["checking_devices_view"].Rows.Count - 1; i >= 0; i--)
            {
                RemoveCheckingDeviceRow(mDataSet.Tables["checking_devices_view"].Rows[i]);
            }
        }

        private void RemoveCheckingDeviceRow(DataRow checkingDeviceDataRow)
        {
            // The data is removed before Delete, because RemoveDeviceData has to read
            // instanceObject from the row while the row is still in place.
            RemoveCheckingDeviceData(checkingDeviceDataRow);
            checkingDeviceDataRow.Delete();
        }

        private void RemoveSecondaryDeviceRow(DataRow secondaryDeviceDataRow)
        {
            RemoveSecondaryDeviceData(secondaryDeviceDataRow);
            secondaryDeviceDataRow.Delete();
        }

        private ILibraryControl RemoveSecondaryDeviceData(DataRow secondaryDeviceDataRow)
        {
            ILibraryControl libraryControl = RemoveDeviceData(secondaryDeviceDataRow);
            // List.Remove drops only the first matching guid. For example, with two devices of the
            // same type, deleting one leaves one saved copy of that guid, which matches the
            // remaining device.
            SavedContainer<CheckConfiguration>.Instance.SlaveDeviceGuids.Remove(libraryControl.PluginInfo.Guid);
            return libraryControl;
        }

        private void RemoveCheckingDeviceData(DataRow checkingDeviceDataRow)
        {
            // Removes the device from both the shared instance collection and the schema's list of
            // devices under check.
            mLibObject.CheckSchema.CheckingDeviceList.Remove(RemoveDeviceData(checkingDeviceDataRow) as ICheckingDevice);
        }

        private ILibraryControl RemoveDeviceData(DataRow deviceDataRow)
        {
            // Shared by both tables: it returns the object so that callers can also update the
            // schema list or the saved guids.
            ILibraryControl libraryControl = deviceDataRow["instanceObject"] as ILibraryControl;
            mLibObject.ObjectInstanceCollection.Remove(libraryControl);
            return libraryControl;
        }

        private bool IsSignalMeasuringDevice(List<string> tags)
        {
            // Ambient-condition meters also carry "measuring device", so they are excluded
            // explicitly. For example, tags {"measuring device"} give true, and adding "ambient
            // conditions measuring device" gives false.
            return tags.Contains("measuring device") && !tags.Contains("ambient conditions measuring device");
        }

        /// <summary>
        /// Обновление данных вышдов датагридов.
        /// </summary>
        private void RefreshDataTables()
        {
            // Rebuilds the display columns from the live device objects, so a renamed instance or
            // a changed description shows without rebuilding the rows.
            foreach (DataRow row in mDataSet.Tables["secondary_devices_view"].Rows)
            {
                ILibraryControl item = row["instanceObject"] as ILibraryControl;
                row["devIcon"] = item.PluginInfo.Icon;
                // The name and description are joined by a newline and shown on two lines by the
                // wrap-mode column.
                row["devName"] = item.InstanceName + "\n" + item.PluginInfo.Description;
            }

            foreach (DataRow row in mDataSet.Tables["checking_devices_view"].Rows)
            {
                ILibraryControl item = row["instanceObject"] as ILibraryControl;
                row["devIcon"] = item.PluginInfo.Icon;
                // This text in expr is replaced on screen by
                // checkingDeviceListTable_CellFormatting for rows that pass IsGetItemEnabled.
                row["expr"] = item.InstanceName + "\n" + item.PluginInfo.Description;
            }

            checkingDeviceListTable.Refresh();
            secondaryDeviceListTable.Refresh();
        }

        private ICheckingDevice CreateCheckingDeviceByGuid(Guid selectedCheckingDeviceGuid)
        {
            ICheckingDevice checkingDevice = null;

            DataRow deviceDataRow = Database.Instance.GetCheckingDeviceDataRow(selectedCheckingDeviceGuid);

            // The "typeId" column of the database row selects the plugin; if no plugin has that
            // id, the method returns null and the caller skips the guid.
            IPluginInfo checkingDeviceLibrary = Plugins.Instance.GetById((Guid) deviceDataRow[@"typeId"]);

            if (checkingDeviceLibrary != null)
            {
                checkingDevice = (ICheckingDevice) mLibObject.HostWindow.GetLibrary(checkingDeviceLibrary);

                if (checkingDevice != null)
                {
                    // Fills the common fields first, then resolves the model and site ids to names
                    // through the vocabularies, then sets the check site from the saved
                    // configuration, and applies the device's custom XML last.
                    checkingDevice.CheckData.ImportCommonInfoFromDeviceDataRow(deviceDataRow);
                    checkingDevice.CheckData.CommonInfo.ModelName = Database.Instance.GetValueFromVocabularyByGuid(
                        Database.VocabularyItemTypes.Model,
                        checkingDevice.CheckData.CommonInfo.ModelId);
                    checkingDevice.CheckData.CommonInfo.SiteName = Database.Instance.GetValueFromVocabularyByGuid(
                        Database.VocabularyItemTypes.Site,
                        checkingDevice.CheckData.CommonInfo.SiteId);
                    checkingDevice.CheckData.ConditionInfo.CheckSiteId =
                        SavedContainer<CheckConfiguration>.Instance.CheckSiteId;
                    checkingDevice.CheckData.ConditionInfo.CheckSite =
                        SavedContainer<CheckConfiguration>.Instance.CheckSite;
                    checkingDevice.LoadFromXml(deviceDataRow["infoCustom"].ToString());
                }
            }

            return checkingDevice;
        }

        private void SaveSelectedIndexes()
        {
            // Writes all six indexes on every change, including combos that are hidden or have no
            // selection (SelectedIndex -1).
            SavedContainer<CheckConfiguration>.Instance.InputSignalControllerSelectedIndex = comboBoxInputSignalController.SelectedIndex;
            SavedContainer<CheckConfiguration>.Instance.InputSignalMeasurerSelectedIndex = comboBoxInputSignalMeasurer.SelectedIndex;
            SavedContainer<CheckConfiguration>.Instance.OutputSignalMeasurerSelectedIndex = comboBoxOutputSignalMeasurer.SelectedIndex;
            SavedContainer<CheckConfiguration>.Instance.ContactTesterSelectedIndex = comboBoxContactTester.SelectedIndex;
            SavedContainer<CheckConfiguration>.Instance.SwitcherSelectedIndex = comboBoxSwitch.SelectedIndex;
            SavedContainer<CheckConfiguration>.Instance.AmbientConditionsMeasurerSelectedIndex = comboBoxAmbientConditionsMeasurer.SelectedIndex;
        }

        /// <summary>
        /// Освобождение менеджеров приборов и данных перед удалением панели.
        /// </summary>
        private void BeforeDisposing()
        {
            // Called first from Dispose, before the components and the base control are released.
            mControlViewer.Dispose();
            mLibObject.CheckSchema.InputSignalController.Dispose();
            mLibObject.CheckSchema.InputSignalMeasurer.Dispose();
            if (mLibObject.CheckSchema.OutputSignalMeasurer != null)
                mLibObject.CheckSchema.OutputSignalMeasurer.Dispose();
            if (mLibObject.CheckSchema.Switcher != null)
                mLibObject.CheckSchema.Switcher.Dispose();
            if (mLibObject.CheckSchema.ContactTester != null)
                mLibObject.CheckSchema.ContactTester.Dispose();
            mLibObject.CheckSchema.AmbientConditionsMeasurer.Dispose();

            // Runs after the managers are disposed. It removes every row and collection item but
            // keeps the saved guids, so the next panel restores the same auxiliary devices.
            RemoveSecondaryDevicesWithoutRemembering();
            mLibObject.CheckSchema.DisconnectAll();

            // Clears the schema slots so that the next panel starts from empty slots, which the
            // optional null checks above rely on.
            mLibObject.CheckSchema.InputSignalController = null;
            mLibObject.CheckSchema.InputSignalMeasurer = null;
            mLibObject.CheckSchema.OutputSignalMeasurer = null;
            mLibObject.CheckSchema.Switcher = null;
            mLibObject.CheckSchema.ContactTester = null;
        }

        #endregion
        
        #region Свойства
        
        /// <summary>
        /// Holds the two view tables; in each row, instanceObject is the device object and the
        /// other columns are display text rebuilt by RefreshDataTables.
        /// </summary>
        private DataSet mDataSet;
        /// <summary>
        /// The guids passed to the constructor; they are read only in InitCheckingDeviceData to
        /// create the devices under check.
        /// </summary>
        private Guid[] mSelectedCheckingDeviceGuids;
        private LibCheck mLibObject;
        /// <summary>
        /// Receives the next panel when Next is pressed and is disposed in
        /// PrepareControlBackFromStack and BeforeDisposing.
        /// </summary>
        private ControlViewer mControlViewer;

        /// <summary>
        /// False during construction until the saved combo indexes have been applied, which stops
        /// the shared DeviceChanged handler from saving too early.
        /// </summary>
        private bool IsCanSaveSelectedIndexes { get; set; }

        #endregion
        
        #region События
        
        private void contectMenuDeviceAddItem_Click(object sender, EventArgs e)
        {
            // Each menu item carries its IPluginInfo in Tag, which is set when the menu is built
            // in InitSecondaryDeviceData.
            AddSecondaryDeviceRowFrom((sender as ToolStripMenuItem).Tag as IPluginInfo);
        }

        private void buttonAddDevice_Click(object sender, EventArgs e)
        {
            // Opens the add menu just below the button, the same menu that a right-click on the
            // button or the table shows.
            contextMenuDeviceAdd.Show(buttonAddDevice, 0, buttonAddDevice.Height);
        }

        private void buttonDeleteDevice_Click(object sender, EventArgs e)
        {
			// CurrentRow is null when the table is empty or has no current cell, and in that case
			// nothing is removed.
			if (secondaryDeviceListTable.CurrentRow!=null)
				RemoveSecondaryDeviceRow(secondaryDeviceListTable.CurrentRow.GetDataRow());				
        }

		private void buttonDeleteCheckingDevice_Click(object sender, EventArgs e)
		{
			if (checkingDeviceListTable.CurrentRow!=null)
				RemoveCheckingDeviceRow(checkingDeviceListTable.CurrentRow.GetDataRow());				
		}

        private void buttonManageCodes_Click(object sender, EventArgs e)
        {
            // Index 0 is the first plugin returned for "serial keys"; the button is enabled only
            // when that lookup found one in the constructor.
            mLibObject.HostWindow.ShowLibrary(Plugins.Instance.GetByCustomInfo("serial keys")[0]);
        }

        /// <summary>
        /// Wired to both Enter and SelectionChanged on both grids, so focusing either grid shows
        /// its current row in the property grid.
        /// </summary>
        private void listTable_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                DataGridView dataGridView = sender as DataGridView;
                if (dataGridView.CurrentRow != null && dataGridView.CurrentRow.IsGetItemEnabled())
                {
                    propertyGrid.SelectedObject = dataGridView.CurrentRow.GetDataRow()["instanceObject"];
                }
                else
                {
                    propertyGrid.SelectedObject = null;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failing lookup leaves the grid event
                // running and the property grid unchanged.
                EventLogger.Instance.Log(ex);
            }
        }

        private void secondaryDeviceListTable_Load(object sender, EventArgs e)
        {
            // Runs on Load, after the columns exist, and finds them by the names devName and expr,
            // so the factory columns must carry those names.
            secondaryDeviceListTable.Columns["devName"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            checkingDeviceListTable.Columns["expr"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private void secondaryDeviceListTable_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The grid deletes the row itself after this event, so only the device data and the
            // saved guid are removed here.
            if (e.Row.Index >= 0)
            {
                RemoveSecondaryDeviceData(e.Row.GetDataRow());
            }
        }

        /// <summary>
        /// Двойной щелчок по прибору стенда открывает его экран (LibControl) в стеке поверки, как
        /// CheckDetails показывает вид поверяемого прибора. Экран принадлежит прибору; у прибора без
        /// экрана он пуст и не открывается.
        /// </summary>
        private void secondaryDeviceListTable_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a header click, which must not be read as a device row.
            if (e.RowIndex >= 0)
            {
                LibraryControlBase device = secondaryDeviceListTable.Rows[e.RowIndex].GetDataRow()["instanceObject"] as LibraryControlBase;
                // A device whose LibControl has no child controls is not opened.
                if (device.LibControl.Controls.Count > 0)
                {
                    // Экраны, которые открывает экран прибора, идут в тот же стек (подписка одна).
                    device.OnShowNextControl -= secondaryDevice_ShowNextControl;
                    device.OnShowNextControl += secondaryDevice_ShowNextControl;
                    mLibObject.ShowNextControl(device.LibControl);
                }
            }
        }

        private void secondaryDevice_ShowNextControl(object sender, ShowNextControlEventArgs e)
        {
            // Forwards the device screen's next panel to the same check stack.
            mLibObject.ShowNextControl(e.Control);
        }

        private void checkingDeviceListTable_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (e.Row.Index >= 0)
            {
                RemoveCheckingDeviceData(e.Row.GetDataRow());
            }
        }

        private void secondaryDevice_SerialNumberChanged(object sender, EventArgs e)
        {
            // Runs only while the panel is visible and the grid shows the device that raised the
            // event; the event may come from another thread, so the refresh is sent to the UI
            // thread with Invoke.
            if (Visible && this.propertyGrid.SelectedObject == sender)
            {
                if (InvokeRequired)
                {
                    Invoke((EventHandler) ((s, a) => this.propertyGrid.Refresh()));
                }
                else propertyGrid.Refresh();
            }
        }



        private void checkingDeviceListTable_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Column index 1 is the Expression column, the second column added in
            // InitCheckingDeviceListTable.
            if (e.ColumnIndex == 1 && checkingDeviceListTable.Rows[e.RowIndex].IsGetItemEnabled())
            {
                DataRow row = checkingDeviceListTable.Rows[e.RowIndex].GetDataRow();
                ICheckingDevice item = row["instanceObject"] as ICheckingDevice;

                // Builds multiline text with the model, the range LRV ... URV with HART units
                // converted to text, the serial number and the accuracy caption, and shows it in
                // place of the stored expr value.
                string strValue = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}{12}{13}",
                    @"'Модель: ", item.CheckData.CommonInfo.ModelName,
                    "\n",
                    @"Диапазон: ", item.CheckData.CommonInfo.LRV, @" ... ", item.CheckData.CommonInfo.URV,
                    " ",
                    GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(item.CheckData.CommonInfo.Units),
                    "\n",
                    @"№:", item.CheckData.CommonInfo.SerialNumber,
                    "\n",
                    @"Класс точности: ", item.CheckData.CommonInfo.AccuracyLimit
                    );
                e.Value = strValue;
                // Tells the grid that the value is already formatted, so it does no further
                // formatting.
                e.FormattingApplied = true;
            }
        }

        #endregion
        
        #region Работа с кнопкой [Далее]
        
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Hands a SelectedDevicesParametersValidation panel built on the same library object
            // to the control viewer, which shows the next step.
            mControlViewer.Control = new Controls.SelectedDevicesParametersValidation(mLibObject);
        }

        #endregion
    }
}
