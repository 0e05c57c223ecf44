namespace ServiceApplication.Settings
{
    partial class MainLibInterface
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.GroupBox gbDataFolderSelect;
            this.rbLocal = new System.Windows.Forms.RadioButton();
            this.cmsCopyPath = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiOpenPath = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopyPath = new System.Windows.Forms.ToolStripMenuItem();
            this.rbCommon = new System.Windows.Forms.RadioButton();
            this.rbRoaming = new System.Windows.Forms.RadioButton();
            System.Windows.Forms.Label label2;
            System.Windows.Forms.GroupBox gbFitlerPositions;
            this.cbFilterPosition = new System.Windows.Forms.ComboBox();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cbFilterEnable = new System.Windows.Forms.CheckBox();
            gbDataFolderSelect = new System.Windows.Forms.GroupBox();
            label2 = new System.Windows.Forms.Label();
            gbFitlerPositions = new System.Windows.Forms.GroupBox();
            gbDataFolderSelect.SuspendLayout();
            this.cmsCopyPath.SuspendLayout();
            gbFitlerPositions.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDataFolderSelect
            // 
            gbDataFolderSelect.AutoSize = true;
            gbDataFolderSelect.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            gbDataFolderSelect.Controls.Add(label2);
            gbDataFolderSelect.Controls.Add(this.rbLocal);
            gbDataFolderSelect.Controls.Add(this.rbCommon);
            gbDataFolderSelect.Controls.Add(this.rbRoaming);
            gbDataFolderSelect.Dock = System.Windows.Forms.DockStyle.Top;
            gbDataFolderSelect.Location = new System.Drawing.Point(0, 0);
            gbDataFolderSelect.Name = "gbDataFolderSelect";
            gbDataFolderSelect.Size = new System.Drawing.Size(647, 128);
            gbDataFolderSelect.TabIndex = 3;
            gbDataFolderSelect.TabStop = false;
            gbDataFolderSelect.Text = "Каталог хранения настроек";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 86);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(566, 26);
            label2.TabIndex = 1;
            label2.Text = "Изменение применяется после перезапуска программы. Старые настройки в новый кат" +
                "алог не копируются.\r\nНастройка глобальна для всей программы, независимо от запу" +
                "стившего её пользователя.";
            // 
            // rbLocal
            // 
            this.rbLocal.AutoSize = true;
            this.rbLocal.ContextMenuStrip = this.cmsCopyPath;
            this.rbLocal.Location = new System.Drawing.Point(7, 43);
            this.rbLocal.Name = "rbLocal";
            this.rbLocal.Size = new System.Drawing.Size(51, 17);
            this.rbLocal.TabIndex = 0;
            this.rbLocal.TabStop = true;
            this.rbLocal.Text = "Local";
            this.rbLocal.UseVisualStyleBackColor = true;
            // 
            // cmsCopyPath
            // 
            this.cmsCopyPath.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpenPath,
            this.tsmiCopyPath});
            this.cmsCopyPath.Name = "cmsCopyPath";
            this.cmsCopyPath.Size = new System.Drawing.Size(147, 48);
            // 
            // tsmiOpenPath
            // 
            this.tsmiOpenPath.Name = "tsmiOpenPath";
            this.tsmiOpenPath.Size = new System.Drawing.Size(152, 22);
            this.tsmiOpenPath.Text = "Открыть";
            this.tsmiOpenPath.Click += new System.EventHandler(this.tsmiCopyPath_Click);
            // 
            // tsmiCopyPath
            // 
            this.tsmiCopyPath.Name = "tsmiCopyPath";
            this.tsmiCopyPath.Size = new System.Drawing.Size(152, 22);
            this.tsmiCopyPath.Text = "Скопировать";
            this.tsmiCopyPath.Click += new System.EventHandler(this.tsmiCopyPath_Click);
            // 
            // rbCommon
            // 
            this.rbCommon.AutoSize = true;
            this.rbCommon.ContextMenuStrip = this.cmsCopyPath;
            this.rbCommon.Location = new System.Drawing.Point(6, 66);
            this.rbCommon.Name = "rbCommon";
            this.rbCommon.Size = new System.Drawing.Size(66, 17);
            this.rbCommon.TabIndex = 0;
            this.rbCommon.TabStop = true;
            this.rbCommon.Text = "Common";
            this.rbCommon.UseVisualStyleBackColor = true;
            // 
            // rbRoaming
            // 
            this.rbRoaming.AutoSize = true;
            this.rbRoaming.ContextMenuStrip = this.cmsCopyPath;
            this.rbRoaming.Location = new System.Drawing.Point(7, 20);
            this.rbRoaming.Name = "rbRoaming";
            this.rbRoaming.Size = new System.Drawing.Size(67, 17);
            this.rbRoaming.TabIndex = 0;
            this.rbRoaming.TabStop = true;
            this.rbRoaming.Text = "Roaming";
            this.rbRoaming.UseVisualStyleBackColor = true;
            // 
            // gbFitlerPositions
            // 
            gbFitlerPositions.AutoSize = true;
            gbFitlerPositions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            gbFitlerPositions.Controls.Add(this.cbFilterEnable);
            gbFitlerPositions.Controls.Add(this.cbFilterPosition);
            gbFitlerPositions.Location = new System.Drawing.Point(0, 134);
            gbFitlerPositions.Name = "gbFitlerPositions";
            gbFitlerPositions.Size = new System.Drawing.Size(257, 60);
            gbFitlerPositions.TabIndex = 4;
            gbFitlerPositions.TabStop = false;
            gbFitlerPositions.Text = "Стартовая страница";
            // 
            // cbFilterPosition
            // 
            this.cbFilterPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFilterPosition.FormattingEnabled = true;
            this.cbFilterPosition.Location = new System.Drawing.Point(84, 20);
            this.cbFilterPosition.Name = "cbFilterPosition";
            this.cbFilterPosition.Size = new System.Drawing.Size(167, 21);
            this.cbFilterPosition.TabIndex = 1;
            this.cbFilterPosition.SelectedIndexChanged += new System.EventHandler(this.OnFilterDockChange);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "name";
            this.dataGridViewTextBoxColumn1.HeaderText = "Имя";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Width = 54;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "version";
            this.dataGridViewTextBoxColumn3.HeaderText = "Версия";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 69;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "description";
            this.dataGridViewTextBoxColumn2.HeaderText = "Описание";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 82;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "path";
            this.dataGridViewTextBoxColumn4.HeaderText = "Файл";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // cbFilterEnable
            // 
            this.cbFilterEnable.AutoSize = true;
            this.cbFilterEnable.Location = new System.Drawing.Point(9, 20);
            this.cbFilterEnable.Name = "cbFilterEnable";
            this.cbFilterEnable.Size = new System.Drawing.Size(69, 17);
            this.cbFilterEnable.TabIndex = 2;
            this.cbFilterEnable.Text = "Фильтр:";
            this.cbFilterEnable.UseVisualStyleBackColor = true;
            this.cbFilterEnable.CheckedChanged += new System.EventHandler(this.OnFilterEnableChanged);
            // 
            // MainLibInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(gbFitlerPositions);
            this.Controls.Add(gbDataFolderSelect);
            this.Name = "MainLibInterface";
            this.Size = new System.Drawing.Size(647, 335);
            gbDataFolderSelect.ResumeLayout(false);
            gbDataFolderSelect.PerformLayout();
            this.cmsCopyPath.ResumeLayout(false);
            gbFitlerPositions.ResumeLayout(false);
            gbFitlerPositions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem tsmiCopyPath;
        private System.Windows.Forms.ContextMenuStrip cmsCopyPath;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpenPath;
        private System.Windows.Forms.RadioButton rbLocal;
        private System.Windows.Forms.RadioButton rbCommon;
        private System.Windows.Forms.RadioButton rbRoaming;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.ComboBox cbFilterPosition;
        private System.Windows.Forms.CheckBox cbFilterEnable;
        private System.Windows.Forms.ToolTip mToolTip;
    }
}
