using System;
using System.Linq;
using ServiceApplication.Core.Plugins;
using System.Windows.Forms;
using ServiceApplication.Types;
using ServiceApplication.Check.Common;
using System.Threading;
using ServiceApplication.Hart;
using ServiceApplication.Types.Classes;

namespace ServiceApplication.PneumaticOutputCheck
{
    /// <summary>
    /// Polls the check schema's equipment through three Tasker jobs: contacts, input signal and
    /// output signal. Polling is off until StartAsync.
    /// </summary>
    public class CheckMeasurer : IDisposable
    {
        #region Константы

        /// <summary>
        /// Задержка при опросе контактов
        /// </summary>
        public const int STEP_MILLISECONDS_DELAY = 100;
        /// <summary>
        /// Задержка при опросе контактов заданных поверочным устройством
        /// </summary>
        public const int DOUBLE_STEP_MILLISECONDS_DELAY = STEP_MILLISECONDS_DELAY * 2;
        /// <summary>
        /// Задержка при измерении сигналов
        /// </summary>
        public const int MICRO_STEP_MILLISECONDS_DELAY = 10;
        /// <summary>
        /// Ожидание выполнения обратного задания
        /// </summary>
        public const int WAIT_MILLISECONDS_TIMEOUT = 7000;

        #endregion

        #region Поля

        /// <summary>
        /// Процесс опроса оборудования
        /// </summary>
        private Tasker mTasker = null;   
        private LibCheck mLibObject;

        #endregion

        #region Методы
        private void SwitchOnChannel(ICheckingDevice checkingDevice)
        {
            if (mLibObject.CheckSchema.Switcher != null && mLibObject.CheckSchema.Switcher.Device != null)
            {
                // Channel 0 or below means no switching. Select is skipped when the switcher is
                // already on that channel, so no switch happens every cycle.
                if (checkingDevice.ElectricChannel > 0 && mLibObject.CheckSchema.Switcher.Device.Current != checkingDevice.ElectricChannel)
                {
                    mLibObject.CheckSchema.Switcher.Device.Select(checkingDevice.ElectricChannel);
                }
            }
        }

        /// <summary>
        /// Конфигурация тасков
        /// </summary>
        private void InitTasker() 
        {
            // Jobs are added disabled. Nothing touches the hardware until StartAsync enables them.
            mTasker = new Tasker(null) //Опрос оборудования, разделенный на задачи с низкой степенью взаимодействия, чтобы упростить работу
            {
                DefaultIsTaskCreatingEnabled = false
            };

            //Считываем состояния контактов, если есть контакттер
            mTasker.Add(readContacts_TaskCreatingMethod);

            //Измеряем входное моделируемое давление
            mTasker.Add(inputSignalMeasuring_TaskCreatingMethod);

            //Измеряем выходной сигнал ПНП
            mTasker.Add(outputSignalMeasuring_TaskCreatingMethod);
        }

        private Variable DoInputSignalMeasure()
        {
            // Reads only if the measurer is acquired within 7000 ms, and releases it right after
            // the read. The cached variable is returned either way, so on timeout the previous
            // value is returned.
            if (mLibObject.CheckSchema.WaitInputSignalMeasurer(WAIT_MILLISECONDS_TIMEOUT))
            { // if
                mLibObject.CheckSchema.InputSignalMeasurer.Device.GetValue(mLibObject.CheckSchema.InputSignalGuid);
                mLibObject.CheckSchema.ReleaseInputSignalMeasurer();               
            } // if
            return mLibObject.CheckSchema.InputSignalMeasurer.Device.GetVariable(mLibObject.CheckSchema.InputSignalGuid);
        }

        private void StoreInputSignalMeasure()
        {
            // The switch is held for the whole loop so that another job cannot change the channel
            // between Select and the measurement. On timeout nothing is stored this cycle.
            if (mLibObject.CheckSchema.WaitSwitch(WAIT_MILLISECONDS_TIMEOUT))
            { // if
                foreach (ICheckingDevice checkingDevice in mLibObject.CheckSchema.CheckingDeviceList)
                { // foreach
                    this.SwitchOnChannel(checkingDevice);                    
                    checkingDevice.StoreMeasuredValue(this.DoInputSignalMeasure());
                } // foreach
                mLibObject.CheckSchema.ReleaseSwitch();
            } // if
        }

        private Variable DoOutputSignalMeasure()
        {
            // Unlike the input measurer, a missing output measurer is an error here.
            if (mLibObject.CheckSchema.OutputSignalMeasurer == null || mLibObject.CheckSchema.OutputSignalMeasurer.Device == null)
                throw new Exception("Ошибка: не задан измеритель выходного сигнала");

            if (mLibObject.CheckSchema.WaitOutputSignalMeasurer(WAIT_MILLISECONDS_TIMEOUT))
            { // if
                mLibObject.CheckSchema.OutputSignalMeasurer.Device.GetValue(mLibObject.CheckSchema.OutputSignalGuid);
                mLibObject.CheckSchema.ReleaseOutputSignalMeasurer();
            } // if
            return mLibObject.CheckSchema.OutputSignalMeasurer.Device.GetVariable(mLibObject.CheckSchema.OutputSignalGuid);
        }

        private void StoreOutputSignalMeasure()
        {
            // Checked in advance so that a missing output measurer skips the cycle instead of
            // reaching the throw in DoOutputSignalMeasure.
            if (mLibObject.CheckSchema.OutputSignalMeasurer != null && mLibObject.CheckSchema.OutputSignalMeasurer.Device != null)
            { // if
                if (mLibObject.CheckSchema.WaitSwitch(WAIT_MILLISECONDS_TIMEOUT))
                { // if
                    foreach (ICheckingDevice checkingDevice in mLibObject.CheckSchema.CheckingDeviceList)
                    { // foreach
                        this.SwitchOnChannel(checkingDevice);
                        checkingDevice.StoreMeasuredSignal(this.DoOutputSignalMeasure());
                    } // foreach
                    mLibObject.CheckSchema.ReleaseSwitch();
                } // if
            } // if
        }

        private void StoreHartOutputSignalMeasure()
        {
            foreach (ICheckingDevice checkingDevice in mLibObject.CheckSchema.CheckingDeviceList)
            {// foreach
                // HART devices are read directly, without the switch lock. A 50 ms pause follows
                // each device.
                if (DeviceHART.IsHart(checkingDevice))
                {
                    DeviceHART deviceHART = checkingDevice as DeviceHART;
                    deviceHART.GetValue(Variable.PressureId);
                    Variable variablePressure = deviceHART.GetVariable(Variable.PressureId);
                    checkingDevice.StoreMeasuredSignal(variablePressure);
                    System.Threading.Thread.Sleep(50);
                }
            }// foreach
        }

        /// <summary>
        /// True only when every device is a ready DeviceHART. The first other device ends the loop
        /// with false, and an empty list also gives false.
        /// </summary>
        private bool IsHartMode()
        {
            bool isHartMode = false;
            foreach (ICheckingDevice checkingDevice in mLibObject.CheckSchema.CheckingDeviceList)
            {// foreach
                if ((checkingDevice is DeviceHART) && (checkingDevice as DeviceHART).IsHartReady)
                {
                    isHartMode = true;
                }
                else
                {
                    isHartMode = false;
                    break;
                }
            }// foreach

            return isHartMode;
        }
        #endregion

        #region Методы создания заданий
        /// <summary>
        /// Measurement is done inline and no Task is returned. A 10 ms pause precedes it.
        /// </summary>
        private Task inputSignalMeasuring_TaskCreatingMethod()
        {
            System.Threading.Thread.Sleep(MICRO_STEP_MILLISECONDS_DELAY);
            this.StoreInputSignalMeasure();
            return null;
        }

        /// <summary>
        /// The choice between HART and the measurer is made again on every cycle, so it follows
        /// devices becoming ready.
        /// </summary>
        private Task outputSignalMeasuring_TaskCreatingMethod()
        {
            System.Threading.Thread.Sleep(MICRO_STEP_MILLISECONDS_DELAY);
            if (IsHartMode())
            {
                StoreHartOutputSignalMeasure();
            }
            else
            {
                this.StoreOutputSignalMeasure();
            }
            return null;
        }

        private Task readContacts_TaskCreatingMethod()
        {
            System.Threading.Thread.Sleep(STEP_MILLISECONDS_DELAY);
            // The contact tester is read only while the contacts lock is held. The lock is
            // released only when it was acquired.
            if (mLibObject.CheckSchema.WaitContacts(WAIT_MILLISECONDS_TIMEOUT))
            { // if
                if (mLibObject.CheckSchema.ContactTester != null && mLibObject.CheckSchema.ContactTester.Device != null)
                { // if
                    mLibObject.CheckSchema.ContactTester.Device.Read();
                } // if
                mLibObject.CheckSchema.ReleaseContacts();
            } // if
            return null;
        }
        #endregion

        /// <summary>
        /// Builds the tasker with all jobs disabled, so the caller must call StartAsync.
        /// </summary>
        public CheckMeasurer(LibCheck libObject )
        {
            mLibObject = libObject;
            InitTasker();
        }

        /// <summary>
        /// The senders are looked up by the same method groups passed to Add in InitTasker.
        /// </summary>
        public void StartAsync()
        {
            this.mTasker.GetTaskSender(readContacts_TaskCreatingMethod).IsTaskCreatingEnabled = true;
            this.mTasker.GetTaskSender(inputSignalMeasuring_TaskCreatingMethod).IsTaskCreatingEnabled = true;
            this.mTasker.GetTaskSender(outputSignalMeasuring_TaskCreatingMethod).IsTaskCreatingEnabled = true;
        }

        public void StopAsync()
        {
            this.mTasker.GetTaskSender(readContacts_TaskCreatingMethod).IsTaskCreatingEnabled = false;
            this.mTasker.GetTaskSender(inputSignalMeasuring_TaskCreatingMethod).IsTaskCreatingEnabled = false;
            this.mTasker.GetTaskSender(outputSignalMeasuring_TaskCreatingMethod).IsTaskCreatingEnabled = false;
        }

        public void Dispose()
        {            
            mTasker.Dispose();
        }
    }
}
