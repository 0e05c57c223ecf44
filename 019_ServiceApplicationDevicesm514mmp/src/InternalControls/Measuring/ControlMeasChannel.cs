/*
 * Shows live readings from one measuring channel of the device and lets the user choose the signal
 * type and an optional linear rescaling. An outside caller runs Process, which takes the driver
 * lock, selects the channel and reads it according to the signal type held in the saved options.
 * Process returns a caption and a value, and it also leaves the raw reading, its units and a
 * changed flag in fields. The control's 200 ms timer picks up that flag and puts the reading into
 * the large label, the chart series and, at most once per configured interval, the log table
 * behind the grid. OnSetupChanged keeps the saved signal type, the signal-specific settings panel
 * and the cached conversion bounds in step with the inputs, and OnClick saves, appends to or
 * clears the log table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MChart2;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m514mmp.Classes.Options;
using ServiceApplication.Devices.m514mmp.Driver;
using ServiceApplication.Devices.m514mmp.InternalControls.ChannelSettings;
using ServiceApplication.Types;
using Options = ServiceApplication.Devices.m514mmp.Classes.Options.Options;
using System.IO;

namespace ServiceApplication.Devices.m514mmp.InternalControls.Measuring
{
    [ToolboxItem(false)]
	public partial class ControlMeasChannel : UserControl
	{
        /// <summary>
        /// Gives access to the shared driver; every read in Process goes through its Wait/Release
        /// lock.
        /// </summary>
        private LibM514MMP mLibObject;

        /// <summary>
        /// Chart series that gets one point per new reading; its constructor takes the display time
        /// span from the monitoring options.
        /// </summary>
        private ChartSerie mSerieMon;

        /// <summary>
        /// Backing table for the log grid; it has a "preset" column that the grid does not show but
        /// that CSV and XML saves still include.
        /// </summary>
        private DataTable mMonitoringTable;

        /// <summary>
        /// Time of the last row added to the log table; it starts at DateTime.MinValue so the first
        /// reading is logged at once.
        /// </summary>
        private DateTime mMonitorLastLog;
        /// <summary>
        /// Raw reading last stored by Process, before any conversion; ConvertValue also reads it,
        /// so Process must set it before calling ConvertValue.
        /// </summary>
        private double mMonitorReadedValue;
        /// <summary>
        /// Handoff flag: Process sets it on each successful read and timerMonitor_Tick clears it,
        /// so each reading is shown at most once.
        /// </summary>
        private Boolean mMonitorReadedValueChanged;
        private HartUnits mMonitorReadedUnits;

        /// <summary>
        /// Zero-based channel index into the per-channel option arrays; the driver gets this value
        /// plus one.
        /// </summary>
        private int mChannel;
        /// <summary>
        /// Signal-specific settings panel placed in row 1 of tlpSettings, or null when the selected
        /// signal type has no panel.
        /// </summary>
        private Control mCustomSettingsControl;

        /// <summary>
        /// Conversion state: the flag is set only from the cbConvert branch of OnSetupChanged, and
        /// the four bounds and the units text mirror the inputs.
        /// </summary>
        private bool mConvertEnabled;
        private double mSignalLow;
        private double mSignalHigh;
        private double mValueLow;
        private double mValueHigh;
        private string mUnitsStr;

        /// <summary>
        /// The setup order matters. The table and grid columns must exist before readings arrive,
        /// and cbSignal needs its items before SelectedItem is set. The timer starts last, once all
        /// fields hold defaults.
        /// </summary>
        public ControlMeasChannel(LibM514MMP libObject, int channel)
        {
            InitializeComponent();

            this.mLibObject = libObject;

            this.Text = "Измерение на канале " + channel.ToString();
            this.mChannel = channel;

            // Monitoring

            mSerieMon = new ChartSerie(Color.Blue, 1.0f, TimeSpan.FromSeconds(SavedContainer<Options>.Instance.Monitoring.TimeDisplay));
            mChartMon.AddSerie(mSerieMon);
            // Replaces the Double X axis type set in the designer file, because points are added
            // with DateTime.Now as X.
            mChartMon.AxisTypeX = AxisValueType.DateTime;
            mMonitorReadedValueChanged = false;

            mMonitoringTable = new DataTable("tableMonitoringLog");
            mMonitoringTable.Columns.Add("timepoint", typeof(DateTime));
            mMonitoringTable.Columns.Add("value", typeof(double));
            mMonitoringTable.Columns.Add("preset", typeof(string));

            // With auto-generation off, the grid shows only the two columns added below and hides
            // "preset".
            this.dgvMonitoringLog.AutoGenerateColumns = false;
            this.dgvMonitoringLog.DataSource = mMonitoringTable;

            DataGridViewTextBoxColumn column;

            column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = "timepoint";
            column.HeaderText = "Время";
            // The column Name equals the data property, so ControlMeasuring_Load can look the
            // columns up as "timepoint" and "value".
            column.Name = column.DataPropertyName;
            column.ValueType = typeof(DateTime);
            column.DefaultCellStyle.Format = "yyyy.MM.dd HH:mm:ss";

            dgvMonitoringLog.Columns.Add(column);

            column = new DataGridViewTextBoxColumn();
            column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = "value";
            column.HeaderText = "Зафиксированные измерения";
            column.Name = column.DataPropertyName;
            column.ValueType = typeof(double);

            dgvMonitoringLog.Columns.Add(column);

            // Подготавливаем список видов сигнала для переключения настроек прибора
            cbSignal.Items.Clear();

            // Lists every SignalType value, so the combo's items and the enum stay in step.
            foreach (SignalType type in Enum.GetValues(typeof(SignalType)))
            {
                cbSignal.Items.Add(type);
            }

            mCustomSettingsControl = null;

            // Setting the selection here raises SelectedIndexChanged, so OnSetupChanged builds the
            // settings panel for the saved type. It also writes the same type back to the options.
            cbSignal.SelectedItem = SavedContainer<Options>.Instance.Channels.Signals[mChannel];

            this.mMonitorReadedUnits = HartUnits.None;

            this.mSignalHigh = 1.0;
            this.mSignalLow = 0.0;
            this.mValueHigh = 1.0;
            this.mValueLow = 0.0;
            this.mUnitsStr = string.Empty;

            // These assignments can raise ValueChanged and run OnSetupChanged, but that only
            // copies the same defaults back into the fields.
            this.numSignalHigh.Value = Convert.ToDecimal(mSignalHigh);
            this.numSignalLow.Value = Convert.ToDecimal(mSignalLow);
            this.numValueHigh.Value = Convert.ToDecimal(mValueHigh);
            this.numValueLow.Value = Convert.ToDecimal(mValueLow);

            this.tbUnits.Text = this.mUnitsStr;

            mMonitorLastLog = DateTime.MinValue;

            timerMonitor.Start();
        }

        /// <summary>
        /// Called first in Dispose in the designer part; its body is empty, so it adds nothing to
        /// disposal.
        /// </summary>
        private void BeforeDisposing()
        {
        }

        #region private void OnSetupChanged(..)
        /// <summary>
        /// Shared handler for every settings input; it branches on sender, so one event updates
        /// only the state tied to that control.
        /// </summary>
        private void OnSetupChanged(object sender, EventArgs e)
        {
            if (sender == cbSignal)
            {
                var monSignalType = (SignalType)cbSignal.SelectedItem;

                // The new type goes straight into the saved options, which Process reads on its
                // next call.
                SavedContainer<Options>.Instance.Channels.Signals[mChannel] = monSignalType;

                // The old panel is disposed before a new one is built, so row 1 never holds two
                // panels. For None, TCJ or any other unlisted type, the switch leaves no panel at
                // all.
                if (mCustomSettingsControl != null)
                {
                    mCustomSettingsControl.Dispose();
                    mCustomSettingsControl = null;
                }

                switch (monSignalType)
                {
                    case SignalType.Curr:
                        mCustomSettingsControl = new ControlCurrSettings(mChannel);
                        break;

                    case SignalType.Volt:
                        mCustomSettingsControl = new ControlVoltSettings(mChannel);
                        break;

                    case SignalType.Res:
                        mCustomSettingsControl = new ControlResSettings(mChannel);
                        break;

                    case SignalType.TCouple:
                        mCustomSettingsControl = new ControlCoupleSettings(mChannel);
                        break;

                    case SignalType.TRes:
                        mCustomSettingsControl = new ControlTResSettings(mChannel);
                        break;

                    default:
                        break;
                }

                if (mCustomSettingsControl != null)
                {
                    // Row 1, spanning both columns, sits between the signal combo in row 0 and the
                    // conversion checkbox in row 2.
                    tlpSettings.Controls.Add(mCustomSettingsControl, 0, 1);
                    tlpSettings.SetColumnSpan(mCustomSettingsControl, 2);

                    mCustomSettingsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                }
            }

            // Toggling conversion re-reads all five inputs so the cached bounds match what is on
            // screen. It then enables or disables the conversion labels and inputs together with
            // the checkbox state.
            if (sender == cbConvert)
            {
                this.mSignalHigh = Convert.ToDouble(numSignalHigh.Value);
                this.mSignalLow = Convert.ToDouble(numSignalLow.Value);
                this.mValueHigh = Convert.ToDouble(numValueHigh.Value);
                this.mValueLow = Convert.ToDouble(numValueLow.Value);
                this.mUnitsStr = tbUnits.Text;

                mConvertEnabled = cbConvert.Checked;

                this.lSignalHigh.Enabled = this.lSignalLow.Enabled = this.lValueHigh.Enabled = this.lValueLow.Enabled = this.lUnits.Enabled =
                    this.numSignalHigh.Enabled = this.numSignalLow.Enabled = this.numValueHigh.Enabled = this.numValueLow.Enabled = this.tbUnits.Enabled = mConvertEnabled;
            }
            // Each input below updates only its own cached field, and only when it raised the
            // event.
            if (sender == numSignalHigh)
            {
                this.mSignalHigh = Convert.ToDouble(numSignalHigh.Value);
            }

            if (sender == numSignalLow)
            {
                this.mSignalLow = Convert.ToDouble(numSignalLow.Value);
            }

            if (sender == numValueHigh)
            {
                this.mValueHigh = Convert.ToDouble(numValueHigh.Value);
            }

            if (sender == numValueLow)
            {
                this.mValueLow = Convert.ToDouble(numValueLow.Value);
            }

            if (sender == tbUnits)
            {
                this.mUnitsStr = tbUnits.Text;
            }
        }

        #endregion

        /// <summary>
        /// Внешний вызов метода для опроса прибора
        /// </summary>
        public void Process(out string info, out double a)
        {
            // Defaults returned when the driver lock cannot be taken within the timeout: an empty
            // caption and 0.0.
            info = string.Empty;
            a = 0.0;
            bool locked = false;

            try
            {
                if (SavedContainer<Options>.Instance.Channels.Signals[mChannel] != SignalType.None)
                {
                    // Waits on the driver lock with a timeout of 50000 and this instance's name;
                    // when it fails, nothing is read and the defaults stand.
                    if (mLibObject.Driver.Wait(50000, mLibObject.InstanceName))
                    {
                        locked = true;
                        // The driver numbers channels from 1, while mChannel is a zero-based index
                        // into the options arrays.
                        mLibObject.Driver.SelectChannel(mChannel + 1);
                        // Short pause after switching channels, before the reading command is
                        // sent.
                        Thread.Sleep(50);

                        double fvalue;

                        switch (SavedContainer<Options>.Instance.Channels.Signals[mChannel])
                        {
                            case SignalType.None:
                                info = "Нет";
                                break;
                            case SignalType.Volt:
                                // VoltRanges true selects the 0...1 V range (VOLT? MAX), false the
                                // 0...0,2 V range, as the label below shows.
                                CommandStatus res = mLibObject.Driver.GetVoltage(SavedContainer<Options>.Instance.Channels.VoltRanges[mChannel], out fvalue);
                                if (res == CommandStatus.Ok)
                                {
                                    mMonitorReadedValue = fvalue;
                                    mMonitorReadedValueChanged = true;
                                    // Units feed the label text in timerMonitor_Tick; they
                                    // describe the raw reading even when conversion changes the
                                    // returned value.
                                    mMonitorReadedUnits = HartUnits.volts;

                                    info = string.Format("Напряжение {0}, В", SavedContainer<Options>.Instance.Channels.VoltRanges[mChannel] ? "0...1" : "0...0,2");
                                    a = fvalue;

                                    // With conversion on, the caption and value are replaced by
                                    // the scaled result, but the label, chart and log still get
                                    // the raw reading.
                                    if (mConvertEnabled)
                                        ConvertValue(out info, out a);
                                }
                                else
                                    info = "error";
                                break;
                            case SignalType.Res:
                                CommandStatus res2;
                                // The three-wire flag picks GetRes3 or GetRes; both get the same
                                // range flag.
                                if (SavedContainer<Options>.Instance.Channels.ResTypeIs3[mChannel])
                                    res2 = mLibObject.Driver.GetRes3(SavedContainer<Options>.Instance.Channels.ResRanges[mChannel], out fvalue);
                                else
                                    res2 = mLibObject.Driver.GetRes(SavedContainer<Options>.Instance.Channels.ResRanges[mChannel], out fvalue);

                                if (res2 == CommandStatus.Ok)
                                {
                                    mMonitorReadedValue = fvalue;
                                    mMonitorReadedValueChanged = true;
                                    mMonitorReadedUnits = HartUnits.ohms;

                                    // Argument {1} is the wiring and {0} the range. For example,
                                    // ResRanges true and ResTypeIs3 false give "Сопротивление 4-х
                                    // пров., 0...2000, Ом".
                                    info = string.Format("Сопротивление {1}, {0}, Ом", SavedContainer<Options>.Instance.Channels.ResRanges[mChannel] ? "0...2000" : "0...400",
                                        SavedContainer<Options>.Instance.Channels.ResTypeIs3[mChannel] ? "3-х пров." : "4-х пров.");
                                    a = fvalue;

                                    if (mConvertEnabled)
                                        ConvertValue(out info, out a);
                                }
                                else
                                    info = "error";
                                break;
                            case SignalType.Curr:
                                CommandStatus res3;
                                // A true range flag reads with GetCurr and is labelled 0...20 mA;
                                // false reads with GetTCurr and is labelled 4...20 mA.
                                if (SavedContainer<Options>.Instance.Channels.CurrRanges[mChannel])
                                    res3 = mLibObject.Driver.GetCurr(out fvalue);
                                else
                                    res3 = mLibObject.Driver.GetTCurr(out fvalue);

                                if (res3 == CommandStatus.Ok)
                                {
                                    mMonitorReadedValue = fvalue;
                                    mMonitorReadedValueChanged = true;
                                    mMonitorReadedUnits = HartUnits.milliamperes;

                                    info = string.Format("Ток {0}, мА", SavedContainer<Options>.Instance.Channels.CurrRanges[mChannel] ? "0...20" : "4...20");
                                    a = fvalue;

                                    if (mConvertEnabled)
                                        ConvertValue(out info, out a);
                                }
                                else
                                    info = "error";
                                break;
                            case SignalType.TCouple:
                                // Passes the thermocouple type and the stored temperature for this
                                // channel; the caption shows only the type.
                                CommandStatus res4 = mLibObject.Driver.GetTCouple(SavedContainer<Options>.Instance.Channels.CoupleTypes[mChannel], SavedContainer<Options>.Instance.Channels.CoupleTemperatures[mChannel], out fvalue);
                                if (res4 == CommandStatus.Ok)
                                {
                                    mMonitorReadedValue = fvalue;
                                    mMonitorReadedValueChanged = true;
                                    mMonitorReadedUnits = HartUnits.Celsius;

                                    info = string.Format("Температура {0}, °C", SavedContainer<Options>.Instance.Channels.CoupleTypes[mChannel]);
                                    a = fvalue;

                                    if (mConvertEnabled)
                                        ConvertValue(out info, out a);
                                }
                                else
                                    info = "error";
                                break;
                            case SignalType.TRes:
                                CommandStatus res5;
                                // Resistance-thermometer reads pass both the range and the
                                // nominal; the three-wire flag picks GetTRes3 or GetTRes.
                                if (SavedContainer<Options>.Instance.Channels.TResTypeIs3[mChannel])
                                    res5 = mLibObject.Driver.GetTRes3(SavedContainer<Options>.Instance.Channels.TResRanges[mChannel], SavedContainer<Options>.Instance.Channels.TResNominals[mChannel], out fvalue);
                                else
                                    res5 = mLibObject.Driver.GetTRes(SavedContainer<Options>.Instance.Channels.TResRanges[mChannel], SavedContainer<Options>.Instance.Channels.TResNominals[mChannel], out fvalue);

                                if (res5 == CommandStatus.Ok)
                                {
                                    mMonitorReadedValue = fvalue;
                                    mMonitorReadedValueChanged = true;
                                    mMonitorReadedUnits = HartUnits.Celsius;

                                    info = string.Format("Температура ТС {1}, ном. {0}, °C", SavedContainer<Options>.Instance.Channels.TResNominals[mChannel], SavedContainer<Options>.Instance.Channels.TResTypeIs3[mChannel] ? "3-х пров." : "4-х пров.");
                                    a = fvalue;

                                    if (mConvertEnabled)
                                        ConvertValue(out info, out a);
                                }
                                else
                                    info = "error";
                                break;
                            case SignalType.TCJ:
                                CommandStatus res6 = mLibObject.Driver.GetTCJ(out fvalue);
                                if (res6 == CommandStatus.Ok)
                                {
                                    mMonitorReadedValue = fvalue;
                                    mMonitorReadedValueChanged = true;
                                    mMonitorReadedUnits = HartUnits.Celsius;

                                    info = string.Format("Температура ХС, °C");
                                    a = fvalue;

                                    if (mConvertEnabled)
                                        ConvertValue(out info, out a);
                                }
                                else
                                    info = "error";
                                break;
                        }

                        // locked is cleared before Release, so if Release throws, the catch block
                        // does not release a second time.
                        locked = false;
                        mLibObject.Driver.Release();
                    }
                }
                else
                    info = "Нет";
            }
            catch(Exception e)
            {
                // All errors, including driver errors, are only logged; the caller gets whatever
                // caption and value were set before the exception.
                EventLogger.Instance.Log(e);

                if (locked)
                    mLibObject.Driver.Release();
            }
        }

        private void OnClick(object sender, EventArgs e)
        {
            // A single click handler for the three buttons, branching on sender.
            if (sender == this.bSaveToFile)
            {
                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    try
                    {
                        saveFileDialog.Title = "Сохранить таблицу как...";
                        saveFileDialog.DefaultExt = ".xml";
                        saveFileDialog.CheckPathExists = true;
                        saveFileDialog.AddExtension = true;
                        saveFileDialog.Filter = "XML files (*.xml)|*.xml|CSV (разделители - запятые) (*.csv)|*.csv";
                        saveFileDialog.FilterIndex = 1; // XML

                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // The format follows the filter the user picked, not the file name's
                            // extension.
                            if (saveFileDialog.FilterIndex == 1) // XML
                            {
                                // Saving with the schema lets the load path rebuild the column
                                // types when the file is read back into the table.
                                mMonitoringTable.WriteXml(saveFileDialog.FileName, XmlWriteMode.WriteSchema);
                            }
                            else if (saveFileDialog.FilterIndex == 2) // CSV
                            {
                                using (FileStream fs = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write))
                                {
                                    using (StreamWriter sw = new StreamWriter(fs))
                                    {
                                        // Each row becomes one line of all three columns,
                                        // including the empty "preset", separated by ';' and ended
                                        // by "\n". Values are written with their default ToString
                                        // text.
                                        foreach (DataRow row in mMonitoringTable.Rows)
                                        {
                                            bool first = true;
                                            foreach (Object val in row.ItemArray)
                                            {
                                                if (first == false)
                                                    sw.Write(";");
                                                else
                                                    first = false;
                                                sw.Write(val);
                                            }
                                            sw.Write("\n");
                                        }
                                        sw.Flush();
                                        fs.Flush();
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Dialog and file errors are logged only; the user gets no message.
                        EventLogger.Instance.Log(ex);
                    }
                }
            }
            else if (sender == this.bLoadFromFile)
            {
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    try
                    {
                        openFileDialog.Title = "Добавить таблицу из файла...";
                        openFileDialog.DefaultExt = ".xml";
                        openFileDialog.CheckPathExists = true;
                        openFileDialog.CheckFileExists = true;
                        openFileDialog.AddExtension = true;
                        openFileDialog.Filter = "XML files (*.xml)|*.xml";
                        openFileDialog.FilterIndex = 1; // XML

                        if (openFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // DTDs are rejected and no external resources are resolved while the
                            // chosen file is read.
                            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                            using (XmlReader reader = XmlReader.Create(openFileDialog.FileName, readerSettings))
                            {
                                // ReadXml adds the file's rows to the rows already in the table,
                                // so a load appends to the current log instead of replacing it.
                                mMonitoringTable.ReadXml(reader);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EventLogger.Instance.Log(ex);
                    }
                }
            }
            else if (sender == this.bMonLogClear)
            {
                // The grid is bound to this table, so clearing its rows also empties the grid.
                mMonitoringTable.Rows.Clear();
            }
        }

        #region private void timerMonitor_Tick..

        /// <summary>
        /// Runs every 200 ms as set in the designer part. It does work only when Process has stored
        /// a reading since the last tick, so between reads it does nothing.
        /// </summary>
        private void timerMonitor_Tick(object sender, EventArgs e)
        {
            if (mMonitorReadedValueChanged)
            {
                // Cleared first, so a reading stored while this tick runs is picked up on the next
                // tick.
                mMonitorReadedValueChanged = false;

                    // Отображаем показания
                    {
                        // Builds a format string from the digit count. For example, with
                        // DecimalDigits 3, a raw value of 4.56789 becomes "4.568" followed by the
                        // unit name from the HartUnits converter.
                        var newTextValue = string.Format("{0:F" + SavedContainer<Options>.Instance.Monitoring.DecimalDigits.ToString() + "} {1}", Math.Round(mMonitorReadedValue, SavedContainer<Options>.Instance.Monitoring.DecimalDigits), GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(mMonitorReadedUnits));

                        lMeasMonValues.Text = newTextValue;
                    }

                    // Заносим данные в график
                    {
                        // The chart gets a point for every new reading, unlike the table below,
                        // which is throttled.
                        mSerieMon.Add(DateTime.Now, mMonitorReadedValue);
                    }

                    // Заносим данные в таблицу
                    {
                        // Logs at most once per TimeInterval seconds. With an interval of 10,
                        // readings at 0 s, 5 s and 10.2 s log rows at 0 s and 10.2 s only.
                        if (mMonitorLastLog.AddSeconds(SavedContainer<Options>.Instance.Monitoring.TimeInterval) < DateTime.Now)
                        {
                            mMonitorLastLog = DateTime.Now;

                            var roundedValue = Math.Round(mMonitorReadedValue, SavedContainer<Options>.Instance.Monitoring.DecimalDigits);

                            // Row values follow the table's column order: time, rounded raw value,
                            // empty preset.
                            mMonitoringTable.Rows.Add(DateTime.Now, roundedValue, string.Empty);
                        }
                    }
            }
        }
        #endregion

        /// <summary>
        /// Finds the two columns by the names given to them in the constructor.
        /// </summary>
        private void ControlMeasuring_Load(object sender, EventArgs e)
        {
            // Заголовок колонки "Время" будет по содержимому
            dgvMonitoringLog.Columns["timepoint"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

            // Заголовок колонки "value" будет по содержимому
            dgvMonitoringLog.Columns["value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        }

        /// <summary>
        /// Maps the raw reading linearly from the signal range onto the value range. For example,
        /// signal 4..20, value 0..100 and reading 12 give (12-4)*100/16+0 = 50.
        /// </summary>
        private void ConvertValue(out string info, out double value)
        {
            // The caption is set first, so every return path except overload carries the units
            // text.
            info = string.Format("Другое, {0}", mUnitsStr);

            try
            {
                value = (mMonitorReadedValue - mSignalLow) * (mValueHigh - mValueLow) / (mSignalHigh - mSignalLow) + mValueLow;

                // Equal signal bounds divide by zero, which in double math gives Infinity or NaN
                // rather than an exception. That case reports "overload" with 0.0.
                if (double.IsInfinity(value) || double.IsNaN(value))
                {
                    value = 0.0;
                    info = "overload";
                }
            }
            catch (Exception)
            {
                value = 0.0;
                info = "overload";
            }
        }
    }
}
