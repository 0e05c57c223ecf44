/*
 * Checks a pressure gauge against a reference manometer: the reference pressure is polled on a
 * timer, while the gauge reading is entered in scale divisions through the numeric box or the
 * scale widget. The constructor sets the scale range from LRV, URV and DivisionCount, fills the
 * points table with reference values from the latest earlier check or from the graduation table,
 * binds the grid and starts the timer. OnClick serves the numeric box, the timer and both buttons,
 * telling them apart by sender. The numeric box, the scale widget and SetControlValue each end in
 * evaluate, which recomputes the temperature-corrected reading that the timer shows and the
 * fix-point button stores. The ent flag keeps the numeric box and the widget from echoing each
 * other's changes, and zeroing runs on a single background thread guarded by mSetZeroLocker.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ScaleMeter;
using ServiceApplication.Check.CheckMath;
using ServiceApplication.Check.Common;
using ServiceApplication.Core.Logger;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.StandartManometer
{
    [ToolboxItem(false)]
    public partial class CheckControl : UserControl
    {
        /// <summary>
        /// Показания эталонного манометра в единицах измерения
        /// </summary>
        private double mPressureValue;

        /// <summary>
        /// Показания эталонного манометра в делениях шкалы
        /// </summary>
        private double mPressureValueAsScale;

        /// <summary>
        /// Показания мерной части в делениях шкалы
        /// </summary>
        private double mScaleValue;

        /// <summary>
        /// Показания мерной части а единицах измерения
        /// </summary>
        private double mScaleValueAsPressure;

        /// <summary>
        /// Показания мерной части с температурной поправкой в делениях шкалы
        /// </summary>
        private double mScalePressureCorrected;

        /// <summary>
        /// Температурная поправка в делениях шкалы
        /// </summary>
        private double mTemperatureCorrection;

        /// <summary>
        /// Source of all range data (LRV, URV, units, DivisionCount, Step), of the points table the
        /// grid edits and of the state of the measuring devices; every conversion between units and
        /// divisions in this control uses its values.
        /// </summary>
        private StandartManometer mLibObject;

        /// <summary>
        /// Флаг входа в функцию обработки события от меток\периодическим сигналом таймера
        /// </summary>
        private bool ent;

        /// <summary>
        /// Время устойчивого состояния эталонного манометра
        /// </summary>
        private DateTime TimeStartReady;

        /// <summary>
        /// Рабочий процесс выполнения команды обнуления датчика
        /// </summary>
        private Thread mSetZeroThread;

        /// <summary>
        /// Объект синхронизации
        /// </summary>
        private object mSetZeroLocker;

        #region IDisposable Support

        /// <summary>
        /// Stops the timer first so that no tick touches the device state during teardown, then
        /// gives a running zeroing thread up to 5000 ms to finish and aborts it if it is still
        /// alive.
        /// </summary>
        private void BeforeDisposing()
        {
            timerUpdate.Stop();
            lock (mSetZeroLocker)
            {
                if (mSetZeroThread != null)
                {
                    mSetZeroThread.Join(5000);
                    if (mSetZeroThread.IsAlive)
                        mSetZeroThread.Abort();
                }
            }
        }

        /// <summary>
        /// BeforeDisposing runs on every call, whether disposing is true or false, before the
        /// container's components are released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            BeforeDisposing();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// InitializeComponent must run first because every control used below is created there,
        /// and the lock object must exist before the timer or the zero button can fire.
        /// </summary>
        public CheckControl(StandartManometer libObject)
        {
            InitializeComponent();

            mLibObject = libObject;

            mSetZeroLocker = new object();

            #region ScaleControl

            // Scale marks 0..DivisionCount are mapped onto values LRV..URV, and the number of
            // major marks is DivisionCount / Step; for example, 100 divisions with step 5 give 20
            // marks. Convert.ToInt32 rounds a fractional result to the nearest even integer.
            scaleControl1.TrickValueStart = 0;
            scaleControl1.ValueStart = mLibObject.CheckData.CommonInfo.LRV;
            scaleControl1.TrickValueEnd = mLibObject.DivisionCount;
            scaleControl1.ValueEnd = mLibObject.CheckData.CommonInfo.URV;
            scaleControl1.FirstTricks =
                Convert.ToInt32((scaleControl1.TrickValueEnd - scaleControl1.TrickValueStart)/
                                mLibObject.Step);

            // The box accepts one step below zero and one step above full scale; for example, with
            // step 5 and 100 divisions its range is −5..105. This replaces the fixed 0..1000 range
            // set at design time.
            tbScaleValue.Minimum = (decimal) (-mLibObject.Step);
            tbScaleValue.Maximum = (decimal) (mLibObject.DivisionCount + mLibObject.Step);

            #endregion

            // Чтение данных поверки
            DataTable pointsTable = null;
            // Takes the points XML of the newest check of this device dated no later than the end
            // of today, with the device id written in lower case.
            var sqlCommand = String.Format(
               "select pointsTable from check_checks where checkDate < '{0:yyyy-MM-dd 23:59:59}' and deviceId = '{1}' order by checkDate desc limit 1;",
               DateTime.Now, mLibObject.CheckData.CommonInfo.DeviceId.ToString().ToLower());
            // When the current check already has an id, that check is excluded so that its own
            // saved points are not read back as the earlier check.
            if (mLibObject.CheckData.CommonInfo.CheckId != Guid.Empty)
            {
                sqlCommand = String.Format(
                    "select pointsTable from check_checks where checkDate < '{0:yyyy-MM-dd 23:59:59}' and deviceId = '{1}' and checkId <> '{2}' order by checkDate desc limit 1;",
                    DateTime.Now, mLibObject.CheckData.CommonInfo.DeviceId.ToString().ToLower(), mLibObject.CheckData.CommonInfo.CheckId.ToString().ToLower());
            }

            object t;
            // The database is opened and closed with this control as the owner, and Close sits in
            // finally. Any failure while reading or parsing is logged and leaves pointsTable null,
            // so the graduation table is used instead.
            if (ServiceApplication.Core.DB.Database.Instance.Open(this))
            {
                try
                {
                    t = ServiceApplication.Core.DB.Database.Instance.ExecuteScalar(sqlCommand);
                    if (t != null)
                    {
                        string xml = Convert.ToString(t);
                        StringReader sr = new StringReader(xml);
                        // Cloning LoadsDataSet copies its schema without its rows, so ReadXml
                        // fills an empty set of the expected shape. A parsed table named points
                        // with no rows is treated as if no earlier check existed.
                        DataSet pointsSet = mLibObject.LoadsDataSet.Clone();
                        pointsSet.ReadXml(sr);
                        if (pointsSet.Tables["points"].Rows.Count != 0)
                            pointsTable = pointsSet.Tables["points"];
                    }
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
                finally
                {
                    ServiceApplication.Core.DB.Database.Instance.Close(this);
                }
            }
            // Both branches rebuild TablePoints with ids numbered from 0 in source order. The
            // variation logic later depends on this order when it sorts rows by id. The reference
            // column previousValue comes from the graduation value column or from the earlier
            // check's corrected readings.
            int i = 0;
            if (pointsTable == null)
            {
                mLibObject.TablePoints.Clear();
                foreach (DataRow dr in mLibObject.Graduation.Rows)
                {
                    DataRow row = mLibObject.TablePoints.NewRow();
                    row["id"] = i++;
                    row["point"] = dr["point"];
                    row["previousValue"] = dr["value"];
                    mLibObject.TablePoints.Rows.Add(row);
                }
            }
            else
            {
                mLibObject.TablePoints.Clear();
                foreach (DataRow dr in pointsTable.Rows)
                {
                    DataRow row = mLibObject.TablePoints.NewRow();
                    row["id"] = i++;
                    row["point"] = dr["point"];
                    row["previousValue"] = dr["scaleValueTemperatureCorrected"];
                    mLibObject.TablePoints.Rows.Add(row);
                }
            }

            // Automatic columns are off, so only the seven columns added below are shown, even
            // though the table also holds a variation column. The ColumnAdded handler is attached
            // before the columns are added so that it sees each of them.
            dgvPoints.AutoGenerateColumns = false;
            dgvPoints.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
            {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                DataPropertyName = "id",
                DefaultCellStyle = {Alignment = DataGridViewContentAlignment.MiddleCenter},
                HeaderText = "Id",
                Name = "id",
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            // One template column is cloned for every field. The read-only flag is cleared just
            // before scaleValue is added, so id and point are read-only and every later column is
            // editable.
            dgvPoints.Columns.Add((DataGridViewColumn) column.Clone());
            column.DataPropertyName = "point";
            column.HeaderText = "Поверочная точка";
            column.Name = "point";
            dgvPoints.Columns.Add((DataGridViewColumn) column.Clone());
            column.DataPropertyName = "scaleValue";
            column.HeaderText = "Показания манометра";
            column.Name = "scaleValue";
            column.ReadOnly = false;
            dgvPoints.Columns.Add((DataGridViewColumn) column.Clone());
            column.DataPropertyName = "scaleValueTemperatureCorrected";
            column.HeaderText = "Показания с температурной поправкой";
            column.Name = "scaleValueTemperatureCorrected";
            dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());
            column.DataPropertyName = "standartValue";
            column.HeaderText = "Показания эталона";
            column.Name = "standartValue";
            dgvPoints.Columns.Add((DataGridViewColumn) column.Clone());
            column.DataPropertyName = "previousValue";
            column.HeaderText = "Градуировочное значение";
            column.Name = "previousValue";
            dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());
            column.DataPropertyName = "error";
            column.HeaderText = "Погрешность, %";
            column.Name = "error";
            dgvPoints.Columns.Add((DataGridViewColumn) column.Clone());

            dgvPoints.DataSource = mLibObject.TablePoints;

            // The zero button is enabled only when the measurer's Abilities flags include Zero,
            // and this is decided once, at construction.
            bSetZero.Enabled = ((mLibObject.CheckStateData.InputSignalMeasurer.Abilities &
                                 DeviceAbilities.Zero) == DeviceAbilities.Zero);

            // Starts the stability countdown that the timer uses to enable the fix-point button.
            TimeStartReady = DateTime.Now;
            timerUpdate.Start();            

            ent = false;
        }

        /// <summary>
        /// One handler serves four senders, matched by reference. Any exception is logged here, so
        /// a failure in one timer tick does not stop the next tick.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            try
            {
                if (sender == tbScaleValue)
                {
                    // The ent flag is raised around the widget update so that a ValueChange raised
                    // by it does not write back into the box. For example, with LRV 0, URV 10 and
                    // 100 divisions, a box value of 23.5 puts the widget at 2.35.
                    if (!ent)
                    {
                        ent = true;
                        // Divisions are converted to units as LRV + the value × (URV − LRV) /
                        // DivisionCount.
                        scaleControl1.SetDisplayValue(mLibObject.CheckData.CommonInfo.LRV + ((double)tbScaleValue.Value * (mLibObject.CheckData.CommonInfo.URV - mLibObject.CheckData.CommonInfo.LRV)) / mLibObject.DivisionCount, true);
                        ent = false;
                    }
                    // evaluate runs even when the guard is taken, so every change of the box value
                    // recomputes the corrected reading.
                    evaluate();
                }
                if (sender == timerUpdate)
                {
                    // While no measurer is assigned, the pressure fields and the fix-point button
                    // are left as they are; only the last-save label is still refreshed.
                    if (mLibObject.CheckStateData.InputSignalMeasurer != null)
                    {
                        // The stored pressure is converted to the check's units and then to
                        // divisions as (p − LRV) × DivisionCount / (URV − LRV). For example, with
                        // LRV 0, URV 10 and 100 divisions, a pressure of 4.2 gives 42.
                        Variable storedPressure = mLibObject.StoredPressure;
                        double tempVal = UnitsConvertor.Convert(storedPressure.SubValues["Value"].Value,
                            storedPressure.UsedUnits, mLibObject.CheckData.CommonInfo.Units);
                        mPressureValue = tempVal;
                        mPressureValueAsScale = 0 + (((tempVal - mLibObject.CheckData.CommonInfo.LRV) *
                                                  mLibObject.DivisionCount) /
                                                 (mLibObject.CheckData.CommonInfo.URV -
                                                  mLibObject.CheckData.CommonInfo.LRV));

                        // Измеренные
                        tbPressureMeasured.Text = $"{mPressureValue:F3}";
                        tbPressureMeasuredAsScale.Text = $"{mPressureValueAsScale:F3}";
                        // The unit label is rebuilt from the HartUnits enum converter on every
                        // tick, so it follows any change of the check's units.
                        lPressureMeasuredUnits.Text = GlobalEnumConverter.Conv(typeof (HartUnits)).ConvertToString(mLibObject.CheckData.CommonInfo.Units);

                        // Мерной части
                        tbScaleValueAsPressure.Text = $"{mScaleValueAsPressure:F3}";
                        lScaleValueAsPressureUnits.Text = GlobalEnumConverter.Conv(typeof (HartUnits)).ConvertToString(mLibObject.CheckData.CommonInfo.Units);

                        // Мерной части с поправкой
                        tbScalePressureTemperatureCorrected.Text = $"{mScalePressureCorrected:F3}";

                        // While the controller is not ready, the start time is reset on each tick,
                        // so the delay counts only from the last tick on which it was not ready.
                        if (!mLibObject.CheckStateData.InputSignalController.Ready)
                        {
                            TimeStartReady = DateTime.Now;
                        }
                        // The button state is updated only while a controller enum is present and
                        // the check is in the ReadData state; otherwise it keeps its last state.
                        if ((mLibObject.CheckStateData.InputSignalController.Enum != null) && (mLibObject.State == CurrentCheckState.ReadData))
                        {
                            TimeSpan timeSpan = DateTime.Now - TimeStartReady;
                            // For example, with ReadyDelay 10 and 3.4 s elapsed, the button stays
                            // disabled and shows 7, which is Math.Round(6.6). After more than 10 s
                            // it is enabled and the plain caption returns.
                            if (timeSpan > TimeSpan.FromSeconds(mLibObject.CheckStateData.ReadyDelay))
                            {
                                bFixPoint.Enabled = true;
                                bFixPoint.Text = "Зафиксировать точку";
                            }
                            else
                            {
                                bFixPoint.Enabled = false;
                                bFixPoint.Text = $"Зафиксировать точку ({Math.Round(mLibObject.CheckStateData.ReadyDelay - timeSpan.TotalSeconds)})";
                            }
                        }
                    }
                    // The label keeps its initial hint until the library object records a save
                    // time later than DateTime.MinValue.
                    if (mLibObject.LastCheckSave > DateTime.MinValue)
                    {
                        lLastCheckSave.Text = $"Последнее сохранение поверки: {mLibObject.LastCheckSave}";
                    }
                }
                if (sender == bFixPoint)
                {
                    if (dgvPoints.CurrentRow != null)
                    {
                        DataRowView dataRowView = dgvPoints.CurrentRow.DataBoundItem as DataRowView;
                        if (dataRowView != null)
                        {
                            // A row that already has a reference value is overwritten only after
                            // the user confirms; Cancel clears dataRowView, which skips the write
                            // below.
                            if (dataRowView["standartValue"] != DBNull.Value)
                            {
                                if (MessageBox.Show(mLibObject.HostWindow.Win,
                                    "Текущая точка уже зафиксирована. Перезаписать результаты измерений?", "Внимание",
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)
                                    == DialogResult.Cancel)
                                    dataRowView = null;
                            }
                        }
                        if (dataRowView != null)
                        {
                            try
                            {
                                DataRow currentRow = dataRowView.Row;

                                // The gauge reading is kept to one decimal place, matching the
                                // box's precision, while the reference and corrected readings keep
                                // two.
                                currentRow["standartValue"] = Math.Round(mPressureValueAsScale, 2);
                                currentRow["scaleValue"] = Math.Round(mScaleValue, 1);
                                currentRow["scaleValueTemperatureCorrected"] = Math.Round(mScalePressureCorrected, 2);

                                // The error is computed from the same rounded values that are
                                // stored in the row, with the reference value rounded to two
                                // places, and the result is kept to three places.
                                double previousValue = Convert.ToDouble(currentRow["previousValue"]);
                                currentRow["error"] =
                                    Math.Round(
                                            MathStandartManometer.Error(Math.Round(mScaleValue, 1), Math.Round(mTemperatureCorrection, 2), Math.Round(previousValue, 2),
                                                mLibObject.DivisionCount), 3);

                                // обновление вариации
                                double currentPoint = Convert.ToDouble(currentRow["point"]);
                                // Rows sharing this point are fetched in id order, and the
                                // invariant culture keeps a decimal point in the filter text.
                                // Variation is stored only when the row just fixed is the later of
                                // exactly two rows. A single row gets 0, and any other count
                                // leaves the column unchanged.
                                DataRow[] rowsByPoint = mLibObject.TablePoints.Select(String.Format(CultureInfo.InvariantCulture, "point = {0}", currentPoint), "id asc");
                                if ((rowsByPoint.Length == 2) && (rowsByPoint[1] == currentRow))
                                {
                                    double scaleValue1 = Convert.ToDouble(rowsByPoint[0]["scaleValueTemperatureCorrected"]);
                                    double scaleValue2 = Convert.ToDouble(rowsByPoint[1]["scaleValueTemperatureCorrected"]);
                                    double variation = MathStandartManometer.Variation(scaleValue1, scaleValue2, mLibObject.DivisionCount, 0);
                                    currentRow["variation"] = Math.Round(variation, 3);
                                }
                                else if (rowsByPoint.Length == 1)
                                {
                                    rowsByPoint[0]["variation"] = 0;
                                }

                                mLibObject.ValidateRow(dgvPoints.CurrentRow);

                                // When no row is left with an empty error, the input controller is
                                // aborted and the check is saved. Listeners are told about the
                                // fixed point either way, with a flag that says whether the table
                                // is complete.
                                DataRow[] emptyRows = mLibObject.TablePoints.Select("error is null");
                                if (emptyRows.Length == 0)
                                {
                                    mLibObject.CheckStateData.InputSignalController.Abort();
                                    mLibObject.SaveCheck();
                                }
                                mLibObject.CallPointFixed(emptyRows.Length == 0, currentPoint, mLibObject.Pmeas.UsedUnits);

                                // Restarting the countdown makes the next point wait the full
                                // ready delay again.
                                TimeStartReady = DateTime.Now;
                            }
                            catch (Exception ex)
                            {
                                EventLogger.Instance.Log(ex);
                            }
                        }
                    }
                }
                if (sender == bSetZero)
                {
                    // Only one zeroing thread exists at a time; a click while one runs is ignored.
                    // The work runs off the UI thread so that the wait of up to 3000 ms for the
                    // measurer does not block the form.
                    lock (mSetZeroLocker)
                    {
                        if (mSetZeroThread == null)
                        {
                            mSetZeroThread =
                                new Thread(() =>
                                {
                                    // SetZero runs only when the measurer was obtained within 3000
                                    // ms, and the finally block hands it back even when SetZero
                                    // throws.
                                    if (mLibObject.CheckStateData.WaitPressureMeasurer(3000, mLibObject.PluginInfo.Name))
                                    {
                                        try
                                        {
                                            mLibObject.CheckStateData.InputSignalMeasurer.SetZero(Variable.PressureId);
                                        }
                                        catch (Exception ex)
                                        {
                                            EventLogger.Instance.Log(ex);
                                        }
                                        finally
                                        {
                                            mLibObject.CheckStateData.ReleasePressureMeasurer();
                                        }
                                    }
                                    // The field is cleared under the same lock on every path, so
                                    // the next click can start a new thread.
                                    lock (mSetZeroLocker)
                                        mSetZeroThread = null;
                                });
                            mSetZeroThread.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Пересчет показаний с учетом температурной поправки.
        /// </summary>
        private void evaluate()
        {
            // Показания мерной шкалы
            mScaleValue = (double) tbScaleValue.Value;

            // Температурная поправка
            mTemperatureCorrection = MathStandartManometer.TemperatureCorrection(mLibObject.CheckData.ConditionInfo.Temperature, mLibObject.CheckData.ConditionInfo.TemperatureNormal, mLibObject.CheckData.CommonInfo.AccuracyLimit, mLibObject.DivisionCount, 0, mScaleValue);

            // Показания шкалы, дел. с учетом поправки
            mScalePressureCorrected = mScaleValue + mTemperatureCorrection;

            // Пересчитанные в единицы измерения показания мерной шкалы
            mScaleValueAsPressure = mLibObject.CheckData.CommonInfo.LRV + (mScalePressureCorrected * (mLibObject.CheckData.CommonInfo.URV - mLibObject.CheckData.CommonInfo.LRV))/mLibObject.DivisionCount;
        }

        /// <summary>
        /// Only changes that the widget reports as internal are handled here.
        /// </summary>
        private void OnScaleValueChanged(object sender, ValueChangeEventArgs e)
        {
            if (e.Source == ValueChangeEventSource.vcesInternal)
            {
                if (!ent)
                {
                    ent = true;
                    // The mark value is clamped into the box's range before it is assigned,
                    // because NumericUpDown rejects values outside Minimum..Maximum; with a range
                    // of −5..105, a mark of 110 becomes 105. Setting Value triggers OnClick while
                    // ent is raised, so only evaluate runs there, and it runs again below.
                    var val = Convert.ToDecimal(e.Trick);
                    if (val < tbScaleValue.Minimum)
                        val = tbScaleValue.Minimum;
                    if (val > tbScaleValue.Maximum)
                        val = tbScaleValue.Maximum;
                    tbScaleValue.Value = val;
                    ent = false;
                }
                evaluate();
            }
        }

        /// <summary>
        /// Handling DataError replaces the grid's default error dialog with a message owned by the
        /// host window that shows the exception text.
        /// </summary>
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(mLibObject.HostWindow.Win, e.Exception.Message, "Внимание", MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Selects the grid row whose point lies closest, in divisions, to the given load point and
        /// moves the widget and the box to that point. Nothing happens when the load series has no
        /// range node.
        /// </summary>
        internal void SetControlValue(LoadPoint point, bool reverse)
        {
            var doc = mLibObject.Pmeas.XmlLoadSeries;
            var rangeNode = doc.SelectSingleNode("//range");
            if (rangeNode != null)
            {
                // The back attribute is true by default. When it is true, the table is read as a
                // forward half followed by a reverse half.
                var back = true;
                if (rangeNode.Attributes["back"] != null)
                    back = Convert.ToBoolean(rangeNode.Attributes["back"].Value);
                // This converts the load point to scale divisions, as the timer branch does. For
                // example, with LRV 0, URV 10 and DivisionCount 100, a point of 2.35 gives 23.5,
                // which rounds away from zero to 24.
                var trick = (int) Math.Round((UnitsConvertor.Convert(point, mLibObject.CheckData.CommonInfo.Units).Value - mLibObject.CheckData.CommonInfo.LRV)*(mLibObject.DivisionCount/(mLibObject.CheckData.CommonInfo.URV - mLibObject.CheckData.CommonInfo.LRV)),
                    MidpointRounding.AwayFromZero);
                // The running minimum starts at double.MaxValue so the first eligible row is
                // taken. The strict comparison keeps the earlier row on a tie, and point cells are
                // rounded to integers before they are compared with the division value.
                var minTrickDiff = double.MaxValue;
                var minRow = -1;
                foreach (DataGridViewRow row in dgvPoints.Rows)
                {
                    var point1 = Convert.ToInt32(row.Cells["point"].Value);
                    // The middle row (index Count / 2) is eligible in both directions, the rows
                    // after it only when reverse is set, and the rows before it only when it is
                    // not. For example, with 9 rows the forward candidates are rows 0..4 and the
                    // reverse ones are rows 4..8.
                    if (back)
                    {
                        if (row.Index == dgvPoints.Rows.Count/2)
                        {
                            if (minTrickDiff > Math.Abs(trick - point1))
                            {
                                minTrickDiff = Math.Abs(trick - point1);
                                minRow = row.Index;
                            }
                        }
                        else if (row.Index > dgvPoints.Rows.Count/2)
                        {
                            if (reverse)
                                if (minTrickDiff > Math.Abs(trick - point1))
                                {
                                    minTrickDiff = Math.Abs(trick - point1);
                                    minRow = row.Index;
                                }
                        }
                        else
                        {
                            if (!reverse)
                                if (minTrickDiff > Math.Abs(trick - point1))
                                {
                                    minTrickDiff = Math.Abs(trick - point1);
                                    minRow = row.Index;
                                }
                        }
                    }
                    else
                    {
                        if (minTrickDiff > Math.Abs(trick - point1))
                        {
                            minTrickDiff = Math.Abs(trick - point1);
                            minRow = row.Index;
                        }
                    }
                }
                // minRow stays −1 when the grid has no rows. Setting the box value fires OnClick
                // with ent cleared, which updates the widget again and runs evaluate. The rounded
                // division value must lie within the box's range for that assignment to succeed.
                if (minRow >= 0)
                {
                    dgvPoints.CurrentCell = dgvPoints[0, minRow];
                    var targetVal = UnitsConvertor.Convert(point, mLibObject.CheckData.CommonInfo.Units).Value;
                    scaleControl1.SetDisplayValue(targetVal, true);
                    tbScaleValue.Value = trick;
                    evaluate();
                }
            }
        }
    }
}
