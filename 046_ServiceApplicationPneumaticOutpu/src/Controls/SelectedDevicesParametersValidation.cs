/*
 * Builds a table of configuration checks for the selected devices, shows it in a grid, and enables
 * the Next button only when no check failed. The constructor runs two checks straight away and
 * then starts a background worker that connects the devices. When the worker completes, the
 * remaining checks and the metrological margin calculation are appended, and the table is bound to
 * the grid. Each check adds one row holding a success flag, a description and a report text. Next
 * replaces the viewer's control with the CheckConditions step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ServiceApplication.Core.Plugins;
using ServiceApplication.PneumaticOutputCheck.Extensions;
using ServiceApplication.PneumaticOutputCheck.Properties;

namespace ServiceApplication.PneumaticOutputCheck.Controls
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class SelectedDevicesParametersValidation :
        UserControl, ILibraryInterfacePart
    {
        private LibCheck LibObject { get; set; }
        private ControlViewer ControlViewer { get; set; }

        /// <summary>
        /// Хранилище результатов проведения проверки.
        /// </summary>
        private DataTable TestsDataSource { get; set; }

        public SelectedDevicesParametersValidation(LibCheck libObject)
        {
            InitializeComponent();

            Text = @"Проверка конфигурации";

            // The table must exist before the first DoTestAction call, since every check adds a
            // row to it.
            InitTestsDataSource();
            LibObject = libObject;

            ControlViewer = new ControlViewer(LibObject);

            DoTestAction(LibObject.CheckSchema.GetIsSwitcherValid,
                "Проверка правильности настроек, связанных с устройством коммутации");

            DoTestAction(LibObject.CheckSchema.GetIsMinimalNeedDevicesValid,
                "Проверка наличия минимально необходимого для поверки набора приборов");

            backgroundConnecter.RunWorkerAsync();
        }

        /// <summary>
        /// Adds one row listing each checking device's value, rounded to three places. The row
        /// fails if the devices are not connected or there are no devices. Otherwise it passes only
        /// if the largest value is at most 0.4. For example, values 0.25 and 0.38 give a max of
        /// 0.38, so the row passes, and max/min lines are added because there is more than one
        /// value.
        /// </summary>
        private void ComputeAlphaP()
        {
            bool isConnected = LibObject.CheckSchema.IsAllDevicesConnected;

            List<double> alphaPList = new List<double>();

            var newRow = TestsDataSource.NewRow();

            List<string> lineItems = new List<string>();
            newRow["testDescription"] = "Вычисление метрологического запаса";
            string s;

            foreach (var checkingDevice in LibObject.CheckSchema.CheckingDeviceList)
            {
                s = (checkingDevice as ILibraryControl).InstanceName + ": ";
                if (isConnected)
                {
                    var alpha = LibObject.CheckSchema.ComputeAlphaPFor(checkingDevice);
                    s += Math.Round(alpha, 3).ToString();
                    alphaPList.Add(alpha);
                }
                else
                {
                    s += "вычисление не удалось";
                    newRow["isSuccess"] = false;
                }

                s +=".";

                lineItems.Add(s);
            }

            // With no devices, alphaPList stays empty and max stays double.MinValue, so without
            // this explicit false the later max check would pass.
            if (LibObject.CheckSchema.CheckingDeviceList.Count == 0)
            {
                lineItems.Add("Вычисление не удалось.");
                newRow["isSuccess"] = false;
            }

            double min = double.MaxValue, max = double.MinValue;
            double addValue;
            foreach (var alpha in alphaPList)
            {
                addValue = alpha;
                if (addValue < min)
                {
                    min = addValue;
                }
                if (addValue > max)
                {
                    max = addValue;
                }
            }

            // Max and min are reported only when there are at least two values, since for a single
            // value they are the same as its own line.
            if (alphaPList.Count > 1)
            {
                lineItems.Add("Максимальное значение метрологического запаса: " + max.ToString("F3"));
                lineItems.Add("Минимальное значение метрологического запаса: " + min.ToString("F3"));
            }

            // A new row's isSuccess holds DBNull, so this branch runs only when neither failure
            // case above set it.
            if (!(newRow["isSuccess"] is bool))
            {
                newRow["isSuccess"] = (max <= 0.4);
            }

            newRow["help"] = lineItems.ToLine();
            TestsDataSource.Rows.Add(newRow);
        }

        /// <summary>
        /// Invokes the check, which returns success and fills an array of message lines. ToLine
        /// joins those lines into the help column.
        /// </summary>
        private void DoTestAction(TestAction testAction, string testDescription)
        {
            DataRow newRow = TestsDataSource.NewRow();

            string[] passedOrFailedRow;
            var isSuccess = testAction.Invoke(out passedOrFailedRow);
            newRow["isSuccess"] = isSuccess;
            newRow["testDescription"] = testDescription;
            newRow["help"] = passedOrFailedRow.ToLine();

            TestsDataSource.Rows.Add(newRow);
        }

        private void InitTestsDataSource()
        {
            TestsDataSource = new DataTable("testsDataSource");
            TestsDataSource.Columns.Add(new DataColumn("isSuccess") { DataType = typeof(bool) });
            TestsDataSource.Columns.Add(new DataColumn("testDescription") { DataType = typeof(string) });
            TestsDataSource.Columns.Add(new DataColumn("help") { DataType = typeof(string) });
        }

        private void BeforeDisposing()
        {
            ControlViewer.Dispose();
        }

        /// <summary>
        /// Runs on the worker thread. If any device failed to connect, all devices are disconnected
        /// again.
        /// </summary>
        private void backgroundConnecter_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            DoTestAction(LibObject.CheckSchema.ConnectAll, "Подключение приборов");

            if (!LibObject.CheckSchema.IsAllDevicesConnected)
            {
                LibObject.CheckSchema.DisconnectAll();
            }
        }

        private void backgroundConnecter_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            DoTestAction(LibObject.CheckSchema.InitializeInputSignalControllerLoadPoints,
                "Инициализация ряда поверочных точек");

            DoTestAction(LibObject.CheckSchema.GetIsRangesCorrect, "Проверка диапазонов");

            ComputeAlphaP();

            // The table is bound only here, after every check row has been added, including the
            // one added on the worker thread.
            testDataViewTable.DataSource = TestsDataSource;
            // Matches failed rows and enables Next only when there are none. Every row gets an
            // explicit flag from DoTestAction or ComputeAlphaP.
            buttonNext.Enabled = TestsDataSource.Select("isSuccess = 'false'").Length == 0;
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            ControlViewer.Control = new CheckConditions(LibObject);
        }

        /// <summary>
        /// Draws column 0 as a passed or cross icon based on the bound row's isSuccess. Other
        /// columns, and rows the IsGetItemEnabled extension rejects, are left as they are.
        /// </summary>
        private void testDataViewTable_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex != 0)
            {
                return;
            }

            if (!testDataViewTable.Rows[e.RowIndex].IsGetItemEnabled())
            {
                return;
            }

            var row = testDataViewTable.Rows[e.RowIndex].GetDataRow();
            if ((bool)row["isSuccess"])
            {
                e.Value = Properties.Resources.icon_passed;
            }
            else
            {
                e.Value = Properties.Resources.icon_cross;
            }
        }

        /// <summary>
        /// Disposes the viewer when the control returns from the stack. BeforeDisposing does the
        /// same on Dispose.
        /// </summary>
        public void PrepareControlBackFromStack()
        {
            ControlViewer.Dispose();
        }

        public void RevokeControlFromInterface()
        {
        }

        [Obsolete("Не реализован")]
        public void InitializeData()
        {
        }
    }
}
