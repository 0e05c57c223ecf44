/*
 * A read-only log grid for measurements: each row holds a timestamp, the range limits, the
 * measured value and a preset text, and can be cleared or saved to and loaded from XML. The
 * backing DataTable is created and bound only when the control's Load event fires, so Add, Clear,
 * Open and Save do nothing before then. Add accepts a row only when the time since the last row
 * reaches ViewInterval, which thins a fast stream of readings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;

using ServiceApplication.Types.Properties;

namespace ServiceApplication.Types.Controls {
  [ToolboxItem(false)]
  public partial class LogViewControl : UserControl {
    /// <summary>
    /// Minimum spacing between logged rows; zero, the default, lets every row through whose time is
    /// not earlier than the last row.
    /// </summary>
    public TimeSpan ViewInterval { get; set; }

    #region Initialization

    public LogViewControl() {
      InitializeComponent();
      InitializeComponentVirtual();
    }

    private void InitializeComponentVirtual() {
      ViewInterval = TimeSpan.FromSeconds(0);
    }

    #endregion
    #region Init Log View Table

    private int mDigitsAfterPoint;
    /// <summary>
    /// Applies a fixed-point format with this many decimals to the value and both limit columns;
    /// for example, 3 gives "F3", so 1.5 shows as 1.500.
    /// </summary>
    public int DigitsAfterPoint {
      get {
        return mDigitsAfterPoint;
      }
      set {

        if (mDigitsAfterPoint != value) {

          string strFormat = @"F" + value.ToString();

          columnMeashuredValue.DefaultCellStyle.Format = strFormat;
          columnLRV.DefaultCellStyle.Format = strFormat;
          columnURV.DefaultCellStyle.Format = strFormat;

          mDigitsAfterPoint = value;
        }
      }
    }

    /// <summary>
    /// Returns true when a new row may be logged: when there is no bound table, when it is empty,
    /// or when the gap to the last row's time is at least ViewInterval. With ViewInterval at 5 s
    /// and the last row at 12:00:00, a reading at 12:00:03 has a 3 s gap and is rejected, while one
    /// at 12:00:05 is accepted.
    /// </summary>
    protected bool IsViewIntervalEnd(DateTime measureDateTime) {
      bool isViewIntervalEnd = true;

      if ((logViewTable.DataSource is DataTable)) {

        DataTable dataTable = logViewTable.DataSource as DataTable;

        if (dataTable.Rows.Count > 0) {

          // Column 0 must hold the timestamp, which matches the column order in CreateLogTable.
          DateTime lastMeashureDateTime = (DateTime)dataTable.Rows[dataTable.Rows.Count - 1].ItemArray[0];

          TimeSpan delta = measureDateTime - lastMeashureDateTime;

          if (delta.TotalSeconds < ViewInterval.TotalSeconds) {
            isViewIntervalEnd = false;
          }
        }
      }

      return isViewIntervalEnd;
    }

    /// <summary>
    /// The column names equal the grid column names and become their DataPropertyName, and Add
    /// fills them by position, so order and names must stay in step.
    /// </summary>
    protected DataTable CreateLogTable() {

      DataTable logTable = new DataTable("monitoringLogTable");

      logTable.Columns.Add("columnMeashureDateTime", Type.GetType("System.DateTime"));
      logTable.Columns.Add("columnLRV", Type.GetType("System.Double"));
      logTable.Columns.Add("columnURV", Type.GetType("System.Double"));
      logTable.Columns.Add("columnMeashuredValue", Type.GetType("System.Double"));
      logTable.Columns.Add("columnPresets", Type.GetType("System.String"));

      return logTable;
    }

    private void InitLogViewTable() {

      // Turning off auto-generation keeps the designer columns and stops the table from adding a
      // second set.
      logViewTable.AutoGenerateColumns = false;

      DataTable dtLog = CreateLogTable();

      columnMeashureDateTime.DataPropertyName = dtLog.Columns[0].ColumnName;
      columnMeashureDateTime.DefaultCellStyle.Format = "yyyy.MM.dd HH:mm:ss";
      columnMeashureDateTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

      columnLRV.DataPropertyName = dtLog.Columns[1].ColumnName;
      columnLRV.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

      columnURV.DataPropertyName = dtLog.Columns[2].ColumnName;
      columnURV.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

      columnMeashuredValue.DataPropertyName = dtLog.Columns[3].ColumnName;
      columnMeashuredValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

      columnPresets.DataPropertyName = dtLog.Columns[4].ColumnName;
      columnPresets.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

      logViewTable.DataSource = dtLog;
    }
    #endregion

    /// <summary>
    /// Only the time of day counts. For example, 01:02:03 gives 3600 + 120 + 3 = 3723 seconds.
    /// </summary>
    public void SetViewIntervalFromDateTime(DateTime viewDateTimeInterval) {
      ViewInterval = TimeSpan.FromSeconds((viewDateTimeInterval.Hour * 3600) + (viewDateTimeInterval.Minute * 60) + viewDateTimeInterval.Second);
    }

    public void Add(DateTime measureDateTime, double lRV, double uRV, double measuredValue, string presetComments) {
      if ((logViewTable.DataSource is DataTable) && (IsViewIntervalEnd(measureDateTime))) {

        DataTable dataTable = logViewTable.DataSource as DataTable;

        dataTable.Rows.Add(measureDateTime, lRV, uRV, measuredValue, presetComments);
      }
    }

    public void Clear() {

      if ((logViewTable.DataSource is DataTable)) {

        DataTable dataTable = logViewTable.DataSource as DataTable;

        dataTable.Rows.Clear();
      }
    }

    private void LogViewControl_Load(object sender, EventArgs e) {
      InitLogViewTable();
    }

    private void buttonClearLog_Click(object sender, EventArgs e) {
      Clear();
    }

    private void buttonOpenLog_Click(object sender, EventArgs e) {
      if ((logViewTable.DataSource is DataTable)) {
        DataTable dataTable = logViewTable.DataSource as DataTable;

        OpenFileDialog openFileDialog = new OpenFileDialog();
        openFileDialog.Filter = "Документы xml (*.xml)|*.xml";
        if (openFileDialog.ShowDialog() == DialogResult.OK) {
          // DTDs are refused and no resolver is set, so the reader fetches no external resources
          // while loading.
          XmlReaderSettings readerSettings = new XmlReaderSettings();
          readerSettings.DtdProcessing = DtdProcessing.Prohibit;
          readerSettings.XmlResolver = null;
          using (XmlReader reader = XmlReader.Create(openFileDialog.FileName, readerSettings)) {
            // ReadXml loads the file's rows into the already bound table.
            dataTable.ReadXml(reader);
          }
        }
      }
    }

    private void buttonSaveLog_Click(object sender, EventArgs e) {
      if ((logViewTable.DataSource is DataTable)) {
        DataTable dataTable = logViewTable.DataSource as DataTable;

        SaveFileDialog openFileDialog = new SaveFileDialog();
        openFileDialog.Filter = "Документ xml (*.xml)|*.xml";
        if (openFileDialog.ShowDialog() == DialogResult.OK) {
          // The schema is written too, so the column types come back when the file is opened.
          dataTable.WriteXml(openFileDialog.FileName, XmlWriteMode.WriteSchema);
        }
      }
    }
  }
}
