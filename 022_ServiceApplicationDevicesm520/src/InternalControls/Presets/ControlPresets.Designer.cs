using System;

namespace ServiceApplication.Devices.m520.InternalControls.Presets
{
    partial class ControlPresets
    {
        /// <summary> 
        /// Требуется переменная конструктора.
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
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.labelPresetsMap = new System.Windows.Forms.Label();
            this.dgvPages = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bWrite = new System.Windows.Forms.Button();
            this.bClearAll = new System.Windows.Forms.Button();
            this.bClear = new System.Windows.Forms.Button();
            this.bRead = new System.Windows.Forms.Button();
            this.bImport = new System.Windows.Forms.Button();
            this.deviceInfoEditor1 = new ServiceApplication.Devices.m520.InternalControls.StructureEditors.DeviceInfoEditor();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPages)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(100, 13);
            label1.TabIndex = 0;
            label1.Text = "Страницы памяти:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(237, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(58, 13);
            label2.TabIndex = 0;
            label2.Text = "Свойства:";
            // 
            // labelPresetsMap
            // 
            this.labelPresetsMap.AutoSize = true;
            this.labelPresetsMap.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelPresetsMap.Location = new System.Drawing.Point(0, 0);
            this.labelPresetsMap.Name = "labelPresetsMap";
            this.labelPresetsMap.Size = new System.Drawing.Size(136, 13);
            this.labelPresetsMap.TabIndex = 0;
            this.labelPresetsMap.Text = "Ожидается обновление...";
            // 
            // dgvPages
            // 
            this.dgvPages.AllowUserToAddRows = false;
            this.dgvPages.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
            this.dgvPages.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvPages.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvPages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPages.Location = new System.Drawing.Point(3, 16);
            this.dgvPages.Name = "dgvPages";
            this.dgvPages.ReadOnly = true;
            this.dgvPages.Size = new System.Drawing.Size(125, 644);
            this.dgvPages.TabIndex = 1;
            this.dgvPages.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvPages_CellFormatting);
            this.dgvPages.SelectionChanged += new System.EventHandler(this.OnRowSelect);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(label2, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.dgvPages, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.deviceInfoEditor1, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 13);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(802, 663);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.bWrite);
            this.panel1.Controls.Add(this.bImport);
            this.panel1.Controls.Add(this.bClearAll);
            this.panel1.Controls.Add(this.bClear);
            this.panel1.Controls.Add(this.bRead);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(134, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(97, 644);
            this.panel1.TabIndex = 3;
            // 
            // bWrite
            // 
            this.bWrite.Location = new System.Drawing.Point(4, 34);
            this.bWrite.Name = "bWrite";
            this.bWrite.Size = new System.Drawing.Size(90, 23);
            this.bWrite.TabIndex = 1;
            this.bWrite.Text = "<< Записать";
            this.bWrite.UseVisualStyleBackColor = true;
            this.bWrite.Click += new System.EventHandler(this.OnWriteClick);
            // 
            // bClearAll
            // 
            this.bClearAll.Location = new System.Drawing.Point(4, 92);
            this.bClearAll.Name = "bClearAll";
            this.bClearAll.Size = new System.Drawing.Size(90, 23);
            this.bClearAll.TabIndex = 0;
            this.bClearAll.Text = "< Удалить всё";
            this.bClearAll.UseVisualStyleBackColor = true;
            this.bClearAll.Click += new System.EventHandler(this.OnClearAllClick);
            // 
            // bClear
            // 
            this.bClear.Location = new System.Drawing.Point(4, 63);
            this.bClear.Name = "bClear";
            this.bClear.Size = new System.Drawing.Size(90, 23);
            this.bClear.TabIndex = 0;
            this.bClear.Text = "< Удалить";
            this.bClear.UseVisualStyleBackColor = true;
            this.bClear.Click += new System.EventHandler(this.OnClearClick);
            // 
            // bRead
            // 
            this.bRead.Location = new System.Drawing.Point(4, 4);
            this.bRead.Name = "bRead";
            this.bRead.Size = new System.Drawing.Size(90, 23);
            this.bRead.TabIndex = 0;
            this.bRead.Text = ">> Считать";
            this.bRead.UseVisualStyleBackColor = true;
            this.bRead.Click += new System.EventHandler(this.OnReadClick);
            // 
            // bImport
            // 
            this.bImport.Location = new System.Drawing.Point(3, 121);
            this.bImport.Name = "bImport";
            this.bImport.Size = new System.Drawing.Size(90, 23);
            this.bImport.TabIndex = 0;
            this.bImport.Text = "Загрузить...";
            this.bImport.UseVisualStyleBackColor = true;
            this.bImport.Click += new System.EventHandler(this.OnImportClick);
            // 
            // deviceInfoEditor1
            // 
            this.deviceInfoEditor1.AutoScroll = true;
            this.deviceInfoEditor1.BackColor = System.Drawing.Color.Transparent;
            this.deviceInfoEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceInfoEditor1.Location = new System.Drawing.Point(237, 16);
            this.deviceInfoEditor1.MaximumSize = new System.Drawing.Size(562, 344);
            this.deviceInfoEditor1.MinimumSize = new System.Drawing.Size(562, 344);
            this.deviceInfoEditor1.Name = "deviceInfoEditor1";
            this.deviceInfoEditor1.Size = new System.Drawing.Size(562, 344);
            this.deviceInfoEditor1.TabIndex = 4;
            // 
            // ControlPresets
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.labelPresetsMap);
            this.Name = "ControlPresets";
            this.Size = new System.Drawing.Size(802, 676);
            ((System.ComponentModel.ISupportInitialize)(this.dgvPages)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelPresetsMap;
        private System.Windows.Forms.DataGridView dgvPages;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bWrite;
        private System.Windows.Forms.Button bRead;
        private System.Windows.Forms.Button bClearAll;
        private System.Windows.Forms.Button bClear;
        private StructureEditors.DeviceInfoEditor deviceInfoEditor1;
        private System.Windows.Forms.Button bImport;


    }
}
