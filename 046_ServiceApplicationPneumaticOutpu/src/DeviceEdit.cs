using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Check.Common;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.PneumaticOutputCheck.Extensions;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Добавление и изменение прибора в списке приборов: общие данные (модель, номера, место
    /// эксплуатации, диапазон, единицы, погрешность) и собственные данные прибора (панель плагина).
    /// </summary>
    [ToolboxItem(false)]
    public class DeviceEdit : UserControl, ILibraryInterfacePart
    {
        private LibCheck mLibObject;
        private Guid mDeviceId;
        private ICheckingDevice mCheckingDevice;
        private Control mCustomDataControl;
        private Label labelType;
        private ComboBox comboBoxType;
        private SplitContainer splitContainer;
        private PropertyGrid propertyGrid;
        private Label labelMessage;
        private Button buttonSave;

        /// <summary>
        /// Вид изменения прибора.
        /// </summary>
        /// <param name="libObject">Библиотека поверки.</param>
        /// <param name="deviceId">Прибор в базе данных; Guid.Empty - новый прибор.</param>
        public DeviceEdit(LibCheck libObject, Guid deviceId)
        {
            // Creates the controls that every following step uses.
            InitializeComponent();
            mLibObject = libObject;
            mDeviceId = deviceId;
            Text = deviceId == Guid.Empty ? "Новый прибор" : "Данные прибора";

            comboBoxType.DataSource = DataTemplateFactory.CreateCheckingDeviceTypeTemplate();
            comboBoxType.DisplayMember = "typeName";
            comboBoxType.ValueMember = "typeId";

            if (deviceId == Guid.Empty)
            {
                // Attached only for a new device, and only after DataSource is set, so binding
                // does not create a device. An existing device keeps its stored type.
                comboBoxType.SelectedIndexChanged += comboBoxType_SelectedIndexChanged;
                // With no types in the list, no device is created; a click on save then fails
                // validation and does nothing.
                if (comboBoxType.Items.Count > 0)
                {
                    SetCheckingDevice(new CheckingDeviceFactory(libObject).CreateEmpty((Guid)comboBoxType.SelectedValue));
                }
            }
            else
            {
                LoadCheckingDevice();
            }
        }

        /// <summary>
        /// Создаёт прибор типа из базы данных и заполняет его данными строки check_devices.
        /// </summary>
        private void LoadCheckingDevice()
        {
            DataRow deviceRow = null;
            if (Database.Instance.Open(this))
            {
                deviceRow = Database.Instance.GetCheckingDeviceDataRow(mDeviceId);
                Database.Instance.Close(this);
            }
            // This does not rebuild the device, because the SelectedIndexChanged handler is
            // attached only for new devices.
            comboBoxType.SelectedValue = deviceRow["typeId"];
            comboBoxType.Enabled = false;

            // The factory may return null for a type; the view is then left with no device, and
            // validation asks for a type.
            ICheckingDevice checkingDevice = new CheckingDeviceFactory(mLibObject).CreateEmpty((Guid)deviceRow["typeId"]);
            if (checkingDevice != null)
            {
                checkingDevice.CheckData.ImportCommonInfoFromDeviceDataRow(deviceRow);
                // Names are looked up after the common info import, which supplies the ids.
                checkingDevice.CheckData.CommonInfo.ModelName = GetVocabularyValue(Database.VocabularyItemTypes.Model, checkingDevice.CheckData.CommonInfo.ModelId);
                checkingDevice.CheckData.CommonInfo.SiteName = GetVocabularyValue(Database.VocabularyItemTypes.Site, checkingDevice.CheckData.CommonInfo.SiteId);
                checkingDevice.LoadFromXml(deviceRow["infoCustom"].ToString());
            }
            SetCheckingDevice(checkingDevice);
        }

        private string GetVocabularyValue(Database.VocabularyItemTypes itemType, Guid textId)
        {
            DataRow row = Database.Instance.GetDataRowFromVocabulary(itemType, dataRow => (Guid)dataRow["textId"] == textId);
            // An id missing from the vocabulary yields an empty name.
            return row == null ? String.Empty : row["textValue"].ToString();
        }

        private void SetCheckingDevice(ICheckingDevice checkingDevice)
        {
            // The previous device is released first, so its handler, panel and resources never
            // outlive a type switch.
            ReleaseCheckingDevice();
            mCheckingDevice = checkingDevice;
            if (mCheckingDevice != null)
            {
                propertyGrid.SelectedObject = mCheckingDevice.CheckData.CommonInfo;
                mCustomDataControl = mCheckingDevice.GetCustomDataControl();
                if (mCustomDataControl != null)
                {
                    // The custom panel fills Panel2; the common data grid sits in Panel1.
                    mCustomDataControl.Dock = DockStyle.Fill;
                    splitContainer.Panel2.Controls.Add(mCustomDataControl);
                }
                // Edits in the custom panel revalidate through this handler; ReleaseCheckingDevice
                // unsubscribes it.
                mCheckingDevice.ValueChanged += checkingDevice_ValueChanged;
            }
            // Also runs for a null device, which shows the type prompt and disables saving.
            ValidateData();
        }

        private void ReleaseCheckingDevice()
        {
            if (mCheckingDevice != null)
            {
                mCheckingDevice.ValueChanged -= checkingDevice_ValueChanged;
                propertyGrid.SelectedObject = null;
                if (mCustomDataControl != null)
                {
                    // Removed from the panel before ReturnCustomDataControl and Dispose, so the
                    // view never hosts a control the device has taken back.
                    splitContainer.Panel2.Controls.Remove(mCustomDataControl);
                    mCustomDataControl = null;
                }
                mCheckingDevice.ReturnCustomDataControl();
                mCheckingDevice.Dispose();
                mCheckingDevice = null;
            }
        }

        /// <summary>
        /// Проверяет введённые данные правилами прибора (DataValidator); первая ошибка
        /// показывается под таблицей, сохранение разрешено только без ошибок.
        /// </summary>
        private bool ValidateData()
        {
            string message = "Выберите тип прибора";
            bool valid = false;
            if (mCheckingDevice != null)
            {
                CheckDeviceInfo info = mCheckingDevice.CheckData.CommonInfo;
                // Without a device-specific validator, the default rules apply.
                DataValidator validator = mCheckingDevice.Validator ?? new DataValidator();
                // The && chain stops at the first failing check, so message holds that check's
                // text. On full success it holds the output of the last check.
                valid = validator.CheckModel(info.ModelId, info.ModelName, out message)
                    && validator.CheckSerialNumber(info.SerialNumber, out message)
                    && validator.CheckInventoryNumber(info.InventoryNumber, out message)
                    && validator.CheckUsingSite(info.SiteId, info.SiteName, out message)
                    && validator.CheckLrvUrv(info.LRV, info.URV, out message)
                    && validator.CheckError(info.AccuracyLimit, out message)
                    && validator.CheckVariation(info.VariationLimit, out message);
                // Device-specific data is checked only after all common fields pass.
                if (valid && !mCheckingDevice.IsDataValid)
                {
                    valid = false;
                    message = "Данные прибора заданы неверно";
                }
            }
            labelMessage.Text = message;
            buttonSave.Enabled = valid;
            return valid;
        }

        /// <summary>
        /// Записывает прибор в check_devices: новый - вставкой строки, существующий - изменением.
        /// </summary>
        private void SaveCheckingDevice()
        {
            DataSet dataSet = new DataSet("data");
            dataSet.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));
            // If the database cannot be opened, nothing is written and no exception is raised, so
            // the caller still returns to the previous view.
            if (Database.Instance.Open(this))
            {
                try
                {
                    DataAdapter adapter;
                    DataRow deviceRow;
                    if (mDeviceId == Guid.Empty)
                    {
                        // "0 = 1" returns no rows but gives the adapter the table schema needed
                        // for the insert.
                        Database.Instance.GetTable("select * from check_devices where 0 = 1;", dataSet, "check_devices", out adapter);
                        deviceRow = dataSet.Tables["check_devices"].NewRow();
                        deviceRow["deviceId"] = Guid.NewGuid();
                        deviceRow["typeId"] = comboBoxType.SelectedValue;
                        dataSet.Tables["check_devices"].Rows.Add(deviceRow);
                    }
                    else
                    {
                        Database.Instance.GetTable(QueuryFactory.CreateSelectCheckDevicesQueury(mDeviceId), dataSet, "check_devices", out adapter);
                        // An existing device is expected to have its row; an empty result throws
                        // here, and buttonSave_Click shows the error.
                        deviceRow = dataSet.Tables["check_devices"].Rows[0];
                    }
                    // typeId is written only for new rows; an existing device keeps the stored
                    // type.
                    mCheckingDevice.CheckData.ImportInDeviceDataRow(deviceRow);
                    deviceRow["infoCustom"] = mCheckingDevice.SaveToXml();
                    Database.Instance.UpdateTable(dataSet, "check_devices", adapter);
                }
                finally
                {
                    // Closed in finally, so a failed update does not leave the connection open.
                    Database.Instance.Close(this);
                }
            }
        }

        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changes where SelectedValue is not a Guid, such as when no item is selected, are
            // ignored.
            if (comboBoxType.SelectedValue is Guid)
            {
                SetCheckingDevice(new CheckingDeviceFactory(mLibObject).CreateEmpty((Guid)comboBoxType.SelectedValue));
            }
        }

        private void checkingDevice_ValueChanged(object sender, EventArgs e)
        {
            ValidateData();
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            ValidateData();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Validated again at click time; the device is saved and the view closed only when
                // the data is valid.
                if (ValidateData())
                {
                    SaveCheckingDevice();
                    // Returns only after a successful save; on an exception the view stays open
                    // with the entered data.
                    mLibObject.ShowPrevControl();
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
                MessageBox.Show(mLibObject.HostWindow.Win, ex.Message, "Ошибка сохранения прибора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region ILibraryInterfacePart Members

        public void PrepareControlBackFromStack()
        {
        }

        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The device and its custom panel are released together with this control.
                ReleaseCheckingDevice();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            labelType = new Label();
            comboBoxType = new ComboBox();
            splitContainer = new SplitContainer();
            propertyGrid = new PropertyGrid();
            labelMessage = new Label();
            buttonSave = new Button();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();
            labelType.AutoSize = true;
            labelType.Location = new Point(3, 9);
            labelType.Name = "labelType";
            labelType.Text = "Тип прибора:";
            comboBoxType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxType.Location = new Point(100, 6);
            comboBoxType.Name = "comboBoxType";
            comboBoxType.Size = new Size(654, 21);
            comboBoxType.TabIndex = 0;
            splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer.Location = new Point(3, 33);
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(propertyGrid);
            splitContainer.Size = new Size(751, 363);
            splitContainer.SplitterDistance = 375;
            splitContainer.TabIndex = 1;
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.Name = "propertyGrid";
            propertyGrid.ToolbarVisible = false;
            propertyGrid.PropertyValueChanged += propertyGrid_PropertyValueChanged;
            labelMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            labelMessage.ForeColor = Color.Red;
            labelMessage.Location = new Point(3, 408);
            labelMessage.Name = "labelMessage";
            labelMessage.Size = new Size(560, 20);
            buttonSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonSave.Location = new Point(604, 403);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new Size(150, 30);
            buttonSave.TabIndex = 2;
            buttonSave.Text = "Сохранить";
            buttonSave.UseVisualStyleBackColor = true;
            buttonSave.Click += buttonSave_Click;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(labelType);
            Controls.Add(comboBoxType);
            Controls.Add(splitContainer);
            Controls.Add(labelMessage);
            Controls.Add(buttonSave);
            Name = "DeviceEdit";
            Size = new Size(757, 438);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
