using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Devices.m515sa.Driver;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m515sa
{
    /// <summary>
    /// Калибратор давления: подключение по коду доступа, сведения о калибраторе и модуле,
    /// измерение давления модулем с поправками нуля и шкалы; экраны - MainLibInterface и его
    /// режимы (мониторинг, архив, тест герметичности, настройка).
    /// </summary>
    public class Selroren515 : LibraryControlBase
    {
        private PKD501 mDriver;
        private Classes.Variables mVars;
        private string mPortName;
        private string mSerialKey;
        private string mSerialNumber;
        private bool mIsModuleConnected;
        private double mModuleUrv;
        private List<double> mModuleSubrangesUrv;

        /// <summary>
        /// The port name comes from saved options; the access key and serial number stay empty
        /// until Connect and InitializeData succeed.
        /// </summary>
        public Selroren515(IHostWindow hostWindow)
            : base(hostWindow)
        {
            mPluginInfo = new Classes.PluginInfo();
            mDriver = new PKD501();
            mVars = new Classes.Variables();
            mPortName = Classes.Options.Options.Instance.Connection.PortName;
            mSerialKey = string.Empty;
            mSerialNumber = string.Empty;
            mModuleSubrangesUrv = new List<double>();
        }

        protected override Control MainControlCreate()
        {
            return new InternalControls.MainLibInterface(mHostWindow, this);
        }

        /// <summary>
        /// Options are saved before disconnecting. Disconnect closes nothing if the port is already
        /// closed or the driver lock is not obtained within 5 s.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            SavedContainer<Classes.Options.Options>.Save();
            Disconnect();
        }

        public PKD501 Driver
        {
            get { return mDriver; }
        }

        public Classes.Variables Vars
        {
            get { return mVars; }
        }

        public string SerialNumber
        {
            get { return mSerialNumber; }
        }

        public string PortName
        {
            get { return mPortName; }
            set { mPortName = value; }
        }

        public bool IsModuleConnected
        {
            get { return mIsModuleConnected; }
        }

        public double ModuleUrv
        {
            get { return mModuleUrv; }
        }

        public IEnumerable<double> ModuleSubrangesUrv
        {
            get { return mModuleSubrangesUrv; }
        }

        /// <summary>
        /// Код доступа, открывший калибратор.
        /// </summary>
        public string GetHash()
        {
            return mSerialKey;
        }

        /// <summary>
        /// Открывает порт с ключом (без разделителей); при отказе порт закрывается.
        /// </summary>
        private PKDE Open(string key)
        {
            // Dashes are stripped, so "12-34" and "1234" open with the same key. If the connection
            // check fails, the port is closed again so the next key starts from a closed port.
            mDriver.SetSerialNo(key.Replace("-", ""));
            PKDE result = mDriver.OpenPort();
            if (result == PKDE.Success)
            {
                result = mDriver.CheckConnection();
                if (result != PKDE.Success)
                {
                    mDriver.ClosePort();
                }
            }
            return result;
        }

        /// <summary>
        /// Подключение: сохранённые коды калибратора по очереди, затем запрос кода; принятый
        /// введённый код сохраняется. Отказ от ввода - AccessRestricted, нет связи - Failed.
        /// </summary>
        public ExchangeResult Connect()
        {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            // If the driver lock is not free within 5 s, the port is not touched and the result
            // stays Failed.
            if (mDriver.Wait(5000, mInstanceName))
            {
                try
                {
                    // Имя без "COMn" (Mono перечисляет /dev/tty*) - номер по месту в списке портов.
                    uint port = SerialPorts.ExtractPortNumber(mPortName);
                    // For a name without a number, "/dev/ttyS1" at index 1 of the list gives port
                    // 2. A name absent from the list gives 0.
                    mDriver.SetComPortNo(port != 0 ? port : (uint)(Array.IndexOf(SerialPorts.GetSerialPortNames(), mPortName) + 1));
                    SerialNumbersList serials = new SerialNumbersList(mHostWindow);
                    serials.Load();
                    // This starts as IncorrectSerialNo, so with no stored keys the code goes
                    // straight to the dialog.
                    PKDE error = PKDE.IncorrectSerialNo;
                    foreach (string key in serials.GetKeys(mPluginInfo.Guid))
                    {
                        error = Open(key);
                        if (error == PKDE.Success)
                        {
                            mSerialKey = key;
                        }
                        // Only a rejected key moves on to the next stored key. Success or any
                        // other error stops the search, and a non-key error also skips the dialog.
                        if (error != PKDE.IncorrectSerialNo)
                        {
                            break;
                        }
                    }
                    // The dialog repeats while the typed key is rejected. Cancel leaves
                    // IncorrectSerialNo, which gives AccessRestricted.
                    while (error == PKDE.IncorrectSerialNo)
                    {
                        object key;
                        if (mHostWindow.DialogInvoker.ShowDialog(typeof(FormSerialCode),
                            new QuerySerialCodeData(((Classes.PluginInfo)mPluginInfo).Mask), out key) != DialogResult.OK)
                        {
                            break;
                        }
                        error = Open(Convert.ToString(key));
                        if (error == PKDE.Success)
                        {
                            mSerialKey = Convert.ToString(key);
                            // Only a newly typed key that was accepted is added to the stored
                            // list.
                            serials.AddSerial(mPluginInfo.Guid, mPluginInfo.Name, mSerialKey, string.Empty);
                            serials.Save();
                        }
                    }
                    // Every driver error other than a key rejection stays Failed.
                    if (error == PKDE.Success)
                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                    else if (error == PKDE.IncorrectSerialNo)
                        result = ExchangeResult.With(ExchangeResult.Codes.AccessRestricted);
                }
                finally
                {
                    // The lock is released even if loading keys or the dialog throws.
                    mDriver.Release();
                }
            }
            return result;
        }

        public ExchangeResult Disconnect()
        {
            bool isOpen;
            mDriver.IsPortOpen(out isOpen);
            // This always reports Success, including when nothing was closed.
            if (isOpen && mDriver.Wait(5000, mInstanceName))
            {
                mDriver.ClosePort();
                mDriver.Release();
            }
            return ExchangeResult.With(ExchangeResult.Codes.Success);
        }

        /// <summary>
        /// Читает заводской номер и модуль давления: его ВПИ и ВПИ поддиапазонов.
        /// </summary>
        public bool InitializeData()
        {
            bool ok = false;
            if (mDriver.Wait(5000, mInstanceName))
            {
                uint serial;
                // The && short-circuits, so the module state is not queried once the serial read
                // fails. mSerialNumber is overwritten either way.
                ok = mDriver.GetSerialNumber(out serial) == PKDE.Success &&
                    mDriver.IsModuleConnected(out mIsModuleConnected) == PKDE.Success;
                mSerialNumber = serial.ToString();
                // The list is cleared first, so with no module (or a failed read) SetRange finds
                // nothing. mModuleUrv keeps its previous value in that case.
                mModuleSubrangesUrv.Clear();
                if (ok && mIsModuleConnected)
                {
                    int count = 0;
                    ok = mDriver.GetModuleURV(out mModuleUrv) == PKDE.Success &&
                        mDriver.GetModuleSubrangeCount(out count) == PKDE.Success;
                    // The loop stops after the first failed read. The value from that read is
                    // still added.
                    for (int i = 0; ok && i < count; i++)
                    {
                        double urv;
                        ok = mDriver.GetModuleSubrangeVPI(i, out urv) == PKDE.Success;
                        mModuleSubrangesUrv.Add(urv);
                    }
                }
                mDriver.Release();
            }
            return ok;
        }

        /// <summary>
        /// Поддиапазон давления с наименьшим ВПИ, не меньшим urv; LRV и URV переменной - его
        /// пределы. False - нет такого поддиапазона.
        /// </summary>
        public bool SetRange(Guid variableId, LoadPoint urv, LoadPoint lrv)
        {
            if (variableId != Variable.PressureId)
                return false;
            // Subrange limits are compared in kPa. The first subrange in driver order that is not
            // below urv is taken. Example: subranges 100, 250, 600 and urv 200 give 250. If urv is
            // above all of them, the variable is left unchanged.
            double value = UnitsConvertor.Convert(urv, HartUnits.kilopascals).Value;
            foreach (double subrangeUrv in mModuleSubrangesUrv)
            {
                if (subrangeUrv >= value)
                {
                    mVars.Pmeas.URV = subrangeUrv;
                    mVars.Pmeas.LRV = UnitsConvertor.Convert(lrv, HartUnits.kilopascals).Value;
                    return true;
                }
            }
            return false;
        }

        private bool Exchange(Func<PKDE> request)
        {
            bool ok = false;
            // Zero and scale commands wait up to 50 s for the lock, ten times as long as
            // connecting. On timeout the request is not sent and the result is false.
            if (mDriver.Wait(50000, mInstanceName))
            {
                ok = request() == PKDE.Success;
                mDriver.Release();
            }
            return ok;
        }

        /// <summary>
        /// Обнуление: текущее давление принимается равным reference, кПа.
        /// </summary>
        public bool SetZero(double reference)
        {
            return Exchange(() => mDriver.SetZero(reference));
        }

        /// <summary>
        /// Поправка шкалы: показание measured (кПа) должно быть reference.
        /// </summary>
        public bool SetScale(double measured, double reference)
        {
            return Exchange(() => mDriver.SetScale(measured, reference));
        }

        public bool ResetScale()
        {
            return Exchange(() => mDriver.ResetScale());
        }

        public void Sleep(int ms)
        {
            // This blocks the calling thread.
            Thread.Sleep(ms);
        }

        /// <summary>
        /// Единицы калибратора в единицах HART; см. рт. ст. - как мм рт. ст. (давления
        /// пересчитываются из кПа, так что значения в них верны).
        /// </summary>
        public static HartUnits Units501ToHart(TPKD501PressureUnits units)
        {
            switch (units)
            {
                case TPKD501PressureUnits.MPa: return HartUnits.megapascals;
                case TPKD501PressureUnits.Pa: return HartUnits.pascals;
                case TPKD501PressureUnits.Bar: return HartUnits.bars;
                case TPKD501PressureUnits.mBar: return HartUnits.millibars;
                case TPKD501PressureUnits.mmHg: return HartUnits.millimeters_of_mercury_per_0_degress_C;
                case TPKD501PressureUnits.smHg: return HartUnits.millimeters_of_mercury_per_0_degress_C;
                // kgf/m² shares the mm H2O unit because 1 kgf/m² is about 1 mm H2O.
                case TPKD501PressureUnits.kgf_m2: return HartUnits.millimeters_of_water_per_68_degress_F;
                case TPKD501PressureUnits.mmH2O: return HartUnits.millimeters_of_water_per_68_degress_F;
                case TPKD501PressureUnits.kgf_cm2: return HartUnits.kilograms_per_square_centimeter;
                // kPa and any unlisted value fall back to kilopascals.
                default: return HartUnits.kilopascals;
            }
        }
    }
}
