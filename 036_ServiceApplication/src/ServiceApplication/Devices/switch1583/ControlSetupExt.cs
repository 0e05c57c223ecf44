using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Devices.switch1583.Properties;

namespace ServiceApplication.Devices.switch1583
{
    /// <summary>
    /// Настройка и проверка внешнего коммутатора: состояние гнёзд по измеренному току и их опрос.
    /// </summary>
    [ToolboxItem(false)]
    public class ControlSetupExt : UserControl
    {
        private Switch1583 mLib;
        private Label[] mLabels;
        private Button bPoll;
        private System.Windows.Forms.Timer timerUpdate;
        private Thread mThPoll;
        private bool mNeedStop;

        public ControlSetupExt(Switch1583 libObject)
        {
            mLib = libObject;
            FlowLayoutPanel flp = new FlowLayoutPanel() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            // There is one label per slot. The label index is the slot index used by Polling and
            // GetSlotState.
            mLabels = new Label[Driver1583.DriverBoard1583.SlotCount];
            for (int idx = 0; idx < mLabels.Length; idx++)
            {
                mLabels[idx] = new Label() { AutoSize = true, ImageAlign = System.Drawing.ContentAlignment.MiddleLeft, Padding = new Padding(24, 4, 0, 4) };
                flp.Controls.Add(mLabels[idx]);
            }
            bPoll = new Button() { Text = "Опросить", AutoSize = true };
            bPoll.Click += bPoll_Click;
            flp.Controls.Add(bPoll);
            Controls.Add(flp);

            // The poll thread only stores currents in mLib and never touches controls. This
            // UI-thread timer shows them every 500 ms, and the immediate call fills the labels
            // before the first tick.
            timerUpdate = new System.Windows.Forms.Timer() { Interval = 500 };
            timerUpdate.Tick += delegate { UpdateLabels(); };
            timerUpdate.Start();
            UpdateLabels();
        }

        private void UpdateLabels()
        {
            for (int idx = 0; idx < mLabels.Length; idx++)
            {
                string tip;
                switch (mLib.GetSlotState(idx, out tip))
                {
                    case SlotState.Unknown: mLabels[idx].Image = Resources.spdmcon_select_warn; break;
                    case SlotState.Empty: mLabels[idx].Image = Resources.spdmcon_select_no; break;
                    case SlotState.Normal: mLabels[idx].Image = Resources.spdmcon_select_yes; break;
                    case SlotState.ShortCircuit: mLabels[idx].Image = Resources.spdmcon_select_error; break;
                }
                // GetSlotState always sets tip, and it reads the board chosen by UseBoard.
                mLabels[idx].Text = tip;
            }
        }

        private void bPoll_Click(object sender, EventArgs e)
        {
            // Only one poll runs at a time, so clicks during a running poll are ignored.
            if (mThPoll == null || !mThPoll.IsAlive)
            {
                mThPoll = new Thread(Polling);
                mThPoll.Start();
            }
        }

        /// <summary>
        /// Опрос гнёзд внешней платы по очереди: выбор канала, измерение тока.
        /// </summary>
        private void Polling()
        {
            // This remembers whether the connection was already open. Only a connection opened
            // here is closed at the end; one opened elsewhere is left open.
            bool wasConnected = mLib.IsConnected;
            try
            {
                if (wasConnected || mLib.Connect())
                {
                    // mNeedStop is checked once per slot, so a stop request waits for at most one
                    // slot's pauses and exchange.
                    for (int idx = 0; idx < mLabels.Length && !mNeedStop; idx++)
                    {
                        // -1 marks the slot as not measured while it is being polled, so its label
                        // shows it as not polled until the new current arrives.
                        mLib.SetCurrent(true, idx, -1);
                        Thread.Sleep(200);
                        // Channels are numbered from 1 and slots from 0, so slot 0 is channel 1.
                        mLib.Driver.ExtWriteChannelNumber(idx + 1);
                        Thread.Sleep(200);
                        float i;
                        int rng;
                        // The range value rng is not used; only the current is stored.
                        mLib.Driver.ExtReadMeasI(out i, out rng);
                        mLib.SetCurrent(true, idx, i);
                    }
                    if (!wasConnected)
                        mLib.Disconnect();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole poll and is only logged, so it never escapes the
                // thread.
                Core.Logger.EventLogger.Instance.Log(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is stopped first, so no tick updates labels while the control is being
            // disposed.
            timerUpdate.Stop();
            if (mThPoll != null)
            {
                // This runs on the UI thread and blocks until Polling returns after its current
                // slot.
                mNeedStop = true;
                mThPoll.Join();
                mThPoll = null;
            }
            if (disposing)
                timerUpdate.Dispose();
            base.Dispose(disposing);
        }
    }
}
