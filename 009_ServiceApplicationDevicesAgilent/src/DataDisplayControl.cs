using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.Agilent34401A
{
    /// <summary>
    /// Панель прибора в проверке: последние измеренные напряжение и ток, обновляются таймером
    /// раз в 500 мс (сам прибор опрашивает проверка).
    /// </summary>
    [ToolboxItem(false)]
    public class DataDisplayControl : UserControl
    {
        private Agilent34401A mLibObject;
        private Timer timerUpdate;
        private Label lVoltage;
        private Label lCurrent;

        public DataDisplayControl(Agilent34401A libObject)
        {
            mLibObject = libObject;
            lVoltage = new Label { Dock = DockStyle.Top, Height = 24 };
            lCurrent = new Label { Dock = DockStyle.Top, Height = 24 };
            // Top docking runs from the last added control, so lVoltage sits above lCurrent.
            Controls.Add(lCurrent);
            Controls.Add(lVoltage);
            BackColor = Color.Transparent;

            timerUpdate = new Timer { Interval = 500 };
            timerUpdate.Tick += timerUpdate_Tick;
            timerUpdate.Start();
            // One immediate update fills the labels before the first 500 ms tick.
            timerUpdate_Tick(this, EventArgs.Empty);
        }

        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // F6 and F4 give six and four decimals, e.g. 1.5 shows as "U = 1.500000 В"; the
            // decimal separator follows the current culture.
            lVoltage.Text = string.Format("U = {0:F6} В", mLibObject.VoltageDC.SubValues["Value"].Value);
            lCurrent.Text = string.Format("I = {0:F4} мА", mLibObject.CurrentDC.SubValues["Value"].Value);
        }

        protected override void Dispose(bool disposing)
        {
            timerUpdate.Stop();
            if (disposing)
                timerUpdate.Dispose();
            base.Dispose(disposing);
        }
    }
}
