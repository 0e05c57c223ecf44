// Stand-in for the M530 pressure controller and its driver (part 024 Devices.m530). The device's
// wire protocol is not in the code, so this class is the device: it keeps the controller's state
// (pressure modules and their subranges, the selected subrange, the pressure target, the GEN and
// VENT keys, diagnostics) and the pressure follows the target in time while GEN is on and falls
// to atmosphere when GEN is off, fast while VENT is open. Only the members Selroren530 calls are here. Built into
// ServiceApplication.Devices.m530 (see its csproj).
using System;
using System.Collections.Generic;

namespace ServiceApplication.Devices.m530.Driver
{
    public class M530driver
    {
        /// <summary>
        /// Поддиапазоны модулей, кПа: верхний и нижний пределы. Модуль 1 внутренний, 2 внешний.
        /// </summary>
        private readonly Dictionary<int, double[][]> mModules = new Dictionary<int, double[][]> {
            { 1, new[] { new[] { 25.0, 0.0 }, new[] { 60.0, 0.0 }, new[] { 160.0, 0.0 }, new[] { 160.0, -100.0 } } },
            { 2, new[] { new[] { 1000.0, 0.0 }, new[] { 2500.0, 0.0 } } }
        };
        private readonly List<int> mFoundModules = new List<int>();
        private bool mConnected;
        private int mModule = 1;
        private int mSubrange = 0;
        private double mPressure;
        private bool mGen;
        private bool mVent = true;
        private DateTime mLastStep = DateTime.Now;

        public M530driver()
        {
            SerialNumber = "530017";
            ExternalModuleConnected = false;
            SlewRate = 40;
        }

        /// <summary>Заводской номер прибора.</summary>
        public string SerialNumber { get; set; }

        /// <summary>Подключён ли внешний модуль (модуль 2).</summary>
        public bool ExternalModuleConnected { get; set; }

        /// <summary>Скорость набора давления, кПа/с.</summary>
        public double SlewRate { get; set; }

        public int ReadyWaitSeconds { get; set; }

        public event EventHandler PressureMeasured;

        public double PressureValue { get; private set; }

        public double PressureTargetValue { get; private set; }

        public bool IsConnected
        {
            get { return mConnected; }
        }

        public bool Connect(string portName, int baudRate)
        {
            mConnected = !string.IsNullOrEmpty(portName) && baudRate > 0;
            return mConnected;
        }

        public void Disconnect()
        {
            mConnected = false;
        }

        /// <summary>
        /// Давление идёт к цели со скоростью SlewRate при включённом GEN, сбрасывается к нулю
        /// (атмосфера) при выключенном GEN, вчетверо быстрее при открытом вентиле.
        /// </summary>
        private void Step()
        {
            DateTime now = DateTime.Now;
            double dt = (now - mLastStep).TotalSeconds;
            mLastStep = now;
            double goal = mGen ? PressureTargetValue : 0;
            double move = (mVent ? 4 : 1) * SlewRate * dt;
            mPressure = Math.Abs(goal - mPressure) <= move ? goal : mPressure + Math.Sign(goal - mPressure) * move;
        }

        public CommandStatus GetPressure(out double value)
        {
            value = 0;
            if (!mConnected) {
                return CommandStatus.NotConnected;
            }
            Step();
            value = mPressure;
            PressureValue = mPressure;
            if (PressureMeasured != null) {
                PressureMeasured(this, EventArgs.Empty);
            }
            return CommandStatus.Ok;
        }

        public CommandStatus GetSerialNumber(out string serialNumber)
        {
            serialNumber = mConnected ? SerialNumber : string.Empty;
            return mConnected ? CommandStatus.Ok : CommandStatus.NotConnected;
        }

        public CommandStatus GetDiagnostic(out bool eeprom, out bool alu, out bool m0, out bool m1, out bool m2)
        {
            eeprom = alu = m0 = m1 = m2 = false;
            if (!mConnected) {
                return CommandStatus.NotConnected;
            }
            eeprom = true;
            alu = true;
            m0 = true;
            m1 = true;
            m2 = ExternalModuleConnected;
            return CommandStatus.Ok;
        }

        public CommandStatus SetSeekModules()
        {
            if (!mConnected) {
                return CommandStatus.NotConnected;
            }
            mFoundModules.Clear();
            mFoundModules.Add(1);
            if (ExternalModuleConnected) {
                mFoundModules.Add(2);
            }
            return CommandStatus.Ok;
        }

        /// <summary>
        /// Поддиапазоны внутреннего (true) или внешнего модуля; модуль, не найденный поиском,
        /// поддиапазонов не имеет.
        /// </summary>
        public CommandStatus GetRanges(bool internalModule, out List<double> upper, out List<double> lower)
        {
            upper = new List<double>();
            lower = new List<double>();
            if (!mConnected) {
                return CommandStatus.NotConnected;
            }
            int module = internalModule ? 1 : 2;
            if (mFoundModules.Contains(module)) {
                foreach (double[] subrange in mModules[module]) {
                    upper.Add(subrange[0]);
                    lower.Add(subrange[1]);
                }
            }
            return CommandStatus.Ok;
        }

        /// <summary>
        /// Выбор модуля (1, 2, найденного поиском) и поддиапазона (с нуля).
        /// </summary>
        public CommandStatus SetRange(int module, int subrange)
        {
            if (!mConnected) {
                return CommandStatus.NotConnected;
            }
            if (!mFoundModules.Contains(module) || subrange < 0 || subrange >= mModules[module].Length) {
                return CommandStatus.InvalidArgument;
            }
            mModule = module;
            mSubrange = subrange;
            return CommandStatus.Ok;
        }

        public CommandStatus GetRange(out int module, out int subrange, out double lower, out double upper)
        {
            module = mModule;
            subrange = mSubrange;
            upper = mModules[mModule][mSubrange][0];
            lower = mModules[mModule][mSubrange][1];
            return mConnected ? CommandStatus.Ok : CommandStatus.NotConnected;
        }

        /// <summary>
        /// Цель, кПа; должна лежать в выбранном поддиапазоне.
        /// </summary>
        public CommandStatus SetPressureTarget(double value)
        {
            if (!mConnected) {
                return CommandStatus.NotConnected;
            }
            double[] range = mModules[mModule][mSubrange];
            if (value > range[0] || value < range[1]) {
                return CommandStatus.CommandFailed;
            }
            Step();
            PressureTargetValue = value;
            return CommandStatus.Ok;
        }

        /// <summary>
        /// Клавиша VENT: переключает вентиль; открытие вентиля выключает GEN.
        /// </summary>
        public CommandStatus OnKeyVent(out bool state)
        {
            state = mVent;
            if (!mConnected) {
                return CommandStatus.NotConnected;
            }
            Step();
            mVent = !mVent;
            if (mVent) {
                mGen = false;
            }
            state = mVent;
            return CommandStatus.Ok;
        }

        /// <summary>
        /// Клавиша START: переключает GEN; включение GEN закрывает вентиль.
        /// </summary>
        public CommandStatus OnKeyStart(out bool state)
        {
            state = mGen;
            if (!mConnected) {
                return CommandStatus.NotConnected;
            }
            Step();
            mGen = !mGen;
            if (mGen) {
                mVent = false;
            }
            state = mGen;
            return CommandStatus.Ok;
        }
    }
}
