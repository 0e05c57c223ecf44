using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Devices.IBTM_7M.Properties;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.IBTM_7M
{
    /// <summary>
    /// Мониторинг: раз в секунду прибор опрашивается в фоновом потоке, показания температуры,
    /// влажности и давления выводятся на экран.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlMonitoring : UserControl
    {
        private IBTM_7MLib mLibObject;
        private BackgroundWorker mWorker;
        private Timer timerMonitor;
        private TableLayoutPanel tlpValues;
        private Label lTemperature;
        private Label lHumidity;
        private Label lPressure;
        private Label lStatus;

        public static Control CreateStartPageCommandItem(EventHandler handler)
        {
            var item = new StartPageCommandItem(Resources.icon_monitoring, "Мониторинг",
                "Измерение температуры, влажности и атмосферного давления", ViewTypes.Monitoring.ToString());
            item.Name = "spci" + item.Text;
            item.TextAlign = ContentAlignment.TopLeft;
            item.TextImageRelation = TextImageRelation.ImageBeforeText;
            item.Click += handler;
            return item;
        }

        public ControlMonitoring(IBTM_7MLib libObject)
        {
            mLibObject = libObject;
            Text = "Мониторинг " + libObject.PluginInfo.Name;

            tlpValues = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            lTemperature = AddRow("Температура:", 0);
            lHumidity = AddRow("Влажность:", 1);
            lPressure = AddRow("Атмосферное давление:", 2);
            lStatus = AddRow("Состояние:", 3);
            Controls.Add(tlpValues);

            mWorker = new BackgroundWorker();
            mWorker.DoWork += (sender, e) => e.Result = mLibObject.GetValue(Variable.TemperatureId);
            mWorker.RunWorkerCompleted += mWorker_RunWorkerCompleted;

            timerMonitor = new Timer { Interval = 1000 };
            timerMonitor.Tick += timerMonitor_Tick;
            timerMonitor.Start();
        }

        private Label AddRow(string title, int row)
        {
            tlpValues.Controls.Add(new Label { Text = title, AutoSize = true }, 0, row);
            var value = new Label { Text = "***", AutoSize = true, Font = new Font(Font.FontFamily, 14F) };
            tlpValues.Controls.Add(value, 1, row);
            return value;
        }

        private void timerMonitor_Tick(object sender, EventArgs e)
        {
            // Пока идёт предыдущий опрос, тик пропускается.
            if (!mWorker.IsBusy)
                mWorker.RunWorkerAsync();
        }

        private void mWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (IsDisposed)
                return;
            if (e.Error == null && (bool)e.Result)
            {
                lTemperature.Text = string.Format("{0:F1} °C", mLibObject.Temperature.SubValues["Value"].Value);
                lHumidity.Text = string.Format("{0:F1} %", mLibObject.Humidity.SubValues["Value"].Value);
                lPressure.Text = string.Format("{0:F0} мм рт. ст.", mLibObject.Pressure.SubValues["Value"].Value);
                lStatus.Text = DateTime.Now.ToString("HH:mm:ss");
            }
            else
            {
                lStatus.Text = "нет ответа прибора";
            }
        }

        protected override void Dispose(bool disposing)
        {
            timerMonitor.Stop();
            if (disposing)
                timerMonitor.Dispose();
            base.Dispose(disposing);
        }
    }
}
