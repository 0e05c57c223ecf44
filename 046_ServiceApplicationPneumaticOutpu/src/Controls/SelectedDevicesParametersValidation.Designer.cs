namespace ServiceApplication.PneumaticOutputCheck.Controls
{
partial class SelectedDevicesParametersValidation
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button buttonNext;
    private System.Windows.Forms.DataGridView testDataViewTable;
    private System.ComponentModel.BackgroundWorker backgroundConnecter;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private System.Windows.Forms.DataGridViewImageColumn columnIsSuccess;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnTestDescription;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnHelp;
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        System.Windows.Forms.Label label1;
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        this.buttonNext = new System.Windows.Forms.Button();
        this.testDataViewTable = new System.Windows.Forms.DataGridView();
        this.backgroundConnecter = new System.ComponentModel.BackgroundWorker();
        this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.columnIsSuccess = new System.Windows.Forms.DataGridViewImageColumn();
        this.columnTestDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.columnHelp = new System.Windows.Forms.DataGridViewTextBoxColumn();
        label1 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.testDataViewTable)).BeginInit();
        this.SuspendLayout();
        // 
        // label5
        // 
        label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        label1.AutoSize = true;
        label1.Location = new System.Drawing.Point(3, 383);
        label1.Name = "label5";
        label1.Size = new System.Drawing.Size(269, 13);
        label1.TabIndex = 4;
        label1.Text = "Для  продолжения поверки нажмите кнопку Далее";
        // 
        // buttonNext
        // 
        this.buttonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonNext.BackColor = System.Drawing.Color.Transparent;
        this.buttonNext.Cursor = System.Windows.Forms.Cursors.Default;
        this.buttonNext.Enabled = false;
        this.buttonNext.Location = new System.Drawing.Point(574, 378);
        this.buttonNext.Name = "buttonNext";
        this.buttonNext.Size = new System.Drawing.Size(75, 23);
        this.buttonNext.TabIndex = 3;
        this.buttonNext.Text = "Далее";
        this.buttonNext.UseVisualStyleBackColor = true;
        this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
        // 
        // testDataViewTable
        // 
        this.testDataViewTable.AllowUserToAddRows = false;
        this.testDataViewTable.AllowUserToDeleteRows = false;
        this.testDataViewTable.AllowUserToOrderColumns = true;
        this.testDataViewTable.AllowUserToResizeColumns = false;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.Beige;
        this.testDataViewTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        this.testDataViewTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.testDataViewTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
        this.testDataViewTable.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
        this.testDataViewTable.BackgroundColor = System.Drawing.SystemColors.Window;
        this.testDataViewTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.testDataViewTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnIsSuccess,
            this.columnTestDescription,
            this.columnHelp});
        dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
        dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
        this.testDataViewTable.DefaultCellStyle = dataGridViewCellStyle3;
        this.testDataViewTable.Location = new System.Drawing.Point(0, 0);
        this.testDataViewTable.Name = "testDataViewTable";
        this.testDataViewTable.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        this.testDataViewTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.testDataViewTable.Size = new System.Drawing.Size(649, 372);
        this.testDataViewTable.TabIndex = 5;
        this.testDataViewTable.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.testDataViewTable_CellFormatting);
        // 
        // backgroundConnecter
        // 
        this.backgroundConnecter.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundConnecter_DoWork);
        this.backgroundConnecter.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundConnecter_RunWorkerCompleted);
        // 
        // dataGridViewTextBoxColumn1
        // 
        this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.dataGridViewTextBoxColumn1.DataPropertyName = "testDescription";
        this.dataGridViewTextBoxColumn1.HeaderText = "Описание проверки";
        this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        this.dataGridViewTextBoxColumn1.ReadOnly = true;
        // 
        // dataGridViewTextBoxColumn2
        // 
        this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.dataGridViewTextBoxColumn2.DataPropertyName = "help";
        this.dataGridViewTextBoxColumn2.HeaderText = "Рекомендации для решения проблемы";
        this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
        this.dataGridViewTextBoxColumn2.ReadOnly = true;
        // 
        // columnIsSuccess
        // 
        this.columnIsSuccess.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.columnIsSuccess.DataPropertyName = "isSuccess";
        this.columnIsSuccess.HeaderText = "Результат проверки";
        this.columnIsSuccess.Name = "columnIsSuccess";
        this.columnIsSuccess.ReadOnly = true;
        this.columnIsSuccess.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        this.columnIsSuccess.Width = 105;
        // 
        // columnTestDescription
        // 
        this.columnTestDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.columnTestDescription.DataPropertyName = "testDescription";
        this.columnTestDescription.HeaderText = "Описание проверки";
        this.columnTestDescription.Name = "columnTestDescription";
        this.columnTestDescription.ReadOnly = true;
        this.columnTestDescription.Width = 122;
        // 
        // columnHelp
        // 
        this.columnHelp.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.columnHelp.DataPropertyName = "help";
        this.columnHelp.HeaderText = "Отчет о результате";
        this.columnHelp.Name = "columnHelp";
        this.columnHelp.ReadOnly = true;
        // 
        // SelectedDevicesParametersValidation
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Window;
        this.Controls.Add(this.testDataViewTable);
        this.Controls.Add(label1);
        this.Controls.Add(this.buttonNext);
        this.Name = "SelectedDevicesParametersValidation";
        this.Size = new System.Drawing.Size(649, 404);        
        ((System.ComponentModel.ISupportInitialize)(this.testDataViewTable)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion
}
}
