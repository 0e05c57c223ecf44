/*
 * Runs an automated check by walking the input-signal controller through its load points and, at
 * each point, picking the checking devices that have that point in their schedule. StartAsync
 * advances the controller until some device matches, then switches on the tasker's setup task and
 * its controller-ready polling task. Each device's PointFixed event removes it from
 * DeviceForPointList. Once that list is empty, StepForward advances to the next point that still
 * needs a setup. Controller access is bracketed by WaitController/ReleaseController. The check
 * ends through Complete or StopAsync, and Dispose detaches the handlers that the constructor
 * attached.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Security.Cryptography;
using ServiceApplication.Check.Common;
using ServiceApplication.Types;
using ServiceApplication.Types.Classes;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using Db = ServiceApplication.Core.DB.Database;

namespace ServiceApplication.PneumaticOutputCheck
    ///<summary>
    /// Обеспечивает выполнение и управление автоматическим процессом проверки.
    ///</summary>
{
    public class Checker : IDisposable
    {
        /// <summary>
        /// Base pause of 100 ms; the derived constants give 200 ms and 10 ms, and controller waits
        /// time out after 7000 ms.
        /// </summary>
        public const Int32 STEP_MILLISECONDS_DELAY = 100;
        public const Int32 DOUBLE_STEP_MILLISECONDS_DELAY = STEP_MILLISECONDS_DELAY * 2;
        public const Int32 MICRO_STEP_MILLISECONDS_DELAY = STEP_MILLISECONDS_DELAY / 10;
        public const Int32 WAIT_MILLISECONDS_TIMEOUT = 7000;

        #region Fields

        private LibCheck mLibObject;
        private Tasker mTasker;

        #endregion
        #region Events

        /// <summary>
        /// Exposes a private event through explicit accessors; it is raised synchronously from
        /// SelectDevicesByLoadPoint with the devices chosen for the current point, which may be an
        /// empty array.
        /// </summary>
        public event EventHandler<ParametrizedEventArgs<ICheckingDevice[]>> DevicesForCheckSelect
        {
            add { mDevicesForCheckSelect += value; }
            remove { mDevicesForCheckSelect -= value; }
        }

        private event EventHandler<ParametrizedEventArgs<ICheckingDevice[]>> mDevicesForCheckSelect;

        protected virtual void OnDevicesForCheckSelect(ParametrizedEventArgs<ICheckingDevice[]> e)
        {
            if (mDevicesForCheckSelect != null)
                mDevicesForCheckSelect(this, e);
        }

        /// <summary>
        /// Raised only after StartAsync has found a first point with devices and the stand has
        /// initialized.
        /// </summary>
        public event EventHandler Start
        {
            add { mStart += value; }
            remove { mStart -= value; }
        }

        private event EventHandler mStart;

        protected virtual void OnStart(EventArgs e)
        {
            if (mStart != null)
                mStart(this, e);
        }

        /// <summary>
        /// Raised by every StopAsync call, including the one made by Complete and the one made
        /// after a failed setup, so handlers may see it more than once.
        /// </summary>
        public event EventHandler Stop
        {
            add { mStop += value; }
            remove { mStop -= value; }
        }

        private event EventHandler mStop;

        protected virtual void OnStop(EventArgs e)
        {
            if (mStop != null)
                mStop(this, e);
        }

        #endregion
        #region Props

        /// <summary>
        /// Reads the "back" attribute of the first range element found anywhere in the device's
        /// input-signal series XML and parses it with the invariant culture; a missing node or
        /// attribute throws.
        /// </summary>
        private Boolean GetIsBackEnabled(ICheckingDevice checkingDevice)
        {
            Variable inputSignalCheckingDeviceVariable =
                (checkingDevice as IDeviceMeasuring).GetVariable(mLibObject.CheckSchema.InputSignalGuid);

            XmlNode inputSignalCheckingDeviceRange = inputSignalCheckingDeviceVariable.XmlLoadSeries.SelectSingleNode("//range");
            return Convert.ToBoolean(inputSignalCheckingDeviceRange.Attributes["back"].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns true only when three conditions hold: the controller's own range has back set,
        /// the controller is in reverse mode, and the current point equals the last point in the
        /// device's series (value plus units parsed from its "units" attribute).
        /// </summary>
        private Boolean GetIsDoesNotNeedSetupPointFor(ICheckingDevice checkingDevice)
        {
            Variable inputSignalCheckingDeviceVariable =
                (checkingDevice as IDeviceMeasuring).GetVariable(mLibObject.CheckSchema.InputSignalGuid);

            XmlNode inputSignalCheckingDeviceLast = inputSignalCheckingDeviceVariable.XmlLoadSeries.DocumentElement.SelectSingleNode("//point[last()]");
            Variable inputSignalControllerVariable =
                mLibObject.CheckSchema.InputSignalController.Device.GetVariable(mLibObject.CheckSchema.InputSignalGuid);

            XmlNode inputSignalControllerVariableRange = inputSignalControllerVariable.XmlLoadSeries.SelectSingleNode("//range");
            Boolean inputSignalControllerVariableRangeBack = Convert.ToBoolean(inputSignalControllerVariableRange.Attributes["back"].Value);

            LoadPoint inputSignalCheckingDeviceLoadPoint = new LoadPoint(
                Convert.ToDouble(inputSignalCheckingDeviceLast.InnerText, CultureInfo.InvariantCulture),
                (HartUnits)GlobalEnumConverter.Conv(typeof(HartUnits))
                    .ConvertFromInvariantString(inputSignalCheckingDeviceLast.Attributes["units"].Value));

            Boolean isBack = mLibObject.CheckSchema.InputSignalController.Device.Enum.ReverseMode;
            return inputSignalControllerVariableRangeBack && isBack && NextPoint == inputSignalCheckingDeviceLoadPoint;
        }

        /// <summary>
        /// Holds the devices still expected to fix the current point; emptied and refilled by
        /// SelectDevicesByLoadPoint and shrunk by PointFixed.
        /// </summary>
        private List<ICheckingDevice> DeviceForPointList { get; set; }
        /// <summary>
        /// Builds a new LoadPoint on every read from the controller's current setup point value and
        /// its units.
        /// </summary>
        private LoadPoint NextPoint
        {
            get
            {
                return new LoadPoint(mLibObject.CheckSchema.InputSignalController.Device.SetupPointValue.SubValues["Point"].Value,
                                      mLibObject.CheckSchema.InputSignalController.Device.SetupPointValue.UsedUnits);
            }
        }
        /// <summary>
        /// Returns true for an empty list; StepForward only reads it after a successful selection,
        /// so the list is non-empty there.
        /// </summary>
        private Boolean IsDoesNotNeedSetupPointForAllDevices
        {
            get
            {
                foreach (var item in DeviceForPointList)
                    if (!GetIsDoesNotNeedSetupPointFor(item))
                        return false;
                return true;
            }
        }

        #endregion
        #region Ctor

        /// <summary>
        /// Subscribes to every checking device and to the controller, so Dispose must be called to
        /// detach these handlers.
        /// </summary>
        public Checker(LibCheck libObject)
        {
            mLibObject = libObject;

            DeviceForPointList = new List<ICheckingDevice>();

            foreach (var item in mLibObject.CheckSchema.CheckingDeviceList)
                item.PointFixed += checkingDevice_PointFixed;

            mLibObject.CheckSchema.InputSignalController.Device.PointSelected += inputSignalController_PointSelected;

            InitTasker();
        }

        #endregion
        #region Methods

        #region Helpers

        private void StartSetupNextPoint()
        {
            mTasker.GetTaskSender(setupNextPoint_TaskCreatingMethod).IsTaskCreatingEnabled = true;
        }

        /// <summary>
        /// Returns false without moving if a stand board alarm is on or the controller lock is not
        /// obtained within 7000 ms; otherwise it returns the result of GotoNextPoint and releases
        /// the lock.
        /// </summary>
        private Boolean InputSignalControllerGotoNextPoint()
        {
            Boolean inputSignalControllerGotoNextPointResult = false;
            if (!mLibObject.ObjectInstanceCollection.IsOneOreMoreStandBoardAlarmOn &&
                mLibObject.CheckSchema.WaitController(WAIT_MILLISECONDS_TIMEOUT))
            {
                inputSignalControllerGotoNextPointResult = mLibObject.CheckSchema.InputSignalController.Device.GotoNextPoint();
                mLibObject.CheckSchema.ReleaseController();
            }

            return inputSignalControllerGotoNextPointResult;
        }

        /// <summary>
        /// Marks the controller not ready before setup and ready again afterwards. It does this
        /// even when the lock times out, in which case the result stays false.
        /// </summary>
        private Boolean InputSignalControllerSetupNextPoint()
        {
            Boolean inputSignalControllerSetupNextPointResult = false;

            if (!mLibObject.ObjectInstanceCollection.IsOneOreMoreStandBoardAlarmOn)
            {
                mLibObject.CheckSchema.InputSignalController.Device.SetReady(false, false);

                if (mLibObject.CheckSchema.WaitController(WAIT_MILLISECONDS_TIMEOUT))
                {
                    inputSignalControllerSetupNextPointResult = mLibObject.CheckSchema.InputSignalController.Device.SetupNextPoint();
                    mLibObject.CheckSchema.InputSignalController.Device.GetReady();
                    mLibObject.CheckSchema.ReleaseController();
                }

                mLibObject.CheckSchema.InputSignalController.Device.SetReady(true);
            }

            return inputSignalControllerSetupNextPointResult;
        }

        private Boolean PrepareSetupNextPoint()
        {
            mLibObject.ObjectInstanceCollection.StandPrepareSetupNextPoint();
            return true;
        }

        #endregion

        /// <summary>
        /// Both task methods are registered with creation disabled by default; StartSetupNextPoint
        /// and StartAsync switch them on.
        /// </summary>
        private void InitTasker()
        {
            mTasker = new Tasker(null) { DefaultIsTaskCreatingEnabled = false };
            mTasker.Add(setupNextPoint_TaskCreatingMethod);
            mTasker.Add(controllerReadyCheck_TaskCreatingMethod);
        }

        /// <summary>
        /// A non-empty list means other devices are still fixing the current point, so it returns
        /// true without moving. Otherwise it advances until a point selects devices that need a
        /// setup. A point whose selected devices all satisfy GetIsDoesNotNeedSetupPointFor is
        /// skipped. For example, in reverse mode the last point of every selected device is passed
        /// over. A false result means the controller could not advance (end of points, alarm or
        /// lock timeout).
        /// </summary>
        private Boolean StepForward()
        {
            Boolean stepForwardResult = false;

            // Если список устройств для проверки пуст.
            if (DeviceForPointList.Count == 0)
            {
                mLibObject.CheckSchema.InputSignalController.Device.SetReady(false, false);

                Boolean inputSignalControllerGotoNextPointResult;
                Boolean selectDevicesByLoadPointResult;
                do
                {
                    inputSignalControllerGotoNextPointResult = InputSignalControllerGotoNextPoint();
                    selectDevicesByLoadPointResult = inputSignalControllerGotoNextPointResult && SelectDevicesByLoadPoint();

                    // Проверка на следует ли производить установку следующей точки в контроллер.
                    if (selectDevicesByLoadPointResult && !IsDoesNotNeedSetupPointForAllDevices)
                        StartSetupNextPoint();
                    else
                        selectDevicesByLoadPointResult = false;

                } while (!selectDevicesByLoadPointResult && inputSignalControllerGotoNextPointResult);

                if (selectDevicesByLoadPointResult)
                    stepForwardResult = true;
            }
                // Если список устройств для проверки не пуст.
            else
                stepForwardResult = true;

            return stepForwardResult;
        }

        /// <summary>
        /// Rebuilds the list from scratch. A device qualifies if its examination is valid and, in
        /// reverse mode, its range allows going back. It is sent to the current point and added
        /// once, stopping at its first matching load point. Returns true if at least one device was
        /// added.
        /// </summary>
        private Boolean SelectDevicesByLoadPoint()
        {
            Boolean selectDevicesByLoadPointResult = false;
            DeviceForPointList.Clear();

            foreach (var item in mLibObject.CheckSchema.CheckingDeviceList)
            {
                if (item.CheckData.ExaminationInfo.Valid &&
                    (!mLibObject.CheckSchema.InputSignalController.Device.Enum.ReverseMode || GetIsBackEnabled(item)))
                {
                    foreach (LoadPoint checkingDeviceLoadPoint in mLibObject.CheckSchema.GetCheckingDeviceLoadPoints(item))
                    {
                        if (NextPoint == checkingDeviceLoadPoint)
                        {
                            item.GotoCheckPoint(NextPoint, mLibObject.CheckSchema.InputSignalController.Device.Enum.ReverseMode);
                            DeviceForPointList.Add(item);
                            selectDevicesByLoadPointResult = true;
                            break;
                        }
                    }
                }
            }

            OnDevicesForCheckSelect(new ParametrizedEventArgs<ICheckingDevice[]>(DeviceForPointList.ToArray()));

            return selectDevicesByLoadPointResult;
        }

        /// <summary>
        /// Marks every device checked before stopping, so no device keeps an in-progress state
        /// after the end and FinalCheck's Stop handler enables "Далее".
        /// </summary>
        private void Complete()
        {
            foreach (var item in mLibObject.CheckSchema.CheckingDeviceList)
                item.State = CurrentCheckState.Completed;
            StopAsync();
        }

        #region TaskCreatingMethods

        /// <summary>
        /// Polls the controller's readiness under the lock. If a stand alarm is on, the controller
        /// is aborted with a 200 ms pause on each side. A 10 ms pause precedes releasing the lock,
        /// and the method never produces a Task object.
        /// </summary>
        private Task controllerReadyCheck_TaskCreatingMethod()
        {
            if (mLibObject.CheckSchema.WaitController(WAIT_MILLISECONDS_TIMEOUT))
            {
                mLibObject.CheckSchema.InputSignalController.Device.GetReady();

                if (mLibObject.ObjectInstanceCollection.IsOneOreMoreStandBoardAlarmOn)
                {
                    Thread.Sleep(DOUBLE_STEP_MILLISECONDS_DELAY);
                    mLibObject.CheckSchema.InputSignalController.Device.Abort();
                    Thread.Sleep(DOUBLE_STEP_MILLISECONDS_DELAY);
                }

                Thread.Sleep(MICRO_STEP_MILLISECONDS_DELAY);
                mLibObject.CheckSchema.ReleaseController();
            }
            return null;
        }

        /// <summary>
        /// Switches its own sender off after one run, so each StartSetupNextPoint call leads to a
        /// single setup.
        /// </summary>
        private Task setupNextPoint_TaskCreatingMethod()
        {
            PrepareSetupNextPoint();
            Thread.Sleep(STEP_MILLISECONDS_DELAY);
            Boolean inputSignalControllerSetupNextPointResult = InputSignalControllerSetupNextPoint();
            mTasker.GetTaskSender(setupNextPoint_TaskCreatingMethod).IsTaskCreatingEnabled = false;
            // A failed setup stops the check; the devices are not marked completed.
            if (!inputSignalControllerSetupNextPointResult)
                StopAsync();
            return null;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// The finished device is removed before stepping, so StepForward advances only when this
        /// was the last device pending at the current point.
        /// </summary>
        private void checkingDevice_PointFixed(object sender, PointFixedEventArgs e)
        {
            Boolean inputStepForwardResult = false;

            DeviceForPointList.Remove(sender as ICheckingDevice);
            inputStepForwardResult = StepForward();

            // Если конец проверки, остановить.
            if (!inputStepForwardResult)
                Complete();
        }

        /// <summary>
        /// The list is cleared by SelectDevicesByLoadPoint, so when nothing matches, StepForward
        /// always tries to advance rather than returning early.
        /// </summary>
        private void inputSignalController_PointSelected(object sender, PointSelectedEventArgs e)
        {
            Boolean output = true;

            if (SelectDevicesByLoadPoint())
                StartSetupNextPoint();
            else
                output = StepForward();

            // Если конец проверки, остановить.
            if (!output)
                Complete();
        }

        #endregion

        #region Interface Function

        /// <summary>
        /// Resets the controller's point enumerator and advances until a point selects at least one
        /// device. Unlike StepForward, it does not skip points whose devices need no setup.
        /// StandInitialize runs only if such a point was found, and any failure leads to StopAsync.
        /// </summary>
        public void StartAsync()
        {
            mLibObject.CheckSchema.InputSignalController.Device.SetReady(false, false);
            mLibObject.CheckSchema.InputSignalController.Device.InitializeEnumerator();

            Boolean selectDeviceByPointResult;
            Boolean inputSetupNextPointResult;
            do
            {
                inputSetupNextPointResult = InputSignalControllerGotoNextPoint();
                selectDeviceByPointResult = inputSetupNextPointResult && SelectDevicesByLoadPoint();
                if (selectDeviceByPointResult)
                    StartSetupNextPoint();

            } while (!selectDeviceByPointResult && inputSetupNextPointResult);

            if (inputSetupNextPointResult &&
                selectDeviceByPointResult &&
                mLibObject.ObjectInstanceCollection.StandInitialize())
            {
                mTasker.GetTaskSender(controllerReadyCheck_TaskCreatingMethod).IsTaskCreatingEnabled = true;
                OnStart(EventArgs.Empty);
            }
            else
                StopAsync();
        }

        /// <summary>
        /// Ends the stand check on each stand board, disables both tasks and marks the controller
        /// not ready before raising Stop.
        /// </summary>
        public void StopAsync()
        {
            mLibObject.ObjectInstanceCollection.DoActionWithStandBoard(standBoard => standBoard.StandCheckEnd());
            mTasker.GetTaskSender(setupNextPoint_TaskCreatingMethod).IsTaskCreatingEnabled = false;
            mTasker.GetTaskSender(controllerReadyCheck_TaskCreatingMethod).IsTaskCreatingEnabled = false;
            mLibObject.CheckSchema.InputSignalController.Device.SetReady(false);
            OnStop(EventArgs.Empty);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Detaches the handlers attached in the constructor and then disposes the tasker.
        /// </summary>
        public void Dispose()
        {
            mLibObject.CheckSchema.InputSignalController.Device.PointSelected -= inputSignalController_PointSelected;
            foreach (var item in mLibObject.CheckSchema.CheckingDeviceList)
                item.PointFixed -= checkingDevice_PointFixed;
            mTasker.Dispose();
        }

        #endregion

        #endregion
    }
}
