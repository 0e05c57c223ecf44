/*
 * Lets the user read the calibrator's memory for a chosen module, edit device settings, module
 * settings, the pressure and temperature code tables and the polynomial coefficients, and write
 * any part of it back. Every device operation goes through AsyncRun. It either starts the single
 * BackgroundWorker on a text command or, while the worker is busy, parks one command in
 * cmdnew/parnew; a one-second timer later starts the parked command or, when polling is switched
 * on, a "read codes" request. bw_DoWork picks the driver call by substrings of cmd, and
 * bw_RunWorkerCompleted unlocks the panels and, after "read info", fills every control from the
 * returned Data502. Writes and the least-squares fit both first call FillData502 to copy the
 * controls back into the shared data object, while the two code grids are kept row-for-row in step
 * by their RowsAdded/RowsRemoved handlers, with inuseflag switching that mirroring off whenever
 * code itself changes the grids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DriverSelroren502;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m502
{
    [ToolboxItem(false)]
    public partial class ControlMemory : UserControl, ILibraryInterfacePart 
    {
        /// <summary>
        /// Owner window for the message boxes that AsyncRun shows.
        /// </summary>
        private IHostWindow mHostWindow;
        /// <summary>
        /// Device connection and driver; bw_DoWork, FillData502, bw_RunWorkerCompleted and
        /// BeforeDisposing all go through it.
        /// </summary>
        private LibM502 mLibObject;
        /// <summary>
        /// Last Data502 returned by "read info". FillData502 overwrites its settings, coefficients
        /// and calibration data from the controls, and this same object is handed to the worker as
        /// the argument of every write.
        /// </summary>
        private Data502 data;
        /// <summary>
        /// Becomes true only after a read has filled the controls; until then OnButtonClick refuses
        /// every button except read, load and defaults.
        /// </summary>
        private bool readinfo;
        
        /// <summary>
        /// Only one device command runs at a time; a request made while it is busy goes to the
        /// cmdnew slot or to the cancel prompt in AsyncRun.
        /// </summary>
        BackgroundWorker bw;
        /// <summary>
        /// Command text of the operation now running. bw_DoWork and bw_RunWorkerCompleted test it
        /// with Contains, so "write info" also matches the plain "write" check.
        /// </summary>
        private string cmd;
        /// <summary>
        /// One-slot queue filled by AsyncRun while the worker is busy and emptied by tmr_Tick; an
        /// empty string means nothing is queued, and parnew holds the queued argument.
        /// </summary>
        private string cmdnew;
        private object parnew;
        /// <summary>
        /// Written on the worker thread by "read codes" and shown in lPcode/lTcode by
        /// bw_RunWorkerCompleted after the worker has finished.
        /// </summary>
        private float prscode;
        private float tmpcode;
        /// <summary>
        /// Copy of the polling check box, read by tmr_Tick on every tick.
        /// </summary>
        private bool updateCodesEnabled;
        /// <summary>
        /// While true, the four grid row handlers do nothing, so rows that code adds or removes are
        /// not copied to the other grid and the handlers cannot feed each other in a loop.
        /// </summary>
        private bool inuseflag;
        

#region Init
        public ControlMemory(IHostWindow hostWindow, LibM502 libObject)
        {
            InitializeComponent();
            mHostWindow = hostWindow;
            mLibObject = libObject;
            this.Text = "Содержимое памяти калибратора";
            // Both combos start at index 0 so the first read and FillData502 always see a valid
            // selection.
            cbModNumber.SelectedIndex = 0;
            cbDevUnits.SelectedIndex = 0;
            readinfo = false;
            cmd = string.Empty;
            cmdnew = string.Empty;
            data = new Data502();

            // Progress and cancellation are enabled because ReadData502 and WriteData502 are
            // handed the worker and its DoWorkEventArgs.
            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.WorkerSupportsCancellation = true;
            bw.WorkerReportsProgress = true;
            // Starts the loop that runs queued commands and polling, at the 1000 ms interval the
            // designer sets.
            tmr.Start();
            // Mono raises RowsRemoved/RowsAdded for the grids' new-row placeholders when their
            // handles are made; the grids mirror each other only once the control is loaded.
            inuseflag = true;
            Load += (s, e) => inuseflag = false;

        }

        /// <summary>
        /// Called from Dispose before the components are torn down. The timer is stopped and
        /// disposed first so that no later tick reaches bw after it is set to null; then the device
        /// is disconnected if it is still connected.
        /// </summary>
        private void BeforeDisposing()
        {
            tmr.Stop();
            tmr.Dispose();
            bw.Dispose();
            bw = null;
            // Mono's grids raise RowsRemoved while they are disposed: no mirroring then.
            inuseflag = true;
            if (mLibObject.IsConnected)
                mLibObject.Disconnect();

        }
#endregion

#region Operations
        /// <summary>
        /// Returns true only when the user confirms cancelling the running operation. Starting or
        /// queuing a command returns false, as does any exception, which the empty catch drops. For
        /// example, with a read running and nothing queued, a second press of the read button
        /// queues another read, and a third press while the first still runs brings up the cancel
        /// question.
        /// </summary>
        private bool AsyncRun(string value, object arg)
        {
            bool res = false;
            try
            {
                if (!bw.IsBusy)
                {
                    // "read codes" and "set gain" run without locking the panels, so polling never
                    // blocks editing; every other command locks the panels and turns its button
                    // into a stop button until bw_RunWorkerCompleted restores them.
                    if (!(value.Contains("read codes") || value.Contains("set gain")))
                    {
                        if (value.Contains("read info"))
                        {
                            bRead.Text = "Остановить";
                            bWrite.Enabled = false;
                        }
                        if (value.Contains("write"))
                        {
                            bWrite.Text = "Остановить";
                            bRead.Enabled = false;
                        }
                        gbCalibratorParameters.Enabled = false;
                        gbModuleParameters.Enabled = false;
                        gbCalDataP.Enabled = false;
                        gbCalDataT.Enabled = false;
                        gbCoeffts.Enabled = false;
                        bLoad.Enabled = false;
                        bSave.Enabled = false;
                        bDefaults.Enabled = false;

                    }
                    Statuses.Instance.Show(0, string.Format("Запуск операции {0}", value));
                    cmd = value;
                    bw.RunWorkerAsync(arg);
                }
                else if (String.IsNullOrEmpty(cmdnew))
                {
                    // The slot is filled only when it is empty, so a later request while it is
                    // full falls through to the cancel checks instead of overwriting it.
                    parnew = arg;
                    cmdnew = value;
                }
                else if (bw.CancellationPending)
                {
                    MessageBox.Show(mHostWindow.Win, "Операция отменяется, подождите", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                else if (MessageBox.Show(mHostWindow.Win, "Отменить операцию?", "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // CancelAsync only sets CancellationPending; the operation ends early only
                    // where the library code it calls checks that flag.
                    bw.CancelAsync();
                    res = true;

                }
                

            }
            catch { }
            return res;
        } // AsyncRun

        /// <summary>
        /// Runs on the worker thread. The result starts as false, so an unmatched command, or an
        /// exception dropped by the catch, reports failure; the command checks do not exclude each
        /// other, and every block whose text matches cmd runs.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker wrk = sender as BackgroundWorker;
            Data502 binary = null;
            e.Result = false;
            if (mLibObject.IsConnected)
            {
                try
                {
                    M502CODES codes;
                    if (cmd.Contains("read codes"))
                    {
                        // ReadCodes' success flag becomes the result, and the codes are copied
                        // only when it succeeds.
                        e.Result = mLibObject.Driver.ReadCodes(out codes);
                        if ((bool)e.Result)
                        {
                            prscode = codes.PCode;
                            tmpcode = codes.TCode;
                        }
                    }

                    if (cmd.Contains("read info"))
                    {
                        // The argument is the position chosen in cbModNumber (0 to 15); whatever
                        // ReadData502 returns becomes the result, which bw_RunWorkerCompleted
                        // casts to Data502.
                        e.Result = mLibObject.ReadData502(Convert.ToByte(e.Argument), wrk, e);
                        
                    }
                    byte N;
                    // The argument is the list position from cbMonitorGain, converted to text and
                    // parsed into a byte, and it is written for the module code the driver
                    // currently holds.
                    if (cmd.Contains("set gain") && byte.TryParse(Convert.ToString(e.Argument), out N))
                    {
                        e.Result = mLibObject.Driver.WriteGain(mLibObject.Driver.ModuleInfo.MCode, N);
                    }

                    // Only write commands pass a Data502. All four Use flags are cleared first and
                    // then set by command, so flags left on the shared object by an earlier write
                    // do not carry over; "write info" sets all four, while the other write
                    // commands each set one.
                    if (e.Argument is Data502)
                    {
                        binary = e.Argument as Data502;
                        binary.UseCalData = false;
                        binary.UseCoeffts = false;
                        binary.UseDeviceSettings = false;
                        binary.UseModuleSettings = false;
                        if (cmd.Contains("write info"))
                        {
                            binary.UseCalData = true;
                            binary.UseCoeffts = true;
                            binary.UseDeviceSettings = true;
                            binary.UseModuleSettings = true;
                        }
                        if (cmd.Contains("write modsett"))
                        {
                            binary.UseModuleSettings = true;
                        }
                        if (cmd.Contains("write settings"))
                        {
                            binary.UseDeviceSettings = true;
                        }
                        if (cmd.Contains("write coeffts"))
                        {
                            binary.UseCoeffts = true;
                        }
                        if (cmd.Contains("write caldata"))
                        {
                            binary.UseCalData = true;
                        }
                        if (cmd.Contains("write"))
                        {
                            e.Result = mLibObject.WriteData502(binary, wrk, e);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // With no connection the result stays false, so completion takes the failure
                // branch.
                Statuses.Instance.Show(100, "Ошибка соединения с прибором");
            }
        } // bw_DoWork

        /// <summary>
        /// Runs on the UI thread after bw_DoWork returns; res decides between restoring the UI with
        /// success and restoring it with the driver's last error.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool res = false;
            // Cancelled is tested first because reading e.Result of a cancelled run throws
            // InvalidOperationException. A non-bool result (the Data502 from "read info") counts
            // as success, and a null result counts as failure.
            if (e.Cancelled)
                res = true;
            else if(e.Result != null)
                if (e.Result is bool)
                    res = Convert.ToBoolean(e.Result);
                else
                    res = true;
            
            // A successful poll only updates the two labels and returns early, since polling never
            // locked the panels and there is nothing to restore.
            if (res && cmd.Contains("read codes"))
            {
                lPcode.Text = string.Format("P={0}", Math.Round(prscode, 6));
                lTcode.Text = string.Format("T={0}", Math.Round(tmpcode, 6));
                Statuses.Instance.Show(100, "Операция успешно завершена");
                return;
            }

            if (res)
            {
                // "set gain" did not lock the UI either, so a successful gain write leaves the
                // controls as they are.
                if (cmd.Contains("set gain"))
                { ; }
                else
                {
                    bRead.Text = "Чтение";
                    bRead.Enabled = true;
                    bWrite.Text = "Запись";
                    bWrite.Enabled = true;
                    gbCalibratorParameters.Enabled = true;
                    gbModuleParameters.Enabled = true;
                    gbCalDataP.Enabled = true;
                    gbCalDataT.Enabled = true;
                    gbCoeffts.Enabled = true;
                    bLoad.Enabled = true;
                    bSave.Enabled = true;
                    bDefaults.Enabled = true;

                    if (e.Cancelled)
                        Statuses.Instance.Show(100, "Операция отменена");
                    else if (cmd.Contains("read info"))
                    {
                        // If the result is not a Data502, data becomes null, nothing below is
                        // filled and readinfo keeps its earlier value.
                        data = e.Result as Data502;

                        #region printdata
                        if (data != null)
                        {
                            // Each control is filled in its own try because NumericUpDown throws
                            // when a value lies outside its Minimum and Maximum, and a combo box
                            // throws on a bad index. The fallback keeps the rest of the filling
                            // going; for example, a stored address of 40 is above nDevAddr's
                            // maximum of 31, so 31 is shown.
                            try
                            {
                                nDevSerial.Value = data.DeviceSettings.DevNum;
                            }
                            catch { nDevSerial.Value = 1; }

                            try
                            {
                                cbDevUnits.SelectedIndex = (byte)data.DeviceSettings.mu;
                            }
                            catch { cbDevUnits.SelectedIndex = 0; }

                            try
                            {
                                nDevAddr.Value = data.DeviceSettings.DevAddr;
                            }
                            catch { nDevAddr.Value = 31; }

                            try
                            {
                                nDempfCoeff.Value = data.DeviceSettings.DempCoeff;
                            }
                            catch { nDempfCoeff.Value = 5; }

                            try
                            {
                                nLightTime.Value = data.DeviceSettings.LightTime;
                            }
                            catch { nLightTime.Value = 10; }

                            try
                            {
                                nBeepTime.Value = data.DeviceSettings.Beep;
                            }
                            catch { nBeepTime.Value = 0; }

                            try
                            {
                                dtDevTime.Value = data.DeviceSettings.DT;
                            }
                            catch { dtDevTime.Value = DateTime.Now; }

                            try
                            {
                                nTempRead.Value = data.DeviceSettings.TempRead;
                            }
                            catch { nTempRead.Value = 8; }

                            try
                            {
                                nFullCharge.Value = data.DeviceSettings.FullCharge;
                            }
                            catch { nFullCharge.Value = 0; }

                            try
                            {
                                nFullLoad.Value = data.DeviceSettings.FullLoad;
                            }
                            catch { nFullLoad.Value = 0; }

                            try
                            {
                                cbAutocharge.Checked = data.DeviceSettings.Autocharge;
                            }
                            catch { cbAutocharge.Checked = true; }

                            try
                            {
                                nDeltaT.Value = (decimal)data.DeviceSettings.DeltaT;
                            }
                            catch { nDeltaT.Value = 286.0m; }

                            try
                            {
                                cbR2.Checked = data.DeviceSettings.R2Relay;
                            }
                            catch { cbR2.Checked = true; }



                            try
                            {
                                lModCodeName.Text = data.ModuleInfo.Name;
                            }
                            catch { lModCodeName.Text = "-"; }

                            try
                            {
                                // Appends the module type to the name set just above.
                                switch (data.ModuleInfo.ModuleType)
                                {
                                    case M502ModTypes.Dif:
                                        lModCodeName.Text += " (Избыточно-вакуумный)";
                                        break;
                                    case M502ModTypes.Man:
                                        lModCodeName.Text += " (Избыточный)";
                                        break;
                                    case M502ModTypes.Vac:
                                        lModCodeName.Text += " (Вакуумный)";
                                        break;
                                    default:
                                        lModCodeName.Text += " (Неизвестно)";
                                        break;
                                }
                            }
                            catch { lModUnits.Text = "-"; }

                            try
                            {
                                // The module's unit code is mapped to a HART unit and then to
                                // display text; lModRange below reuses this text, so this step
                                // must come first.
                                lModUnits.Text = GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(LibM502.Units502ToHart(data.ModuleInfo.Units));
                            }
                            catch { lModUnits.Text = "-"; }

                            try
                            {
                                lModRange.Text = string.Format("{0} ... {1} {2}", data.ModuleInfo.lrv, data.ModuleInfo.urv, lModUnits.Text);
                            }
                            catch { lModRange.Text = "-"; }

                            try
                            {
                                lModRangeCount.Text = data.ModuleInfo.RangeCount.ToString();
                            }
                            catch { lModRangeCount.Text = "-"; }

                            try
                            {
                                // Both subrange lists are rebuilt from the read data, and the
                                // stored LRV and URV are turned into list positions by
                                // SubrangeIndex (false for the lower list, true for the upper).
                                cbSelectedRangeLRV.Items.Clear();
                                foreach (int subrange in data.LRanges)
                                    cbSelectedRangeLRV.Items.Add(subrange);
                                cbSelectedRangeLRV.SelectedIndex = data.SubrangeIndex(data.ModuleSettings.LRV, false);
                            }
                            catch { cbSelectedRangeLRV.SelectedIndex = 0; }

                            try
                            {
                                cbSelectedRangeURV.Items.Clear();
                                foreach (int subrange in data.URanges)
                                    cbSelectedRangeURV.Items.Add(subrange);
                                cbSelectedRangeURV.SelectedIndex = data.SubrangeIndex(data.ModuleSettings.URV, true);
                            }
                            catch { cbSelectedRangeURV.SelectedIndex = 0; }

                            try
                            {
                                dtCalibrationDate.Value = data.ModuleSettings.CalDate;
                            }
                            catch { dtCalibrationDate.Value = new DateTime(2000, 1, 1); }

                            try
                            {
                                cbGain.SelectedIndex = data.ModuleSettings.Gain;
                            }
                            catch { cbGain.SelectedIndex = 0; }

                            try
                            {
                                nOvrCount.Value = data.ModuleSettings.OvrldCnt;
                            }
                            catch { nOvrCount.Value = 0; }

                            try
                            {
                                dtOvrLast.Value = data.ModuleSettings.OvrldMaxD;
                            }
                            catch { dtOvrLast.Value = new DateTime(2000, 1, 1); }

                            try
                            {
                                nOvrldMax.Value = (decimal)data.ModuleSettings.OvrldMax;
                            }
                            catch { nOvrldMax.Value = 0; }

                            try
                            {
                                nUGain.Value = (decimal)data.ModuleSettings.UGain;
                            }
                            catch { nUGain.Value = 1.0m; }

                            try
                            {
                                nZero.Value = (decimal)data.ModuleSettings.Zero;
                            }
                            catch { nZero.Value = 0; }

                            // The flag is set before clearing, so neither the placeholder rows
                            // that Clear recreates nor the rows added below are mirrored; both
                            // grids are filled directly with matching rows.
                            inuseflag = true;
                            dgvCalDataP.Rows.Clear();
                            dgvCalDataT.Rows.Clear();
                            dgvCoeffts.Rows.Clear();
                            float q;
                            // If the module settings are not valid, the grids keep only their
                            // placeholders, yet readinfo still becomes true.
                            if (data.ModuleSettingsValid)
                            {
                                foreach (float c in data.ModuleCoeffts)
                                {
                                    q = (float)c;
                                    dgvCoeffts.Rows.Add(new object[] {q});
                                }


                                for (int i = 0; i < data.ModuleSettings.pCount; i++)
                                {
                                    // PCalData and TCalData hold one block of pCount values per
                                    // temperature column, in column order, so row i takes elements
                                    // i, i+pCount and i+2·pCount; with pCount 4, row 1 gets 1, 5
                                    // and 9. FillData502 writes them back in the same j·pCount+i
                                    // layout.
                                    dgvCalDataP.Rows.Add(new object[] { data.PCalPoints[i], data.PCalData[i], data.PCalData[i + data.ModuleSettings.pCount], data.PCalData[i + data.ModuleSettings.pCount * 2] });
                                    dgvCalDataT.Rows.Add(new object[] { data.PCalPoints[i], data.TCalData[i], data.TCalData[i + data.ModuleSettings.pCount], data.TCalData[i + data.ModuleSettings.pCount * 2] });
                                }
                            }
                            // From here on, the write and save buttons pass OnButtonClick's
                            // readinfo check.
                            readinfo = true;
                            inuseflag = false;
                        }
                        #endregion
                    }
                }
                Statuses.Instance.Show(100, "Операция успешно завершена");
            }
            else
            {
                // Failure, including a failed poll or gain write, unlocks everything and shows the
                // driver's last error.
                bRead.Text = "Чтение";
                bRead.Enabled = true;
                bWrite.Text = "Запись";
                bWrite.Enabled = true;
                gbCalibratorParameters.Enabled = true;
                gbModuleParameters.Enabled = true;
                gbCalDataP.Enabled = true;
                gbCalDataT.Enabled = true;
                gbCoeffts.Enabled = true;
                bLoad.Enabled = true;
                bSave.Enabled = true;
                bDefaults.Enabled = true;
                Statuses.Instance.Show(100, string.Format("Ошибка выполнения операции: {0}",mLibObject.Driver.LastError));
            }
            // The queued command is kept here; tmr_Tick clears it when it starts it.
        } // bw_RunWorkerCompleted

        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Forwards the percent and message that the library's read and write code reports
            // through the worker to the status bar.
            Statuses.Instance.Show(e.ProgressPercentage, Convert.ToString(e.UserState));
        } // bw_ProgressChanged

        /// <summary>
        /// All main, save/load and write buttons share this handler, and it dispatches on the
        /// button's Name, so renaming a button in the designer drops it out of its case.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            if (btn is Button)
            {
                // After a read, each write first copies the controls into data; if FillData502
                // fails (the error is logged), nothing is sent. The load, save and defaults cases
                // have no action.
                if (readinfo)
                    switch (btn.Name)
                    {
                        case "bWrite":
                            if (FillData502(ref data))
                                AsyncRun("write info", data);
                            break;
                        case "bWriteModSett":
                            if (FillData502(ref data))
                                AsyncRun("write modsett", data);
                            break;
                        case "bWriteSett":
                            if (FillData502(ref data))
                                AsyncRun("write settings", data);
                            break;
                        case "bWriteCoeff":
                            if (FillData502(ref data))
                                AsyncRun("write coeffts", data);
                            break;
                        case "bRead":
                            AsyncRun("read info", cbModNumber.SelectedIndex);
                            break;
                        case "bLoad":
                            break;
                        case "bSave":
                            break;
                        case "bDefaults":
                            break;
                    }
                else
                    switch (btn.Name)
                    {
                        case "bRead":
                            AsyncRun("read info", cbModNumber.SelectedIndex);
                            break;
                        case "bLoad":
                            break;
                        case "bDefaults":
                            break;
                        default:
                            // Before the first read, save and the write buttons only show this
                            // warning.
                            MessageBox.Show(mLibObject.HostWindow.Win, "Произведите считывание данных с калибратора", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                    }
            }
        } // OnButtonClick

        /// <summary>
        /// Starts from the driver's DeviceInfo and ModuleSettings and overwrites their fields from
        /// the controls, then sets d's parts in order. An exception part-way through, such as empty
        /// range text or a value too large for its target type, is logged and gives false, but the
        /// parts already assigned to d stay assigned.
        /// </summary>
        private bool FillData502(ref Data502 d)
        {
            
            try
            {
                M502SETT sett = mLibObject.Driver.DeviceInfo;
                M502MODSETT msett = mLibObject.Driver.ModuleSettings;

                sett.DevAddr = Convert.ToInt32(nDevAddr.Value);
                sett.R2Relay = cbR2.Checked;
                sett.Autocharge = cbAutocharge.Checked;
                sett.Beep = Convert.ToByte(nBeepTime.Value);
                sett.DeltaT = Convert.ToSingle(nDeltaT.Value);
                sett.DempCoeff = Convert.ToByte(nDempfCoeff.Value);
                sett.DevNum = Convert.ToInt32(nDevSerial.Value);
                sett.DT = dtDevTime.Value;
                sett.FullCharge = Convert.ToUInt16(nFullCharge.Value);
                sett.FullLoad = Convert.ToUInt16(nFullLoad.Value);
                sett.LightTime = Convert.ToByte(nLightTime.Value);
                sett.mu = (M502Units)cbDevUnits.SelectedIndex;
                sett.password = "XXXX";
                sett.TempRead = Convert.ToByte(nTempRead.Value);
                d.DeviceSettings = sett;

                // The calibration date is set to the current time on every fill; the picker's
                // value is not used.
                msett.CalDate = DateTime.Now;
                msett.Gain = (byte)cbGain.SelectedIndex;

                byte UpperRange;
                byte LowerRange;
                // If SubrangeIndex fails, LRV and URV keep the values that came from the driver's
                // settings.
                if (mLibObject.Driver.SubrangeIndex(Convert.ToInt32(cbSelectedRangeLRV.Text), Convert.ToInt32(cbSelectedRangeURV.Text), out UpperRange, out LowerRange))
                {
                    msett.LRV = LowerRange;
                    msett.URV = UpperRange;
                }
                msett.OvrldCnt = Convert.ToByte(nOvrCount.Value);
                msett.OvrldMax = Convert.ToSingle(nOvrldMax.Value);
                msett.OvrldMaxD = dtOvrLast.Value;
                // The pressure grid lets the user add rows, so its last row is the empty new-row
                // placeholder and is not counted; six rows on screen give pCount 5.
                msett.pCount = (byte)(dgvCalDataP.Rows.Count - 1);
                // Column 0 holds the pressure points and the remaining three columns hold
                // temperatures, so tCount is 3.
                msett.tCount = (byte)(dgvCalDataP.Columns.Count - 1);
                msett.pScale = Convert.ToByte(nPScale.Value);
                msett.tScale = Convert.ToByte(nTScale.Value);
                msett.UGain = Convert.ToSingle(nUGain.Value);
                msett.Zero = Convert.ToSingle(nZero.Value);
                msett.TCState = new byte[] { 1, 1, 1, 1 };

                d.Ranges = mLibObject.Driver.Subranges.ToArray();
                // The coefficient grid has no placeholder row, so every row is a coefficient;
                // KQcrc is recomputed only when at least one coefficient exists.
                if (dgvCoeffts.Rows.Count > 0)
                {
                    float[] coeffts = new float[dgvCoeffts.Rows.Count];
                    for (int i = 0; i < this.dgvCoeffts.Rows.Count; i++)
                    {
                        coeffts[i] = Convert.ToSingle(dgvCoeffts[0, i].Value);
                    }
                    d.ModuleCoeffts = coeffts;
                    msett.KQcrc = GetCRC(coeffts);
                }
                else
                {
                    d.ModuleCoeffts = null;
                }
                d.ModuleSettings = msett;
                // Calibration data is built only when both grids have the same shape; otherwise it
                // is null, which also makes bEval skip the fit.
                if ((dgvCalDataP.Rows.Count == dgvCalDataT.Rows.Count) && 
                    (dgvCalDataP.Columns.Count == dgvCalDataT.Columns.Count) && 
                    (dgvCalDataP.Columns.Count > 0))
                {
                    M502CODES[] CalData = new M502CODES[msett.pCount * msett.tCount];

                    for (int j = 0; j < msett.tCount; j++)
                    {
                        for (int i = 0; i < msett.pCount; i++)
                        {
                            // The flat index j·pCount+i holds temperature column j and point i, so
                            // with pCount 5, row 2 of the 20 C column (j 1) lands at index 7. PCal
                            // comes from the pressure grid's first column, PCode from the pressure
                            // grid and TCode from the same cell of the temperature grid.
                            CalData[j * msett.pCount + i].PCal = Convert.ToInt16(dgvCalDataP[0, i].Value);
                            CalData[j * msett.pCount + i].PCode = Convert.ToSingle(dgvCalDataP[1 + j, i].Value);
                            CalData[j * msett.pCount + i].TCode = Convert.ToSingle(dgvCalDataT[1 + j, i].Value);
                        }
                    }
                    d.CalData = CalData;
                }
                else
                    d.CalData = null;

                return true;
            }
            catch(Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            return false;
        }

        /// <summary>
        /// Each float's four bytes, taken with BitConverter in the machine's byte order, go into a
        /// fixed 80-byte buffer, and the CRC always covers all 80 bytes. That gives room for 20
        /// coefficients: 10 fill 40 bytes and leave 40 zero bytes, while more than 20 make
        /// Array.Copy throw, in which case 0 is returned.
        /// </summary>
        private UInt16 GetCRC(float[] ct)
        {
            try
            {
                byte[] buf = new byte[80];
                for (int i = 0; i < ct.Length; i++)
                {
                    byte[] res = BitConverter.GetBytes(Convert.ToSingle(ct[i]));
                    Array.Copy(res, 0, buf, i * 4, 4);
                }
                return LibM502.Crc16(buf, buf.Length);
            }
            catch { }
            return 0;
        }

#endregion
#region ILibraryInterfacePart realization
        public void PrepareControlBackFromStack()
        {
        }

        public void RevokeControlFromInterface()
        {
        }

        public void InitializeData()
        {
        }

#endregion

        /// <summary>
        /// For a row the user starts in the placeholder, the reported index is that of the new
        /// placeholder appended after it, so RowIndex - 1 is the row being edited. The same number
        /// of rows is inserted at that position in the pressure grid, ahead of its own placeholder;
        /// an index of 0 makes the call throw, and the error is logged.
        /// </summary>
        private void dgvCalDataT_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                if (!inuseflag)
                {
                    inuseflag = true;
                    // The flag stays set during the insert so the pressure grid's own handler does
                    // not insert the rows back.
                    dgvCalDataP.Rows.Insert(e.RowIndex - 1, e.RowCount);
                    inuseflag = false;
                }
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
        }

        /// <summary>
        /// Rows are removed at the same index RowCount times because each removal shifts the
        /// following rows up; for 2 rows removed at index 3, the old rows 3 and 4 go.
        /// </summary>
        private void dgvCalDataT_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            try
            {
                if (!inuseflag)
                {
                    inuseflag = true;
                    for (int i = 0; i < e.RowCount; i++)
                        dgvCalDataP.Rows.RemoveAt(e.RowIndex);
                    inuseflag = false;
                }
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
        }

        /// <summary>
        /// Same mirroring as dgvCalDataT_RowsAdded, with the two grids swapped.
        /// </summary>
        private void dgvCalDataP_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                if (!inuseflag)
                {
                    inuseflag = true;
                    dgvCalDataT.Rows.Insert(e.RowIndex - 1, e.RowCount);
                    inuseflag = false;
                }
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
        }

        /// <summary>
        /// Same mirroring as dgvCalDataT_RowsRemoved, with the two grids swapped.
        /// </summary>
        private void dgvCalDataP_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            try
            {
                if (!inuseflag)
                {
                    inuseflag = true;
                    for (int i = 0; i < e.RowCount; i++)
                        dgvCalDataT.Rows.RemoveAt(e.RowIndex);
                    inuseflag = false;
                }
            }
            catch (Exception ex) { EventLogger.Instance.Log(ex); }
        }

        /// <summary>
        /// Copies the controls into data, fits coefficients with LSM.GetCoeffts using the chosen
        /// pressure and temperature powers, and replaces the coefficient grid with the result. It
        /// does nothing when FillData502 fails or the grids differ in shape, and any exception,
        /// including atdec's overflow on NaN or infinite codes, shows an error box; the new
        /// coefficients reach the device only through a later coefficient write.
        /// </summary>
        private void bEval_Click(object sender, EventArgs e)
        {
            try
            {
                if (FillData502(ref data))
                    if (data.CalData != null)
                    {
                        decimal[] c = LSM.GetCoeffts(data.ModuleSettings.pScale, data.ModuleSettings.tScale, atdec(data.PCalData), atdec(data.TCalData), atdec(data.PCalPoints));
                        float[] coeff = new float[c.Length];
                        dgvCoeffts.Rows.Clear();
                        for (int i = 0; i < c.Length; i++)
                        {
                            coeff[i] = (float)c[i];
                            dgvCoeffts.Rows.Add(new object[] { coeff[i] });
                        }
                    }
            }
            catch 
            {
                MessageBox.Show(mLibObject.HostWindow.Win, "Ошибка расчёта коэффициентов", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Converting a float to decimal throws OverflowException for NaN, infinity or magnitudes
        /// beyond decimal's range.
        /// </summary>
        private decimal[] atdec(float[] p)
        {
            decimal[] d = new decimal[p.Length];
            for (int j = 0; j < p.Length; j++)
                d[j] = (decimal)p[j];
            return d;
        }
        /// <summary>
        /// Every Int16 value fits in a decimal exactly.
        /// </summary>
        private decimal[] atdec(Int16[] p)
        {
            decimal[] d = new decimal[p.Length];
            for (int j = 0; j < p.Length; j++)
                d[j] = (decimal)p[j];
            return d;
        }

        /// <summary>
        /// Builds an XML document with one range and one subrange, adds a serie of non-linearity
        /// items for each temperature column with usable codes, and hands the document to
        /// NonlinearityView; any failure sets an error status and is logged.
        /// </summary>
        private void bNLGraph_Click(object sender, EventArgs e)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><data />");
                XmlNode range = doc.DocumentElement.AppendChild(doc.CreateElement("range"));
                // The range bounds are the last upper-range item and the first lower-range item;
                // with empty lists, as before a read, indexing throws and the catch below handles
                // it.
                range.Attributes.Append(doc.CreateAttribute("urv")).Value = Convert.ToString(cbSelectedRangeURV.Items[cbSelectedRangeURV.Items.Count - 1], CultureInfo.InvariantCulture);
                range.Attributes.Append(doc.CreateAttribute("lrv")).Value = Convert.ToString(cbSelectedRangeLRV.Items[0], CultureInfo.InvariantCulture);
                XmlNode subrange = range.AppendChild(doc.CreateElement("subRange"));
                subrange.Attributes.Append(doc.CreateAttribute("urv")).Value = Convert.ToString(cbSelectedRangeURV.Items[cbSelectedRangeURV.Items.Count - 1], CultureInfo.InvariantCulture);
                subrange.Attributes.Append(doc.CreateAttribute("lrv")).Value = Convert.ToString(cbSelectedRangeLRV.Items[0], CultureInfo.InvariantCulture);
                List<double> p = new List<double>();
                List<double> r = new List<double>();
                List<double> t = new List<double>();
                t.Add(0.0);
                t.Add(20.0);
                t.Add(50.0);
                // T is the grid column for the current temperature: columns 1, 2 and 3 go with 0,
                // 20 and 50.
                int T = 1;
                foreach (double dT in t)
                {
                    double temp = (double)dT;
                    p.Clear();
                    r.Clear();
                    // The placeholder row's cells are null and are skipped, as is any row with no
                    // value in the current column.
                    foreach (DataGridViewRow c in dgvCalDataP.Rows)
                    {
                        if (c.Cells[T].Value != null)
                        {
                            p.Add(Convert.ToDouble(c.Cells[T].Value));
                            r.Add(Convert.ToDouble(c.Cells[0].Value));
                        }
                    }
                    T++;
                    double[] points = p.ToArray();
                    double[] cp = r.ToArray();
                    // Array.Sort with keys and items sorts the pressure points and reorders the
                    // codes in step with them.
                    Array.Sort(cp, points);
                    // A column is left out if any code is NaN or if every code lies within 1e-8 of
                    // zero, such as a column that was never filled.
                    bool zero = true;
                    bool nan = false;
                    
                    foreach (double v in points)
                    {
                        double d = (double)v;
                        if (Double.IsNaN(d))
                        {
                            nan = true;
                        }
                        else
                        {
                            if (Math.Abs(d) > 0.00000001)
                            {
                                zero = false;
                            }
                        }
                    }
                    if(!zero && !nan)
                    {
                        XmlNode temperature = subrange.AppendChild(doc.CreateElement("temperature"));
                        temperature.Attributes.Append(doc.CreateAttribute("value")).Value = Convert.ToString(temp, CultureInfo.InvariantCulture);
                        XmlNode ser = temperature.AppendChild(doc.CreateElement("serie"));

                        // The reference line runs through the first and last (pressure, code)
                        // pairs, and each point's deviation is a percentage of the code span. With
                        // codes 100, 210 and 300 at pressures 0, 50 and 100, dif1 is 200 and dif2
                        // is 100; the middle point gives pval 200 and a non-linearity of 5.
                        double dif1 = points[points.Length - 1] - points[0];
                        double dif2 = cp[cp.Length - 1] - cp[0];
                        for (int i = 0; i < points.Length; i++)
                        {
                            double pval = dif1 / dif2 * (cp[i] - cp[0]) + points[0];
                            double nl = (points[i] - pval) / dif1 * 100;
                            XmlNode itm = ser.AppendChild(doc.CreateElement("item"));
                            itm.Attributes.Append(doc.CreateAttribute("nonlin")).Value = Convert.ToString(nl, CultureInfo.InvariantCulture);
                            itm.Attributes.Append(doc.CreateAttribute("codeP")).Value = Convert.ToString(points[i], CultureInfo.InvariantCulture);
                            itm.Attributes.Append(doc.CreateAttribute("pointP")).Value = Convert.ToString(cp[i], CultureInfo.InvariantCulture);
                            itm.Attributes.Append(doc.CreateAttribute("linCodeP")).Value = Convert.ToString(pval, CultureInfo.InvariantCulture);
                        }
                    }

                }
                {
                    // The view is shown even when no temperature passed the checks, in which case
                    // the subrange has no temperature elements.
                    NonlinearityView nl = new NonlinearityView(doc);
                    mLibObject.ShowNextControl(nl);
                }
            }
            catch (Exception ex)
            {
                Statuses.Instance.SetMessage("Ошибка");
                EventLogger.Instance.Log(ex);
            }
        }

        private void cbUpdateCodes_CheckedChanged(object sender, EventArgs e)
        {
            updateCodesEnabled = cbUpdateCodes.Checked;
        }

        /// <summary>
        /// On each tick with the worker idle, a queued command runs first; otherwise, with polling
        /// on, a "read codes" request starts, so polling waits while a command is queued. The slot
        /// is cleared before AsyncRun so that the same command does not run again on the next tick.
        /// </summary>
        private void tmr_Tick(object sender, EventArgs e)
        {
            if (!bw.IsBusy)
            {
                if (!(string.IsNullOrEmpty(cmdnew)))
                {
                    string queuedCmd = cmdnew;
                    object queuedPar = parnew;
                    parnew = null;
                    cmdnew = string.Empty;
                    AsyncRun(queuedCmd, queuedPar);
                }
                else
                    if (updateCodesEnabled)
                    AsyncRun("read codes", new object());
            }
        }

        /// <summary>
        /// Sends the list position, not the shown factor, so choosing "8" sends 3; like polling,
        /// this does not lock the panels.
        /// </summary>
        private void bWriteGain_Click(object sender, EventArgs e)
        {
            if (cbMonitorGain.SelectedIndex >= 0)
            {
                AsyncRun("set gain", cbMonitorGain.SelectedIndex);
            }
        }
    }
}
