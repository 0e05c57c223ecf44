using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Devices.VirtualMeter.Classes;
using ServiceApplication.Devices.VirtualMeter.Forms;
using Options = ServiceApplication.Devices.VirtualMeter.Classes.Options;

namespace ServiceApplication.Devices.VirtualMeter
{
    /// <summary>
    /// Виртуальный P/I/U-метр: показания задаёт тестировщик в плавающем окне эмулятора
    /// (с шумом нестабильности), GetValue отдаёт их как измеренные.
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList(new string[] { "InstanceName", "Pmeas" })]
    public class VirtualMeter : DeviceBase, IDeviceMeasuring
    {
        private FormVirtualMeter mForm;
        private Guid mLastMeasuredId;

        public VirtualMeter(IHostWindow hostWindow) : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
            // Pressure is the default, so GetLastValue before any GetValue reads pressure.
            mLastMeasuredId = Variable.PressureId;

            Pmeas = new Variable(Variable.PressureId, "Pmeas", "Давление", new HartUnits[] { HartUnits.kilopascals, HartUnits.pascals, HartUnits.megapascals });
            Pmeas.XmlLoadSeries = new XmlDocument();
            // One range from 0 to 160 kPa with a single point, 0. Imeas and Umeas get no series.
            Pmeas.XmlLoadSeries.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><xmldata><range value=""160"" urv=""160"" lrv=""0"" comment=""template"" back=""False"" units=""kilopascals""><subrange urv=""160"" lrv=""0""><point>0</point></subrange></range></xmldata>");
            Imeas = new Variable(Variable.CurrentId, "Imeas", "Ток", new HartUnits[] { HartUnits.milliamperes });
            Umeas = new Variable(Variable.VoltageId, "Umeas", "Напряжение", new HartUnits[] { HartUnits.volts });

            // Плавающее окно эмулятора живёт, пока живёт прибор
            mForm = new FormVirtualMeter(this);
            // The form is created and shown on the constructing thread, which is why SetupPressure
            // marshals calls to it.
            mForm.Show();
            // Subscribed after mForm exists, because the handler uses the form.
            Pmeas.XmlLoadSeriesChanged += delegate { SetupPressure(); };
        }

        /// <summary>
        /// Давление: диапазон и единицы движка давления в окне эмулятора
        /// </summary>
        public Variable Pmeas { get; private set; }

        [Browsable(false)]
        public Variable Imeas { get; private set; }

        [Browsable(false)]
        public Variable Umeas { get; private set; }

        private void SetupPressure()
        {
            // Series changes and SetRange may arrive off the form's thread, so the call is run on
            // the thread that owns the form.
            if (mForm.InvokeRequired)
                mForm.Invoke(new MethodInvoker(mForm.SetupPressure));
            else
                mForm.SetupPressure();
        }

        #region IDeviceVariabled
        public Guid[] SupportedSignals
        {
            get { return new Guid[] { Pmeas.VarId, Imeas.VarId, Umeas.VarId }; }
        }

        public Variable GetVariable(Guid varId)
        {
            if (varId == Pmeas.VarId) return Pmeas;
            if (varId == Imeas.VarId) return Imeas;
            if (varId == Umeas.VarId) return Umeas;
            return null;
        }
        #endregion

        #region IDeviceMeasuring
        /// <summary>
        /// Измерение: текущее (с шумом) значение из окна эмулятора
        /// </summary>
        public bool GetValue(Guid varId)
        {
            if (varId == Pmeas.VarId)
                Pmeas.SubValues["Value"].Value = mForm.Pressure;
            else if (varId == Imeas.VarId)
                Imeas.SubValues["Value"].Value = mForm.Current;
            else if (varId == Umeas.VarId)
                Umeas.SubValues["Value"].Value = mForm.Voltage;
            else
                return false;
            // Updated only for a known id, so GetLastValue always repeats a valid variable.
            mLastMeasuredId = varId;
            return true;
        }

        public bool SetZero(Guid varId)
        {
            return false;
        }

        public bool GetLastValue()
        {
            return GetValue(mLastMeasuredId);
        }

        public bool SetUnits(HartUnits units)
        {
            return false;
        }

        /// <summary>
        /// Диапазон давления поверяемого прибора становится диапазоном движка давления
        /// </summary>
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            if (varId == Pmeas.VarId)
            {
                // Units are taken from urv only; lrv.Value is stored as if it were in the same
                // units.
                Pmeas.UsedUnits = urv.Units;
                Pmeas.URV = urv.Value;
                Pmeas.LRV = lrv.Value;
                SetupPressure();
            }
            return true;
        }

        /// <summary>
        /// Погрешность - заданная нестабильность, %
        /// </summary>
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            // Reads the saved options value, which Dispose updates from the form.
            accuracy = SavedContainer<Options>.Instance.Instability;
            descriptions.Add(GetDescription());
            return true;
        }

        public string GetDescription()
        {
            return mPluginInfo.Name;
        }
        #endregion

        public override void Dispose()
        {
            // The instability is copied while the form is still alive and is saved only after
            // that.
            base.Dispose();
            // окно закрывается не пользователем: нестабильность сохраняется, как при закрытии
            SavedContainer<Options>.Instance.Instability = mForm.Instability;
            mForm.Dispose();
            SavedContainer<Options>.Save();
        }
    }
}
