/*
 * Records the pressures at which a manometer's two electric contacts switch, in two setpoint grids
 * that are bound to the device object's contact-point tables. The constructor adds the same
 * columns to both grids, binds them, fills empty tables from the preset tables, parses the two
 * contact channels and starts the timer. On each tick, OnClick polls the contact tester and
 * refreshes the state labels. When a contact reads differently from its remembered state, OnClick
 * writes the converted stored pressure, its error and the variation into the selected row of that
 * contact's grid. PressureStartUp and PressureStartDown set the stroke direction and re-read both
 * states, so the next tick compares against the current contacts. Once every row in both tables
 * has both errors, the control stops the input signal and saves the check.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using ServiceApplication.Check.Common;
using ServiceApplication.Check.CheckMath;

using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Types;


namespace ServiceApplication.Devices.IndustrialManometer
{
    [ToolboxItem(false)]
    public partial class ElectricContactsControl : UserControl, IElectricContactPart
    {
        /// <summary>
        /// Device object that supplies the bound tables, the stored pressure, the contact tester,
        /// the range limits and the save call.
        /// </summary>
        private IndustrialManometer mLibObject;

        /// <summary>
        /// Channel numbers parsed from ContactChannel1 and ContactChannel2. They are -1 when
        /// parsing fails, and only values above zero are polled, so channel 0 is never read either.
        /// </summary>
        private int mChannel1;
        private int mChannel2;

        /// <summary>
        /// Contact states from the last tick or from PressureStartUp/Down. A pressure is recorded
        /// only when a new reading differs from these values, so both closing and opening count.
        /// </summary>
        private bool mState1;
        private bool mState2;
        /// <summary>
        /// True writes pressureUp and errorUp, false writes pressureDown and errorDown. On each
        /// contact change it is replaced by the inverse of the controller's ReverseMode when Enum
        /// is not null.
        /// </summary>
        private bool mDirectionUp;

        /// <summary>
        /// Set when a tick writes a row, then checked and cleared at the end of the same tick.
        /// </summary>
        private bool mDataChanged;

        /// <summary>
        /// The libObject tables must already exist, because they are bound and may be filled here.
        /// </summary>
        public ElectricContactsControl(IndustrialManometer libObject)
            : base()
        {
            InitializeComponent();

            mLibObject = libObject;

            // Only the columns added below appear, whatever other columns the bound tables have.
            dgvPresets1.AutoGenerateColumns = false;
            // Runs for every column added below, in both grids.
            dgvPresets1.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
            dgvPresets2.AutoGenerateColumns = false;
            dgvPresets2.ColumnAdded += Check.Common.DataViewFactories.DataViewColumnFactory.CopyHeaderCellAndStyle;
            // Mono не может подобрать ширину колонок AllCells, пока есть строка для новой записи:
            // она включается после колонок и строк уставок (раньше Mono сделал бы её пустой строкой таблицы).
            dgvPresets1.AllowUserToAddRows = dgvPresets2.AllowUserToAddRows = false;
            // создадим колонки
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();

            // One template column is reconfigured and cloned for each grid, because a single
            // DataGridViewColumn instance cannot belong to two grids at once. AllCells sizing and
            // NotSortable carry over to every later column.
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            col.DataPropertyName = "id";
            col.HeaderText = "id";
            col.Name = col.DataPropertyName;
            // Only id is read-only. ReadOnly is set to false for preset and never changed again,
            // so every measured and computed column stays editable by hand.
            col.ReadOnly = true;
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            // привторим к таблице
            dgvPresets1.Columns.Add((DataGridViewColumn)col.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)col.Clone());

            // DataPropertyName and Name must match the table column names, because the tick code
            // reads and writes the rows by these strings.
            col.DataPropertyName = "preset";
            col.HeaderText = "Уставка";
            col.Name = col.DataPropertyName;
            col.ReadOnly = false;
            // привторим к таблице
            dgvPresets1.Columns.Add((DataGridViewColumn)col.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)col.Clone());

            col.DataPropertyName = "pressureUp";
            col.HeaderText = "Давление на прямом ходе";
            col.Name = col.DataPropertyName;
            // привторим к таблице
            dgvPresets1.Columns.Add((DataGridViewColumn)col.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)col.Clone());

            col.DataPropertyName = "pressureDown";
            col.HeaderText = "Давление на обратном ходе";
            col.Name = col.DataPropertyName;
            // привторим к таблице
            dgvPresets1.Columns.Add((DataGridViewColumn)col.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)col.Clone());

            col.DataPropertyName = "errorUp";
            col.HeaderText = "Погрешность на прямом ходе, %";
            col.Name = col.DataPropertyName;
            // привторим к таблице
            dgvPresets1.Columns.Add((DataGridViewColumn)col.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)col.Clone());

            col.DataPropertyName = "errorDown";
            col.HeaderText = "Погрешность на обратном ходе, %";
            col.Name = col.DataPropertyName;
            // привторим к таблице
            dgvPresets1.Columns.Add((DataGridViewColumn)col.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)col.Clone());


            col.DataPropertyName = "variation";
            col.HeaderText = "Вариация, %";
            col.Name = col.DataPropertyName;
            // привторим к таблице
            dgvPresets1.Columns.Add((DataGridViewColumn)col.Clone());
            dgvPresets2.Columns.Add((DataGridViewColumn)col.Clone());

            // The grids are bound before the tables are filled, so the rows added below show up in
            // the grids.
            dgvPresets1.DataSource = mLibObject.TableContactPoints1;
            dgvPresets2.DataSource = mLibObject.TableContactPoints2;


            // Only an empty table is filled, so rows already measured survive when the control is
            // rebuilt. Each preset row's "value" becomes a row with only preset set. Its error
            // columns stay null, and the completion check treats that as unfinished.
            if (mLibObject.TableContactPoints1.Rows.Count == 0)
            {
                foreach(DataRow r in mLibObject.TablePreset1.Rows)
                {
                    DataRow nr = mLibObject.TableContactPoints1.NewRow();
                    nr["preset"] = r["value"];
                    mLibObject.TableContactPoints1.Rows.Add(nr);
                }
            }

            if (mLibObject.TableContactPoints2.Rows.Count == 0)
            {
                foreach (DataRow r in mLibObject.TablePreset2.Rows)
                {
                    DataRow nr = mLibObject.TableContactPoints2.NewRow();
                    nr["preset"] = r["value"];
                    mLibObject.TableContactPoints2.Rows.Add(nr);
                }
            }
            // From here on, any row the user adds to a table also counts in the completion check
            // and blocks the save until both of its errors are filled.
            dgvPresets1.AllowUserToAddRows = dgvPresets2.AllowUserToAddRows = true;

            mChannel1 = -1;
            mChannel2 = -1;

            string sw;
            // The switch name in sw is not used. On failure the channel is reset to -1, because
            // the out parameter may hold another value.
            if (!SerialPorts.ExtractSwitchAndChannel(mLibObject.ContactChannel1, out sw, out mChannel1))
            {
                mChannel1 = -1;
            }

            if (!SerialPorts.ExtractSwitchAndChannel(mLibObject.ContactChannel2, out sw, out mChannel2))
            {
                mChannel2 = -1;
            }

            // The direction stays "down" until PressureStartUp runs or the controller reports its
            // mode on a contact change.
            mDirectionUp = false;

            // The designer leaves Interval unset, so the Windows Forms default of 100 ms applies.
            timerUpdate.Start();
        }

        /// <summary>
        /// Tick handler for timerUpdate. Work is done only when the sender is that timer.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            try
            {
                if (sender == timerUpdate)
                {
                    // Without a contact tester, the contact and recording steps are skipped, but
                    // the last-save label below still updates.
                    if (mLibObject.CheckStateData.ContactTester != null)
                    {
                        // считать контакты
                        bool v1 = false;
                        bool v2 = false;
                        // An unconfigured channel reads as off, so its label shows "Выключено".
                        if ((mChannel1 > 0) || (mChannel2 > 0))
                        {
                            if (mChannel1 > 0)
                            {
                                // считать контакты
                                v1 = mLibObject.CheckStateData.ContactTester.GetState(mChannel1);
                            }
                            if (mChannel2 > 0)
                            {
                                // считать контакты
                                v2 = mLibObject.CheckStateData.ContactTester.GetState(mChannel2);
                            }
                        }

                        if (v1)
                        {
                            lState1.Text = "Состояние: Включено";
                            lState1.BackColor = Color.Green;
                        }
                        else
                        {
                            lState1.Text = "Состояние: Выключено";
                            lState1.BackColor = Color.Transparent;
                        }

                        if (v2)
                        {
                            lState2.Text = "Состояние: Включено";
                            lState2.BackColor = Color.Green;
                        }
                        else
                        {
                            lState2.Text = "Состояние: Выключено";
                            lState2.BackColor = Color.Transparent;
                        }

                        // The stored pressure is read once per tick and shared by both contacts.
                        Variable measp = mLibObject.StoredPressure;

                        // положение 1
                        if (v1 != mState1)
                        {
                            // The controller's mode overrides any direction set by PressureStartUp
                            // or PressureStartDown.
                            if (mLibObject.CheckStateData.InputSignalController.Enum != null)
                            {
                                mDirectionUp = !mLibObject.CheckStateData.InputSignalController.Enum.ReverseMode;
                            }

                            // The pressure goes into the currently selected row, so the operator
                            // must select the setpoint being tested. With no current row, nothing
                            // is written, but the new state is still remembered.
                            if (dgvPresets1.CurrentRow != null)
                            {
                                DataRow r = (dgvPresets1.CurrentRow.DataBoundItem as DataRowView).Row;

                                if (mDirectionUp)
                                {
                                    // The stored value is converted into the units of Pmeas and
                                    // rounded to three decimals; for example, 1.23456 becomes
                                    // 1.235.
                                    double Pmeas = UnitsConvertor.Convert(measp.SubValues["Value"].Value,
                                        measp.UsedUnits, mLibObject.Pmeas.UsedUnits);
                                    Pmeas = Math.Round(Pmeas, 3);

                                    r["pressureUp"] = Pmeas;
                                    // The error is computed from the row's preset, the measured
                                    // pressure and the URV/LRV range, and is rounded to three
                                    // decimals.
                                    r["errorUp"] = Math.Round(MathIndustrialManometer.ContactsError(
                                        Convert.ToDouble(r["preset"]),
                                        Pmeas,
                                        mLibObject.CheckData.CommonInfo.URV,
                                        mLibObject.CheckData.CommonInfo.LRV), 3);

                                    mDataChanged = true;
                                }
                                else
                                {
                                    double Pmeas = UnitsConvertor.Convert(measp.SubValues["Value"].Value,
                                        measp.UsedUnits, mLibObject.Pmeas.UsedUnits);
                                    Pmeas = Math.Round(Pmeas, 3);

                                    r["pressureDown"] = Pmeas;
                                    r["errorDown"] = Math.Round(MathIndustrialManometer.ContactsError(
                                        Convert.ToDouble(r["preset"]),
                                        Pmeas,
                                        mLibObject.CheckData.CommonInfo.URV,
                                        mLibObject.CheckData.CommonInfo.LRV), 3);

                                    mDataChanged = true;
                                }

                                // Variation is reset to 0 and recomputed only when both pressureUp
                                // and pressureDown hold doubles, meaning both strokes have been
                                // recorded for this row.
                                r["variation"] = 0;
                                if (r["pressureUp"] is double && r["pressureDown"] is double)
                                {
                                    r["variation"] = Math.Round(MathIndustrialManometer.ContactsVariation(
                                        Convert.ToDouble(r["pressureUp"]),
                                        Convert.ToDouble(r["pressureDown"]),
                                        mLibObject.CheckData.CommonInfo.URV,
                                        mLibObject.CheckData.CommonInfo.LRV), 3);
                                }
                            }

                            // The state is updated only inside this branch, so a change with no
                            // selected row is consumed without a record.
                            mState1 = v1;
                        }

                        // положение 2
                        if (v2 != mState2)
                        {
                            // The same recording logic runs for the second contact, against
                            // dgvPresets2 and mState2.
                            if (mLibObject.CheckStateData.InputSignalController.Enum != null)
                            {
                                mDirectionUp = !mLibObject.CheckStateData.InputSignalController.Enum.ReverseMode;
                            }

                            if (dgvPresets2.CurrentRow != null)
                            {
                                DataRow r = (dgvPresets2.CurrentRow.DataBoundItem as DataRowView).Row;

                                if (mDirectionUp)
                                {
                                    double Pmeas = UnitsConvertor.Convert(measp.SubValues["Value"].Value,
                                        measp.UsedUnits, mLibObject.Pmeas.UsedUnits);
                                    Pmeas = Math.Round(Pmeas, 3);

                                    r["pressureUp"] = Pmeas;
                                    r["errorUp"] = Math.Round(MathIndustrialManometer.ContactsError(
                                        Convert.ToDouble(r["preset"]),
                                        Pmeas,
                                        mLibObject.CheckData.CommonInfo.URV,
                                        mLibObject.CheckData.CommonInfo.LRV), 3);

                                    mDataChanged = true;
                                }
                                else
                                {
                                    double Pmeas = UnitsConvertor.Convert(measp.SubValues["Value"].Value,
                                        measp.UsedUnits, mLibObject.Pmeas.UsedUnits);
                                    Pmeas = Math.Round(Pmeas, 3);

                                    r["pressureDown"] = Pmeas;
                                    r["errorDown"] = Math.Round(MathIndustrialManometer.ContactsError(
                                        Convert.ToDouble(r["preset"]),
                                        Pmeas,
                                        mLibObject.CheckData.CommonInfo.URV,
                                        mLibObject.CheckData.CommonInfo.LRV), 3);

                                    mDataChanged = true;
                                }

                                r["variation"] = 0;
                                if (r["pressureUp"] is double && r["pressureDown"] is double)
                                {
                                    r["variation"] = Math.Round(MathIndustrialManometer.ContactsVariation(
                                        Convert.ToDouble(r["pressureUp"]),
                                        Convert.ToDouble(r["pressureDown"]),
                                        mLibObject.CheckData.CommonInfo.URV,
                                        mLibObject.CheckData.CommonInfo.LRV), 3);
                                }
                            }

                            mState2 = v2;
                        }

                        if (mDataChanged)
                        {
                            // The filter selects rows that are missing either error. A table with
                            // no rows passes, so b1 is true when it is empty.
                            DataRow[] rr = mLibObject.TableContactPoints1.Select("(errorUp is null) or (errorDown is null)");
                            bool b1 = rr.Length == 0;

                            rr = mLibObject.TableContactPoints2.Select("(errorUp is null) or (errorDown is null)");
                            bool b2 = rr.Length == 0;

                            if (b1 && b2)
                            {
                                // The input signal is aborted before SaveCheck, so the pressure
                                // generation stops once all points are filled.
                                mLibObject.CheckStateData.InputSignalController.Abort();

                                mLibObject.SaveCheck();
                            }
                            // The flag is cleared whether or not the save ran, so the check is
                            // repeated only after the next write.
                            mDataChanged = false;
                        }
                    }
                    // The label stays at its designer text until a save time later than
                    // DateTime.MinValue is set.
                    if (mLibObject.LastCheckSave > DateTime.MinValue)
                    {
                        lLastCheckSave.Text = string.Format("Последнее сохранение поверки: {0}", mLibObject.LastCheckSave);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the timer keeps running, so the next tick tries again.
                EventLogger.Instance.Log(ex);
            }
        }

        #region IElectricContactPart Members

        /// <summary>
        /// Sets the direction to up and takes the current contact states as the baseline. A contact
        /// that is already closed at the start of the stroke is therefore not recorded as a switch
        /// on the next tick.
        /// </summary>
        public void PressureStartUp()
        {
            mDirectionUp = true;
            if (mChannel1 > 0)
            {
                mState1 = mLibObject.CheckStateData.ContactTester.GetState(mChannel1);
            }
            if (mChannel2 > 0)
            {
                mState2 = mLibObject.CheckStateData.ContactTester.GetState(mChannel2);
            }
        }

        /// <summary>
        /// Same as PressureStartUp for the down stroke. Each configured channel is re-read, so the
        /// next tick compares against the states at the turn.
        /// </summary>
        public void PressureStartDown()
        {
            mDirectionUp = false;
            if (mChannel1 > 0)
            {
                mState1 = mLibObject.CheckStateData.ContactTester.GetState(mChannel1);
            }
            if (mChannel2 > 0)
            {
                mState2 = mLibObject.CheckStateData.ContactTester.GetState(mChannel2);
            }
        }

        #endregion

        /// <summary>
        /// Paints every cell of the current row orange, so the row that receives the next recorded
        /// pressure is easy to see.
        /// </summary>
        private void dgvPresets_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            // выделить цветом редактируемое значение
            if (dgv != null)
            {
                if ((dgv.CurrentRow != null) && (e.RowIndex == dgv.CurrentRow.Index))
                {
                    e.CellStyle.BackColor = Color.Orange;
                }
            }
        }

        /// <summary>
        /// Redraws the grid after the selection changes, so CellFormatting runs again and the
        /// orange highlight moves to the new current row.
        /// </summary>
        private void dgvPresets_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            // выделить цветом редактируемое значение
            if (dgv != null)
            {
                dgv.Invalidate();
            }
        }

        /// <summary>
        /// Shows a grid data error, such as text that cannot be stored in a numeric column, in a
        /// message box owned by the host window.
        /// </summary>
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(mLibObject.HostWindow.Win, e.Exception.Message, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
