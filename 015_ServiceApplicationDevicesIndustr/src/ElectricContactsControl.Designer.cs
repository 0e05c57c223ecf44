namespace ServiceApplication.Devices.IndustrialManometer
{
    partial class ElectricContactsControl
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dgvPresets1 = new System.Windows.Forms.DataGridView();
            this.lState1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dgvPresets2 = new System.Windows.Forms.DataGridView();
            this.lState2 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.lLastCheckSave = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPresets1)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPresets2)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgvPresets1);
            this.groupBox1.Controls.Add(this.lState1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(625, 133);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Уставка №1";
            // 
            // dgvPresets1
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Beige;
            this.dgvPresets1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvPresets1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPresets1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvPresets1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPresets1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPresets1.Location = new System.Drawing.Point(3, 29);
            this.dgvPresets1.Name = "dgvPresets1";
            this.dgvPresets1.Size = new System.Drawing.Size(619, 101);
            this.dgvPresets1.TabIndex = 0;
            this.dgvPresets1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvPresets_CellFormatting);
            this.dgvPresets1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataError);
            this.dgvPresets1.SelectionChanged += new System.EventHandler(this.dgvPresets_SelectionChanged);
            // 
            // lState1
            // 
            this.lState1.AutoSize = true;
            this.lState1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lState1.Location = new System.Drawing.Point(3, 16);
            this.lState1.Name = "lState1";
            this.lState1.Size = new System.Drawing.Size(70, 13);
            this.lState1.TabIndex = 1;
            this.lState1.Text = "Состояние 1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dgvPresets2);
            this.groupBox2.Controls.Add(this.lState2);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(625, 130);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Уставка №2";
            // 
            // dgvPresets2
            // 
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.Beige;
            this.dgvPresets2.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvPresets2.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvPresets2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvPresets2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPresets2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvPresets2.Location = new System.Drawing.Point(3, 29);
            this.dgvPresets2.Name = "dgvPresets2";
            this.dgvPresets2.Size = new System.Drawing.Size(619, 98);
            this.dgvPresets2.TabIndex = 0;
            this.dgvPresets2.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvPresets_CellFormatting);
            this.dgvPresets2.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataError);
            this.dgvPresets2.SelectionChanged += new System.EventHandler(this.dgvPresets_SelectionChanged);
            // 
            // lState2
            // 
            this.lState2.AutoSize = true;
            this.lState2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lState2.Location = new System.Drawing.Point(3, 16);
            this.lState2.Name = "lState2";
            this.lState2.Size = new System.Drawing.Size(70, 13);
            this.lState2.TabIndex = 1;
            this.lState2.Text = "Состояние 2";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 13);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Size = new System.Drawing.Size(625, 267);
            this.splitContainer1.SplitterDistance = 133;
            this.splitContainer1.TabIndex = 1;
            // 
            // timerUpdate
            // 
            this.timerUpdate.Tick += new System.EventHandler(this.OnClick);
            // 
            // lLastCheckSave
            // 
            this.lLastCheckSave.AutoSize = true;
            this.lLastCheckSave.Dock = System.Windows.Forms.DockStyle.Top;
            this.lLastCheckSave.Location = new System.Drawing.Point(0, 0);
            this.lLastCheckSave.Name = "lLastCheckSave";
            this.lLastCheckSave.Size = new System.Drawing.Size(334, 13);
            this.lLastCheckSave.TabIndex = 10;
            this.lLastCheckSave.Text = "Поверка сохранится автоматически после заполнения таблицы";
            // 
            // ElectricContactsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.lLastCheckSave);
            this.Name = "ElectricContactsControl";
            this.Size = new System.Drawing.Size(625, 280);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPresets1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPresets2)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dgvPresets1;
        private System.Windows.Forms.DataGridView dgvPresets2;
        private System.Windows.Forms.Label lState1;
        private System.Windows.Forms.Label lState2;
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.Label lLastCheckSave;
    }
}
