namespace ServiceApplication.PneumaticOutputCheck
{
    partial class DeviceDBList
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.GroupBox groupBox1;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBoxCmd = new System.Windows.Forms.GroupBox();
            this.buttonExportDevicesChecks = new System.Windows.Forms.Button();
            this.buttonImportArchive = new System.Windows.Forms.Button();
            this.buttonImportFromFileInDatabase = new System.Windows.Forms.Button();
            this.buttonDeviceDelete = new System.Windows.Forms.Button();
            this.buttonDeviceEdit = new System.Windows.Forms.Button();
            this.buttonDeviceAdd = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.comboBoxWorkSite = new System.Windows.Forms.ComboBox();
            this.textBoxSerialNumber = new System.Windows.Forms.TextBox();
            this.comboBoxModel = new System.Windows.Forms.ComboBox();
            this.textBoxInventoryNumber = new System.Windows.Forms.TextBox();
            this.comboBoxFilterType = new System.Windows.Forms.ComboBox();
            this.deviceListTable = new System.Windows.Forms.DataGridView();
            this.buttonNext = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label6 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            this.groupBoxCmd.SuspendLayout();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceListTable)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxCmd
            // 
            this.groupBoxCmd.Controls.Add(this.buttonExportDevicesChecks);
            this.groupBoxCmd.Controls.Add(this.buttonImportArchive);
            this.groupBoxCmd.Controls.Add(this.buttonImportFromFileInDatabase);
            this.groupBoxCmd.Controls.Add(this.buttonDeviceDelete);
            this.groupBoxCmd.Controls.Add(this.buttonDeviceEdit);
            this.groupBoxCmd.Controls.Add(this.buttonDeviceAdd);
            this.groupBoxCmd.Location = new System.Drawing.Point(3, 258);
            this.groupBoxCmd.Name = "groupBoxCmd";
            this.groupBoxCmd.Size = new System.Drawing.Size(211, 201);
            this.groupBoxCmd.TabIndex = 1;
            this.groupBoxCmd.TabStop = false;
            this.groupBoxCmd.Text = "Команды";
            this.groupBoxCmd.Visible = false;
            // 
            // buttonExportDevicesChecks
            // 
            this.buttonExportDevicesChecks.BackColor = System.Drawing.Color.Transparent;
            this.buttonExportDevicesChecks.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonExportDevicesChecks.Location = new System.Drawing.Point(6, 164);
            this.buttonExportDevicesChecks.Name = "buttonExportDevicesChecks";
            this.buttonExportDevicesChecks.Size = new System.Drawing.Size(199, 23);
            this.buttonExportDevicesChecks.TabIndex = 2;
            this.buttonExportDevicesChecks.Text = "Экспорт приборов/поверок...";
            this.buttonExportDevicesChecks.UseVisualStyleBackColor = true;
            this.buttonExportDevicesChecks.Click += new System.EventHandler(this.buttonExportDevicesChecks_Click);
            // 
            // buttonImportArchive
            // 
            this.buttonImportArchive.BackColor = System.Drawing.Color.Transparent;
            this.buttonImportArchive.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonImportArchive.Location = new System.Drawing.Point(6, 135);
            this.buttonImportArchive.Name = "buttonImportArchive";
            this.buttonImportArchive.Size = new System.Drawing.Size(199, 23);
            this.buttonImportArchive.TabIndex = 2;
            this.buttonImportArchive.Text = "Импорт архива поверок датчиков...";
            this.buttonImportArchive.UseVisualStyleBackColor = true;
            this.buttonImportArchive.Click += new System.EventHandler(this.buttonImportArchive_Click);
            // 
            // buttonImportFromFileInDatabase
            // 
            this.buttonImportFromFileInDatabase.BackColor = System.Drawing.Color.Transparent;
            this.buttonImportFromFileInDatabase.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonImportFromFileInDatabase.Location = new System.Drawing.Point(6, 106);
            this.buttonImportFromFileInDatabase.Name = "buttonImportFromFileInDatabase";
            this.buttonImportFromFileInDatabase.Size = new System.Drawing.Size(199, 23);
            this.buttonImportFromFileInDatabase.TabIndex = 2;
            this.buttonImportFromFileInDatabase.Text = "Импорт из файла в БД...";
            this.buttonImportFromFileInDatabase.UseVisualStyleBackColor = true;
            this.buttonImportFromFileInDatabase.Click += new System.EventHandler(this.buttonImportFromFileInDatabase_Click);
            // 
            // buttonDeviceDelete
            // 
            this.buttonDeviceDelete.BackColor = System.Drawing.Color.Transparent;
            this.buttonDeviceDelete.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonDeviceDelete.Location = new System.Drawing.Point(6, 77);
            this.buttonDeviceDelete.Name = "buttonDeviceDelete";
            this.buttonDeviceDelete.Size = new System.Drawing.Size(199, 23);
            this.buttonDeviceDelete.TabIndex = 2;
            this.buttonDeviceDelete.Text = "Удалить";
            this.buttonDeviceDelete.UseVisualStyleBackColor = true;
            this.buttonDeviceDelete.Click += new System.EventHandler(this.buttonDeviceDelete_Click);
            // 
            // buttonDeviceEdit
            // 
            this.buttonDeviceEdit.BackColor = System.Drawing.Color.Transparent;
            this.buttonDeviceEdit.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonDeviceEdit.Location = new System.Drawing.Point(6, 48);
            this.buttonDeviceEdit.Name = "buttonDeviceEdit";
            this.buttonDeviceEdit.Size = new System.Drawing.Size(199, 23);
            this.buttonDeviceEdit.TabIndex = 1;
            this.buttonDeviceEdit.Text = "Изменить данные прибора...";
            this.buttonDeviceEdit.UseVisualStyleBackColor = true;
            this.buttonDeviceEdit.Click += new System.EventHandler(this.buttonDeviceEdit_Click);
            // 
            // buttonDeviceAdd
            // 
            this.buttonDeviceAdd.BackColor = System.Drawing.Color.Transparent;
            this.buttonDeviceAdd.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonDeviceAdd.Location = new System.Drawing.Point(6, 19);
            this.buttonDeviceAdd.Name = "buttonDeviceAdd";
            this.buttonDeviceAdd.Size = new System.Drawing.Size(199, 23);
            this.buttonDeviceAdd.TabIndex = 0;
            this.buttonDeviceAdd.Text = "Добавить прибор...";
            this.buttonDeviceAdd.UseVisualStyleBackColor = true;
            this.buttonDeviceAdd.Click += new System.EventHandler(this.buttonDeviceAdd_Click);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.buttonReset);
            groupBox1.Controls.Add(this.buttonSearch);
            groupBox1.Controls.Add(this.comboBoxWorkSite);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(this.textBoxSerialNumber);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(this.comboBoxModel);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(this.textBoxInventoryNumber);
            groupBox1.Controls.Add(this.comboBoxFilterType);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new System.Drawing.Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(211, 249);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Параметры поиска";
            // 
            // buttonReset
            // 
            this.buttonReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonReset.BackColor = System.Drawing.Color.Transparent;
            this.buttonReset.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonReset.Location = new System.Drawing.Point(130, 217);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 11;
            this.buttonReset.Text = "Сброс";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonSearch
            // 
            this.buttonSearch.BackColor = System.Drawing.Color.Transparent;
            this.buttonSearch.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonSearch.Location = new System.Drawing.Point(6, 217);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(75, 23);
            this.buttonSearch.TabIndex = 10;
            this.buttonSearch.Text = "Поиск";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // comboBoxWorkSite
            // 
            this.comboBoxWorkSite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxWorkSite.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxWorkSite.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxWorkSite.FormattingEnabled = true;
            this.comboBoxWorkSite.Location = new System.Drawing.Point(6, 190);
            this.comboBoxWorkSite.Name = "comboBoxWorkSite";
            this.comboBoxWorkSite.Size = new System.Drawing.Size(199, 21);
            this.comboBoxWorkSite.TabIndex = 9;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(6, 174);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(115, 13);
            label6.TabIndex = 8;
            label6.Text = "Место эксплуатации:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 135);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(96, 13);
            label4.TabIndex = 6;
            label4.Text = "Серийный номер:";
            // 
            // textBoxSerialNumber
            // 
            this.textBoxSerialNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSerialNumber.Location = new System.Drawing.Point(6, 151);
            this.textBoxSerialNumber.Name = "textBoxSerialNumber";
            this.textBoxSerialNumber.Size = new System.Drawing.Size(199, 20);
            this.textBoxSerialNumber.TabIndex = 7;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 96);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(114, 13);
            label3.TabIndex = 4;
            label3.Text = "Инвентарный номер:";
            // 
            // comboBoxModel
            // 
            this.comboBoxModel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxModel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxModel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxModel.FormattingEnabled = true;
            this.comboBoxModel.Location = new System.Drawing.Point(6, 72);
            this.comboBoxModel.Name = "comboBoxModel";
            this.comboBoxModel.Size = new System.Drawing.Size(199, 21);
            this.comboBoxModel.TabIndex = 3;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 56);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(49, 13);
            label2.TabIndex = 2;
            label2.Text = "Модель:";
            // 
            // textBoxInventoryNumber
            // 
            this.textBoxInventoryNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxInventoryNumber.Location = new System.Drawing.Point(6, 112);
            this.textBoxInventoryNumber.Name = "textBoxInventoryNumber";
            this.textBoxInventoryNumber.Size = new System.Drawing.Size(199, 20);
            this.textBoxInventoryNumber.TabIndex = 5;
            // 
            // comboBoxFilterType
            // 
            this.comboBoxFilterType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxFilterType.AutoCompleteCustomSource.AddRange(new string[] {
            "test",
            "testt",
            "fasfa",
            "fast"});
            this.comboBoxFilterType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.comboBoxFilterType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.comboBoxFilterType.FormattingEnabled = true;
            this.comboBoxFilterType.Location = new System.Drawing.Point(6, 32);
            this.comboBoxFilterType.Name = "comboBoxFilterType";
            this.comboBoxFilterType.Size = new System.Drawing.Size(199, 21);
            this.comboBoxFilterType.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 16);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(29, 13);
            label1.TabIndex = 0;
            label1.Text = "Тип:";
            // 
            // label5
            // 
            label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(486, 441);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(326, 13);
            label5.TabIndex = 3;
            label5.Text = "Для просмотра поверок выбранных приборов нажмите Далее";
            // 
            // deviceListTable
            // 
            this.deviceListTable.AllowUserToAddRows = false;
            this.deviceListTable.AllowUserToDeleteRows = false;
            this.deviceListTable.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
            this.deviceListTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.deviceListTable.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.deviceListTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.deviceListTable.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.deviceListTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.deviceListTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.deviceListTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.deviceListTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.deviceListTable.DefaultCellStyle = dataGridViewCellStyle3;
            this.deviceListTable.Location = new System.Drawing.Point(220, 9);
            this.deviceListTable.Name = "deviceListTable";
            this.deviceListTable.ReadOnly = true;
            this.deviceListTable.RowHeadersWidth = 27;
            this.deviceListTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.deviceListTable.Size = new System.Drawing.Size(673, 421);
            this.deviceListTable.TabIndex = 2;
            this.deviceListTable.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.deviceListTable_DataError);
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNext.BackColor = System.Drawing.Color.Transparent;
            this.buttonNext.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonNext.Location = new System.Drawing.Point(818, 436);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 23);
            this.buttonNext.TabIndex = 4;
            this.buttonNext.Text = "Далее";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // DeviceDBList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.deviceListTable);
            this.Controls.Add(this.groupBoxCmd);
            this.Controls.Add(label5);
            this.Controls.Add(groupBox1);
            this.Name = "DeviceDBList";
            this.Size = new System.Drawing.Size(896, 462);
            this.groupBoxCmd.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceListTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView deviceListTable;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonDeviceDelete;
        private System.Windows.Forms.Button buttonDeviceEdit;
        private System.Windows.Forms.Button buttonDeviceAdd;
        private System.Windows.Forms.GroupBox groupBoxCmd;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.Button buttonSearch;
        private System.Windows.Forms.ComboBox comboBoxWorkSite;
        private System.Windows.Forms.TextBox textBoxSerialNumber;
        private System.Windows.Forms.ComboBox comboBoxModel;
        private System.Windows.Forms.TextBox textBoxInventoryNumber;
        private System.Windows.Forms.ComboBox comboBoxFilterType;
        private System.Windows.Forms.Button buttonImportFromFileInDatabase;
        private System.Windows.Forms.Button buttonExportDevicesChecks;
        private System.Windows.Forms.Button buttonImportArchive;
        private System.Data.DataSet mDataSet;
        private ControlViewer mControlViewer;
        private LibCheck mLibObject;
    }
}
