/*
 * Shows and sets the device clock. A background worker repeatedly runs mWorkerIdle, which asks the
 * driver for the device date-time and the RTC calibration and then queues label updates through
 * EnqueueSyncMethod. All three designer buttons route to OnValueChanged, which dispatches on the
 * sender. Setting the time and writing the calibration are queued as async work on the same
 * worker. ReadCalibration instead calls the driver directly in the click handler. Dispose calls
 * BeforeDisposing first, so the worker is disposed before the child controls it updates.
 */
using System;
using System.Windows.Forms;
using ServiceApplication.Types;
using ServiceApplication.Devices.m520.Classes;
using ServiceApplication.Devices.m520.Driver;
using ServiceApplication.Devices.m520.InternalControls.Menu;
using ServiceApplication.Devices.m520.Properties;

namespace ServiceApplication.Devices.m520.InternalControls.Setup.Parts {
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ControlSetupClocks : UserControl {
        #region Поля

        private Selroren520 mLibObject;
        /// <summary>
        /// Its idle method is mWorkerIdle, and delegates that touch controls are passed to it
        /// through EnqueueSyncMethod.
        /// </summary>
        private ThreadWorker mWorker;
        /// <summary>
        /// Starts at 0, so the first reading yields a difference equal to the whole reading: a
        /// first value of 100 gives 100.
        /// </summary>
        private uint mLastControlTicks;
        /// <summary>
        /// Kept unchanged when a reading repeats. With readings 100, 100 and 130, the label shows
        /// 100, 100 and then 30.
        /// </summary>
        private uint mLastControlTicksDiff;

        #endregion

        public ControlSetupClocks(Selroren520 libObject) {
            InitializeComponent();
            mLibObject = libObject;
            this.Text = GetDescriptor().Name;
            mWorker = new ThreadWorker();
            mWorker.IdleMethod = new ThreadedMethod(mWorkerIdle);
            mLastControlTicks = 0;
            mLastControlTicksDiff = 0;
        }

        private void BeforeDisposing() {
            mWorker.Dispose();
        }

        #region Код мастера
        private void mWorkerIdle() {

            // The answer is tested directly in the if, so its type must supply a conversion to
            // bool. The labels change only when that test passes.
            var answerGetDateTime = mLibObject.Driver.Exchange(new Driver520ServiceRequestGetDateTime()) as Driver520ServiceAnswerGetDateTime;
            // The PC time is taken right after the exchange, so the two labels show times read
            // close together.
            DateTime currentPcTime = DateTime.Now;
            if (answerGetDateTime) {
                mWorker.EnqueueSyncMethod(delegate() {
                    lDeviceTime.Text = String.Format("{0:yyyy.MM.dd - HH:mm:ss}", answerGetDateTime.Value);
                    lComputerTime.Text = String.Format("{0:yyyy.MM.dd - HH:mm:ss}", currentPcTime);
                });
            }

            var answerGetRtcCalibration = mLibObject.Driver.Exchange(new Driver520ServiceRequestGetRtcCalibration()) as Driver520ServiceAnswerGetRtcCalibration;
            if (answerGetRtcCalibration) {
                // The difference is recomputed only when the ticks value changes; otherwise the
                // label keeps showing the previous difference.
                if (mLastControlTicks != answerGetRtcCalibration.ControlTicks) {
                    mLastControlTicksDiff = answerGetRtcCalibration.ControlTicks - mLastControlTicks;
                    mLastControlTicks = answerGetRtcCalibration.ControlTicks;
                }
                mWorker.EnqueueSyncMethod(delegate() {
                    labelControlTicks.Text = Convert.ToString(mLastControlTicksDiff);
                });
            }
        }
        #endregion

        private void OnValueChanged(object sender, EventArgs e) {
            if (sender == bSetComputerTime) {
                WriteTime();
            }
            if (sender == buttonReadCalibration) {
                ReadCalibration();
            }

            if (sender == buttonWriteCalibration) {
                WriteCalibration();
            }
        }


        private void WriteTime() {
            mWorker.EnqueueAsyncMethod(delegate() {
                // The time sent is the PC time plus 1000 ms, taken on the worker when the job runs
                // rather than at the moment of the click.
                DateTime currentPcTime = DateTime.Now.AddMilliseconds(1000);
                mLibObject.Driver.Exchange(new Driver520ServiceRequestSetDateTime(currentPcTime));
            });
        }

        /// <summary>
        /// The exchange runs on the click handler's thread; only the assignment to the numeric
        /// boxes is queued.
        /// </summary>
        private void ReadCalibration() {

            var answerGetRtcCalibration = mLibObject.Driver.Exchange(new Driver520ServiceRequestGetRtcCalibration()) as Driver520ServiceAnswerGetRtcCalibration;
            if (answerGetRtcCalibration) {
                mWorker.EnqueueSyncMethod(delegate() {
                    numRtcPrescaler.Value = Convert.ToDecimal(answerGetRtcCalibration.Prescaler);
                    numRtcCalibration.Value = Convert.ToDecimal(answerGetRtcCalibration.Calibration);
                });
            }
        }

        private void WriteCalibration() {
            // The values are read before the job is queued, so the delegate captures plain
            // numbers. The designer caps the boxes at 65525 and 255, so both conversions fit their
            // target types.
            UInt16 prescaler = Convert.ToUInt16(numRtcPrescaler.Value);
            Byte calibration = Convert.ToByte(numRtcCalibration.Value);
            mWorker.EnqueueAsyncMethod(delegate() {

                var answerSetRtcCalibration = mLibObject.Driver.Exchange(new Driver520ServiceRequestSetRtcCalibration(prescaler, calibration)) as Driver520ServiceAnswerSetRtcCalibration;

                if (answerSetRtcCalibration) {
                }
            });
        }

        public static ModeDescriptor GetDescriptor() {
            var descriptor = new ModeDescriptor(
                "Часы",
                "",
                Properties.Resources.icon_default,
                typeof(ControlSetupClocks));
            return descriptor;
        }
    }
}
