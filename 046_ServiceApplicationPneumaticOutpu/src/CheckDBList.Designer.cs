using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

using ServiceApplication.Core;
using ServiceApplication.Core.DB;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;

using ServiceApplication.Check.Common;
using ServiceApplication.Check.Common.DataViewFactories;

using ServiceApplication.PneumaticOutputCheck.Data;
using ServiceApplication.PneumaticOutputCheck.Extensions;
using ServiceApplication.PneumaticOutputCheck.MetrologyPart;

using ServiceApplication.Types;

namespace ServiceApplication.PneumaticOutputCheck
{
    [System.ComponentModel.ToolboxItem(false)]
    public class CheckDBList : System.Windows.Forms.UserControl, ILibraryInterfacePart
    {
        private DataGridView deviceListTable;
        private DataGridView checkListTable;
        private Button buttonShowCheckDetails;
        private Button buttonNext;
        private Button buttonDeleteCheck;
        private Label labelNext;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Выбранные устройства
        /// </summary>
        Guid[] mSelectedDeviceGuids = null;
        /// <summary>
        /// Ссылка на объект библиотеке
        /// </summary>
        private LibCheck mLibObject = null;
        /// <summary>
        /// Информация
        /// </summary>
        DataSet mDataSet = null;
        /// <summary>
        /// Контроллер для управления представлениями
        /// </summary>
        ControlViewer mControlViewer = null;

        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            deviceListTable = new DataGridView();
            checkListTable = new DataGridView();
            buttonShowCheckDetails = new Button();
            buttonNext = new Button();
            buttonDeleteCheck = new Button();
            labelNext = new Label();
            SplitContainer splitContainer1 = new SplitContainer();

            Label labelTopListTable = new Label();
            Label labelButtonTopListTable = new Label();

            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(deviceListTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(checkListTable)).BeginInit();
            SuspendLayout();

            splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            splitContainer1.BackColor = System.Drawing.Color.Transparent;
            splitContainer1.Location = new System.Drawing.Point(3, 3);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(deviceListTable);
            splitContainer1.Panel1.Controls.Add(labelTopListTable);
            splitContainer1.Panel2.Controls.Add(checkListTable);
            splitContainer1.Panel2.Controls.Add(labelButtonTopListTable);
            splitContainer1.Size = new System.Drawing.Size(751, 401);
            splitContainer1.SplitterDistance = 192;
            splitContainer1.TabIndex = 0;

            deviceListTable.AllowUserToAddRows = false;
            deviceListTable.AllowUserToDeleteRows = false;
            deviceListTable.AllowUserToResizeRows = false;
            deviceListTable.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Beige;
            deviceListTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            deviceListTable.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            deviceListTable.BackgroundColor = System.Drawing.SystemColors.Window;
            deviceListTable.BorderStyle = BorderStyle.Fixed3D;
            deviceListTable.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            deviceListTable.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            deviceListTable.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            deviceListTable.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            deviceListTable.ColumnHeadersDefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            deviceListTable.ColumnHeadersDefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            deviceListTable.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            deviceListTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            deviceListTable.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            deviceListTable.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            deviceListTable.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            deviceListTable.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            deviceListTable.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            deviceListTable.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            deviceListTable.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
            deviceListTable.Dock = System.Windows.Forms.DockStyle.Fill;
            deviceListTable.Location = new System.Drawing.Point(0, 13);
            deviceListTable.MultiSelect = false;
            deviceListTable.Name = "deviceListTable";
            deviceListTable.ReadOnly = true;
            deviceListTable.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            deviceListTable.RowHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            deviceListTable.RowHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            deviceListTable.RowHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            deviceListTable.RowHeadersDefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            deviceListTable.RowHeadersDefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            deviceListTable.RowHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            deviceListTable.RowHeadersWidth = 27;
            deviceListTable.Size = new System.Drawing.Size(751, 179);
            deviceListTable.TabIndex = 1;

            labelTopListTable.AutoSize = true;
            labelTopListTable.Dock = System.Windows.Forms.DockStyle.Top;
            labelTopListTable.Location = new System.Drawing.Point(0, 0);
            labelTopListTable.Name = "label1";
            labelTopListTable.Size = new System.Drawing.Size(56, 13);
            labelTopListTable.TabIndex = 0;
            labelTopListTable.Text = "Приборы:";

            checkListTable.AllowUserToAddRows = false;
            checkListTable.AllowUserToDeleteRows = false;
            checkListTable.AllowUserToResizeRows = false;
            checkListTable.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Beige;
            checkListTable.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            checkListTable.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            checkListTable.BackgroundColor = System.Drawing.SystemColors.Window;
            checkListTable.BorderStyle = BorderStyle.Fixed3D;
            checkListTable.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            checkListTable.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            checkListTable.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            checkListTable.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            checkListTable.ColumnHeadersDefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            checkListTable.ColumnHeadersDefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            checkListTable.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            checkListTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            checkListTable.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            checkListTable.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            checkListTable.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            checkListTable.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            checkListTable.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            checkListTable.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            checkListTable.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
            checkListTable.Dock = System.Windows.Forms.DockStyle.Fill;
            checkListTable.Location = new System.Drawing.Point(0, 13);
            checkListTable.MultiSelect = false;
            checkListTable.Name = "checkListTable";
            checkListTable.ReadOnly = true;
            checkListTable.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            checkListTable.RowHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
            checkListTable.RowHeadersDefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            checkListTable.RowHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            checkListTable.RowHeadersDefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            checkListTable.RowHeadersDefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            checkListTable.RowHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            checkListTable.RowHeadersWidth = 27;
            checkListTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            checkListTable.Size = new System.Drawing.Size(751, 192);
            checkListTable.TabIndex = 1;

            labelButtonTopListTable.AutoSize = true;
            labelButtonTopListTable.Dock = System.Windows.Forms.DockStyle.Top;
            labelButtonTopListTable.Location = new System.Drawing.Point(0, 0);
            labelButtonTopListTable.Name = "label2";
            labelButtonTopListTable.Size = new System.Drawing.Size(163, 13);
            labelButtonTopListTable.TabIndex = 0;
            labelButtonTopListTable.Text = "Поверки выбранного прибора:";
            
            buttonShowCheckDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            buttonShowCheckDetails.AutoSize = true;
            buttonShowCheckDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonShowCheckDetails.Location = new System.Drawing.Point(3, 410);
            buttonShowCheckDetails.Name = "buttonShowCheckDetails";
            buttonShowCheckDetails.Size = new System.Drawing.Size(180, 23);
            buttonShowCheckDetails.TabIndex = 1;
            buttonShowCheckDetails.Text = "Просмотреть данные поверки...";
            buttonShowCheckDetails.UseVisualStyleBackColor = true;
            buttonShowCheckDetails.Click += new System.EventHandler(this.buttonShowCheckDetails_Click);

            buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            buttonNext.Location = new System.Drawing.Point(679, 412);
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new System.Drawing.Size(75, 23);
            buttonNext.TabIndex = 3;
            buttonNext.Text = "Далее";
            buttonNext.UseVisualStyleBackColor = true;
            buttonNext.Visible = false;
            buttonNext.Click += new System.EventHandler(this.buttonNext_Click);

            buttonDeleteCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            buttonDeleteCheck.AutoSize = true;
            buttonDeleteCheck.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            buttonDeleteCheck.Location = new System.Drawing.Point(189, 410);
            buttonDeleteCheck.Name = "buttonDeleteCheck";
            buttonDeleteCheck.Size = new System.Drawing.Size(104, 23);
            buttonDeleteCheck.TabIndex = 1;
            buttonDeleteCheck.Text = "Удалить поверку";
            buttonDeleteCheck.UseVisualStyleBackColor = true;
            buttonDeleteCheck.Visible = false;
            buttonDeleteCheck.Click += new System.EventHandler(this.buttonDeleteCheck_Click);

            labelNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            labelNext.AutoSize = true;
            labelNext.Location = new System.Drawing.Point(420, 417);
            labelNext.Name = "labelNext";
            labelNext.Size = new System.Drawing.Size(253, 13);
            labelNext.TabIndex = 4;
            labelNext.Text = "Для проведения новой поверки нажмите Далее";
            labelNext.Visible = false;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(labelNext);
            Controls.Add(splitContainer1);
            Controls.Add(buttonDeleteCheck);
            Controls.Add(buttonShowCheckDetails);
            Controls.Add(buttonNext);
            Name = "CheckDBList";
            Size = new System.Drawing.Size(757, 438);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(deviceListTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(checkListTable)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #region Логика работы

        /// <summary>
        /// Проверить доступ
        /// </summary>
        private void ValidateRules()
        {
            if (!String.IsNullOrEmpty(CheckConfiguration.Instance.LoggedAccount))
            {
                Accounts accounts = new Accounts();
                accounts.Load();

                if (accounts[CheckConfiguration.Instance.LoggedAccount].Type == AccountType.AllowWrite ||
                    accounts[CheckConfiguration.Instance.LoggedAccount].Type == AccountType.Administrator)
                {
                    buttonDeleteCheck.Show();
                    buttonNext.Show();
                    labelNext.Show();
                }
            }
        }

        /// <summary>
        /// Привязать список поверок к таблице
        /// </summary>
        private void InitializeCheckData()
        {
            if (Database.Instance.Open(this))
            {
                mDataSet.Tables["check_checks"].Rows.Clear();

                Database.Instance.GetTable(QueuryFactory.CreateSelectDevicesChecksQueury(mSelectedDeviceGuids), mDataSet, "check_checks");

                ExtractCheckDataFromXml();

                checkListTable.DataSource = mDataSet;
                checkListTable.DataMember = "check_devices.devices_checks";

                ExtractCheckDataFromXml();
            
                Database.Instance.Close(this);
            }
        }

        /// <summary>
        /// Привязать список приборов к таблице
        /// </summary>
        private void InitializeDeviceData()
        {
            if (Database.Instance.Open(this))
            {
                Database.Instance.GetTable(QueuryFactory.CreateSelectWidedCheckingDeviceQueury(mSelectedDeviceGuids), mDataSet, "check_devices");

                // DataSource first: Mono clears DataMember when DataSource is set.
                deviceListTable.DataSource = mDataSet;
                deviceListTable.DataMember = "check_devices";

                Database.Instance.Close(this);
            }
        }

        /// <summary>
        /// Инициализировать таблицу поверок DataGridView
        /// </summary>
        private void InitCheckListTable()
        {
            SecondaryDeviceTitlesSource titlesSource = new CheckingDeviceFactory(mLibObject).CreateEmptyFromDeviceGuid(mSelectedDeviceGuids[0]).SecondaryDevicesTitles;

            checkListTable.AutoGenerateColumns = false;

            DataViewColumnFactory defaultColumnsFactory = new DataViewColumnFactory();
            DataViewColumnFactory readOnlyColumnFactory = new ReadOnlyDataViewColumnFactoryDecorator(defaultColumnsFactory);
            DataViewColumnFactory readOnlyWrapedColumnFactory = new WrapModeDataViewColumnFactoryDecorator(readOnlyColumnFactory, DataGridViewTriState.True);

            checkListTable.Columns.AddRange
                (
                    new DataGridViewColumn[]
                    { 
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.CheckDate),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.CheckSiteName),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.VariationComputingMethod),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.MaxVariation, titlesSource.AccuracyUnitsTitle),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.MaxError, titlesSource.AccuracyUnitsTitle),
                        readOnlyWrapedColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.Testing),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.CheckGuid),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.PointsTableXml),
                    }
                );
        }

        /// <summary>
        /// Инициализировать таблицу поверяемых устройств DataGridView
        /// </summary>
        private void InitDeviceListTable()
        {
            deviceListTable.AutoGenerateColumns = false;

            DataViewColumnFactory readOnlyColumnFactory = new ReadOnlyDataViewColumnFactoryDecorator(new DataViewColumnFactory());

            deviceListTable.Columns.AddRange
                (
                    new DataGridViewColumn[]
                    { 
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.DeviceType,DataTemplateFactory.CreateCheckingDeviceTypeTemplate()),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.ModelName),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.Range),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.HartUnits,DataTemplateFactory.CreateHartUnitsTemplate(new Guid[]{Variable.PressureId, Variable.DistanceId})),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.SerialNumber),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.DeviceFirmwareVersion),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.DeviceProductDate),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.LRV),
                        readOnlyColumnFactory.GetDataGridViewColumn(CreatingColumnTypes.URV)
                    }
                );
        }

        /// <summary>
        /// Инициализировать таблицу данных поверяемых устройств DataTable
        /// </summary>
        private void InitDevicesDataTable()
        {
            mDataSet.Tables.Add(Database.Instance.GetTableTemplate("check_devices"));

            mDataSet.Tables["check_devices"].Columns.Add("range", typeof(string));
            mDataSet.Tables["check_devices"].Columns["range"].Expression = "lrv + ' ...' + urv";
        }

        /// <summary>
        /// Инициализировать таблицу результатов поверки DataTable
        /// </summary>
        private void InitChecksDataTable()
        {
            mDataSet.Tables.Add(Database.Instance.GetTableTemplate("check_checks"));

            mDataSet.Tables["check_checks"].Columns.Add("variationComputingMethod", typeof(string));
            mDataSet.Tables["check_checks"].Columns["variationComputingMethod"].ExtendedProperties.Add("virtual", true);

            mDataSet.Tables["check_checks"].Columns.Add("maxVariation", typeof(double));
            mDataSet.Tables["check_checks"].Columns["maxVariation"].ExtendedProperties.Add("virtual", true);

            mDataSet.Tables["check_checks"].Columns.Add("maxError", typeof(double));
            mDataSet.Tables["check_checks"].Columns["maxError"].ExtendedProperties.Add("virtual", true);

            mDataSet.Tables["check_checks"].Columns.Add("testing", typeof(string));
            mDataSet.Tables["check_checks"].Columns["testing"].ExtendedProperties.Add("virtual", true);

            mDataSet.Tables["check_checks"].Columns.Add("checkSite", typeof(string));
            mDataSet.Tables["check_checks"].Columns["checkSite"].ExtendedProperties.Add("virtual", true);
        }

        /// <summary>
        /// Инициализировать набор данных
        /// </summary>
        private void InitDataSet()
        {
            mDataSet = new DataSet("data");

            InitChecksDataTable();
            InitDevicesDataTable();

            mDataSet.Relations.Add
                (
                    "devices_checks",
                    mDataSet.Tables["check_devices"].Columns["deviceId"],
                    mDataSet.Tables["check_checks"].Columns["deviceId"]
                );    
        }

        /// <summary>
        /// Создает устройство из таблицы данных, производит его инициализацию
        /// </summary>
        /// <param name="typeGuid"></param>
        /// <returns></returns>
        private ICheckingDevice CreateCheckingDevice(Guid typeGuid)
        {
            ICheckingDevice device = null;

            IPluginInfo deviceTypePlugin = Plugins.Instance.GetById(typeGuid);

            if (deviceTypePlugin != null)
            {
                device = (ICheckingDevice)mLibObject.HostWindow.GetLibrary(deviceTypePlugin);

                if (device != null)
                {
                    device.LoadFromXml(deviceListTable.CurrentRow.GetItemFromColumn("infoCustom").ToString());

                    StringReader reader = new StringReader(checkListTable.CurrentRow.GetItemFromColumn("pointsTable").ToString());

                    device.LoadsDataSet.ReadXml(reader);

                    device.CheckData.LoadXml(checkListTable.CurrentRow.GetItemFromColumn("xmldata").ToString());
                }
            }

            return device;
        }

        /// <summary>
        /// Создает устройство из таблицы данных, производит его инициализацию
        /// </summary>
        /// <returns></returns>
        private ICheckingDevice CreateSelectedCheckingDevice()
        {
            ICheckingDevice device = null;

            IPluginInfo deviceTypePlugin = Plugins.Instance.GetById(deviceListTable.CurrentRow.GetGuidFromColumn("typeId"));

            if (deviceTypePlugin != null)
            {
                device = (ICheckingDevice)mLibObject.HostWindow.GetLibrary(deviceTypePlugin);

                if (device != null)
                {
                    device.LoadFromXml(deviceListTable.CurrentRow.GetItemFromColumn("infoCustom").ToString());

                    StringReader reader = new StringReader(checkListTable.CurrentRow.GetItemFromColumn("pointsTable").ToString());

                    device.LoadsDataSet.ReadXml(reader);

                    device.CheckData.LoadXml(checkListTable.CurrentRow.GetItemFromColumn("xmldata").ToString());
                }
            }

            return device;
        }

        /// <summary>
        /// Извлекает из Xml результаты поверки для колонок
        /// </summary>
        private void ExtractCheckDataFromXml()
        {
            foreach (DataRow row in mDataSet.Tables["check_checks"].Rows)
            {
                XmlCheckData xmlData = new XmlCheckData();

                xmlData.LoadXml(row["xmldata"].ToString());

                row["variationComputingMethod"] = GlobalEnumConverter.Conv(typeof(CheckMethod)).ConvertToString(xmlData.ConditionInfo.CheckMethod);

                row["maxVariation"] = xmlData.ResultsInfo.VariationMax;
                
                row["maxError"] = xmlData.ResultsInfo.AccuracyMax;

                row["checkSite"] = xmlData.ConditionInfo.CheckSite;

                string examination = String.Empty;

                if (xmlData.ExaminationInfo.HermeticalId != Guid.Empty)
                {
                    examination = String.Format("Герметичность: {0}", xmlData.ExaminationInfo.HermeticalValue);
                }

                if (xmlData.ExaminationInfo.OperabilityId != Guid.Empty)
                {
                    examination += String.Format("{0}Работоспособность: {1}", examination.Length == 0 ? String.Empty : "\n", xmlData.ExaminationInfo.OperabilityValue);
                }

                if (xmlData.ExaminationInfo.RevisionId != Guid.Empty)
                {
                    examination += String.Format("{0}Внешний осмотр: {1}", examination.Length == 0 ? String.Empty : "\n", xmlData.ExaminationInfo.RevisionValue);
                }

                if (xmlData.ExaminationInfo.ZeroId != Guid.Empty)
                {
                    examination += String.Format("{0}Установка нуля: {1}", examination.Length == 0 ? String.Empty : "\n", xmlData.ExaminationInfo.ZeroValue);
                }

                if (xmlData.ExaminationInfo.Valid)
                {
                    examination = "Соответствует";
                }

                row["testing"] = examination;
            }
        }

        /// <summary>
        /// Действия перед уничтожением объекта
        /// </summary>
        private void BeforeDisposing()
        {
            if (mControlViewer != null)
            {
                mControlViewer.Dispose();
            }
            if (mLibObject != null)
            {
                mLibObject.CheckSchema.SecondaryDeviceTitles = null;   
            }
        }

        #endregion

        #region События

        /// <summary>
        /// Перейти к проведению новой поверки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            mControlViewer.Control = new SecondaryDevices(mLibObject, mSelectedDeviceGuids);
        }

        /// <summary>
        /// Удалить поверку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDeleteCheck_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsSelectedOneOreMoreCheck && MessageBox.Show(mLibObject.HostWindow.Win, "Вы действительно хотите удалить поверку?", "Удаление поверки", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    if (Database.Instance.Open(this))
                    {
                        Database.Instance.ExecuteNonQuery(String.Format("delete from check_checks where checkId = '{0}'", checkListTable.CurrentRow.GetGuidFromColumn("checkId")));

                        Database.Instance.Close(this);

                        InitializeCheckData();
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Показать детали поверки
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonShowCheckDetails_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsSelectedOneOrModeDevice && IsSelectedOneOreMoreCheck)
                {
                    mControlViewer.Control = new CheckDetails(mLibObject, CreateSelectedCheckingDevice());
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Выбран как минимум один результат поверки
        /// </summary>
        public bool IsSelectedOneOreMoreCheck
        {
            get
            {
                return checkListTable.CurrentRow != null;
            }
        }

        /// <summary>
        /// Выбран как минимум один прибор
        /// </summary>
        public bool IsSelectedOneOrModeDevice
        {
            get
            {
                return deviceListTable.CurrentRow != null;
            }
        }

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="libObject">Ссылка на библиотеку</param>
        /// <param name="selectedDeviceGuids">Выбранное поверяемое устройство</param>
        public CheckDBList(LibCheck libObject, Guid[] selectedDeviceGuids)
        {
            InitializeComponent();
            
            try
            {
                Text = "Список поверок";
                ValidateRules();

                this.mLibObject = libObject;
                this.mControlViewer = new ControlViewer(libObject);
                this.mSelectedDeviceGuids = selectedDeviceGuids;

                InitDataSet();
                InitDeviceListTable();
                InitCheckListTable();
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        #endregion
        #region ILibraryInterfacePart Members
        public void PrepareControlBackFromStack()
        {
            this.InitializeData();
            mControlViewer.Dispose();
        }

        [Obsolete("Не реализован")]
        public void RevokeControlFromInterface()
        {
        }

        #endregion
        #region IInitializeble Members

        public void InitializeData()
        {
            try
            {
                mDataSet.Tables["check_checks"].Rows.Clear();

                InitializeDeviceData();
                InitializeCheckData();
            }
            catch (Exception e)
            {
                EventLogger.Instance.Log(e);
            }
        }
        #endregion
    }
}
