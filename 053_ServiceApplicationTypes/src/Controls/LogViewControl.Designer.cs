namespace ServiceApplication.Types.Controls {
  partial class LogViewControl {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent() {
      System.Windows.Forms.DataGridViewCellStyle alternatingRowsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle columnHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle rowHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dateTimeCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle lrvCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle urvCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle measuredValueCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.logViewTable = new System.Windows.Forms.DataGridView();
      this.buttonClearLog = new System.Windows.Forms.Button();
      this.buttonOpenLog = new System.Windows.Forms.Button();
      this.buttonSaveLog = new System.Windows.Forms.Button();
      this.columnMeashureDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnLRV = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnURV = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnMeashuredValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnPresets = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.mainTableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.logViewTable)).BeginInit();
      this.SuspendLayout();
      // 
      // mainTableLayoutPanel
      // 
      this.mainTableLayoutPanel.ColumnCount = 3;
      this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 47.50518F));
      this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.24741F));
      this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.24741F));
      this.mainTableLayoutPanel.Controls.Add(this.logViewTable, 0, 0);
      this.mainTableLayoutPanel.Controls.Add(this.buttonClearLog, 0, 1);
      this.mainTableLayoutPanel.Controls.Add(this.buttonOpenLog, 1, 1);
      this.mainTableLayoutPanel.Controls.Add(this.buttonSaveLog, 2, 1);
      this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
      this.mainTableLayoutPanel.RowCount = 2;
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.mainTableLayoutPanel.Size = new System.Drawing.Size(516, 333);
      this.mainTableLayoutPanel.TabIndex = 0;
      // 
      // logViewTable
      // 
      this.logViewTable.AllowUserToAddRows = false;
      this.logViewTable.AllowUserToDeleteRows = false;
      alternatingRowsCellStyle.BackColor = System.Drawing.Color.Beige;
      this.logViewTable.AlternatingRowsDefaultCellStyle = alternatingRowsCellStyle;
      this.logViewTable.BackgroundColor = System.Drawing.SystemColors.Window;
      this.logViewTable.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      columnHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      columnHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
      columnHeadersCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      columnHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
      columnHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      columnHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      columnHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.logViewTable.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
      this.logViewTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.logViewTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnMeashureDateTime,
            this.columnLRV,
            this.columnURV,
            this.columnMeashuredValue,
            this.columnPresets});
      this.mainTableLayoutPanel.SetColumnSpan(this.logViewTable, 3);
      defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
      defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
      defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.logViewTable.DefaultCellStyle = defaultCellStyle;
      this.logViewTable.Dock = System.Windows.Forms.DockStyle.Fill;
      this.logViewTable.Location = new System.Drawing.Point(0, 0);
      this.logViewTable.Margin = new System.Windows.Forms.Padding(0);
      this.logViewTable.Name = "logViewTable";
      this.logViewTable.ReadOnly = true;
      rowHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      rowHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
      rowHeadersCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      rowHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
      rowHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      rowHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      rowHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.logViewTable.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
      this.logViewTable.Size = new System.Drawing.Size(516, 304);
      this.logViewTable.TabIndex = 15;
      // 
      // buttonClearLog
      // 
      this.buttonClearLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonClearLog.Location = new System.Drawing.Point(3, 307);
      this.buttonClearLog.Name = "buttonClearLog";
      this.buttonClearLog.Size = new System.Drawing.Size(239, 23);
      this.buttonClearLog.TabIndex = 0;
      this.buttonClearLog.Text = "Очистить список >";
      this.buttonClearLog.UseVisualStyleBackColor = true;
      this.buttonClearLog.Click += new System.EventHandler(this.buttonClearLog_Click);
      // 
      // buttonOpenLog
      // 
      this.buttonOpenLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonOpenLog.Location = new System.Drawing.Point(248, 307);
      this.buttonOpenLog.Name = "buttonOpenLog";
      this.buttonOpenLog.Size = new System.Drawing.Size(129, 23);
      this.buttonOpenLog.TabIndex = 1;
      this.buttonOpenLog.Text = "Открыть...";
      this.buttonOpenLog.UseVisualStyleBackColor = true;
      this.buttonOpenLog.Click += new System.EventHandler(this.buttonOpenLog_Click);
      // 
      // buttonSaveLog
      // 
      this.buttonSaveLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonSaveLog.Location = new System.Drawing.Point(383, 307);
      this.buttonSaveLog.Name = "buttonSaveLog";
      this.buttonSaveLog.Size = new System.Drawing.Size(130, 23);
      this.buttonSaveLog.TabIndex = 2;
      this.buttonSaveLog.Text = "Сохранить..";
      this.buttonSaveLog.UseVisualStyleBackColor = true;
      this.buttonSaveLog.Click += new System.EventHandler(this.buttonSaveLog_Click);
      // 
      // columnMeashureDateTime
      // 
      dateTimeCellStyle.Format = "yyyy.MM.dd HH:mm:ss";
      dateTimeCellStyle.NullValue = null;
      this.columnMeashureDateTime.DefaultCellStyle = dateTimeCellStyle;
      this.columnMeashureDateTime.HeaderText = "Время";
      this.columnMeashureDateTime.Name = "columnMeashureDateTime";
      this.columnMeashureDateTime.ReadOnly = true;
      // 
      // columnLRV
      // 
      lrvCellStyle.Format = "N5";
      lrvCellStyle.NullValue = null;
      this.columnLRV.DefaultCellStyle = lrvCellStyle;
      this.columnLRV.HeaderText = "НПИ";
      this.columnLRV.Name = "columnLRV";
      this.columnLRV.ReadOnly = true;
      // 
      // columnURV
      // 
      urvCellStyle.Format = "N5";
      urvCellStyle.NullValue = null;
      this.columnURV.DefaultCellStyle = urvCellStyle;
      this.columnURV.HeaderText = "ВПИ";
      this.columnURV.Name = "columnURV";
      this.columnURV.ReadOnly = true;
      // 
      // columnMeashuredValue
      // 
      measuredValueCellStyle.Format = "F8";
      measuredValueCellStyle.NullValue = null;
      this.columnMeashuredValue.DefaultCellStyle = measuredValueCellStyle;
      this.columnMeashuredValue.HeaderText = "Зафиксированные измерения";
      this.columnMeashuredValue.Name = "columnMeashuredValue";
      this.columnMeashuredValue.ReadOnly = true;
      // 
      // columnPresets
      // 
      this.columnPresets.HeaderText = "Уставки";
      this.columnPresets.Name = "columnPresets";
      this.columnPresets.ReadOnly = true;
      this.columnPresets.Width = 104;
      // 
      // LogViewControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.mainTableLayoutPanel);
      this.Name = "LogViewControl";
      this.Size = new System.Drawing.Size(516, 333);
      this.Load += new System.EventHandler(this.LogViewControl_Load);
      this.mainTableLayoutPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.logViewTable)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
    private System.Windows.Forms.Button buttonClearLog;
    private System.Windows.Forms.Button buttonOpenLog;
    private System.Windows.Forms.Button buttonSaveLog;
    private System.Windows.Forms.DataGridView logViewTable;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnMeashureDateTime;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnLRV;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnURV;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnMeashuredValue;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnPresets;
  }
}
