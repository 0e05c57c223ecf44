/*
 * A control for the voltage-generation mode. Changes to the set value are sent to the board
 * through the worker, while the worker's idle method polls the board for the present output and
 * shows it rounded to the chosen number of digits. Every board access takes the driver with Wait
 * and calls Release only when Wait succeeded. On disposal the settings are saved, the worker is
 * disposed and the modes are switched off.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.SignalsBoard.Classes;
using ServiceApplication.Devices.SignalsBoard.Classes.Options;
using ServiceApplication.Types;
using Options = ServiceApplication.Devices.SignalsBoard.Classes.Options.Options;

namespace ServiceApplication.Devices.SignalsBoard.InternalControls.Modes
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ControlUGen : System.Windows.Forms.UserControl, ILibraryInterfacePart
    {
        private TestSignalsBoard mLibObject;
        private ThreadWorker mWorker;

        public ControlUGen(TestSignalsBoard libObject)
        {
            InitializeComponent();
            Text = "Воспроизведение напряжения";          
            mLibObject = libObject;
            mWorker = new ThreadWorker();
            mWorker.IdleMethod = mWorkerIdle;
            LoadSettings();
           
        }

        private void BeforeDisposing()
        {
            // Settings go first, then the worker, then the off command; if the driver isn't free
            // within 5000 ms the off command is not sent.
            SaveSettings();
            mWorker.Dispose();
            if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName))
            {
                mLibObject.Driver.Exchange(new DriverUartModesRequestSetOff());
                mLibObject.Driver.Release();
            }
        }

        private void mWorkerIdle()
        {
            double value = 0;
            HartUnits units = HartUnits.volts;
            bool valueReady = false;
            // The short 500 ms wait limits how long a busy driver can hold up a poll; on timeout
            // nothing is shown this round.
            if (mLibObject.Driver.Wait(500, mLibObject.InstanceName))
            {
                DriverUartUGenAnswerGetCurrent answer = mLibObject.Driver.Exchange(new DriverUartUGenRequestGetCurrent()) as DriverUartUGenAnswerGetCurrent;
                if (answer)
                {
                    value = answer.Value;
                    valueReady = true;
                }
                // The driver is released before the label update is queued, so it isn't held while
                // that update waits.
                mLibObject.Driver.Release();
            }
            if (valueReady)
            {
                mWorker.EnqueueSyncMethod(delegate
                {
                    int digits = Convert.ToInt32(numDigits.Value);
                    // For example, 12.345678 with numDigits 3 becomes 12.346, shown with the volts
                    // unit text.
                    value = Math.Round(value, digits);
                    labelValue.Text = String.Format("{0} {1}", value,
                        GlobalEnumConverter.Conv(typeof(HartUnits)).ConvertToString(units));
                });
            }
        }

        #region ILibraryInterfacePart Members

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

        #region Plugin settings methods

        private void LoadSettings()
        {
            numDigits.AssignValue(SavedContainer<Options>.Instance.Monitoring.DecimalDigits);
            // Only numDigits is restored; this call sends numValue's current value to the board at
            // startup.
            OnValueChange(this, EventArgs.Empty);
        }

        private void SaveSettings()
        {
            SavedContainer<Options>.Instance.Monitoring.DecimalDigits= Convert.ToInt32(numDigits.Value);
            SavedContainer<Options>.Save();
        }

        #endregion

        private void OnValueChange(object sender, EventArgs e)
        {
            // Read here before queuing, so the delegate sends the value as it was when the change
            // fired.
            float value = Convert.ToSingle(numValue.Value);
            mWorker.EnqueueAsyncMethod(delegate
            {
                if (mLibObject.Driver.Wait(5000, mLibObject.InstanceName))
                {
                    mLibObject.Driver.Exchange(new DriverUartUGenRequestSetValue(value));
                    mLibObject.Driver.Release();
                }
            });
        }
    }
}
