/*
 * Shows a device's ADC zero-offset and scale values in a read-only grid. The constructor builds a
 * one-table DataSet bound to the grid and then queues a read through the ThreadWorker. The read
 * asks the driver for the ADC scale and stores the answer in mData. It then queues CoeffsToGui,
 * which refills the table from mData. GetDescriptor supplies the mode entry that names this
 * control's type.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;


namespace ServiceApplication.Devices.m520.InternalControls.Setup.CalibrationData
{
    [ToolboxItem(false)]
    public partial class ControlAdcData : UserControl
    {
        private Selroren520 mLibObject;
        private DataSet mDataset;
        private ThreadWorker mWorker;
        /// <summary>
        /// Holds the latest values read from the device; it starts as a fresh instance until the
        /// first read succeeds.
        /// </summary>
        private Driver520ServiceAnswerGetAdcScale.AdcScaleData mData;
        private IUmeasCalibrationData mCalibrationData;

        public ControlAdcData(Selroren520 libObject)
        {
            // The grid must exist before CreateDataSet binds it, and the worker must exist before
            // StartRead queues work on it.
            InitializeComponent();
            mLibObject = libObject;
            mData = new Driver520ServiceAnswerGetAdcScale.AdcScaleData();

            Text = ControlImeasData.GetDescriptor().Name;

            CreateDataSet();
            InitInfoControls();
            CreateDataStructures();

            mWorker = new ThreadWorker();

            StartRead();
        }

        /// <summary>
        /// Called from the Designer's Dispose before the base dispose, so the worker is disposed
        /// along with the control.
        /// </summary>
        private void BeforeDisposing()
        {
            mWorker.Dispose();
        }

        #region DataSet

        private void CreateDataSet()
        {
            mDataset = new DataSet("data");

            DataTable dtGroup = mDataset.Tables.Add("scale");
            dtGroup.Columns.Add("name", typeof(string));
            dtGroup.Columns.Add("value", typeof(int));

            // With auto-generation off, only the three columns added below appear, not one per
            // DataTable column.
            dgvSettings.AutoGenerateColumns = false;
            dgvSettings.Columns.Clear();
            dgvSettings.DataSource = mDataset;
            dgvSettings.DataMember = "scale";

            DataGridViewTextBoxColumn cl = new DataGridViewTextBoxColumn();
            cl.HeaderText = "Параметр";
            cl.DataPropertyName = "name";
            cl.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            cl.Name = "name";
            cl.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvSettings.Columns.Add(cl);

            cl = new DataGridViewTextBoxColumn();
            cl.HeaderText = "Значение";
            cl.DataPropertyName = "value";
            cl.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            cl.Name = "value";
            cl.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvSettings.Columns.Add(cl);

            // This column binds to the same "value" field as the one before it, formatted as at
            // least six hex digits: 255 shows as 0000FF, and a negative int such as -1 shows in
            // two's complement as FFFFFFFF.
            cl = new DataGridViewTextBoxColumn();
            cl.HeaderText = "Значение (hex)";
            cl.DataPropertyName = "value";
            cl.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            cl.Name = "valuehex";
            cl.DefaultCellStyle.Format = "X6";
            cl.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvSettings.Columns.Add(cl);
        }

        #endregion

        #region Info Controls

        private void InitInfoControls()
        {

        }

        #endregion

        private void CreateDataStructures()
        {
            mCalibrationData = new IUmeasCalibrationData();
        }

        private void CoeffsToGui()
        {
            try
            {
                DataTable dt = mDataset.Tables["scale"];
                // Clearing first makes each refresh replace the ten rows rather than append to
                // them; the rows always appear in this fixed order.
                dt.Rows.Clear();
                dt.Rows.Add("PressurePrimaryZero", mData.PressurePrimaryZero);
                dt.Rows.Add("PressurePrimaryScale", mData.PressurePrimaryScale);
                dt.Rows.Add("PressureSecondaryZero", mData.PressureSecondaryZero);
                dt.Rows.Add("PressureSecondaryScale", mData.PressureSecondaryScale);
                dt.Rows.Add("Current20Zero", mData.Current20Zero);
                dt.Rows.Add("Current20Scale", mData.Current20Scale);
                dt.Rows.Add("Voltage5Zero", mData.Voltage5Zero);
                dt.Rows.Add("Voltage5Scale", mData.Voltage5Scale);
                dt.Rows.Add("Voltage50Zero", mData.Voltage50Zero);
                dt.Rows.Add("Voltage50Scale", mData.Voltage50Scale);
            }
            catch (System.Exception ex)
            {
                // A failure here is only logged, so the grid may be left partly filled.
                EventLogger.Instance.Log(ex);
            }
        }

        private void StartRead()
        {
            // The body runs through EnqueueAsyncMethod, while the grid update is handed back
            // through EnqueueSyncMethod after the data arrives.
            mWorker.EnqueueAsyncMethod(new ThreadedMethod(() =>
            {
                Statuses.Instance.Show(1, 2, "Чтение данных...", mLibObject.StatusId);

                var ret = mLibObject.Driver.Exchange(new Driver520ServiceRequestGetAdcScale()) as Driver520ServiceAnswerGetAdcScale;

                // The answer is converted to Driver520Answer to test for success. If that test
                // fails, mData and the grid stay as they were and the status remains at step 1 of
                // 2.
                if ((Driver520Answer)ret)
                {
                    Statuses.Instance.Show(2, 2, "Чтение данных завершено", mLibObject.StatusId);
                    mData = ret.AdcData;

                    mWorker.EnqueueSyncMethod(new ThreadedMethod(() =>
                    {
                        CoeffsToGui();
                        return;
                    }));
                }

                return;
            }));
        }

        /// <summary>
        /// The descriptor passes typeof(ControlAdcData) along with the title, description and icon.
        /// </summary>
        public static ModeDescriptor GetDescriptor()
        {
            var ret = new ModeDescriptor("Параметры АЦП", "Просмотр смещения нуля и масштаба для различных каналов АЦП", Resources.icon_default, typeof(ControlAdcData));
            return ret;
        }
    }
}
