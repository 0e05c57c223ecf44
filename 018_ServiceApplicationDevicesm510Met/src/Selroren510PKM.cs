/*
 * Wraps one native calibrator session in a managed class. The constructor creates the native
 * handle, and the serial key and COM port go to the driver only when they change. Connect opens
 * and verifies the port, and the Current, Voltage and Resistance getters each take a reading in
 * the selected subrange and round it. Every public member locks the same object, so calls from
 * different threads run one at a time. Set PortNumber and SerialKeyLine before Connect, and call
 * Dispose last.
 */
using System;
using System.Text.RegularExpressions;


namespace ServiceApplication.Devices.m510.MetrologyPart
{
    public class Selroren510PKM : IDisposable
    {
        #region Константы

        /// <summary>
        /// Readings taken between self-calibrations. After a reset, readings 1 to 1000 run plain,
        /// reading 1001 asks the driver to self-calibrate, and the count goes back to 0.
        /// </summary>
        public const int SELF_CALIBRATE_MEASURE_COUNT = 1000;       

        #endregion Константы

        #region Вспомогательные переменные

        /// <summary>
        /// Shared by every member. Monitor locks are reentrant, so Connect calling Disconnect, or a
        /// measure getter reading a decimal count, does not deadlock while the lock is already
        /// held.
        /// </summary>
        private Object mLocker;

        #endregion Вспомогательные переменные

        #region Поля

        /// <summary>
        /// Created in the constructor, passed to every driver call and freed only in Dispose.
        /// </summary>
        private IntPtr mDeviceManagerHandle;

        /// <summary>
        /// Holds the key exactly as assigned, before stripping, so the getter returns what the
        /// caller set.
        /// </summary>
        private String mSerialKeyLine;
        private UInt32 mPortNumber;

        /// <summary>
        /// The subranges live only on the managed side and are sent with each measurement and
        /// decimal-count call, so a change takes effect on the next reading.
        /// </summary>
        private CurrentSubrangeTypes mCurrentSubrange;
        private VoltageSubrangeTypes mVoltageSubrange;
        private ResistanceSubrangeTypes mResistanceSubrange;

        #endregion Поля

        #region Методы

        /// <summary>
        /// A failed check gives IsSuccess false; for ConnectionError or ComPortError it also gives
        /// IsConnectionValid false.
        /// </summary>
        protected MethodResponse CheckConnection()
        {
            return new MethodResponse(Selroren510PKMDriver.CheckConnection(mDeviceManagerHandle));
        }

        private void InitDeviceManagerHandle()
        {
            mDeviceManagerHandle = Selroren510PKMDriver.CreateDeviceManagerHandle();
        }

        #endregion Методы

        #region Геттеры/Сеттеры

        public String SerialKeyLine
        {
            get
            {
                lock (mLocker)
                {
                    return mSerialKeyLine;
                }
            }
            // A null value makes Regex.Replace throw ArgumentNullException before anything
            // changes.
            set
            {
                lock (mLocker)
                {
                    //Из ключа удаляются все символы, кроме латинских букв и цифр
                    String convertedValueStr = (new Regex(@"[^\da-zA-Z]")).Replace(value, String.Empty);

                    // Compares the raw value. Assigning "AB12" after "AB-12" resends the same
                    // stripped key, while reassigning the current value, including the initial
                    // empty string, skips the driver.
                    if (mSerialKeyLine != value)
                    {
                        // For example, "ABCD-1234" reaches the driver as "ABCD1234"; the driver's
                        // result code is not kept.
                        Selroren510PKMDriver.SetSerialNumber(mDeviceManagerHandle, convertedValueStr);
                        mSerialKeyLine = value;
                    }
                }
            }
        }

        /// <summary>
        /// Открыт ли порт калибратора на данный момент 
        /// </summary>
        public MethodResponseArgs<bool> IsPortOpen
        {
            get
            {
                lock (mLocker)
                {
                    bool isPortOpen;
                    // Not cached, so each read makes a native call under the lock.
                    FunctionResultTypes functionResultType = Selroren510PKMDriver.GetIsPortOpen(mDeviceManagerHandle, out isPortOpen);
                    return new MethodResponseArgs<bool>(isPortOpen, functionResultType);
            }       
            }
        }

        /// <summary>
        /// Номер ком-порта
        /// </summary>
        public UInt32 PortNumber
        {
            get
            {
                lock (mLocker)
                {
                    return mPortNumber;
                }
            }
            set
            {
                lock (mLocker)
                {
                    // Skips the driver when the number is unchanged; because the field starts at
                    // 0, assigning 0 never reaches the driver.
                    if (mPortNumber != value)
                    {
                        Selroren510PKMDriver.SetComPortNumber(mDeviceManagerHandle, value);
                        mPortNumber = value;
            }
        }
            }
        }

        /// <summary>
        /// Захардкоженный поддиапозон токового диапозона
        /// </summary>
        public CurrentSubrangeTypes CurrentSubrange
        {
            get
            {
                lock (mLocker)
                {
                    return mCurrentSubrange;
                }
            }
            set
            {
                lock (mLocker)
                {
                    if (mCurrentSubrange != value)
                    {
                        mCurrentSubrange = value;
                    }
                }
            }
        }

        /// <summary>
        /// Захардкоженный поддиапозон вольтового диапозона
        /// </summary>
        public VoltageSubrangeTypes VoltageSubrange
        {
            get
            {
                lock (mLocker)
                {
                    return mVoltageSubrange;
                }
            }
            set
            {
                lock (mLocker)
                {
                    if (mVoltageSubrange != value)
                    {
                        mVoltageSubrange = value;
                    }
                }
            }
        }

        /// <summary>
        /// Захардкоженный поддиапозон сопротивления
        /// </summary>
        public ResistanceSubrangeTypes ResistanceSubrange
        {
            get
            {
                lock (mLocker)
                {
                    return mResistanceSubrange;
                }
            }
            set
            {
                lock (mLocker)
                {
                    if (mResistanceSubrange != value)
                    {
                        mResistanceSubrange = value;
                    }
                }
            }
        }

        /// <summary>
        /// Сколько значащих цифры (после запятой) в текущем поддиапозоне токового диапозона
        /// </summary>
        public UInt32 CurrentMeasureAfterPointDigitCount
        {
            get
            {
                lock (mLocker)
                {
                    UInt32 valueLocal;
                    // Asks the driver for the digit count of the currently selected subrange each
                    // time; only the count is returned and the result code is dropped.
                    Selroren510PKMDriver.GetCurrentMeasureDecimalCount(mDeviceManagerHandle, mCurrentSubrange, out valueLocal);
                    return valueLocal;
                }
            }
        }

        /// <summary>
        /// Сколько значащих цифры (после запятой) в текущем поддиапозоне вольтового диапозона
        /// </summary>
        public UInt32 VoltageMeasureAfterPointDigitCount
        {
            get
            {
                lock (mLocker)
                {
                    UInt32 valueLocal;
                    Selroren510PKMDriver.GetVoltageMeasureDecimalCount(mDeviceManagerHandle, mVoltageSubrange, out valueLocal);
                    return valueLocal;
                }
            }
        }

        /// <summary>
        /// Сколько значащих цифры (после запятой) в текущем поддиапозоне сопротивления
        /// </summary>
        public UInt32 ResistanceMeasureAfterPointDigitCount
        {
            get
            {
                lock (mLocker)
                {
                    UInt32 valueLocal;
                    Selroren510PKMDriver.GetResistanceMeasureDecimalCount(mDeviceManagerHandle, mResistanceSubrange, out valueLocal);
                    return valueLocal;
                }
            }
        }

        /// <summary>
        /// Счётчик измерений тока
        /// </summary>
        private int mCurrentMeasureCount;

        /// <summary>
        /// Измеренное токовое значение
        /// </summary>
        public MeasureResponse<Double> Current
        {
            get
            {
                lock (mLocker)
                {
                    double valueLocal;
                    bool isOverloadLocal;
                    // The calibrate flag is read here and again just below with the same count
                    // under the lock, so the flag sent to the driver and the counter branch always
                    // agree.
                    FunctionResultTypes functionResultType = Selroren510PKMDriver.MeasureCurrent(mDeviceManagerHandle, IsNeedToCurrentSelfCalibrate, mCurrentSubrange,
                        out valueLocal, out isOverloadLocal);

                    if (!IsNeedToCurrentSelfCalibrate)
                    {
                        mCurrentMeasureCount++;
                    }
                    else
                    {
                        // A calibrating reading starts a new run, so the counter never goes above
                        // SELF_CALIBRATE_MEASURE_COUNT.
                        mCurrentMeasureCount = 0;
                    }

                    // Rounds to the subrange's decimal count, so 12.34567 with 3 digits becomes
                    // 12.346. Math.Round throws ArgumentOutOfRangeException for a count above 15.
                    // The overload flag is dropped, and rounding runs even when the result code
                    // reports failure.
                    valueLocal = Math.Round(valueLocal, (int)this.CurrentMeasureAfterPointDigitCount);
                    return new MeasureResponse<Double>(valueLocal, functionResultType, mCurrentSubrange);
                }
            }
        }

        /// <summary>
        /// Счётчик измерений напряжения
        /// </summary>
        private int mVoltageMeasureCount;

        /// <summary>
        /// Измеренное вольтовое значение
        /// </summary>
        public MeasureResponse<Double> Voltage
        {
            get
            {
                lock (mLocker)
                {
                    double valueLocal;
                    bool isOverloadLocal;
                    // Same sequence as Current: measure with the calibrate flag, update the
                    // voltage counter, round, then tag the response with the subrange.
                    FunctionResultTypes functionResultType = Selroren510PKMDriver.MeasureVoltage(mDeviceManagerHandle, IsNeedToVoltageSelfCalibrate, mVoltageSubrange, 
                        out valueLocal, out isOverloadLocal);

                    if (!IsNeedToVoltageSelfCalibrate)
                    {
                        mVoltageMeasureCount++;
                    }
                    else
                    {
                        mVoltageMeasureCount = 0;
                    }

                    valueLocal = Math.Round(valueLocal, (int)this.VoltageMeasureAfterPointDigitCount);
                    return new MeasureResponse<Double>(valueLocal, functionResultType, mVoltageSubrange);
                }
            }
        }

        /// <summary>
        /// Счётчик измерений сопротивления
        /// </summary>
        private int mResistanceMeasureCount;

        /// <summary>
        /// Измеренное сопротивление
        /// </summary>
        public MeasureResponse<Double> Resistance
        {
            get
            {
                lock (mLocker)
                {
                    double valueLocal;
                    bool isOverloadLocal;
                    // Each quantity has its own counter, so resistance readings calibrate on their
                    // own schedule whatever current or voltage readings are taken.
                    FunctionResultTypes functionResultType = Selroren510PKMDriver.MeasureResistance(mDeviceManagerHandle, IsNeedToResistanceSelfCalibrate, mResistanceSubrange, 
                        out valueLocal, out isOverloadLocal);

                    if (!IsNeedToResistanceSelfCalibrate)
                    {
                        mResistanceMeasureCount++;
                    }
                    else
                    {
                        mResistanceMeasureCount = 0;
                    }

                    valueLocal = Math.Round(valueLocal, (int)this.ResistanceMeasureAfterPointDigitCount);
                    return new MeasureResponse<Double>(valueLocal, functionResultType, mResistanceSubrange);
                }
            }
        }

        #region Геттеры/Сеттеры - Методы измерения (Current,Voltage и Resistance)

        private bool IsNeedToCurrentSelfCalibrate
        {
            get
            {
                return mCurrentMeasureCount >= SELF_CALIBRATE_MEASURE_COUNT;
            }
        }

        private bool IsNeedToVoltageSelfCalibrate
        {
            get
            {
                return mVoltageMeasureCount >= SELF_CALIBRATE_MEASURE_COUNT;
            }
        }

        private bool IsNeedToResistanceSelfCalibrate
        {
            get
            {
                return mResistanceMeasureCount >= SELF_CALIBRATE_MEASURE_COUNT;
            }
        }

        #endregion Геттеры/Сеттеры - Методы измерения (Current,Voltage и Resistance)

        #endregion Геттеры/Сеттеры

        public Selroren510PKM()
        {
            // Runs before mLocker is assigned; this is fine because InitDeviceManagerHandle takes
            // no lock.
            InitDeviceManagerHandle();

            // These starting values are stored without calling the driver, so it receives no key
            // or port until a different value is assigned.
            mSerialKeyLine = String.Empty;
            mPortNumber = 0;
            mLocker = new Object();

            mCurrentSubrange = CurrentSubrangeTypes.mA20;
            mVoltageSubrange = VoltageSubrangeTypes.V1;
            mResistanceSubrange = ResistanceSubrangeTypes.Ohm400;

            mCurrentMeasureCount = 0;
            mVoltageMeasureCount = 0;
            mResistanceMeasureCount = 0;
        }

        public MethodResponse Connect()
        {
            lock (mLocker)
            {
                // Closes any port the query reports open, so each Connect starts from a closed
                // port.
                Disconnect();

                // The open result is discarded, and success is judged only by CheckConnection.
                Selroren510PKMDriver.OpenPort(mDeviceManagerHandle);

                MethodResponse connectResult = CheckConnection();

                if (!connectResult.IsSuccess)
                {
                    // Closes the port again so a failed Connect leaves it closed; the caller still
                    // receives the failed check result.
                    Disconnect();
                }

                return connectResult;
            }
        }

        public MethodResponse Disconnect()
        {
            lock (mLocker)
            {
                // Starts from the open-state query itself. An already closed port therefore
                // returns a successful response, and a failed query returns its failure without
                // trying to close.
                MethodResponse closeResult = IsPortOpen;

                if (IsPortOpen.IsSuccess && IsPortOpen.Argument)
                {
                    // Only an open port is closed, and the response then reports ClosePort's
                    // outcome.
                    closeResult = new MethodResponse(Selroren510PKMDriver.ClosePort(mDeviceManagerHandle));
                }

                return closeResult;
            }
        }     

        public void Dispose()
        {
            lock (mLocker)
            {
                // Releases the native handle without closing the port, so call Disconnect first if
                // the port may be open.
                Selroren510PKMDriver.ReleaseDeviceManagerHandle(mDeviceManagerHandle);
            }
        }

        /// <summary>
        /// Tries each key in order until one connects, then always disconnects, so this only finds
        /// a working key. An empty array returns IncorrectSerialKey: no stored key unlocked the device.
        /// </summary>
        public MethodResponse SetSerialKeyFromArray(String[] serialKeyLineArray)
        {
            lock (mLocker)
            {
                MethodResponse result = new MethodResponse(FunctionResultTypes.IncorrectSerialKey);

                // A null array throws NullReferenceException inside the lock before any key is
                // tried.
                foreach (String serialKeyLine in serialKeyLineArray)
                {
                    // Each assignment pushes the stripped key to the driver, and Connect then
                    // tries it on the current PortNumber.
                    SerialKeyLine = serialKeyLine;
                    result = Connect();

                    if (result.IsSuccess)
                    {
                        break;
                    }
                }

                // After a break the port is still open, so this closes it. The last key tried
                // stays in SerialKeyLine: ["k1","k2"] with only k1 valid leaves k1 set and returns
                // success, and if neither works, k2 stays set.
                Disconnect();
                return result;
            }
        }        
    }
}
