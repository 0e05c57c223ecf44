/*
 * Plugin driver for a serial-port measuring device with eight switchable channels; it reads DC
 * voltage and current and reports accuracy classes for calibration. Settings changed through the
 * properties are copied into the shared SavedContainer options, and Dispose saves them. A read
 * runs GetValue → ReadValue → GetDeviceValue. Under mLocker, that path selects the configured
 * channel, pauses 50 ms, calls the driver command chosen by the range properties and stores the
 * result in the Variable's "Value" sub-value. SetRange and CurrentRangeExtended choose those
 * ranges, and ISwitch exposes channel selection and the same lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m514mmp.Classes;
using ServiceApplication.Devices.m514mmp.Classes.Options;
using ServiceApplication.Devices.m514mmp.Driver;
using ServiceApplication.Devices.m514mmp.InternalControls;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m514mmp 
{
    #region Вспомогательные классы, перечисления

    /// <summary>
    /// Диапазон тока
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum CurrentRangeType
    {
        /// <summary>
        /// Минимальный
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "CurrentRangeTypeMin")]
        Min,       
        /// <summary>
        /// Максимальный
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "CurrentRangeTypeMax")]
        Max
    }

    /// <summary>
    /// The CurrentRangeExtended setter maps 4…20 mA to CurrentRangeType.Min, and both 0…20 mA and
    /// 0…5 mA to Max; it also sets a matching current accuracy class.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum CurrentRangeTypeExtended
    {
        /// <summary>
        /// 4...20мА
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "CurrentRange420")]
        Range4_20,
        /// <summary>
        /// 0...20мА
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "CurrentRange020")]
        Range0_20,
        /// <summary>
        /// 0...5мА
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "CurrentRange05")]
        Range0_5
    }

    /// <summary>
    /// SetRange picks Min when both points lie within 0…0.2 V and Max otherwise; GetDeviceValue
    /// passes Max to the driver's voltage read as true.
    /// </summary>
    [TypeConverter(typeof(EnumTypeConverter))]
    public enum VoltageRangeType
    {
        /// <summary>
        /// 0...200мВ
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "VoltageRangeTypeMin")]
        Min,
        /// <summary>
        /// 0...1В
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "VoltageRangeTypeMax")]
        Max
    }
    #endregion

    /// <summary>
    /// Драйвер прибора
    /// </summary>
    [PropertyVisibleList("InstanceName", "SerialNumber", "DescriptionFormat", "AccuracyCurrent", "AccuracyVoltage", "PortName", "Channel", "CurrentRangeExtended", "VoltageRange")]
    [TypeConverter(typeof(PropertyFilterConverter))]
    public class LibM514MMP : DeviceBase, IDeviceMeasuring, IDeviceCommon, ILibraryControl, IDeviceVariabled, ISwitch
    {
        #region Поля и свойства
        
        /// <summary>
        /// Переменные прибора
        /// </summary>
        public Variables Vars { get; private set; }

        /// <summary>
        /// Refreshed from VoltageRange on every voltage read; SetRange sets that property.
        /// </summary>
        private bool mVoltageMax;                                       // Диапазон измерения напряжения;
        /// <summary>
        /// Recomputed from CurrentRange at the start of every current read, so the value set in the
        /// constructor has no lasting effect; true selects GetCurr, false selects GetTCurr.
        /// </summary>
        private bool mCurrentMax;                                       // Диапазон измерения тока;
        /// <summary>
        /// Channel selected before each read; the Channel setter keeps it within 1…8, while the
        /// constructor and Select assign it without a range check.
        /// </summary>
        private int mChannel;                                         // Номер канала;

        #region Общие

        /// <summary>
        /// Синхронизация для всех потоков
        /// </summary>
        private LockableObject mLocker = new LockableObject();

        /// <summary>
        /// Имя COM порта
        /// </summary>
        private string mPortName;

        /// <summary>
        /// Последняя измеренная переменная
        /// </summary>
        private Guid mLastMeasuredId;

        /// <summary>
        /// Время опроса
        /// </summary>
        private DateTime mGetDeviceValueTime = DateTime.MinValue;
        #endregion

        #region Поверка

        /// <summary>
        /// Класс точности вычисления тока
        /// </summary>
        private double mAccuracyCurrent;

        /// <summary>
        /// Класс точности вычисления напряжения
        /// </summary>
        private double mAccuracyVoltage;

        /// <summary>
        /// Верхняя поверяемая точка напряжения;
        /// </summary>
        private LoadPoint mVoltageUrv;

        /// <summary>
        /// Нижняя поверяемая точка напряжения;
        /// </summary>
        private LoadPoint mVoltageLrv;

        /// <summary>
        /// Верхняя поверяемая точка тока;
        /// </summary>
        private LoadPoint mCurrentUrv;

        /// <summary>
        /// Нижняя поверяемая точка тока;
        /// </summary>
        private LoadPoint mCurrentLrv;

        #endregion

        #region Дисплей

        /// <summary>
        /// Формат строки для описания прибора
        /// </summary>
        private string mDescriptionFormat;
        #endregion

        /// <summary>
        /// Used by the read path only: Min reads current through GetTCurr, Max through GetCurr.
        /// Changing it does not touch mCurrentRangeExtended or the accuracy class.
        /// </summary>
        private CurrentRangeType mCurrentRange;

        private CurrentRangeTypeExtended mCurrentRangeExtended;

        private VoltageRangeType mVoltageRange;

        #endregion

        /// <summary>
        /// Устройство подключения
        /// </summary>
        private M514Driver mDevice;
        /// <summary>
        /// КОНСТРУКТОР;
        /// </summary>
        public LibM514MMP(IHostWindow hostWindow)
            : base(hostWindow)
        {
            // Any exception here is logged and the constructor still returns, leaving the fields
            // assigned up to that point.
            try
            {
                mPluginInfo = new PluginInfo();
                mHostWindow = hostWindow;
                Vars = new Variables();
                mVoltageMax = true;
                mCurrentMax = true;
                // Port name, accuracy classes, description format and channel come from the shared
                // saved options, so each instance starts from the values last stored by the
                // property setters.
                mPortName = SavedContainer<Classes.Options.Options>.Instance.Connection.PortName;
                mDevice = new M514Driver();
                mExtendedProperties = false;
                // This start value matches neither voltage nor current, so GetLastValue returns
                // false until GetValue has requested one of them.
                mLastMeasuredId = Variable.PressureId;
                mSerialNumber = "1";
                mAccuracyCurrent = SavedContainer<Classes.Options.Options>.Instance.Device.AccuracyCurrent;
                mAccuracyVoltage = SavedContainer<Classes.Options.Options>.Instance.Device.AccuracyVoltage;
                // Default calibration spans are 4…20 mA for current and 0…1 V for voltage;
                // SetRange replaces them.
                mCurrentLrv = new LoadPoint(4, HartUnits.milliamperes);
                mCurrentUrv = new LoadPoint(20, HartUnits.milliamperes);
                mVoltageLrv = new LoadPoint(0, HartUnits.volts);
                mVoltageUrv = new LoadPoint(1, HartUnits.volts);
                mDescriptionFormat = SavedContainer<Classes.Options.Options>.Instance.Device.DescriptionFormat;

                // The doubled braces survive this Format as literal {0}, {1} and {2}. For example,
                // a plugin name N gives "N № {0} Погр. по току. {1}, Погр. по напр. {2}".
                // GetDescription later fills these with the serial number, the current accuracy
                // and the voltage accuracy.
                if (string.IsNullOrEmpty(mDescriptionFormat))
                    mDescriptionFormat = string.Format("{0} № {{0}} Погр. по току. {{1}}, Погр. по напр. {{2}}", mPluginInfo.Name);

                mChannel = 1;
                mDeviceAbilities = DeviceAbilities.IsOwnCurrentLoaded;
                mCurrentRange = CurrentRangeType.Min;
                // Assigned to the field rather than the property, so the current accuracy loaded
                // from options is kept instead of being replaced by the 4…20 mA value 9.7E-3.
                mCurrentRangeExtended = CurrentRangeTypeExtended.Range4_20;
                mVoltageRange = VoltageRangeType.Max;
                // Overrides the 1 set above with the saved channel, which is not range checked
                // here.
                mChannel = SavedContainer<Classes.Options.Options>.Instance.Device.Channel;
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        /// <summary>
        /// Устанавливает соеденение с прибором;
        /// </summary>
        /// <returns></returns>
        public override ExchangeResult Connect()
        {
            var result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            try
            {
                // With an empty port name nothing is attempted, and Failed is returned without a
                // status message.
                if (!string.IsNullOrEmpty(mPortName))
                {
                    // Waits with no arguments here, whereas the read path uses a 1000 ms timeout.
                    if (mLocker.Wait())
                    {
                        try
                        {
                        Statuses.Instance.SetMessage(string.Format("{0}: Подключение на порту {1}", mInstanceName, mPortName));
                        // The stored port entry is passed through ExtractComPortName before the
                        // driver opens it.
                        if (mDevice.Connect(SerialPorts.ExtractComPortName(mPortName)))
                        {
                            // Selecting channel 1 acts as a probe: the connection counts as a
                            // success only if the device answers this command. Reads select the
                            // configured channel again themselves.
                            if (mDevice.SelectChannel(1) == CommandStatus.Ok)
                            {
                                result = ExchangeResult.With(ExchangeResult.Codes.Success);
                            }
                            else
                            {
                                Statuses.Instance.SetMessage(string.Format("{0}: прибор не отвечает на запрос", mInstanceName));
                            }
                        }
                        else
                        {
                            Statuses.Instance.SetMessage(string.Format("{0}: Ошибка подключения", mInstanceName, mPortName));
                        }
                        }
                        finally
                        {
                            // Runs even if an exception is thrown after Wait succeeds.
                            mLocker.Release();
                        }
                    }
                    else
                        System.Windows.Forms.MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodInfo.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            return result;
        }

        /// <summary>
        /// Разрывает соединение с прибором
        /// </summary>
        /// <returns></returns>
        public override ExchangeResult Disconnect()
        {
            var result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            try
            {
                // When the driver is not connected, Success is returned without locking, so
                // Dispose can call this unconditionally.
                if (mDevice.IsConnected)
                {
                    if (mLocker.Wait())
                    {
                        Statuses.Instance.SetMessage(string.Format("{0}: Отключение порта", mInstanceName));
                        mDevice.Disconnect();
                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                        mLocker.Release();
                    }
                    else
                        System.Windows.Forms.MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodInfo.GetCurrentMethod().Name));
                }
                else
                {
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            return result;
        }

        /// <summary>
        /// Готовность библиотеки, миниальное значимое свойство;
        /// </summary>
        public override bool IsConnected
        {
            // Reflects the driver's connection state only.
            get { return mDevice.IsConnected; }
        }

        #region Параметры (аттрибуты Категория, Отображаемое имя, Описание)
        
        [LocalDisplayName(typeof(Properties.Resources), "SerialNumber")]
        public override string SerialNumber
        {
            get { return mSerialNumber; }
            set
            {
                try
                {
                    mSerialNumber = value;
                    // Notifies listeners of the new number; an exception from them is logged and
                    // the new value stays.
                    CallSerialNumberChanged();
                }
                catch (Exception ex)
                {
                    EventLogger.Instance.Log(ex);
                }
            }
        }


        /// <summary>
        /// Контрол для работы с прибором
        /// </summary>
        /// <returns></returns>
        protected override System.Windows.Forms.Control DataOperationControlCreate()
        {
            // Returns a blank UserControl; device work is offered through the control from
            // MainControlCreate.
            return new UserControl();
        }



        /// <summary>
        /// Имя порта
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "CommunicationPortName")]
        [TypeConverter(typeof(PortListTypeConverter))]
        [LocalCategory(typeof(Properties.Resources), "CategorySerialPort")]
        public string PortName
        {
            get { return mPortName; }
            set
            {
                // Takes effect on the next Connect; an open connection keeps its current port.
                mPortName = value;
                SavedContainer<Classes.Options.Options>.Instance.Connection.PortName = mPortName;
            }
        }

        #region Переменные

        /// <summary>
        /// Напряжение постоянного тока
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable VoltageDC
        {
            // Returns the same Variable instance held in Vars, so values written by reads are
            // visible through this property.
            get { return Vars.Voltage; }
        }

        /// <summary>
        /// Ток постоянного тока
        /// </summary>
        [LocalCategory(typeof(Properties.Resources), "CategoryVariables")]
        public Variable CurrentDC
        {
            get { return Vars.Current; }
        }
        #endregion
        #region Поверка
        /// <summary>
        /// Класс точности вычисления тока
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "AccuracyCurrent")]
        [LocalDescription(typeof(Properties.Resources), "DescAccuracyCurrent")]
        public double AccuracyCurrent
        {
            get { return mAccuracyCurrent; }
            set
            {
                // Also written to the saved options. CurrentRangeExtended and VoltageRange change
                // the accuracy fields directly, without going through these setters, so the values
                // they set are not saved.
                mAccuracyCurrent = value;
                SavedContainer<Classes.Options.Options>.Instance.Device.AccuracyCurrent = value;
            }
        }

        /// <summary>
        /// Класс точности вычисления напряжения
        /// </summary>
        [LocalDescription(typeof(Properties.Resources), "DescAccuracyVoltage")]
        [LocalDisplayName(typeof(Properties.Resources), "AccuracyVoltage")]
        public double AccuracyVoltage
        {
            get { return mAccuracyVoltage; }
            set
            {
                mAccuracyVoltage = value;
                SavedContainer<Classes.Options.Options>.Instance.Device.AccuracyVoltage = value;
            }
        }

        #endregion

        #region Дисплей
        /// <summary>
        /// Формат строки для описания прибора
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "DescriptionFormat")]
        [LocalDescription(typeof(Properties.Resources), "DescDescriptionFormat")]
        public string DescriptionFormat
        {
            get { return mDescriptionFormat; }
            set
            {
                // Kept so the previous pattern can be restored if test-formatting fails.
                string oldValue = mDescriptionFormat;
                try
                {
                    mDescriptionFormat = value;
                    // Test-formats with the new pattern. string.Format throws for a null pattern,
                    // for unbalanced braces, or for a placeholder above {2} such as "{3}". The
                    // catch then restores the old pattern, so only a pattern that formats gets
                    // saved.
                    string desc = GetDescription();
                    System.Windows.Forms.MessageBox.Show(desc, "Принят новый формат описания", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    SavedContainer<Classes.Options.Options>.Instance.Device.DescriptionFormat = mDescriptionFormat;
                }
                catch (Exception ex)
                {
                    mDescriptionFormat = oldValue;
                    System.Windows.Forms.MessageBox.Show(mHostWindow.Win, ex.Message, "Ошибка в формате", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }

            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Канал
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "Channel")]
        public int Channel
        {
            get { return mChannel; }
            set
            {
                // Values outside 1…8 are ignored silently; for example, setting 9 leaves both the
                // channel and the saved option unchanged.
                if (value >= 1 && value <= 8)
                {
                    mChannel = value;
                    SavedContainer<Classes.Options.Options>.Instance.Device.Channel = value;
                }
            }
        }


        /// <summary>
        /// Gives direct access to the driver; calls made through it are not wrapped in mLocker.
        /// </summary>
        public M514Driver Driver
        {
            get { return mDevice; }
        }

        [LocalDescription(typeof(Properties.Resources), "CurrentRangeDesc")]
        [LocalDisplayName(typeof(Properties.Resources), "CurrentRange")]
        public CurrentRangeTypeExtended CurrentRangeExtended
        {
            get
            {
                return mCurrentRangeExtended;
            }
            set
            {
                // Stored before the switch, so a value matching no case is kept while the range
                // and accuracy stay as they were.
                mCurrentRangeExtended = value;

                switch (value)
                {
                    // Each span sets the read mode and the current accuracy class: 4…20 mA gives
                    // Min with 9.7E-3, 0…20 mA gives Max with 7.8E-3, and 0…5 mA gives Max with
                    // 1.15E-2.
                    case CurrentRangeTypeExtended.Range4_20:
                        CurrentRange = CurrentRangeType.Min;
                        mAccuracyCurrent = 9.7E-3;
                        break;
                    case CurrentRangeTypeExtended.Range0_20:
                        CurrentRange = CurrentRangeType.Max;
                        mAccuracyCurrent = 7.8E-3;
                        break;
                    case CurrentRangeTypeExtended.Range0_5:
                        CurrentRange = CurrentRangeType.Max;
                        mAccuracyCurrent = 1.15E-2;
                        break;
                }
            }
        }

        /// <summary>
        /// Set by SetRange and CurrentRangeExtended, and read by GetDeviceValue on every current
        /// measurement.
        /// </summary>
        public CurrentRangeType CurrentRange
        {
            get { return mCurrentRange; }
            set { mCurrentRange = value; }
        }

        /// <summary>
        /// Диапазон напряжения
        /// </summary>
        [LocalDisplayName(typeof(Properties.Resources), "VoltageRange")]
        public VoltageRangeType VoltageRange
        {
            get { return mVoltageRange; }
            set
            {
                mVoltageRange = value;
                // Both ranges set the same class, so any assignment, including those made by
                // SetRange, replaces the voltage accuracy with 6.0E-3.
                switch (value)
                {
                    case VoltageRangeType.Min:
                        mAccuracyVoltage = 6.0E-3;
                        break;
                    case VoltageRangeType.Max:
                        mAccuracyVoltage = 6.0E-3;
                        break;
                }
            }
        }
        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        public override void Dispose()
        {
            // The base is disposed first, then the port is closed under the lock, and the shared
            // options are saved last so changes made through the setters during the session are
            // kept.
            base.Dispose();
            Disconnect();
             SavedContainer<Classes.Options.Options>.Save();
        }

        /// <summary>
        /// Создаем контрол простого доступа
        /// </summary>
        /// <returns></returns>
        protected override Control MainControlCreate()
        {
            // The main control receives the host window and this instance.
            return new MainLibInterface(mHostWindow, this);
        }

        #region Работа с единицами измерения

        /// <summary>
        /// Maps the device's unit codes 1…9 to pressure units. Codes 7 and 9 both give millimetres
        /// of water, and any other code gives 0 kPa, dropping the value.
        /// </summary>
        public static LoadPoint InternalUnitsToHart(double value, byte unit)
        {
            LoadPoint result = null;
            try
            {
                switch (unit)
                {
                    case 1: result = new LoadPoint(value, HartUnits.kilopascals); break;
                    case 2: result = new LoadPoint(value, HartUnits.megapascals); break;
                    case 3: result = new LoadPoint(value, HartUnits.pascals); break;
                    case 4: result = new LoadPoint(value, HartUnits.bars); break;
                    case 5: result = new LoadPoint(value, HartUnits.millibars); break;
                    case 6: result = new LoadPoint(value, HartUnits.millimeters_of_mercury_per_0_degress_C); break;
                    case 7: result = new LoadPoint(value, HartUnits.millimeters_of_water_per_4_degress_C); break;
                    case 8: result = new LoadPoint(value, HartUnits.kilograms_per_square_centimeter); break;
                    case 9: result = new LoadPoint(value, HartUnits.millimeters_of_water_per_4_degress_C); break;
                    default: result = new LoadPoint(0, HartUnits.kilopascals); break;
                }
            }
            catch { }
            // Every case and the default assign a LoadPoint, so null comes back only if that
            // assignment throws and the empty catch swallows the exception.
            return result;
        }

        /// <summary>
        /// Inverse of InternalUnitsToHart, except that millimetres of water always map to 9, so
        /// code 7 comes back as 9. Unknown units, or a null valueUnit whose NullReferenceException
        /// is swallowed, yield value 0 and code 1.
        /// </summary>
        public static void HartUnitsToInternal(LoadPoint valueUnit, out double value, out byte unit)
        {
            value = 0;
            unit = 1;
            try
            {
                switch (valueUnit.Units)
                {
                    case HartUnits.kilopascals: value = valueUnit.Value; unit = 1; break;
                    case HartUnits.megapascals: value = valueUnit.Value; unit = 2; break;
                    case HartUnits.pascals: value = valueUnit.Value; unit = 3; break;
                    case HartUnits.bars: value = valueUnit.Value; unit = 4; break;
                    case HartUnits.millibars: value = valueUnit.Value; unit = 5; break;
                    case HartUnits.millimeters_of_mercury_per_0_degress_C: value = valueUnit.Value; unit = 6; break;
                    case HartUnits.kilograms_per_square_centimeter: value = valueUnit.Value; unit = 8; break;
                    case HartUnits.millimeters_of_water_per_4_degress_C: value = valueUnit.Value; unit = 9; break;
                    default: value = 0; unit = 1; break;
                }
            }
            catch { }
        }

        #endregion

        

        #region Опрос

        /// <summary>
        /// Читает значение переменой из прибора
        /// </summary>
        /// <param name="var">Переменная для чтения</param>
        /// <returns>true - успешное чтение</returns>
        private bool ReadValue(Variable var)
        {
            bool result = false;
            // Compared by reference. Only the voltage and current objects from Vars are read; any
            // other variable, including the other members of Vars, returns false without touching
            // the device.
            if (var == Vars.Voltage ||
                var == Vars.Current)
            {
                // getCodes is always passed as false from here.
                result = GetDeviceValue(var, false);
            }
            return result;
        }

        /// <summary>
        /// Возвращает измеренное значение - одиночный или опрос прибора
        /// </summary>
        /// <param name="var">Запрашиваемая переменная</param>
        /// <param name="getCodes">TRUE - при опросе прибора, измеренные значения получать в виде кодов А/Д </param>
        /// <returns></returns>
        private bool GetDeviceValue(Variable var, bool getCodes)
        {
            bool result = false;
            try
            {
                // Waits up to 1000 ms, tagging the lock with the instance name; on timeout a
                // message box is shown and false is returned.
                if (mLocker.Wait(1000, mInstanceName))
                {
                    try
                    {
                    // Connect leaves the device on channel 1, so the configured channel is
                    // selected again before every read. The status of this call is not checked,
                    // and the 50 ms pause follows it before measuring.
                    mDevice.SelectChannel(mChannel);
                    Thread.Sleep(50);

                    if (var == Vars.Voltage)
                    {
                        // The range comes from the VoltageRange property on each read, which
                        // SetRange also sets.
                        mVoltageMax = (VoltageRange == VoltageRangeType.Max);
                        double val;
                        // The value is stored only on an Ok status; otherwise the previous
                        // sub-value stays and false is returned.
                        if (mDevice.GetVoltage(mVoltageMax, out val) == CommandStatus.Ok)
                        {
                            Vars.Voltage.SubValues["Value"].Value = val;
                            result = true;
                        }
                    }

                    if (var == Vars.Current)
                    {
                        double val;
                        CommandStatus status = CommandStatus.CommandFailed;
                        // Max reads through GetCurr and Min through GetTCurr. For example, after
                        // SetRange with 4 and 20 mA the range is Min, so GetTCurr is used.
                        mCurrentMax = (CurrentRange == CurrentRangeType.Max);
                        if (mCurrentMax)
                        {
                            status = mDevice.GetCurr(out val);                            
                        }
                        else
                        {
                            status = mDevice.GetTCurr(out val);                            
                        }

                        if (status == CommandStatus.Ok)
                        {
                            Vars.Current.SubValues["Value"].Value = val;
                            result = true;
                        }
                    }
                    }
                    finally
                    {
                        // Released in finally so that an exception from the driver still frees the
                        // lock before the outer catch logs it.
                        mLocker.Release();
                    }
                }
                else
                    MessageBox.Show(mHostWindow.Win, string.Format("Не удалось захватить семафор в методе {0}", MethodInfo.GetCurrentMethod().Name));
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            return result;
        }
        #endregion

        #region IDeviceVariabled Members

        public System.Guid[] SupportedSignals
        {
            // Returns a new array on each call, holding the ids of the two readable variables.
            get { return new System.Guid[] { Vars.Voltage.VarId, Vars.Current.VarId }; }
        }

        public Variable GetVariable(System.Guid varId)
        {
            if (varId == Vars.Voltage.VarId)
                return Vars.Voltage;

            if (varId == Vars.Current.VarId)
                return Vars.Current;

            // Ids other than voltage and current give null.
            return null;
        }

        #endregion

        #region IDeviceMeasuring Members

        public bool GetValue(System.Guid varId)
        {
            bool result = false;

            // Compares with the shared static ids that the Vars objects were built with. The id is
            // recorded as last measured even when the read fails.
            if (varId == Variable.VoltageId)
            {
                result = ReadValue(Vars.Voltage);
                mLastMeasuredId = varId;
            }
            if (varId == Variable.CurrentId)
            {
                result = ReadValue(Vars.Current);
                mLastMeasuredId = varId;
            }

            return result;
        }

        public bool SetZero(System.Guid varId)
        {
            throw new Exception("Method not implemented");
        }

        public bool GetLastValue()
        {
            // Repeats the last requested read; before any GetValue call, the stored PressureId
            // matches neither branch, so this returns false.
            return GetValue(mLastMeasuredId);
        }

        #endregion


        public bool SetUnits(HartUnits units)
        {
            // Accepts any unit and changes nothing.
            return true;
        }

        //Задает верхнюю и нижнюю поверяемую точку
        public bool SetRange(System.Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            bool volt = false;
            bool curr = false;

            if (varId == Vars.Current.VarId)
            {
                // Current points are accepted only when both lie within 0…20; otherwise nothing
                // changes and the call returns false.
                if (lrv.Value >= 0 && urv.Value >= 0 && lrv.Value <= 20 && urv.Value <= 20)
                {
                    mCurrentLrv = lrv;
                    mCurrentUrv = urv;
                    curr = true;

                    // Both points within 4…20 selects Min: for example, lrv 4 and urv 20 give Min,
                    // while lrv 0 and urv 20 give Max. This goes through the CurrentRange
                    // property, so mCurrentRangeExtended and the accuracy class stay as they are.
                    if (lrv.Value >= 4 && urv.Value >= 4 && lrv.Value <= 20 && urv.Value <= 20)
                    {
                        CurrentRange = CurrentRangeType.Min;
                    }
                    else
                        CurrentRange = CurrentRangeType.Max;
                }
            }
            

            if (varId == Vars.Voltage.VarId)
            {
                // Voltage points must lie within 0…1, and both at or below 0.2 selects Min: for
                // example, 0 and 0.2 give Min, while 0 and 0.5 give Max. The VoltageRange setter
                // also resets the voltage accuracy to 6.0E-3.
                if (lrv.Value >= 0 && urv.Value >= 0 && lrv.Value <= 1 && urv.Value <= 1)
                {
                    mVoltageLrv = lrv;
                    mVoltageUrv = urv;

                    volt = true;
                    

                    if (lrv.Value >= 0 && urv.Value >= 0 && lrv.Value <= 0.2 && urv.Value <= 0.2)
                    {
                        VoltageRange = VoltageRangeType.Min;
                    }
                    else
                        VoltageRange = VoltageRangeType.Max;
                }
            }

            // True when either branch accepted the points; only the Value of each point is
            // compared, not its Units.
            return volt || curr;
        }
		
		public bool GetAccuracy(System.Guid varId, out double accuracy, List<string> descriptions)
        {
            
            bool result = false;
            accuracy = 0;
		    
            // Each supported id adds one line to descriptions, so the list must not be null for
            // them. For example, serial "1" with voltage class 0.006 adds "<plugin name> № 1 КТu
            // 0.006", formatted in the current culture. Other ids return false with accuracy 0 and
            // leave the list untouched.
            if (varId == Variable.VoltageId)
            {
                accuracy = mAccuracyVoltage;
                descriptions.Add(string.Format("{0} № {1} КТu {2}", mPluginInfo.Name, mSerialNumber, mAccuracyVoltage));
                result = true;
            }

            if (varId == Variable.CurrentId)
            {
                descriptions.Add(string.Format("{0} № {1} КТi {2}", mPluginInfo.Name, mSerialNumber, mAccuracyCurrent));
                accuracy = mAccuracyCurrent;
                result = true;
            }
            
            return result;
        }
        
        /// <summary>
        /// Сформированная строка описания прибора для дисплея
        /// </summary>
        /// <returns></returns>
        public string GetDescription()
        {
            // Placeholder {0} is the serial number, {1} the current accuracy class and {2} the
            // voltage accuracy class. A pattern using a higher index throws FormatException, which
            // the DescriptionFormat setter relies on to reject it.
            string result = string.Format(mDescriptionFormat, mSerialNumber, mAccuracyCurrent, mAccuracyVoltage);
            return result;
        }

        #region ISwitch Members

        public int Count
        {
            // Fixed at eight, matching the range the Channel setter accepts.
            get { return 8; }
        }

        public int Current
        {
            // Reports the driver's last selected channel, which can differ from mChannel, for
            // example after Connect selects channel 1.
            get { return mDevice.LastChannel; }
        }

        /// <summary>
        /// Neither takes mLocker nor checks the range. On success mChannel follows, so later reads
        /// use this channel, but the saved option is not updated; callers can bracket the call with
        /// Wait and Release.
        /// </summary>
        public ExchangeResult Select(int channel)
        {
            var result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            if (mDevice.SelectChannel(channel) == CommandStatus.Ok)
            {
                mChannel = channel;
                result = ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            return result;
        }

        public bool Wait(int millisecondsTimeout, string whoLock)
        {
            // Wait and Release expose the same lock the reads and Connect use.
            return mLocker.Wait(millisecondsTimeout, whoLock);
        }

        public int Release()
        {
            return mLocker.Release();
        }

        #endregion
    }
}
