/*
 * Runs the manual check of an industrial manometer. The constructor builds the point table from
 * the XML load series, binds it to the grid and sets the scale to the LRV..URV range. A 250 ms
 * timer routes through OnClick to refresh the measured pressure, the scale reading and the
 * fix-point countdown. The operator sets the gauge reading by moving the scale
 * (OnScaleValueChanged keeps that value) and presses the fix button, which writes readings, error
 * and variation into the current row and saves the check once no row lacks an error. Zeroing runs
 * on one background thread guarded by mSetZeroLocker, which BeforeDisposing waits for after
 * stopping the timer.
 */
namespace ServiceApplication.Devices.IndustrialManometer {
    using System;
    using System.Data;
    using System.Threading;
    using System.Windows.Forms;

    using ScaleMeter;

    using ServiceApplication.Check.CheckMath;
    using ServiceApplication.Core;
    using ServiceApplication.Core.Logger;
    using ServiceApplication.Core.Plugins;
    using ServiceApplication.Types;

    // Visual component of the industrial manometer plug-in used while the check runs
    [System.ComponentModel.ToolboxItem(false)]
    public partial class CheckControl : UserControl {
        // Base plugin window title
        private string mBaseTitle;

        // Measured pressure
        private double mPressureValue;

        // Measured pressure as scale
        private double mPressureValueAsScale;

        // Scale value
        private double mScaleValue;

        // Scale value as pressure
        private double mScaleValueAsPressure;

        // Pressure corrected by scale value
        private double mScalePressureCorrected;

        // Temperature correction for industrial manometer check
        private double mTemperatureCorrection;

        // Library object
        private IndustrialManometer mLibObject;

        /// <summary>
        /// Reset to now on every timer tick while the input signal controller is not ready, and
        /// after each fixed point, so the fix button only unlocks once ReadyDelay seconds have
        /// passed since the controller last became ready.
        /// </summary>
        private DateTime TimeStartReady;

        /// <summary>
        /// Non-null only while a zeroing thread runs; the thread clears it itself, so at most one
        /// zeroing started by this control runs at a time.
        /// </summary>
        private Thread mSetZeroThread = null;
        /// <summary>
        /// Guards every read and write of mSetZeroThread, both from the UI thread and from the
        /// zeroing thread.
        /// </summary>
        private object mSetZeroLocker;

        // Get base window title and library object (target)
        public CheckControl(IndustrialManometer libObject) {
            // Display name of the check's units, reused for the four value column headers and both
            // unit labels.
            string tableUnitsStr = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(libObject.CheckData.CommonInfo.Units);

            InitializeComponent();
            mSetZeroLocker = new object();

            mLibObject = libObject;

            PluginInfo pi = new PluginInfo();
            mBaseTitle = String.Format("Удалённое управление прибором {0}", pi.Name);
            Text = mBaseTitle;

            scaleControl1.TrickValueStart = mLibObject.CheckData.CommonInfo.LRV;
            scaleControl1.ValueStart = mLibObject.CheckData.CommonInfo.LRV;
            scaleControl1.TrickValueEnd = mLibObject.CheckData.CommonInfo.URV;
            scaleControl1.ValueEnd = mLibObject.CheckData.CommonInfo.URV;
            // One main tick per step across the range, e.g. LRV 0, URV 2, Step 0.1 gives 20 ticks;
            // Convert.ToInt32 rounds a fractional count to the nearest integer.
            scaleControl1.FirstTricks = Convert.ToInt32((scaleControl1.TrickValueEnd - scaleControl1.TrickValueStart) / mLibObject.Step);

            // The XPath takes the first subrange element anywhere in the document; its child nodes
            // are the check points, parsed with the invariant culture.
            var xmlSubRange = mLibObject.Pmeas.XmlLoadSeries.DocumentElement.SelectSingleNode("//subrange");
            // The back attribute of data/range must hold a boolean literal; it decides whether a
            // return pass is added.
            bool back = Convert.ToBoolean(mLibObject.Pmeas.XmlLoadSeries.SelectSingleNode("data/range").Attributes["back"].Value, System.Globalization.CultureInfo.InvariantCulture);

            // Ids run consecutively from 0 across both passes, and the table is cleared first so
            // each construction starts from an empty list.
            int id = 0;
            mLibObject.TablePoints.Clear();
            for (int i = 0; i < xmlSubRange.ChildNodes.Count; i++) {
                mLibObject.TablePoints.Rows.Add(new object[] {
                    id++,
                    Convert.ToDouble(xmlSubRange.ChildNodes[i].InnerText, System.Globalization.CultureInfo.InvariantCulture),
                    DBNull.Value,
                    DBNull.Value,
                    DBNull.Value,
                    DBNull.Value
                });
            }

            // The return pass starts at Count - 2 so the top point is not repeated: points 0, 1, 2
            // give rows 0, 1, 2, 1, 0 with ids 0 to 4. Every point but the top therefore appears
            // in exactly two rows, which the variation lookup in OnClick relies on.
            if (back) {
                for (int i = xmlSubRange.ChildNodes.Count - 2; i >= 0; i--) {
                    mLibObject.TablePoints.Rows.Add(new object[] {
                        id++,
                        Convert.ToDouble(xmlSubRange.ChildNodes[i].InnerText, System.Globalization.CultureInfo.InvariantCulture),
                        DBNull.Value,
                        DBNull.Value,
                        DBNull.Value,
                        DBNull.Value
                    });
                }
            }

            // Without this the grid would add its own columns for every table column besides the
            // ones defined below.
            dgvPoints.AutoGenerateColumns = false;
            dgvPoints.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
            // One template column is cloned for each grid column; later edits to the template do
            // not touch columns already added.
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn {
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                DataPropertyName = "id",
                DefaultCellStyle = { Alignment = DataGridViewContentAlignment.MiddleCenter },
                HeaderText = "Id",
                Name = "id",
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.NotSortable
            };

            // Id and point stay read-only; ReadOnly is switched off before the scaleValue clone
            // and stays off for all later clones.
            dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

            column.DataPropertyName = "point";
            column.HeaderText = string.Format("Поверочная точка, {0}", tableUnitsStr);
            column.Name = "point";
            dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

            column.DataPropertyName = "scaleValue";
            column.HeaderText = String.Format("Показания манометра, {0}", tableUnitsStr);
            column.Name = "scaleValue";
            column.ReadOnly = false;
            dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

            column.DataPropertyName = "standartValue";
            column.HeaderText = String.Format("Показания эталона, {0}",tableUnitsStr);
            column.Name = "standartValue";
            dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

            column.DataPropertyName = "error";
            column.HeaderText = "Погрешность, %";
            column.Name = "error";
            dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

            column.DataPropertyName = "variation";
            column.HeaderText = "Вариация, %";
            column.Name = "variation";
            dgvPoints.Columns.Add((DataGridViewColumn)column.Clone());

            // Bound after the columns exist; each DataPropertyName has to match a column name of
            // TablePoints.
            dgvPoints.DataSource = mLibObject.TablePoints;

            // Computed once from the check's ambient and normal temperature, accuracy limit and
            // range.
            mTemperatureCorrection = MathIndustrialManometer.
                TemperatureCorrection(mLibObject.CheckData.ConditionInfo.Temperature,
                                        mLibObject.CheckData.ConditionInfo.TemperatureNormal,
                                        mLibObject.CheckData.CommonInfo.AccuracyLimit,
                                        mLibObject.CheckData.CommonInfo.URV,
                                        mLibObject.CheckData.CommonInfo.LRV, 0);

            lPressureMeasuredUnits.Text = tableUnitsStr;
            lScaleValueAsPressureUnits.Text = tableUnitsStr;

            // Zeroing is offered only when the measurer's Abilities include the Zero flag, tested
            // bitwise.
            bSetZero.Enabled = ((int)((IDeviceCommon)mLibObject.CheckStateData.InputSignalMeasurer).Abilities & (int)DeviceAbilities.Zero) == (int)DeviceAbilities.Zero;

            // Started last so the first tick sees a fully built table and grid.
            timerUpdate.Start();
        }

        /// <summary>
        /// Stops the timer so no tick runs during disposal, then copies the thread reference under
        /// the lock and joins outside it, because the thread's own finally takes the same lock and
        /// joining while holding it would deadlock. After 5 seconds a still-running zeroing is
        /// aborted.
        /// </summary>
        private void BeforeDisposing() {
            timerUpdate.Stop();

            Thread setZeroThread;
            lock (mSetZeroLocker) {
                setZeroThread = mSetZeroThread;
            }

            if (setZeroThread != null) {
                setZeroThread.Join(5000);

                if (setZeroThread.IsAlive)
                    setZeroThread.Abort();
            }
        }

        private void menuItem_Click(object sender, EventArgs e) {
        }

        // Handle clicks, timer ticks and text changes
        private void OnClick(object sender, EventArgs e) {
            // The sender picks the branch (timer, fix button, zero button or text box); any
            // exception is logged and not rethrown, so a failing tick does not stop the timer.
            try {
                if (sender == timerUpdate) {
                    if (Visible && mLibObject.CheckStateData.InputSignalMeasurer != null) {
                        var innerVar = mLibObject.StoredPressure;
                        // Stored pressure is converted from its own units into the units of Pmeas
                        // before display and use in the error.
                        double tmp = UnitsConvertor.Convert(innerVar.SubValues["Value"].Value, innerVar.UsedUnits, mLibObject.Pmeas.UsedUnits);

                        mPressureValue = tmp;
                        mPressureValueAsScale = tmp;
                        tbPressureMeasured.Text = String.Format("{0:F3}", mPressureValue);
                        // Not overwritten while the operator is typing a reading into the box.
                        if (!tbScaleValueAsPressure.Focused)
                            tbScaleValueAsPressure.Text = String.Format("{0:F3}", mScaleValueAsPressure);

                        if(!mLibObject.CheckStateData.InputSignalController.Ready) {
                            TimeStartReady = DateTime.Now;
                        }

                        // The button is managed only in the ReadData state with a controller Enum
                        // present. Countdown example: ReadyDelay 10 and 3.4 s since ready shows
                        // "(7)", since Math.Round(6.6) is 7.
                        if(mLibObject.State == ServiceApplication.Check.Common.CurrentCheckState.ReadData &&
                                mLibObject.CheckStateData.InputSignalController.Enum != null) {
                            TimeSpan ts = (DateTime.Now - TimeStartReady);
                            if(ts > TimeSpan.FromSeconds(mLibObject.CheckStateData.ReadyDelay)) {
                                bFixPoint.Enabled = true;
                                bFixPoint.Text = "Зафиксировать точку";
                            } else {
                                bFixPoint.Enabled = false;
                                bFixPoint.Text = "Зафиксировать точку ("+(Math.Round(mLibObject.CheckStateData.ReadyDelay - ts.TotalSeconds)).ToString()+")";
                            }
                        }
                    }
                    // Shown once a save has happened, i.e. LastCheckSave is later than
                    // DateTime.MinValue.
                    if (mLibObject.LastCheckSave > DateTime.MinValue)
                        lLastCheckSave.Text = String.Format("Последнее сохранение поверки: {0}", mLibObject.LastCheckSave);
                }

                if (sender == bFixPoint && dgvPoints.CurrentRow != null) {
                    DataRow row = null;
                    DataRowView view = dgvPoints.CurrentRow.DataBoundItem as DataRowView;
                    // A row with a standard reading is already fixed; Cancel on the prompt clears
                    // view so nothing is written.
                    if (view != null && view["standartValue"] != DBNull.Value) {
                        if (MessageBox.Show(mLibObject.HostWindow.Win, "Текущая точка уже зафиксирована. Перезаписать результаты измерений?",
                            "Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                            view = null;
                    }
                    if (view != null) {
                        row = view.Row;

                        row["scaleValue"] = Math.Round(mScaleValueAsPressure, 3);
                        row["standartValue"] = Math.Round(mPressureValue, 3);
                        // The error uses the unrounded scale and standard values, and only the
                        // stored result is rounded to three decimals.
                        row["error"] = Math.Round(MathIndustrialManometer.Error(mScaleValueAsPressure, 0, mPressureValue, mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV), 3);

                        // Variation calculation
                        double point = Convert.ToDouble(row["point"]);
                        // Invariant culture keeps a '.' decimal separator in the filter expression
                        // whatever the locale.
                        string expr = string.Format(System.Globalization.CultureInfo.InvariantCulture, "point = {0}", point);

                        DataRow[] dr = mLibObject.TablePoints.Select(expr, "id asc");
                        // Variation is only computed when fixing the later (return-pass) row of a
                        // pair, since rows are sorted by id; fixing the forward row leaves
                        // variation untouched. A point with a single row, the top one, gets
                        // variation 0.
                        if (dr.Length == 2 && dr[1] == row) {
                            double variation = 0;
                            if ((mLibObject.CheckData.ConditionInfo.CheckMethod & Check.Common.CheckMethod.ByErrorDifference) == Check.Common.CheckMethod.ByErrorDifference) {
                                double error0 = 0;
                                double error1 = 0;
                                try {
                                    error0 = Convert.ToDouble(dr[0]["error"]);
                                } catch {
                                    error0 = 0;
                                }

                                try {
                                    error1 = Convert.ToDouble(dr[1]["error"]);
                                } catch {
                                    error1 = 0;
                                }

                                variation = Math.Round(Math.Abs(error0 - error1), 3);
                            } else if ((mLibObject.CheckData.ConditionInfo.CheckMethod & Check.Common.CheckMethod.ByChecking) == Check.Common.CheckMethod.ByChecking) {
                                double p0 = 0;
                                double p1 = 0;
                                try {
                                    p0 = Convert.ToDouble(dr[0]["scaleValue"]);
                                } catch {
                                    p0 = 0;
                                }

                                try {
                                    p1 = Convert.ToDouble(dr[1]["scaleValue"]);
                                } catch {
                                    p1 = 0;
                                }

                                variation = Math.Round(MathIndustrialManometer.Variation(p0, p1, mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV), 3);
                            } else if ((mLibObject.CheckData.ConditionInfo.CheckMethod & Check.Common.CheckMethod.ByStandart) == Check.Common.CheckMethod.ByStandart) {
                                double s0 = 0;
                                double s1 = 0;
                                try {
                                    s0 = Convert.ToDouble(dr[0]["standartValue"]);
                                } catch {
                                    s0 = 0;
                                }

                                try {
                                    s1 = Convert.ToDouble(dr[1]["standartValue"]);
                                } catch {
                                    s1 = 0;
                                }

                                variation = Math.Round(MathIndustrialManometer.Variation(s0, s1, mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV), 3);
                            }

                            row["variation"] = Math.Round(variation, 3);
                        } else if (dr.Length == 1) {
                            dr[0]["variation"] = 0;
                        }

                        mLibObject.ValidateRow(dgvPoints.CurrentRow);

                        // No row with a null error means every point is fixed: the signal
                        // controller is stopped and the check saved. CallPointFixed is told either
                        // way, with that completion flag.
                        dr = mLibObject.TablePoints.Select("error is null");
                        if (dr.Length == 0) {
                            mLibObject.CheckStateData.InputSignalController.Abort();
                            mLibObject.SaveCheck();
                        }
                        mLibObject.CallPointFixed(dr.Length == 0, point, mLibObject.Pmeas.UsedUnits);
                        // Restarts the ready countdown so the next point must settle for
                        // ReadyDelay seconds.
                        TimeStartReady = DateTime.Now;
                    }
                }

                if (sender == bSetZero) {
                    lock (mSetZeroLocker) {
                        // A click while a zeroing thread exists does nothing.
                        if (mSetZeroThread == null) {
                            mSetZeroThread = new Thread( () => {
                                try {
                                    // SetZero runs only if the pressure measurer was acquired
                                    // within the wait, and the finally releases it even when
                                    // SetZero throws.
                                    if (mLibObject.CheckStateData.WaitPressureMeasurer(3000, mLibObject.PluginInfo.Name)) {
                                        try {
                                            mLibObject.CheckStateData.InputSignalMeasurer.SetZero(Variable.PressureId);
                                        } finally {
                                            mLibObject.CheckStateData.ReleasePressureMeasurer();
                                        }
                                    }
                                } catch (ThreadAbortException) {
                                    // BeforeDisposing ends a zeroing that outlasts its wait; no error to show.
                                } catch (Exception error) {
                                    EventLogger.Instance.Log(error);
                                } finally {
                                    // Clearing under the lock lets a later click start a new
                                    // zeroing and lets BeforeDisposing see that none is running.
                                    lock (mSetZeroLocker)
                                        mSetZeroThread = null;
                                }
                            });
                            mSetZeroThread.Start();
                        }
                    }
                }

                // The box's TextChanged is wired here; only typed text (box focused) that parses
                // as a number in the current culture moves the scale, so timer updates of an
                // unfocused box are ignored.
                if (sender == tbScaleValueAsPressure) {
                    double val;
                    if ((tbScaleValueAsPressure.Focused) && (double.TryParse(tbScaleValueAsPressure.Text, out val))) {
                        scaleControl1.SetDisplayValue(val, true);
                    }
                }

            } catch (Exception error) {
                EventLogger.Instance.Log(error);
            }
        }

        // Set point in table to setted value
        public void SetControlValue(LoadPoint p, bool reverse) {
            // Selects the grid row whose point is closest to the load p and moves the scale to
            // that point.
            var pnode = mLibObject.Pmeas.XmlLoadSeries;
            var xmlRange = pnode.SelectSingleNode("//range");
            if (xmlRange != null) {
                // Unlike the constructor, a missing back attribute here counts as true.
                bool ret = true;
                if (xmlRange.Attributes["back"] != null) {
                    ret = Convert.ToBoolean(xmlRange.Attributes["back"].Value);
                }
                double diff = Double.MaxValue;
                int rownum = -1;
                // The load is converted into the table's units so it compares directly with the
                // point column.
                var convValue = UnitsConvertor.Convert(p, mLibObject.CheckData.CommonInfo.Units);

                // Calculate and select closest value
                foreach (DataGridViewRow row in dgvPoints.Rows) {
                    // With a return pass, the middle row (index Count / 2) is the top point and
                    // always eligible; rows after it count only when reverse is set, rows before
                    // it only when it is not. Example: points 0, 1, 2, 1, 0 and load 1 select row
                    // 3 when reverse and row 1 otherwise. The strict comparison keeps the earlier
                    // row on ties.
                    double point = Convert.ToDouble(row.Cells["point"].Value);
                    if (ret) {
                        if (row.Index == dgvPoints.Rows.Count / 2) {
                            if (diff > Math.Abs(convValue.Value - point)) {
                                diff = Math.Abs(convValue.Value - point);
                                rownum = row.Index;
                            }
                        } else if (row.Index > dgvPoints.Rows.Count / 2) {
                            if (reverse && diff > Math.Abs(convValue.Value - point)) {
                                diff = Math.Abs(convValue.Value - point);
                                rownum = row.Index;
                            }
                        } else {
                            if (!reverse && diff > Math.Abs(convValue.Value - point)) {
                                diff = Math.Abs(convValue.Value - point);
                                rownum = row.Index;
                            }
                        }
                    } else if (diff > Math.Abs(convValue.Value - point)) {
                        diff = Math.Abs(convValue.Value - point);
                        rownum = row.Index;
                    }
                }

                // Set selected in control state
                dgvPoints.CurrentCell = dgvPoints[0, rownum];
                // diff is reused to hold the chosen point's value, to which the scale is then set.
                diff = Convert.ToDouble(dgvPoints["point", rownum].Value);
                scaleControl1.SetDisplayValue(diff, true);
            }
        }

        private void OnScaleValueChanged(object sender, ValueChangeEventArgs e) {
            // Trick is kept as mScaleValue, while Value becomes the gauge reading that the fix
            // button writes to scaleValue and the timer shows.
            mScaleValue = e.Trick;
            mScaleValueAsPressure = e.Value;

            mScalePressureCorrected = mScaleValue;
        }

        private void dgvPoints_KeyDown(object sender, KeyEventArgs e) {
            // Delete clears the four measured cells of each selected row but keeps id and point; a
            // cleared error makes the table incomplete again for the save check. Handled stops the
            // grid's own handling, and a failing row is skipped.
            if (e.KeyCode == Keys.Delete) {
                e.Handled = true;
                if (dgvPoints.SelectedRows != null) {
                    foreach (DataGridViewRow row in dgvPoints.SelectedRows) {
                        try {
                            dgvPoints["scaleValue", row.Index].Value = DBNull.Value;
                            dgvPoints["standartValue", row.Index].Value = DBNull.Value;
                            dgvPoints["error", row.Index].Value = DBNull.Value;
                            dgvPoints["variation", row.Index].Value = DBNull.Value;
                        } catch {
                            continue;
                        }
                    }
                }
            }
        }
    }
}
