using System.ComponentModel;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.PneumaticOutputCheck
{
    partial class SecondaryDevices
    {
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox groupBox1;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle_secList = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.GroupBox groupBox2;
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
            System.Windows.Forms.Label label7;
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
            System.Windows.Forms.GroupBox groupBox3;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle_chkList = new System.Windows.Forms.DataGridViewCellStyle();
            this.buttonDeleteDevice = new System.Windows.Forms.Button();
            this.buttonAddDevice = new System.Windows.Forms.Button();
            this.contextMenuDeviceAdd = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.secondaryDeviceListTable = new System.Windows.Forms.DataGridView();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.comboBoxAmbientConditionsMeasurer = new System.Windows.Forms.ComboBox();
            this.comboBoxSwitch = new System.Windows.Forms.ComboBox();
            this.comboBoxInputSignalController = new System.Windows.Forms.ComboBox();
            this.comboBoxInputSignalMeasurer = new System.Windows.Forms.ComboBox();
            this.comboBoxOutputSignalMeasurer = new System.Windows.Forms.ComboBox();
            this.comboBoxContactTester = new System.Windows.Forms.ComboBox();
            this.labelInputSignalController = new System.Windows.Forms.Label();
            this.labelInputSignalMeasurer = new System.Windows.Forms.Label();
            this.labelOutputSignalMeasurer = new System.Windows.Forms.Label();
            this.labelContactTester = new System.Windows.Forms.Label();
            this.labelSwitch = new System.Windows.Forms.Label();
            this.checkingDeviceListTable = new System.Windows.Forms.DataGridView();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonManageCodes = new System.Windows.Forms.Button();
            this.buttonDeleteCheckingDevice = new System.Windows.Forms.Button();
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            label7 = new System.Windows.Forms.Label();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            groupBox3 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.secondaryDeviceListTable)).BeginInit();
            groupBox2.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkingDeviceListTable)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBox1.BackColor = System.Drawing.Color.Transparent;
            groupBox1.Controls.Add(this.buttonDeleteDevice);
            groupBox1.Controls.Add(this.buttonAddDevice);
            groupBox1.Controls.Add(this.secondaryDeviceListTable);
            groupBox1.Location = new System.Drawing.Point(3, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(328, 275);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Средства поверки";
            // 
            // buttonDeleteDevice
            // 
            this.buttonDeleteDevice.AutoSize = true;
            this.buttonDeleteDevice.BackColor = System.Drawing.Color.Transparent;
            this.buttonDeleteDevice.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonDeleteDevice.Location = new System.Drawing.Point(119, 20);
            this.buttonDeleteDevice.Name = "buttonDeleteDevice";
            this.buttonDeleteDevice.Size = new System.Drawing.Size(106, 23);
            this.buttonDeleteDevice.TabIndex = 1;
            this.buttonDeleteDevice.Text = "Удалить прибор";
            this.buttonDeleteDevice.UseVisualStyleBackColor = true;
            this.buttonDeleteDevice.Click += new System.EventHandler(this.buttonDeleteDevice_Click);
            // 
            // buttonAddDevice
            // 
            this.buttonAddDevice.AutoSize = true;
            this.buttonAddDevice.BackColor = System.Drawing.Color.Transparent;
            this.buttonAddDevice.ContextMenuStrip = this.contextMenuDeviceAdd;
            this.buttonAddDevice.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonAddDevice.Location = new System.Drawing.Point(7, 20);
            this.buttonAddDevice.Name = "buttonAddDevice";
            this.buttonAddDevice.Size = new System.Drawing.Size(106, 23);
            this.buttonAddDevice.TabIndex = 0;
            this.buttonAddDevice.Text = "Добавить прибор";
            this.buttonAddDevice.UseVisualStyleBackColor = true;
            this.buttonAddDevice.Click += new System.EventHandler(this.buttonAddDevice_Click);
            // 
            // contextMenuDeviceAdd
            // 
            this.contextMenuDeviceAdd.Name = "cmsDeviceAdd";
            this.contextMenuDeviceAdd.Size = new System.Drawing.Size(61, 4);
            // 
            // secondaryDeviceListTable
            // 
            this.secondaryDeviceListTable.AllowUserToAddRows = false;
            dataGridViewCellStyle_secList.BackColor = System.Drawing.Color.Beige;
            this.secondaryDeviceListTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle_secList;
            this.secondaryDeviceListTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.secondaryDeviceListTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.secondaryDeviceListTable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.secondaryDeviceListTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.secondaryDeviceListTable.ContextMenuStrip = this.contextMenuDeviceAdd;
            this.secondaryDeviceListTable.Location = new System.Drawing.Point(3, 49);
            this.secondaryDeviceListTable.Name = "secondaryDeviceListTable";
            this.secondaryDeviceListTable.ReadOnly = true;
            this.secondaryDeviceListTable.Size = new System.Drawing.Size(322, 223);
            this.secondaryDeviceListTable.TabIndex = 2;
            this.secondaryDeviceListTable.Enter += new System.EventHandler(this.listTable_SelectionChanged);
            this.secondaryDeviceListTable.SelectionChanged += new System.EventHandler(this.listTable_SelectionChanged);
            this.secondaryDeviceListTable.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.secondaryDeviceListTable_UserDeletingRow);
            this.secondaryDeviceListTable.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.secondaryDeviceListTable_CellDoubleClick);
            // 
            // groupBox2
            // 
            groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBox2.Controls.Add(this.propertyGrid);
            groupBox2.Location = new System.Drawing.Point(588, 3);
            groupBox2.Name = "groupBox2";
            tableLayoutPanel2.SetRowSpan(groupBox2, 2);
            groupBox2.Size = new System.Drawing.Size(246, 443);
            groupBox2.TabIndex = 2;
            groupBox2.TabStop = false;
            groupBox2.Text = "Настройки";
            // 
            // propertyGrid
            // 
            this.propertyGrid.BackColor = System.Drawing.SystemColors.Control;
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.propertyGrid.Location = new System.Drawing.Point(3, 16);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(240, 424);
            this.propertyGrid.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel2.SetColumnSpan(tableLayoutPanel1, 2);
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(this.comboBoxAmbientConditionsMeasurer, 1, 5);
            tableLayoutPanel1.Controls.Add(label7, 0, 5);
            tableLayoutPanel1.Controls.Add(this.comboBoxSwitch, 1, 4);
            tableLayoutPanel1.Controls.Add(this.comboBoxInputSignalController, 1, 0);
            tableLayoutPanel1.Controls.Add(this.comboBoxInputSignalMeasurer, 1, 1);
            tableLayoutPanel1.Controls.Add(this.comboBoxOutputSignalMeasurer, 1, 2);
            tableLayoutPanel1.Controls.Add(this.comboBoxContactTester, 1, 3);
            tableLayoutPanel1.Controls.Add(this.labelInputSignalController, 0, 0);
            tableLayoutPanel1.Controls.Add(this.labelInputSignalMeasurer, 0, 1);
            tableLayoutPanel1.Controls.Add(this.labelOutputSignalMeasurer, 0, 2);
            tableLayoutPanel1.Controls.Add(this.labelContactTester, 0, 3);
            tableLayoutPanel1.Controls.Add(this.labelSwitch, 0, 4);
            tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            tableLayoutPanel1.Location = new System.Drawing.Point(3, 284);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 6;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(579, 162);
            tableLayoutPanel1.TabIndex = 3;
            // 
            // comboBoxAmbientConditionsMeasurer
            // 
            this.comboBoxAmbientConditionsMeasurer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxAmbientConditionsMeasurer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAmbientConditionsMeasurer.Enabled = false;
            this.comboBoxAmbientConditionsMeasurer.FormattingEnabled = true;
            this.comboBoxAmbientConditionsMeasurer.Location = new System.Drawing.Point(274, 138);
            this.comboBoxAmbientConditionsMeasurer.Name = "comboBoxAmbientConditionsMeasurer";
            this.comboBoxAmbientConditionsMeasurer.Size = new System.Drawing.Size(302, 21);
            this.comboBoxAmbientConditionsMeasurer.TabIndex = 10;
            // 
            // label7
            // 
            label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(3, 142);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(265, 13);
            label7.TabIndex = 9;
            label7.Text = "Средство измерений условий окружающей среды:";
            // 
            // comboBoxSwitch
            // 
            this.comboBoxSwitch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxSwitch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSwitch.Enabled = false;
            this.comboBoxSwitch.FormattingEnabled = true;
            this.comboBoxSwitch.Location = new System.Drawing.Point(274, 111);
            this.comboBoxSwitch.Name = "comboBoxSwitch";
            this.comboBoxSwitch.Size = new System.Drawing.Size(302, 21);
            this.comboBoxSwitch.TabIndex = 8;
            // 
            // comboBoxInputSignalController
            // 
            this.comboBoxInputSignalController.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxInputSignalController.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInputSignalController.Enabled = false;
            this.comboBoxInputSignalController.FormattingEnabled = true;
            this.comboBoxInputSignalController.Location = new System.Drawing.Point(274, 3);
            this.comboBoxInputSignalController.Name = "comboBoxInputSignalController";
            this.comboBoxInputSignalController.Size = new System.Drawing.Size(302, 21);
            this.comboBoxInputSignalController.TabIndex = 1;
            // 
            // comboBoxInputSignalMeasurer
            // 
            this.comboBoxInputSignalMeasurer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxInputSignalMeasurer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInputSignalMeasurer.Enabled = false;
            this.comboBoxInputSignalMeasurer.FormattingEnabled = true;
            this.comboBoxInputSignalMeasurer.Location = new System.Drawing.Point(274, 30);
            this.comboBoxInputSignalMeasurer.Name = "comboBoxInputSignalMeasurer";
            this.comboBoxInputSignalMeasurer.Size = new System.Drawing.Size(302, 21);
            this.comboBoxInputSignalMeasurer.TabIndex = 3;
            // 
            // comboBoxOutputSignalMeasurer
            // 
            this.comboBoxOutputSignalMeasurer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxOutputSignalMeasurer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOutputSignalMeasurer.Enabled = false;
            this.comboBoxOutputSignalMeasurer.FormattingEnabled = true;
            this.comboBoxOutputSignalMeasurer.Location = new System.Drawing.Point(274, 57);
            this.comboBoxOutputSignalMeasurer.Name = "comboBoxOutputSignalMeasurer";
            this.comboBoxOutputSignalMeasurer.Size = new System.Drawing.Size(302, 21);
            this.comboBoxOutputSignalMeasurer.TabIndex = 5;
            // 
            // comboBoxContactTester
            // 
            this.comboBoxContactTester.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBoxContactTester.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxContactTester.Enabled = false;
            this.comboBoxContactTester.FormattingEnabled = true;
            this.comboBoxContactTester.Location = new System.Drawing.Point(274, 84);
            this.comboBoxContactTester.Name = "comboBoxContactTester";
            this.comboBoxContactTester.Size = new System.Drawing.Size(302, 21);
            this.comboBoxContactTester.TabIndex = 7;
            // 
            // labelInputSignalController
            // 
            this.labelInputSignalController.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelInputSignalController.AutoSize = true;
            this.labelInputSignalController.Location = new System.Drawing.Point(3, 7);
            this.labelInputSignalController.Name = "labelInputSignalController";
            this.labelInputSignalController.Size = new System.Drawing.Size(214, 13);
            this.labelInputSignalController.TabIndex = 11;
            this.labelInputSignalController.Text = "Устройство создания входного сигнала:";
            this.labelInputSignalController.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelInputSignalMeasurer
            // 
            this.labelInputSignalMeasurer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelInputSignalMeasurer.AutoSize = true;
            this.labelInputSignalMeasurer.Location = new System.Drawing.Point(3, 34);
            this.labelInputSignalMeasurer.Name = "labelInputSignalMeasurer";
            this.labelInputSignalMeasurer.Size = new System.Drawing.Size(218, 13);
            this.labelInputSignalMeasurer.TabIndex = 12;
            this.labelInputSignalMeasurer.Text = "Средство измерений выходного сигнала:";
            // 
            // labelOutputSignalMeasurer
            // 
            this.labelOutputSignalMeasurer.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelOutputSignalMeasurer.AutoSize = true;
            this.labelOutputSignalMeasurer.Location = new System.Drawing.Point(3, 61);
            this.labelOutputSignalMeasurer.Name = "labelOutputSignalMeasurer";
            this.labelOutputSignalMeasurer.Size = new System.Drawing.Size(218, 13);
            this.labelOutputSignalMeasurer.TabIndex = 13;
            this.labelOutputSignalMeasurer.Text = "Средство измерений выходного сигнала:";
            // 
            // labelContactTester
            // 
            this.labelContactTester.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelContactTester.AutoSize = true;
            this.labelContactTester.Location = new System.Drawing.Point(3, 88);
            this.labelContactTester.Name = "labelContactTester";
            this.labelContactTester.Size = new System.Drawing.Size(176, 13);
            this.labelContactTester.TabIndex = 14;
            this.labelContactTester.Text = "Устройство проверки контактов:";
            // 
            // labelSwitch
            // 
            this.labelSwitch.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSwitch.AutoSize = true;
            this.labelSwitch.Location = new System.Drawing.Point(3, 115);
            this.labelSwitch.Name = "labelSwitch";
            this.labelSwitch.Size = new System.Drawing.Size(135, 13);
            this.labelSwitch.TabIndex = 15;
            this.labelSwitch.Text = "Устройство коммутации:";
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tableLayoutPanel2.Controls.Add(groupBox1, 0, 0);
            tableLayoutPanel2.Controls.Add(groupBox2, 2, 0);
            tableLayoutPanel2.Controls.Add(tableLayoutPanel1, 0, 1);
            tableLayoutPanel2.Controls.Add(groupBox3, 1, 0);
            tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 2;
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tableLayoutPanel2.Size = new System.Drawing.Size(837, 449);
            tableLayoutPanel2.TabIndex = 0;
            // 
            // groupBox3
            // 
            groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBox3.BackColor = System.Drawing.Color.Transparent;
            groupBox3.Controls.Add(this.buttonDeleteCheckingDevice);
            groupBox3.Controls.Add(this.checkingDeviceListTable);
            groupBox3.Location = new System.Drawing.Point(337, 3);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(245, 275);
            groupBox3.TabIndex = 1;
            groupBox3.TabStop = false;
            groupBox3.Text = "Поверяемые приборы";
            // 
            // checkingDeviceListTable
            // 
            this.checkingDeviceListTable.AllowUserToAddRows = false;
            dataGridViewCellStyle_chkList.BackColor = System.Drawing.Color.Beige;
            this.checkingDeviceListTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle_chkList;
            this.checkingDeviceListTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkingDeviceListTable.BackgroundColor = System.Drawing.SystemColors.Window;
            this.checkingDeviceListTable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.checkingDeviceListTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.checkingDeviceListTable.Location = new System.Drawing.Point(0, 49);
            this.checkingDeviceListTable.Name = "checkingDeviceListTable";
            this.checkingDeviceListTable.ReadOnly = true;
            this.checkingDeviceListTable.Size = new System.Drawing.Size(245, 226);
            this.checkingDeviceListTable.TabIndex = 0;
            this.checkingDeviceListTable.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.checkingDeviceListTable_CellFormatting);
            this.checkingDeviceListTable.Enter += new System.EventHandler(this.listTable_SelectionChanged);
            this.checkingDeviceListTable.SelectionChanged += new System.EventHandler(this.listTable_SelectionChanged);
            this.checkingDeviceListTable.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.checkingDeviceListTable_UserDeletingRow);
            // 
            // label5
            // 
            label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(3, 460);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(470, 13);
            label5.TabIndex = 1;
            label5.Text = "Добавьте средства поверки, укажите параметры приборов, затем нажмите кнопку Далее";
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNext.BackColor = System.Drawing.Color.Transparent;
            this.buttonNext.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonNext.Location = new System.Drawing.Point(759, 455);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(75, 23);
            this.buttonNext.TabIndex = 2;
            this.buttonNext.Text = "Далее";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonManageCodes
            // 
            this.buttonManageCodes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonManageCodes.AutoSize = true;
            this.buttonManageCodes.BackColor = System.Drawing.Color.Transparent;
            this.buttonManageCodes.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonManageCodes.Location = new System.Drawing.Point(657, 455);
            this.buttonManageCodes.Name = "buttonManageCodes";
            this.buttonManageCodes.Size = new System.Drawing.Size(96, 23);
            this.buttonManageCodes.TabIndex = 2;
            this.buttonManageCodes.Text = "Коды доступа...";
            this.buttonManageCodes.UseVisualStyleBackColor = true;
            this.buttonManageCodes.Click += new System.EventHandler(this.buttonManageCodes_Click);
            // 
            // buttonDeleteCheckingDevice
            // 
            this.buttonDeleteCheckingDevice.AutoSize = true;
            this.buttonDeleteCheckingDevice.BackColor = System.Drawing.Color.Transparent;
            this.buttonDeleteCheckingDevice.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonDeleteCheckingDevice.Location = new System.Drawing.Point(6, 20);
            this.buttonDeleteCheckingDevice.Name = "buttonDeleteCheckingDevice";
            this.buttonDeleteCheckingDevice.Size = new System.Drawing.Size(106, 23);
            this.buttonDeleteCheckingDevice.TabIndex = 2;
            this.buttonDeleteCheckingDevice.Text = "Удалить прибор";
            this.buttonDeleteCheckingDevice.UseVisualStyleBackColor = true;
            this.buttonDeleteCheckingDevice.Click += new System.EventHandler(this.buttonDeleteCheckingDevice_Click);
            // 
            // SecondaryDevices
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(tableLayoutPanel2);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonManageCodes);
            this.Controls.Add(label5);
            this.Name = "SecondaryDevices";
            this.Size = new System.Drawing.Size(837, 481);
            this.Load += new System.EventHandler(this.secondaryDeviceListTable_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.secondaryDeviceListTable)).EndInit();
            groupBox2.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkingDeviceListTable)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            
            

        }

        #endregion

        private IContainer components;
        private DataGridView secondaryDeviceListTable;
        private PropertyGrid propertyGrid;
        private ContextMenuStrip contextMenuDeviceAdd;
        private ComboBox comboBoxInputSignalController;
        private ComboBox comboBoxInputSignalMeasurer;
        private ComboBox comboBoxOutputSignalMeasurer;
        private ComboBox comboBoxContactTester;
        private DataGridView checkingDeviceListTable;
        private Button buttonNext;
        private Button buttonAddDevice;
        private Button buttonDeleteDevice;
        private Button buttonManageCodes;
        private ComboBox comboBoxSwitch;
        private ComboBox comboBoxAmbientConditionsMeasurer;
        private Label labelInputSignalController;
        private Label labelInputSignalMeasurer;
        private Label labelOutputSignalMeasurer;
        private Label labelContactTester;
        private Label labelSwitch;
        private Button buttonDeleteCheckingDevice;


    }
}
