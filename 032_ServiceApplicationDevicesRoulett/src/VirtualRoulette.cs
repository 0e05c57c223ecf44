using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using ServiceApplication.Core;
using ServiceApplication.Core.Plugins;
using ServiceApplication.Types;
using ServiceApplication.Devices.Roulette.Classes;
using ServiceApplication.Devices.Roulette.Forms;
using Options = ServiceApplication.Devices.Roulette.Classes.Options;

namespace ServiceApplication.Devices.Roulette
{
    /// <summary>
    /// Виртуальная рулетка: расстояние задаёт тестировщик в плавающем окне эмулятора
    /// (с шумом нестабильности), GetValue отдаёт его как измеренное.
    /// </summary>
    [TypeConverter(typeof(PropertyFilterConverter))]
    [PropertyVisibleList(new string[] { "InstanceName", "Dmeas" })]
    public class VirtualRoulette : DeviceBase, IDeviceMeasuring
    {
        private FormVirtualMeter mForm;
        private Guid mLastMeasuredId;

        public VirtualRoulette(IHostWindow hostWindow) : base(hostWindow)
        {
            mPluginInfo = new PluginInfo();
            // Starts as the distance id, so GetLastValue works even before any GetValue call.
            mLastMeasuredId = Variable.DistanceId;

            Dmeas = new Variable(Variable.DistanceId, "Dmeas", "Расстояние", new HartUnits[] { HartUnits.meters });
            Dmeas.XmlLoadSeries = new XmlDocument();
            // Default series for the distance: 0..10 m, with a single point at 0.
            Dmeas.XmlLoadSeries.LoadXml(@"<?xml version=""1.0"" encoding=""utf-8""?><xmldata><range value=""10"" urv=""10"" lrv=""0"" comment=""template"" back=""False"" units=""meters""><subrange urv=""10"" lrv=""0""><point>0</point></subrange></range></xmldata>");

            // Плавающее окно эмулятора живёт, пока живёт прибор
            mForm = new FormVirtualMeter(this);
            // The slider range is set from Dmeas before Show, so the window never appears with a
            // stale range.
            mForm.SetupDistance();
            mForm.Show();
            // The series may change on another thread; SetupDistance moves the update onto the
            // form's thread.
            Dmeas.XmlLoadSeriesChanged += delegate { SetupDistance(); };
        }

        /// <summary>
        /// Расстояние: диапазон движка в окне эмулятора
        /// </summary>
        public Variable Dmeas { get; private set; }

        private void SetupDistance()
        {
            // Invoke is synchronous: the caller waits until the form has applied the new range.
            if (mForm.InvokeRequired)
                mForm.Invoke(new MethodInvoker(mForm.SetupDistance));
            else
                mForm.SetupDistance();
        }

        #region IDeviceVariabled
        public Guid[] SupportedSignals
        {
            // Only the distance signal is offered; GetVariable returns null for any other id.
            get { return new Guid[] { Dmeas.VarId }; }
        }

        public Variable GetVariable(Guid varId)
        {
            if (varId == Dmeas.VarId) return Dmeas;
            return null;
        }
        #endregion

        #region IDeviceMeasuring
        /// <summary>
        /// Измерение: текущее (с шумом) расстояние из окна эмулятора, м
        /// </summary>
        public bool GetValue(Guid varId)
        {
            // For an unknown id this returns false and leaves mLastMeasuredId unchanged.
            if (varId == Dmeas.VarId)
                Dmeas.SubValues["Value"].Value = mForm.Distance;
            else
                return false;
            // The id is stored only after a successful read, so GetLastValue repeats the last good
            // request.
            mLastMeasuredId = varId;
            return true;
        }

        // Zeroing and unit change are not supported here; both always return false.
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
        /// Диапазон движка задаётся переменной Dmeas (в метрах)
        /// </summary>
        public bool SetRange(Guid varId, LoadPoint urv, LoadPoint lrv)
        {
            // Always reports success and changes nothing, because the slider range follows the
            // Dmeas series.
            return true;
        }

        /// <summary>
        /// Погрешность - заданная нестабильность, %
        /// </summary>
        public bool GetAccuracy(Guid varId, out double accuracy, List<string> descriptions)
        {
            // This is the saved instability, not the current value in the window; the window's
            // value is saved only in Dispose.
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
            // The instability is read from the form before the form is disposed, then saved.
            base.Dispose();
            // окно закрывается не пользователем: нестабильность сохраняется, как при закрытии
            SavedContainer<Options>.Instance.Instability = mForm.Instability;
            mForm.Dispose();
            SavedContainer<Options>.Save();
        }
    }
}
