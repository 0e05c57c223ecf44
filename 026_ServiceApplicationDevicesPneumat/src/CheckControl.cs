/*
 * Runs an interactive check of a pneumatic output transducer. It builds a table of load points
 * from the library object's load series XML, shows live input and output pressures, and writes
 * measured values into the current row when a point is fixed. A Tasker built over this control is
 * given four task-creating methods; each returns either null or a Task whose delegate updates the
 * controls. Controller monitoring and the ready-delay countdown take turns: a ready controller
 * starts the countdown, and fixing a point switches back to monitoring. Once the check counts as
 * complete, the end monitor aborts the controller and saves. Zeroing of the two measurers runs on
 * background threads, one per measurer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using ServiceApplication.Check.Common;
using ServiceApplication.Check.Common.DataViewFactories;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.PneumaticOutputTransduser.MetrologyPart;
using ServiceApplication.Types;
using ServiceApplication.Types.Classes;
using ServiceApplication.Devices.PneumaticOutputTransduser.Properties;

namespace ServiceApplication.Devices.PneumaticOutputTransduser
{
    [ToolboxItem(false)]
    public partial class CheckControl : UserControl
    {             
        /// <summary>
        /// Supplies the points table, check state data, units and device ranges that every method
        /// here reads; set once in the constructor.
        /// </summary>
        private PneumaticOutputTransduserLib LibObject { get; set; }
        /// <summary>
        /// Holds the four task-creating methods registered in InitTasker; which of them produce
        /// tasks is switched through their senders' IsTaskCreatingEnabled flags.
        /// </summary>
        private Tasker Tasker { get; set; }
        /// <summary>
        /// Background thread currently zeroing the input measurer, or null when none runs; a click
        /// starts a new thread only while this is null.
        /// </summary>
        private Thread SetInputZeroThread { get; set; }
        /// <summary>
        /// Guards SetInputZeroThread between the click handler and BeforeDisposing.
        /// </summary>
        private object SetInputZeroLocker { get; set; }
        /// <summary>
        /// Same pair as the input zeroing thread and its locker, for the output measurer.
        /// </summary>
        private Thread SetOutputZeroThread { get; set; }
        private object SetOutputZeroLocker { get; set; }
        /// <summary>
        /// Input value shown on the previous display update, compared with the new value to pick
        /// the arrow. It starts at 0, so a first reading farther than StabilityDifference from zero
        /// shows an arrow.
        /// </summary>
        private double PreviousInputSignalLoadPoint { get; set; }
        /// <summary>
        /// Moment the input controller was last seen ready; the ready-delay countdown measures
        /// elapsed time from here.
        /// </summary>
        private DateTime DelayViewStartTime { get; set; }
        /// <summary>
        /// Each of these three lockers is held by its own task-creating method, and bFixPoint_Click
        /// holds all three together, so those locked bodies cannot run while a point is being
        /// written.
        /// </summary>
        private object ControllerMonitoringLocker { get; set; }
        private object ReadyDelayInformationLocker { get; set; }
        private object CheckEndMonitoringLocker { get; set; }
        /// <summary>
        /// Read by the end-of-check monitor and passed into PointFixedEventArgs when a point is
        /// fixed.
        /// </summary>
        private bool IsCheckCompleted
        {
            get
            {
                // The check counts as complete when no row is left without an error value, or when
                // the state is Completed (set when the check is stopped); an empty table also counts as complete.
                return LibObject.PointsDataTable.Select("error is null").Length == 0 || LibObject.State == CurrentCheckState.Completed;
            }
        }
        /// <summary>
        /// Cleared when the check is saved.
        /// </summary>
        private Queue<MetrologyCalculator> StoredMetrologyCalculators { get; set; }
        /// <summary>
        /// Sized to one slot per table row in the constructor, after InitPointsDataTable has filled
        /// the table.
        /// </summary>
        private MetrologyCalculator[] MetrologyCalculators { get; set; }
        /// <summary>
        /// Stops the same completed check from being saved twice; reset to false after each fixed
        /// point so the next completion saves again.
        /// </summary>
        private bool IsCheckSaved { get; set; }
        /// <summary>
        /// Counts consecutive display updates without input movement, capped at
        /// INPUT_SIGNAL_NONE_DIRECTION_BORDER.
        /// </summary>
        private int InputSignalWasNotChangedCount { get; set; }

        /// <summary>
        /// Milliseconds a zeroing thread waits to get the shared measurer before giving up without
        /// zeroing.
        /// </summary>
        public const int WAIT_MILLISECONDS_TIMEOUT = 3000;
        /// <summary>
        /// Number of consecutive steady readings after which the direction arrow is cleared; a
        /// single Up or Down reading restarts the count from zero.
        /// </summary>
        public const int INPUT_SIGNAL_NONE_DIRECTION_BORDER = 20;
        /// <summary>
        /// Order matters here: InitializeComponent creates the controls, InitPointsDataTable must
        /// fill the table before the calculator array is sized from its row count, and InitTasker
        /// comes last because its task methods use the lockers, units and table set above.
        /// </summary>
        public CheckControl(PneumaticOutputTransduserLib libObject)
        {
            InitializeComponent();            
            LibObject = libObject;
            this.SetInputZeroLocker = new object();
            this.SetOutputZeroLocker = new object();
            this.InputSignalWasNotChangedCount = 0;
            this.ReadyDelayInformationLocker = new object();
            this.ControllerMonitoringLocker = new object();
            this.CheckEndMonitoringLocker = new object();
            this.IsCheckSaved = false;
            InitPointsDataTable();
            this.MetrologyCalculators = new MetrologyCalculator[LibObject.PointsDataTable.Rows.Count];
            InitPointsViewTable();
            lPressureMeasured.Text = LibObject.Units;
            lPressureTransducer.Text = LibObject.Units;
            // Bitwise test: each zero button is enabled only when the Zero flag is set in that
            // measurer's abilities, whatever other flags are present.
            bSetInputZero.Enabled = (LibObject.CheckStateData.InputSignalMeasurer.Abilities & DeviceAbilities.Zero) == DeviceAbilities.Zero;
            bSetOutputZero.Enabled = (LibObject.CheckStateData.OutputSignalMeasurer.Abilities & DeviceAbilities.Zero) == DeviceAbilities.Zero;
            this.PreviousInputSignalLoadPoint = 0;
            // Initial countdown origin; it is reset each time controller monitoring sees the
            // controller ready.
            this.DelayViewStartTime = DateTime.Now;
            this.StoredMetrologyCalculators = new Queue<MetrologyCalculator>();
            InitTasker();
        }
        /// <summary>
        /// Registers all four methods with task creation off by default, then turns on the live
        /// display and the end-of-check monitor for good. StartControllerMonitoring turns on
        /// controller monitoring and leaves the ready-delay countdown off until the controller
        /// reports ready.
        /// </summary>
        private void InitTasker()
        {
            this.Tasker = new Tasker(this);
            this.Tasker.DefaultIsTaskCreatingEnabled = false;
            this.Tasker.Add(viewStoredMeasuringInformation_TaskCreatingMethod);
            this.Tasker.Add(viewReadyDelayInformation_TaskCreatingMethod);
            this.Tasker.Add(controllerMonitoring_TaskCreatingMethod);
            this.Tasker.Add(checkEndMonitiring_TaskCreatingMethod);
            this.Tasker.GetTaskSender(viewStoredMeasuringInformation_TaskCreatingMethod).IsTaskCreatingEnabled = true;
            this.Tasker.GetTaskSender(checkEndMonitiring_TaskCreatingMethod).IsTaskCreatingEnabled = true;
            StartControllerMonitoring();
        }
        /// <summary>
        /// Columns are built by hand with AutoGenerateColumns off, through a factory wrapped in the
        /// read-only and sortable decorators with NotSortable mode. The value, signal, output and
        /// error headers get the check's unit name and variation gets %. Binding to PointsDataTable
        /// comes last so the grid shows these columns and not generated ones.
        /// </summary>
        private void InitPointsViewTable()
        {
            pointsViewTable.AutoGenerateColumns = false;
            DataViewColumnFactory columnFactory = new ReadOnlyDataViewColumnFactoryDecorator(new SortableDataViewColumnFactoryDecorator(new DataViewColumnFactory(), DataGridViewColumnSortMode.NotSortable));
            pointsViewTable.Columns.AddRange(new DataGridViewColumn[] {
                                               columnFactory.GetDataGridViewColumn(CreatingColumnTypes.PointValue, null),
                                               columnFactory.GetDataGridViewColumn(CreatingColumnTypes.StandartValue,
                                                                                 GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(LibObject.CheckData.CommonInfo.Units)),
                                               columnFactory.GetDataGridViewColumn(CreatingColumnTypes.StandartSignal,
                                                                                 GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(LibObject.CheckData.CommonInfo.Units)),
                                               columnFactory.GetDataGridViewColumn(CreatingColumnTypes.OutputValue,
                                                                                 GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(LibObject.CheckData.CommonInfo.Units)),
                                               columnFactory.GetDataGridViewColumn(CreatingColumnTypes.Error,
                                                                                 GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(LibObject.CheckData.CommonInfo.Units)),
                                               columnFactory.GetDataGridViewColumn(CreatingColumnTypes.Variation, "%")
                                           });
            this.pointsViewTable.DataSource = LibObject.PointsDataTable;
        }
        /// <summary>
        /// Fills PointsDataTable with one row per child of the first subrange node, in order and
        /// numbered from 0, each holding the device id and point value with the five result columns
        /// null. When data/range has back set, the points are appended again in reverse without the
        /// last one; e.g. points 0, 50, 100 give rows 0, 50, 100, 50, 0. A point's forward and
        /// return rows then share its value, which bFixPoint_Click uses to compute variation.
        /// </summary>
        private void InitPointsDataTable() 
        {
            XmlNode subrange = LibObject.PressureVariable.XmlLoadSeries.SelectSingleNode("//subrange");
            XmlNode range = LibObject.PressureVariable.XmlLoadSeries.SelectSingleNode("data/range");
            // Parsed with the invariant culture, so the XML must use a dot decimal separator and
            // true or false for back.
            bool back = Convert.ToBoolean(range.Attributes["back"].Value, CultureInfo.InvariantCulture);
            int i = 0;
            // Clearing first lets the table be rebuilt without rows left over from an earlier
            // check.
            LibObject.PointsDataTable.Clear();
            for (int j = 0; j < subrange.ChildNodes.Count; j++)
            {
                LibObject.PointsDataTable.Rows.Add(LibObject.CheckData.CommonInfo.DeviceId, i++,
                                                   Convert.ToDouble(subrange.ChildNodes[j].InnerText, CultureInfo.InvariantCulture),
                                                   DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
            }

            if (back)
            {
                // Starts at Count - 2 so the turning point is not repeated; with a single point
                // nothing is appended.
                for (int j = subrange.ChildNodes.Count - 2; j >= 0; j--)
                {
                    LibObject.PointsDataTable.Rows.Add(LibObject.CheckData.CommonInfo.DeviceId, i++,
                                                       Convert.ToDouble(subrange.ChildNodes[j].InnerText, CultureInfo.InvariantCulture),
                                                       DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);
                }
            }
        }
        /// <summary>
        /// Called from Dispose before the components are released. The Tasker is disposed first so
        /// no more tasks are created, then each zeroing thread still present gets up to 5 seconds
        /// to finish before it is aborted.
        /// </summary>
        private void BeforeDisposing()
        {
            this.Tasker.Dispose();
            lock (this.SetInputZeroLocker)
            {
                if (this.SetInputZeroThread != null)
                {
                    this.SetInputZeroThread.Join(5000);
                    if (this.SetInputZeroThread.IsAlive)
                    {
                        this.SetInputZeroThread.Abort();                        
                    }
                }
            }
            lock (this.SetOutputZeroLocker)
            {
                if (this.SetOutputZeroThread != null)
                {
                    this.SetOutputZeroThread.Join(5000);
                    if (this.SetOutputZeroThread.IsAlive)
                    {
                        this.SetOutputZeroThread.Abort();                        
                    }
                }
            }
        }
        /// <summary>
        /// Classifies movement with a dead band of StabilityDifference: with a band of 0.05, going
        /// from 10.00 to 10.04 gives None and to 10.06 gives Up. A change exactly equal to the band
        /// also gives None.
        /// </summary>
        private SignalDirectionTracker.Direction GetSignalDirection(double signalValue, double previousSignalValue)
        {
            if (signalValue - previousSignalValue < -LibObject.StabilityDifference)
            {
                return SignalDirectionTracker.Direction.Down;
            }
            if (signalValue - previousSignalValue > LibObject.StabilityDifference)
            {
                return SignalDirectionTracker.Direction.Up;
            }
            return SignalDirectionTracker.Direction.None;
        }
        /// <summary>
        /// Any movement resets the steady counter and shows an up or down arrow at once. The arrow
        /// is kept through steady readings and removed only after
        /// INPUT_SIGNAL_NONE_DIRECTION_BORDER of them in a row, so a short pause keeps the last
        /// arrow.
        /// </summary>
        private void ViewInputSignalDirection(SignalDirectionTracker.Direction inputSignalDirection)
        {
            switch (inputSignalDirection)
            {
                case SignalDirectionTracker.Direction.Up:
                    {
                        this.InputSignalWasNotChangedCount = 0;
                        this.lMeasuredValues.Image = Resources.arrow_up;
                        break;
                    }
                case SignalDirectionTracker.Direction.Down:
                    {
                        this.InputSignalWasNotChangedCount = 0;
                        this.lMeasuredValues.Image = Resources.arrow_down;
                        break;
                    }
                default:
                    {
                        // The cap keeps the counter from growing without bound over a long steady
                        // period.
                        if (this.InputSignalWasNotChangedCount < INPUT_SIGNAL_NONE_DIRECTION_BORDER)
                        {
                            this.InputSignalWasNotChangedCount++;
                        }
                        if (this.InputSignalWasNotChangedCount >= INPUT_SIGNAL_NONE_DIRECTION_BORDER)
                        {
                            this.lMeasuredValues.Image = null;
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Switches from the countdown back to waiting for the controller by toggling both senders,
        /// so of these two methods only controller monitoring creates tasks.
        /// </summary>
        private void StartControllerMonitoring() 
        {
            this.Tasker.GetTaskSender(viewReadyDelayInformation_TaskCreatingMethod).IsTaskCreatingEnabled = false;
            this.Tasker.GetTaskSender(controllerMonitoring_TaskCreatingMethod).IsTaskCreatingEnabled = true;
        }
        /// <summary>
        /// The opposite switch, made when the controller reports ready.
        /// </summary>
        private void StartReadyDelayViewing() 
        {
            this.Tasker.GetTaskSender(controllerMonitoring_TaskCreatingMethod).IsTaskCreatingEnabled = false;
            this.Tasker.GetTaskSender(viewReadyDelayInformation_TaskCreatingMethod).IsTaskCreatingEnabled = true;
        }
        /// <summary>
        /// Builds a calculator from the most recently stored input and output load points, both
        /// converted into the check's units, together with the input URV and LRV and the output URV
        /// and LRV converted from kilopascals into the same units. A new calculator is made on
        /// every call, so both the display and fixed values use the latest stored readings.
        /// </summary>
        private MetrologyCalculator CreateCurrentMetrologyCalculator()
        {
            LoadPoint convertedInputSignalLoadPoint = UnitsConvertor.Convert(LibObject.StoredInputSignalLoadPoint, LibObject.CheckData.CommonInfo.Units);
            LoadPoint convertedOutputSignalLoadPoint = UnitsConvertor.Convert(LibObject.StoredOutputSignalLoadPoint, LibObject.CheckData.CommonInfo.Units);
            return new MetrologyCalculator(convertedInputSignalLoadPoint.Value, 
                                           convertedOutputSignalLoadPoint.Value,                                                    
                                           LibObject.CheckData.CommonInfo.URV,
                                           LibObject.CheckData.CommonInfo.LRV,
                                           UnitsConvertor.Convert(LibObject.OutputUrv, HartUnits.kilopascals, LibObject.CheckData.CommonInfo.Units),
                                           UnitsConvertor.Convert(LibObject.OutputLrv, HartUnits.kilopascals, LibObject.CheckData.CommonInfo.Units));                
        }
        /// <summary>
        /// Returns false for a row not bound to a DataRowView. When the row already has a fixed
        /// standartValue and the check is manual, the operator is asked before overwriting, and
        /// Cancel, the default button, returns false. In autocheck a fixed row is overwritten
        /// without asking.
        /// </summary>
        private bool GetIsPointFixingEnabled(DataRowView dataRowView)
        {
            bool result = dataRowView != null;
            if (result && dataRowView["standartValue"] != DBNull.Value && !LibObject.CheckStateData.Autocheck)
            { 
                if (MessageBox.Show(LibObject.HostWindow.Win, "Текущая точка уже зафиксирована. Перезаписать результаты измерений?",
                                "Внимание", MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                { 
                    return false;
                }
            }
            return result;
        }
        #region Роутины
        /// <summary>
        /// The calculation runs when the Task is created; only the display update runs inside its
        /// delegate. Percent of range is 100 × (input − LRV) / InputRange; e.g. LRV 20, range 80
        /// and input 60 give 50.000. The delegate also updates the direction arrow and then keeps
        /// this input for the next comparison.
        /// </summary>
        private Task viewStoredMeasuringInformation_TaskCreatingMethod()
        {
            MetrologyCalculator metrologyCalculator = CreateCurrentMetrologyCalculator();
            double percentUrv = 100 * (metrologyCalculator.StandartInputSignalValue - metrologyCalculator.InputLrv) / metrologyCalculator.InputRange;
            return new Task(delegate(Control executer) 
            {
                tbInputSignal.Text = string.Format("{0:F3}", metrologyCalculator.StandartInputSignalValue);
                tbOutputSignal.Text = string.Format("{0:F3}", metrologyCalculator.StandartOutputSignalValue);
                textBoxComputedOutputSignal.Text = string.Format("{0:F3}", metrologyCalculator.ComputeStandartOutputSignalValue());
				tbPercentUrv.Text = string.Format("{0:F3}", percentUrv);
                this.lMeasuredValues.Text = string.Format("{0:F3} {1}\n{2:F3} {3}\n{4:F3} %",
                                                                    metrologyCalculator.StandartInputSignalValue, LibObject.Units,
                                                                    metrologyCalculator.StandartOutputSignalValue, LibObject.Units,
                                                                    metrologyCalculator.ComputeRelativeAccuracy());
                ViewInputSignalDirection(GetSignalDirection(metrologyCalculator.StandartInputSignalValue, this.PreviousInputSignalLoadPoint));
    		    // Stored after the comparison so the next update measures change against this
    		    // reading.
    		    this.PreviousInputSignalLoadPoint = metrologyCalculator.StandartInputSignalValue;
            });
        }
        /// <summary>
        /// Does nothing unless an input controller is present and the check is in ReadData. Until
        /// ReadyDelay seconds have passed since the controller became ready, it disables bFixPoint
        /// and shows the rounded seconds left, e.g. ReadyDelay 10 and 3.4 s elapsed show 7. After
        /// that it enables the button; in autocheck with a computer-controlled controller it also
        /// stops its own task creation and clicks the button, which fixes the point and returns to
        /// controller monitoring.
        /// </summary>
        private Task viewReadyDelayInformation_TaskCreatingMethod()
        {
            lock (this.ReadyDelayInformationLocker)
            {
                if (LibObject.CheckStateData.InputSignalController.Enum != null && LibObject.State == CurrentCheckState.ReadData)
                {
                    TimeSpan timeSpan = DateTime.Now - this.DelayViewStartTime;
                    if (timeSpan > TimeSpan.FromSeconds(LibObject.CheckStateData.ReadyDelay))
                    {
                        // Automatic fixing needs both the autocheck setting and the
                        // ComputerControlled ability flag; otherwise the operator must click.
                        bool isAutoCheck = LibObject.CheckStateData.Autocheck && (LibObject.CheckStateData.InputSignalController.Abilities & DeviceAbilities.ComputerControlled) == DeviceAbilities.ComputerControlled;
                        if (isAutoCheck)
                        {
                            // Turned off here, before the Task runs, so no further
                            // enable-and-click tasks are created for this ready period.
                            this.Tasker.GetTaskSender(viewReadyDelayInformation_TaskCreatingMethod).IsTaskCreatingEnabled = false;
                        }
                        // Checking Enabled stops the same enabling Task from being created on
                        // every pass once the button is already on.
                        if (!bFixPoint.Enabled)
                        {
                            return new Task(delegate(Control executer)
                            {
                                bFixPoint.Text = "Зафиксировать точку";
                                bFixPoint.Enabled = true;
                                if (isAutoCheck)
                                {
                                    bFixPoint.PerformClick();
                                    // PerformClick raises Click synchronously, so the point is
                                    // already fixed here; the button then stays disabled until the
                                    // next ready period.
                                    bFixPoint.Enabled = false;
                                }
                            });
                        }
                    }
                    else
                    {
                        return new Task(delegate(Control executer)
                        {
                            bFixPoint.Enabled = false;
                            bFixPoint.Text = string.Format("Зафиксировать точку ({0})", Math.Round(LibObject.CheckStateData.ReadyDelay - timeSpan.TotalSeconds));
                        });
                    }
                }
                return null;
            }  
        }
        /// <summary>
        /// Polls the input controller's Ready flag; when it is set, the countdown origin is reset
        /// and control passes to the ready-delay method. This method never produces a UI Task.
        /// </summary>
        private Task controllerMonitoring_TaskCreatingMethod()
        {
            lock (this.ControllerMonitoringLocker)
            {
                if (LibObject.CheckStateData.InputSignalController.Ready)
                {
        	        this.DelayViewStartTime = DateTime.Now;
        	        StartReadyDelayViewing();
                }
            }
            return null;
        }
        /// <summary>
        /// Saves once per completion: when IsCheckCompleted is true and nothing was saved since the
        /// last fixed point, it aborts the input controller, saves through LibObject, clears the
        /// stored calculators and sets IsCheckSaved. The save runs in the calling thread; only the
        /// label showing the save time goes through the returned Task.
        /// </summary>
        private Task checkEndMonitiring_TaskCreatingMethod()
        {
            Task result = null;
            lock (this.CheckEndMonitoringLocker)
            {
                if (this.IsCheckCompleted && !this.IsCheckSaved)
                {
                    LibObject.CheckStateData.InputSignalController.Abort();
                    LibObject.SaveCheck();
                    this.StoredMetrologyCalculators.Clear();
                    IsCheckSaved = true;
                    if (result == null)
                    {
                        result = new Task(delegate(Control executer)
                        {
                             lLastCheckSave.Text = string.Format("Последнее сохранение поверки: {0}", DateTime.Now);
                        });
                    }
                    return result;
                }              
            }
            return null;
        }
        #endregion
        /// <summary>
        /// Moves the grid's current cell to the row whose point is nearest the given load point,
        /// converted into the check's units. Without a range node nothing happens, and a missing
        /// back attribute counts as true. With back, the middle row Count/2 is always a candidate,
        /// earlier rows only when reverse is false, later rows only when it is true; e.g. rows 0,
        /// 50, 100, 50, 0 with value 48 and reverse true choose row 3. Ties keep the earlier row
        /// because only a strictly smaller distance replaces it.
        /// </summary>
        internal void SetControlValue(LoadPoint point, bool reverse)
        {
            XmlDocument xmlLoadSeries = LibObject.PressureVariable.XmlLoadSeries;
            XmlNode rangeNode = xmlLoadSeries.SelectSingleNode("//range");
            if (rangeNode != null)
            {
                bool back = true;
                if (rangeNode.Attributes["back"] != null)
                {
                    back = Convert.ToBoolean(rangeNode.Attributes["back"].Value);
                }
                double value = UnitsConvertor.Convert(point, LibObject.CheckData.CommonInfo.Units).Value;
                // Starting at double.MaxValue lets the first candidate row be taken.
                double deltaPoint = double.MaxValue;
                int index = -1;
                double loadPointValue;
                foreach (DataGridViewRow row in pointsViewTable.Rows)
                {
                    loadPointValue = Convert.ToDouble(row.Cells["point"].Value);
                    if (back)
                    {
                        if (row.Index == pointsViewTable.Rows.Count / 2)
                        {
                            if (deltaPoint > Math.Abs(value - loadPointValue))
                            {
                                deltaPoint = Math.Abs(value - loadPointValue);
                                index = row.Index;
                            }
                        }
                        else
                        {
                            if (row.Index > pointsViewTable.Rows.Count / 2)
                            {
                                if (reverse && deltaPoint > Math.Abs(value - loadPointValue))
                                {
                                    deltaPoint = Math.Abs(value - loadPointValue);
                                    index = row.Index;
                                }
                            }
                            else
                            {
                                if (!reverse && deltaPoint > Math.Abs(value - loadPointValue))
                                {
                                    deltaPoint = Math.Abs(value - loadPointValue);
                                    index = row.Index;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (deltaPoint > Math.Abs(value - loadPointValue))
                        {
                            deltaPoint = Math.Abs(value - loadPointValue);
                            index = row.Index;
                        }
                    }
                }

                // index stays -1 when the grid offers no candidate rows, and the selection is left
                // as it was.
                if (index >= 0)
                {
                    pointsViewTable.CurrentCell = pointsViewTable[0, index];
                }
            }
        }
        #region Инициализация контролов
        /// <summary>
        /// Delete is always marked handled, so the grid's own deletion does not run. After
        /// confirmation each selected row has its five result cells set to null and their error
        /// texts cleared. An exception on one row is swallowed so the remaining rows are still
        /// cleared.
        /// </summary>
        void pointsViewTable_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                if (pointsViewTable.SelectedRows != null)
                {
                    if (MessageBox.Show(LibObject.HostWindow.Win, "Вы действительно хотите удалить?",
                                "Внимание", MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Cancel)
                    {
                        foreach (DataGridViewRow row in pointsViewTable.SelectedRows)
                        {
                            try
                            {
                                pointsViewTable["standartSignal", row.Index].Value = DBNull.Value;
                                pointsViewTable["electricValue", row.Index].Value = DBNull.Value;
                                pointsViewTable["standartValue", row.Index].Value = DBNull.Value;
                                pointsViewTable["error", row.Index].Value = DBNull.Value;
                                pointsViewTable["variation", row.Index].Value = DBNull.Value;
                                pointsViewTable["standartSignal", row.Index].ErrorText = string.Empty;
                                pointsViewTable["electricValue", row.Index].ErrorText = string.Empty;
                                pointsViewTable["standartValue", row.Index].ErrorText = string.Empty;
                                pointsViewTable["error", row.Index].ErrorText = string.Empty;
                                pointsViewTable["variation", row.Index].ErrorText = string.Empty;
                                // Clearing a row during a running check leaves the state
                                // unchanged; otherwise the check returns to NotCompleted.
                                if (LibObject.State != CurrentCheckState.ReadData)
                                {
                                    LibObject.State = CurrentCheckState.NotCompleted;
                                }
                            }
                            catch
                            {}
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handling DataError shows the grid's binding or parse errors in a box owned by the host
        /// window instead of the grid's default dialog.
        /// </summary>
        private void pointsViewTable_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            MessageBox.Show(LibObject.HostWindow.Win, e.Exception.Message, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Takes all three monitoring locks in a fixed order so no monitoring, countdown or save
        /// body runs while the row is written. Values are rounded before storage: input to 3
        /// places, computed and measured outputs to 4, error to 3. The row is then validated, the
        /// point-fixed event is raised with the current completion state, IsCheckSaved is reset so
        /// the end monitor saves again, and controller monitoring restarts even when fixing was
        /// declined.
        /// </summary>
        private void bFixPoint_Click(object sender, EventArgs e)
        {
            lock (this.ControllerMonitoringLocker)
            {
                lock (this.ReadyDelayInformationLocker) 
                {
                    lock (this.CheckEndMonitoringLocker) 
                    {  
                        if (pointsViewTable.CurrentRow != null) 
                        { 
                            DataRowView dataRowView = pointsViewTable.CurrentRow.DataBoundItem as DataRowView;
                            if (GetIsPointFixingEnabled(dataRowView))
                            {
                                 MetrologyCalculator metrologyCalculator = CreateCurrentMetrologyCalculator();
                                 DataRow dataRow = dataRowView.Row;
                                 dataRow["standartValue"] = Math.Round(metrologyCalculator.StandartInputSignalValue, 3);
                                 dataRow["standartSignal"] = Math.Round(metrologyCalculator.ComputeStandartOutputSignalValue(), 4);
                                 dataRow["electricValue"] = Math.Round(metrologyCalculator.StandartOutputSignalValue, 4);
                                 dataRow["error"] = Math.Round(metrologyCalculator.ComputeRelativeAccuracy(), 3);
                                 // Finds every row with the same point value; the check below
                                 // takes this row as the return pass when it comes second of
                                 // exactly two matches.
                                 DataRow[] rows = LibObject.PointsDataTable.Select(string.Format("point = '{0}'", (double)dataRow["point"]));
                                 if (rows.Length == 2 && rows[1] == dataRow && rows[0]["error"] != DBNull.Value)
                                 {
                                     // Variation is the absolute difference of the forward point's
                                     // fixed error and the return point's current error; e.g.
                                     // forward error 0.120 and return error 0.050 give 0.070. An
                                     // unfixed forward point leaves the variation at zero below.
                                     dataRow["variation"] = Math.Round(Math.Abs((double)rows[0]["error"] - metrologyCalculator.ComputeRelativeAccuracy()), 3);
                                 }
                                 else 
                                 {
                                     dataRow["variation"] = 0;
                                 }
                                 LibObject.ValidateRow(pointsViewTable.CurrentRow);
                                 LibObject.OnPointFixedInternal(new PointFixedEventArgs(IsCheckCompleted, (double)dataRow["point"], LibObject.PressureVariable.UsedUnits));
                                 this.IsCheckSaved = false;
                            }
                            StartControllerMonitoring();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Starts at most one zeroing thread at a time; a click while one runs is ignored. The
        /// thread waits up to WAIT_MILLISECONDS_TIMEOUT for the pressure measurer under this
        /// plugin's name, zeroes it and releases it, and if the wait fails nothing is zeroed.
        /// Either way it sets SetInputZeroThread back to null so a later click can start again.
        /// </summary>
        private void bSetInputZero_Click(object sender, EventArgs e)
        {
            lock (this.SetInputZeroLocker)
            {
                if (SetInputZeroThread == null)
                { 
                    SetInputZeroThread = new Thread(delegate()  {
                        if (LibObject.CheckStateData.WaitPressureMeasurer(WAIT_MILLISECONDS_TIMEOUT, LibObject.PluginInfo.Name))
                        {
                            LibObject.CheckStateData.InputSignalMeasurer.SetZero(Variable.PressureId);
                            LibObject.CheckStateData.ReleasePressureMeasurer();
                        }
                        lock (this.SetInputZeroThread)
                        {
                            SetInputZeroThread = null;
                        }
                    });
                    SetInputZeroThread.Start();
                }
            }
        }
        /// <summary>
        /// Same scheme as the input zeroing, but waits for and releases the electric measurer while
        /// zeroing the output signal measurer.
        /// </summary>
        private void bSetOutputZero_Click(object sender, EventArgs e)
        {
            lock (this.SetOutputZeroLocker)
            {
                if (SetOutputZeroThread == null)
                {
                    SetOutputZeroThread = new Thread(delegate()
                    {
                        if (LibObject.CheckStateData.WaitElectricMeasurer(WAIT_MILLISECONDS_TIMEOUT, LibObject.PluginInfo.Name))
                        {
                            LibObject.CheckStateData.OutputSignalMeasurer.SetZero(Variable.PressureId);
                            LibObject.CheckStateData.ReleaseElectricMeasurer();
                        }
                        lock (this.SetOutputZeroThread)
                        {
                            this.SetOutputZeroThread = null;
                        }
                    });
                    SetOutputZeroThread.Start();
                }
            }
        }
        #endregion
    }
}
