/*
 * Builds the check table for a radar level transducer, refreshes live readings on a 250 ms timer,
 * and writes them into the table row under the cursor. The constructor fills the owner's
 * TablePoints from the load series XML: forward points, then, unless the range says otherwise, the
 * same points back down. It then binds grid columns and starts the timer. Timer ticks and the fix
 * button share OnClick. A tick updates the displayed values and, in autocheck, sends itself into
 * the fix branch. Fixing writes a row, computes variation for the return pass, validates, and
 * saves once no row lacks an error value. SetControlValue and the Delete key move the cursor and
 * clear rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Check.Common;
using ServiceApplication.Check.CheckMath;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Hart;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.Radar
{
    [ToolboxItem(false)]
    public partial class CheckControl : UserControl
    {
        
        
        
        /// <summary>
        /// Standard distance in Dmeas units, refreshed on each tick and copied into the row on a
        /// fix.
        /// </summary>
        private double mDistanceValue;
        
        /// <summary>
        /// Standard distance from the previous tick, compared with the current one to pick the
        /// arrow direction.
        /// </summary>
        private double mDistanceValuePrevious;
        
        private double mTransducerDistanceValue;
        
        /// <summary>
        /// Raw transducer output (mA or mV), taken from StoredSignal on each tick.
        /// </summary>
        private double mTransducerSignalValue;
        
        /// <summary>
        /// Signal the transducer should give at the standard distance, recomputed on every tick.
        /// </summary>
        private double mStandartSignalValue;
        
        private double mPercentUrv;
        
        /// <summary>
        /// Error from the latest tick, shown on the last line of the large display.
        /// </summary>
        private double mError;
        
        private double mVariation;
        
        
        /// <summary>
        /// Start of the ready countdown; OnClick enables fixing only after ReadyDelay seconds have
        /// passed since this time.
        /// </summary>
        private DateTime TimeStartReady;
        
        /// <summary>
        /// True while the fix branch runs; in autocheck it stops a tick from starting another fix
        /// until the current one ends.
        /// </summary>
        private bool mFixing;

        /// <summary>
        /// Owner object holding the points table, check settings, state and save calls that this
        /// control reads and writes.
        /// </summary>
        private Radar mLibObject;
        private SignalDirectionTracker mDirTracker;

        public CheckControl(Radar libObject)
        {
            this.InitializeComponent();
            this.mLibObject = libObject;

            // Takes the first subrange element anywhere in the series document; each child's text
            // is parsed as an invariant-culture double.
            XmlNode subRange = this.mLibObject.Dmeas.XmlLoadSeries.DocumentElement.SelectSingleNode("//subrange");

            // Running id for the rows. It continues across the forward and backward loops, so ids
            // follow the order in which points are checked.
            int i = 0;
            this.mLibObject.TablePoints.Clear();
            for (int j = 0; j < subRange.ChildNodes.Count; j++)
            {
                // Each row starts with only id and point set. The other five columns are DBNull,
                // which is what the later "error is null" query treats as not yet fixed.
                this.mLibObject.TablePoints.Rows.Add(new object[] { i++, Convert.ToDouble(subRange.ChildNodes[j].InnerText, CultureInfo.InvariantCulture), DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value });
            }
            // With no "back" attribute on range, the return pass is built by default.
            bool back = true;
            var rangeNode = this.mLibObject.Dmeas.XmlLoadSeries.DocumentElement.SelectSingleNode("//range");
            if (rangeNode.Attributes["back"] != null)
            {
                back = Convert.ToBoolean(rangeNode.Attributes["back"].Value);
            }
            if (back)
            {
                // Starts at Count-2 so the top point is not repeated. For points 0, 5, 10 the rows
                // are 0, 5, 10, 5, 0 with ids 0 to 4, and every point except the top appears
                // twice.
                for (int j = subRange.ChildNodes.Count - 2; j >= 0; j--)
                {
                    this.mLibObject.TablePoints.Rows.Add(new object[] { i++, Convert.ToDouble(subRange.ChildNodes[j].InnerText, CultureInfo.InvariantCulture), DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value });
                }
            }

            HartUnits units = this.mLibObject.CheckData.CommonInfo.Units;
            // Current signals are labelled in mA; any other signal type is labelled in mV.
            HartUnits transducerUnits = this.mLibObject.SignalType == TransducerSignalType.Current ? HartUnits.milliamperes : HartUnits.millivoltes;

            // Turning off auto generation means only the columns added below are shown, each bound
            // through its DataPropertyName.
            this.dgvPoints.AutoGenerateColumns = false;
            // Hooked before any column is added so the handler runs for each of the seven columns.
            this.dgvPoints.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;

            // One template column is changed and then cloned for each grid column. Settings made
            // for one column carry into later clones unless reset, such as centre alignment,
            // ReadOnly and Format.
            DataGridViewTextBoxColumn dgvTextColumn = new DataGridViewTextBoxColumn();
            dgvTextColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgvTextColumn.DataPropertyName = "id";
            dgvTextColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvTextColumn.HeaderText = "Id";
            dgvTextColumn.Name = dgvTextColumn.DataPropertyName;
            dgvTextColumn.ReadOnly = true;
            dgvTextColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvTextColumn.HeaderCell.Style.WrapMode = DataGridViewTriState.False;
            this.dgvPoints.Columns.Add((DataGridViewColumn)dgvTextColumn.Clone());
            dgvTextColumn.DataPropertyName = "point";
            dgvTextColumn.HeaderText = "Поверочная точка, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units);
            dgvTextColumn.Name = dgvTextColumn.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)dgvTextColumn.Clone());
            dgvTextColumn.DataPropertyName = "standartValue";
            dgvTextColumn.HeaderText = "Показания эталона, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units);
            dgvTextColumn.Name = dgvTextColumn.DataPropertyName;
            // The decimal count follows the span. With URV-LRV = 20 and 6 digits, GetNumberFormat
            // returns "0.0000".
            dgvTextColumn.DefaultCellStyle.Format = this.GetNumberFormat(this.mLibObject.Dmeas.URV - this.mLibObject.Dmeas.LRV, 6);
            this.dgvPoints.Columns.Add((DataGridViewColumn)dgvTextColumn.Clone());
            dgvTextColumn.DataPropertyName = "electricSignal";
            // Without a "format" extended property on the table column, this column keeps the
            // standard value's format from the template.
            if (mLibObject.TablePoints.Columns[dgvTextColumn.DataPropertyName].ExtendedProperties.Contains("format"))
            {
                dgvTextColumn.DefaultCellStyle.Format = Convert.ToString(mLibObject.TablePoints.Columns[dgvTextColumn.DataPropertyName].ExtendedProperties["format"]);
            }
            dgvTextColumn.HeaderText = "Изм. вых. сигнал, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(transducerUnits);
            dgvTextColumn.Name = dgvTextColumn.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)dgvTextColumn.Clone());
            dgvTextColumn.DataPropertyName = "electricValue";
            if (mLibObject.TablePoints.Columns[dgvTextColumn.DataPropertyName].ExtendedProperties.Contains("format"))
            {
                dgvTextColumn.DefaultCellStyle.Format = Convert.ToString(mLibObject.TablePoints.Columns[dgvTextColumn.DataPropertyName].ExtendedProperties["format"]);
            }
            dgvTextColumn.HeaderText = "Показания датчика, " + GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units);
            dgvTextColumn.Name = dgvTextColumn.DataPropertyName;
            // From here the template is editable, so the error and variation clones are editable
            // too.
            dgvTextColumn.ReadOnly = false;
            this.dgvPoints.Columns.Add((DataGridViewColumn)dgvTextColumn.Clone());
            dgvTextColumn.DataPropertyName = "error";
            dgvTextColumn.DefaultCellStyle.Format = "0.0000";
            dgvTextColumn.HeaderText = "Погрешность, м";
            dgvTextColumn.Name = dgvTextColumn.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)dgvTextColumn.Clone());
            dgvTextColumn.DataPropertyName = "variation";
            dgvTextColumn.DefaultCellStyle.Format = "0.0000";
            dgvTextColumn.HeaderText = "Вариация, м";
            dgvTextColumn.Name = dgvTextColumn.DataPropertyName;
            this.dgvPoints.Columns.Add((DataGridViewColumn)dgvTextColumn.Clone());

            // Bound only after all columns exist, so each table column lands in its prepared grid
            // column.
            this.dgvPoints.DataSource = mLibObject.TablePoints;

            // Each tick calls OnClick with the timer as sender.
            this.timerUpdate.Start();

            this.lDistanceMeasured.Text = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.Dmeas.UsedUnits);
            this.lDistanceTransducer.Text = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.Dmeas.UsedUnits);
            this.lTransducerSignal.Text = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.SignalType == TransducerSignalType.Current ? HartUnits.milliamperes : HartUnits.millivoltes);
            this.mFixing = false;
            this.TimeStartReady = DateTime.Now;
            // Stays disabled until a tick sees the ReadData state with the ready delay elapsed.
            this.bFixPoint.Enabled = false;
            // Zero start means the first tick's direction is measured from 0, so any reading above
            // the threshold shows an up arrow.
            this.mDistanceValuePrevious = 0.0;

            mDirTracker = new SignalDirectionTracker();
        }

        /// <summary>
        /// Called first in Dispose, so no tick reaches controls that are being disposed.
        /// </summary>
        private void BeforeDisposing()
        {
            this.timerUpdate.Stop();
        }

        /// <summary>
        /// Handles both timer ticks and button clicks by checking sender. The tick branch may set
        /// sender to the button, so the same call then runs the fix branch using values just read.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            try
            {
                if (sender == this.timerUpdate)
                {
                    // Without an input signal measurer the fields and display keep their previous
                    // values, but the countdown and save label below still update.
                    if (this.mLibObject.CheckStateData.InputSignalMeasurer != null)
                    {
                        Variable variable = this.mLibObject.StoredValue;
                        HartUnits transducerUnits = HartUnits.Unknown;
                        if (this.mLibObject.SignalType == TransducerSignalType.Current)
                        {
                            // Both branches read the same "Value" sub-value; only the units used
                            // for the label differ.
                            this.mTransducerSignalValue = this.mLibObject.StoredSignal.SubValues["Value"].Value;
                            transducerUnits = HartUnits.milliamperes;
                        }
                        else
                        {
                            this.mTransducerSignalValue = this.mLibObject.StoredSignal.SubValues["Value"].Value;
                            transducerUnits = HartUnits.millivoltes;
                        }

                        // The standard reading is converted from its own units into
                        // Dmeas.UsedUnits before any comparison or calculation.
                        double distanceValue = UnitsConvertor.Convert(variable.SubValues["Value"].Value, variable.UsedUnits, this.mLibObject.Dmeas.UsedUnits);

                        this.mDistanceValue = distanceValue;

                        // Dead band of 0.1% of the span. With LRV 0 and URV 20 it is 0.02, so a
                        // move from 5.00 to 5.03 is Up, 5.00 to 4.97 is Down, and 5.00 to 4.99 is
                        // None.
                        double tDist = (mLibObject.CheckData.CommonInfo.URV - mLibObject.CheckData.CommonInfo.LRV) * 0.001;
                        if (this.mDistanceValue - this.mDistanceValuePrevious < -tDist)
                        {
                            mDirTracker.Dir = SignalDirectionTracker.Direction.Down;
                        }
                        else if (this.mDistanceValue - this.mDistanceValuePrevious > tDist)
                        {
                            mDirTracker.Dir = SignalDirectionTracker.Direction.Up;
                        }
                        else
                        {
                            mDirTracker.Dir = SignalDirectionTracker.Direction.None;
                        }

                        // Updated on each tick, so direction reflects only the change over the
                        // last 250 ms.
                        this.mDistanceValuePrevious = this.mDistanceValue;

                        // Transducer distance is derived from its signal by mapping
                        // FirstSignalValue..LastSignalValue onto LRV..URV in MathRadar. The
                        // standard signal goes the opposite way from the standard distance.
                        this.mTransducerDistanceValue = MathRadar.Signal2Distance(mTransducerSignalValue, mLibObject.FirstSignalValue, mLibObject.LastSignalValue, mLibObject.CheckData.CommonInfo.LRV, mLibObject.CheckData.CommonInfo.URV);
                        this.mStandartSignalValue = MathRadar.Distance2Signal(this.mDistanceValue, this.mLibObject.FirstSignalValue, this.mLibObject.LastSignalValue, this.mLibObject.CheckData.CommonInfo.LRV, this.mLibObject.CheckData.CommonInfo.URV);
                        this.mError = MathRadar.Error(this.mDistanceValue, this.mTransducerSignalValue, this.mLibObject.CheckData.CommonInfo.URV, this.mLibObject.CheckData.CommonInfo.LRV, mLibObject.LastSignalValue, mLibObject.FirstSignalValue);

                        this.tbDistanceMeasured.Text = string.Format("{0:F4}", this.mDistanceValue);
                        this.tbDistanceTransducer.Text = string.Format("{0:F4}", this.mTransducerDistanceValue);
                        this.tbTransducerSignal.Text = string.Format("{0:F4}", this.mTransducerSignalValue);

                       
                        // Position of the transducer distance within the range. With LRV 0, URV 20
                        // and a distance of 5, the result is 25.000.
                        this.mPercentUrv = 100.0 * (this.mTransducerDistanceValue - this.mLibObject.CheckData.CommonInfo.LRV) / (this.mLibObject.CheckData.CommonInfo.URV - this.mLibObject.CheckData.CommonInfo.LRV);
                   
                        this.tbPercentUrv.Text = string.Format("{0:F3}", this.mPercentUrv);

                        switch (mDirTracker.Dir)
                        {
                            case SignalDirectionTracker.Direction.Up:
                                this.lMeasuredValues.Image = Properties.Resources.arrow_up;
                                break;
                            case SignalDirectionTracker.Direction.Down:
                                this.lMeasuredValues.Image = Properties.Resources.arrow_down;
                                break;
                            case SignalDirectionTracker.Direction.None:
                            default:
                                this.lMeasuredValues.Image = null;
                                break;
                        }

                        // Four lines matching the captions in label1: standard distance,
                        // transducer signal, transducer distance and error.
                        this.lMeasuredValues.Text = string.Format(
                            "{0:F4} {1}\n{2:F4} {3}\n{4:F4} {5}\n{6:F4} м",
                            this.mDistanceValue,
                            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.Dmeas.UsedUnits),
                            this.mTransducerSignalValue,
                            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(transducerUnits),
                            this.mTransducerDistanceValue,
                            GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(this.mLibObject.CheckData.CommonInfo.Units),
                            this.mError);
                    }
                    // The ready countdown and automatic fixing run only while the check state is
                    // ReadData.
                    if (this.mLibObject.State == CurrentCheckState.ReadData)
                    {
                        TimeSpan ts = DateTime.Now - this.TimeStartReady;
                        // With ReadyDelay 10 and 3.4 s elapsed, the else branch shows "(7)", since
                        // Math.Round(6.6) is 7. After 10 s the button is enabled.
                        if (ts > TimeSpan.FromSeconds(this.mLibObject.CheckStateData.ReadyDelay))
                        {
                            this.bFixPoint.Text = "Зафиксировать точку";
                            this.bFixPoint.Enabled = true;
                            // In autocheck with a computer-controlled input controller, the button
                            // stays disabled and a fix is triggered here. Resetting TimeStartReady
                            // restarts the countdown, so automatic fixes repeat every ReadyDelay
                            // seconds while the state stays ReadData.
                            if (this.mLibObject.CheckStateData.Autocheck && (this.mLibObject.CheckStateData.InputSignalController.Abilities & DeviceAbilities.ComputerControlled) == DeviceAbilities.ComputerControlled)
                            {
                                this.bFixPoint.Enabled = false;
                                if (!this.mFixing)
                                {
                                    this.TimeStartReady = DateTime.Now;
                                    sender = this.bFixPoint;
                                }
                            }
                        }
                        else
                        {
                            this.bFixPoint.Enabled = false;
                            this.bFixPoint.Text = string.Format("Зафиксировать точку ({0})", Math.Round(this.mLibObject.CheckStateData.ReadyDelay - ts.TotalSeconds));
                        }
                    }
                    // The save time is shown only once LastCheckSave holds a value later than
                    // DateTime.MinValue.
                    if (this.mLibObject.LastCheckSave > DateTime.MinValue)
                    {
                        this.lLastCheckSave.Text = string.Format("Последнее сохранение поверки: {0}", this.mLibObject.LastCheckSave);
                    }
                }
                if (sender == this.bFixPoint)
                {
                    // Cleared at the end of this branch and in the catch block, so a failed fix
                    // does not block later automatic fixes.
                    this.mFixing = true;
                    if (this.dgvPoints.CurrentRow != null)
                    {
                        var row = this.dgvPoints.CurrentRow.DataBoundItem as DataRowView;
                        var rowIndex = this.dgvPoints.CurrentRow.Index;
                        // A row whose standartValue is filled counts as already fixed. In manual
                        // mode the user must confirm overwriting it, and Cancel skips the row. In
                        // autocheck it is overwritten without asking. The message box appears only
                        // after the earlier conditions pass.
                        if (row != null && row["standartValue"] != DBNull.Value && !this.mLibObject.CheckStateData.Autocheck && MessageBox.Show(this.mLibObject.HostWindow.Win, "Текущая точка уже зафиксирована. Перезаписать результаты измерений?", "Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                        {
                            row = null;
                        }
                        if (row != null)
                        {
                            if (this.mLibObject.CheckStateData.OutputSignalMeasurer != null)
                            {
                                // A 100 ms pause on the UI thread when an output signal measurer
                                // exists. The values written below are still the ones from the
                                // last tick.
                                Thread.Sleep(100);
                            }
                            DataRow dataRow = row.Row;
                            // Each stored value is rounded to 4 decimals. The error is
                            // recalculated from the same inputs used for mError.
                            dataRow["standartValue"] = Math.Round(this.mDistanceValue, 4);
                            dataRow["electricSignal"] = Math.Round(this.mTransducerSignalValue, 4);
                            dataRow["electricValue"] = Math.Round(this.mTransducerDistanceValue, 4);
                            dataRow["error"] = Math.Round(MathRadar.Error(this.mDistanceValue, this.mTransducerSignalValue, mLibObject.CheckData.CommonInfo.URV, mLibObject.CheckData.CommonInfo.LRV, mLibObject.LastSignalValue, mLibObject.FirstSignalValue), 4);
                            double point = Convert.ToDouble(dataRow["point"]);
                            // Finds all rows with this point, ordered by id. With rows 0, 5, 10,
                            // 5, 0, point 5 matches ids 1 and 3, while the top point matches only
                            // one row and never gets a variation.
                            var rows = this.mLibObject.TablePoints.Select(string.Format("point = '{0}'", point), "id asc");
                            if (rows.Length == 2)
                            {
                                // Variation is written only when fixing the later row, the return
                                // pass. Fixing id 3 compares the electricValue of ids 1 and 3, and
                                // a missing value counts as 0.
                                if (rows[1] == dataRow)
                                {
                                    object electricSignal1 = rows[0]["electricValue"];
                                    object electricSignal2 = rows[1]["electricValue"];
                                    double electricSignal1Double = Convert.ToDouble(electricSignal1 == DBNull.Value ? 0 : electricSignal1);
                                    double electricSignal2Double = Convert.ToDouble(electricSignal2 == DBNull.Value ? 0 : electricSignal2);
                                    dataRow["variation"] = MathRadar.Variation(electricSignal1Double, electricSignal2Double, this.mLibObject.CheckData.CommonInfo.URV, this.mLibObject.CheckData.CommonInfo.LRV);
                                }
                            }
                            // Validation gets the grid row after the cell values are written.
                            this.mLibObject.ValidateRow(this.dgvPoints.CurrentRow);
                          
                            // Any row whose error is still DBNull keeps the check open. When none
                            // remain, the check is saved on this fix, and again on any later
                            // re-fix.
                            rows = this.mLibObject.TablePoints.Select("error is null");
                            if (rows.Length == 0)
                            {
                                this.mLibObject.SaveCheck();
                            }
                            // Tells listeners which point was fixed, in Dmeas units, and whether
                            // the table is now complete.
                            this.mLibObject.CallPointFixed(rows.Length == 0, point, this.mLibObject.Dmeas.UsedUnits);
                            // Moves the cursor to the next row, unless this is the last row.
                            if (rowIndex < this.dgvPoints.Rows.Count - 1)
                            {
                                this.dgvPoints.CurrentCell = this.dgvPoints.Rows[rowIndex + 1].Cells[1];
                            }
                        }
                    }
                    this.mFixing = false;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged rather than shown. mFixing is cleared so the next tick
                // can fix again.
                EventLogger.Instance.Log(ex);
                mFixing = false;
            }
        }

        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Grid data errors, such as bad text typed into an editable column, are shown to the
            // user with the exception message.
            MessageBox.Show(this.mLibObject.HostWindow.Win, e.Exception.Message, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Selects the row whose point is nearest the load point, after converting it to check
        /// units. With a return pass, the middle row (the top point) is always a candidate; rows
        /// after it count only when reverse is set, and rows before it only when it is not.
        /// </summary>
        internal void SetControlValue(LoadPoint point, bool reverse)
        {
            XmlDocument document = this.mLibObject.Dmeas.XmlLoadSeries;
            XmlNode rangeNode = document.SelectSingleNode("//range");
            // Nothing is selected when the series document has no range element.
            if (rangeNode != null)
            {
                bool back = true;
                if (rangeNode.Attributes["back"] != null)
                {
                    back = Convert.ToBoolean(rangeNode.Attributes["back"].Value);
                }
                double value = UnitsConvertor.Convert(point, this.mLibObject.CheckData.CommonInfo.Units).Value;
                // Because the comparison is strict, a tie keeps the earlier row. Example: rows 0,
                // 5, 10, 5, 0, value 4.8 and reverse set make indexes 2, 3 and 4 candidates, and
                // index 3 wins with delta 0.2.
                double delta = double.MaxValue;
                int index = -1;
                double b;
                foreach (DataGridViewRow row in this.dgvPoints.Rows)
                {
                    b = Convert.ToDouble(row.Cells["point"].Value);
                    if (back)
                    {
                        // Count/2 is the middle row only for an odd count, which the back-table
                        // layout (2n-1 rows) always gives.
                        if (row.Index == this.dgvPoints.Rows.Count / 2)
                        {
                            if (delta > Math.Abs(value - b))
                            {
                                delta = Math.Abs(value - b);
                                index = row.Index;
                            }
                        }
                        else
                            if (row.Index > this.dgvPoints.Rows.Count / 2)
                            {
                                if (reverse && delta > Math.Abs(value - b))
                                {
                                    delta = Math.Abs(value - b);
                                    index = row.Index;
                                }
                            }
                            else
                                if (!reverse && delta > Math.Abs(value - b))
                                {
                                    delta = Math.Abs(value - b);
                                    index = row.Index;
                                }
                    }
                    else
                    {
                        if (delta > Math.Abs(value - b))
                        {
                            delta = Math.Abs(value - b);
                            index = row.Index;
                        }
                    }
                }
                // index stays -1 only when the grid has no candidate rows, and then the cursor is
                // left alone.
                if (index >= 0)
                {
                    this.dgvPoints.CurrentCell = this.dgvPoints[0, index];
                }
            }
        }

        /// <summary>
        /// Delete asks for confirmation, then clears the measured cells of each selected row.
        /// Marking the key as handled stops the grid from acting on it.
        /// </summary>
        private void dgvPoints_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                if (this.dgvPoints.SelectedRows != null)
                {
                    if (MessageBox.Show(this.mLibObject.HostWindow.Win, "Вы действительно хотите удалить?", "Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Cancel)
                    {
                        foreach (DataGridViewRow row in this.dgvPoints.SelectedRows)
                        {
                            try
                            {
                                // Clearing error puts the row back into the "error is null" set,
                                // so the check is not saved again until this row is fixed again.
                                this.dgvPoints["electricValue", row.Index].Value = DBNull.Value;
                                this.dgvPoints["electricSignal", row.Index].Value = DBNull.Value;
                                this.dgvPoints["standartValue", row.Index].Value = DBNull.Value;
                                this.dgvPoints["error", row.Index].Value = DBNull.Value;
                                this.dgvPoints["variation", row.Index].Value = DBNull.Value;
                                // Clears any validation messages left on the cells whose values
                                // were just removed.
                                this.dgvPoints["electricValue", row.Index].ErrorText = string.Empty;
                                this.dgvPoints["electricSignal", row.Index].ErrorText = string.Empty;
                                this.dgvPoints["standartValue", row.Index].ErrorText = string.Empty;
                                this.dgvPoints["error", row.Index].ErrorText = string.Empty;
                                this.dgvPoints["variation", row.Index].ErrorText = string.Empty;
                                // Clearing a row returns the check to NotCompleted unless the state
                                // is ReadData. Any failure on a row is swallowed so that the
                                // remaining selected rows are still cleared.
                                if (this.mLibObject.State != CurrentCheckState.ReadData)
                                {
                                    this.mLibObject.State = CurrentCheckState.NotCompleted;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds a fixed-decimal format string that keeps about digits significant figures. Value
        /// 20 gives ceil(log10 20) = 2 integer digits, so 4 decimals. Value 150 gives 3 decimals.
        /// Value 0.5 gives ceil(-0.30) = 0, so 6 decimals. Zero keeps the default of 5.
        /// </summary>
        private string GetNumberFormat(double value, int digits)
        {
            int afterPoint = 5;
            double fabs = Math.Abs(value);
            if (fabs > 0.0)
            {
                int beforePoint = Convert.ToInt32(Math.Ceiling(Math.Log10(fabs)));
                afterPoint = digits - beforePoint;
            }
            return "0." + new string('0', afterPoint);
        }
    }
}
