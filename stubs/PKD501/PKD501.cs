// Stand-in for the vendor driver of the m515/m501 pressure calibrator (the API whose result codes,
// units and AV-meter signals 020's Driver/*.cs keep: PKDE, TPKD501PressureUnits, TPKD501AVMeterSignal).
// The driver cannot be had, so this file, compiled into 020, keeps a simulated calibrator and answers
// each call from its state:
//  - the calibrator sits on COM<PKD501_SIM_PORT> (default 1) and opens to the software key
//    PKD501_SIM_KEY (default ABCDE12345FGHIJ67890KLMNO); port 0 cannot be opened, on another port
//    nothing answers;
//  - its pressure module (URV 2500 kPa, subranges 250, 600, 1000, 2500 kPa) reads the pressure
//    PKD501_SIM_PRESSURE (kPa, default 0) through the user's zero and scale corrections, which the
//    calibrator keeps until reset; PKD501_SIM_MODULE=0 takes the module off;
//  - its archive holds the pages of the transducers checked with it in the field: per page the
//    sensor number, units, pressure and signal ranges and the points (pressure, output current,
//    time), made when the calibrator is first reached from a transducer with a small error and
//    hysteresis.
using System;
using System.Collections.Generic;
using System.Globalization;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m515sa.Driver
{
    public struct TPKD501ArchiveMeasure
    {
        public byte Used;
        public float Pressure;
        public float Signal;
        public DateTime Time;
    }

    public struct TPKD501ArchivePage
    {
        public uint SensorNo;
        public TPKD501PressureUnits Units;
        public float PressureMin;
        public float PressureMax;
        public float SignalMin;
        public float SignalMax;
        public TPKD501ArchiveMeasure[] Measure;
    }

    public struct TPKD501Archive
    {
        public TPKD501ArchivePage[] Pages;
    }

    public class PKD501 : ILockableObject
    {
        private const int MeasuresPerPage = 20;
        private static readonly double[] sSubranges = { 250, 600, 1000, 2500 };
        private static readonly object sSync = new object();
        private static TPKD501ArchivePage[] sArchive;
        private static double sZeroOffset;
        private static double sGain = 1;

        private readonly LockableObject mLock = new LockableObject();
        private uint mPortNumber;
        private string mKey = string.Empty;
        private bool mOpen;
        private bool mConnected;
        private bool mAVConnected;

        public bool Wait(int millisecondsTimeout, string instanceName)
        {
            return mLock.Wait(millisecondsTimeout, instanceName);
        }

        public int Release()
        {
            return mLock.Release();
        }

        private static string Env(string name, string def)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? def : value;
        }

        public PKDE SetComPortNo(uint portNumber)
        {
            if (mOpen) return PKDE.ComPortError;
            mPortNumber = portNumber;
            return PKDE.Success;
        }

        public PKDE SetSerialNo(string key)
        {
            if (key == null) return PKDE.InvalidArgument;
            mKey = key;
            mConnected = false;
            return PKDE.Success;
        }

        public PKDE OpenPort()
        {
            if (mPortNumber == 0 || mPortNumber > 256) return PKDE.ComPortError;
            mOpen = true;
            mConnected = false;
            return PKDE.Success;
        }

        public PKDE CheckConnection()
        {
            if (!mOpen) return PKDE.ComPortError;
            mConnected = false;
            if (mPortNumber.ToString(CultureInfo.InvariantCulture) != Env("PKD501_SIM_PORT", "1")) return PKDE.ConnectionError;
            if (mKey != Env("PKD501_SIM_KEY", "ABCDE12345FGHIJ67890KLMNO")) return PKDE.IncorrectSerialNo;
            mConnected = true;
            FillArchive();
            return PKDE.Success;
        }

        public PKDE ClosePort()
        {
            if (!mOpen) return PKDE.ComPortError;
            mOpen = false;
            mConnected = false;
            mAVConnected = false;
            return PKDE.Success;
        }

        public PKDE IsPortOpen(out bool isOpen)
        {
            isOpen = mOpen;
            return PKDE.Success;
        }

        public PKDE GetSerialNumber(out uint serialNumber)
        {
            serialNumber = 0;
            if (!mConnected) return PKDE.ConnectionError;
            serialNumber = 515001;
            return PKDE.Success;
        }

        private PKDE Module()
        {
            if (!mConnected) return PKDE.ConnectionError;
            return Env("PKD501_SIM_MODULE", "1") == "0" ? PKDE.ModuleNotConnected : PKDE.Success;
        }

        public PKDE IsModuleConnected(out bool connected)
        {
            PKDE result = Module();
            connected = result == PKDE.Success;
            return result == PKDE.ModuleNotConnected ? PKDE.Success : result;
        }

        public PKDE GetModuleURV(out double urv)
        {
            urv = 0;
            PKDE result = Module();
            if (result == PKDE.Success) urv = sSubranges[sSubranges.Length - 1];
            return result;
        }

        public PKDE GetModuleSubrangeCount(out int count)
        {
            count = 0;
            PKDE result = Module();
            if (result == PKDE.Success) count = sSubranges.Length;
            return result;
        }

        public PKDE GetModuleSubrangeVPI(int index, out double urv)
        {
            urv = 0;
            PKDE result = Module();
            if (result != PKDE.Success) return result;
            if (index < 0 || index >= sSubranges.Length) return PKDE.ModuleInvalidSubrange;
            urv = sSubranges[index];
            return PKDE.Success;
        }

        private static double Applied
        {
            get
            {
                double value;
                return double.TryParse(Env("PKD501_SIM_PRESSURE", "0"), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
        }

        /// <summary>Давление, кПа, в поддиапазоне с верхним пределом urv.</summary>
        public PKDE MeasurePressure(double urv, out double pressure)
        {
            pressure = 0;
            PKDE result = Module();
            if (result != PKDE.Success) return result;
            if (Array.IndexOf(sSubranges, urv) < 0) return PKDE.ModuleInvalidSubrange;
            lock (sSync)
            {
                pressure = (Applied - sZeroOffset) * sGain;
            }
            return PKDE.Success;
        }

        /// <summary>Обнуление: текущее давление принимается равным reference, кПа.</summary>
        public PKDE SetZero(double reference)
        {
            PKDE result = Module();
            if (result != PKDE.Success) return result;
            lock (sSync)
            {
                sZeroOffset = Applied - reference / sGain;
            }
            return PKDE.Success;
        }

        /// <summary>Поправка шкалы: показание measured должно быть reference.</summary>
        public PKDE SetScale(double measured, double reference)
        {
            PKDE result = Module();
            if (result != PKDE.Success) return result;
            if (Math.Abs(measured) < 1e-9) return PKDE.InvalidArgument;
            lock (sSync)
            {
                sGain *= reference / measured;
            }
            return PKDE.Success;
        }

        public PKDE ResetScale()
        {
            PKDE result = Module();
            if (result != PKDE.Success) return result;
            lock (sSync)
            {
                sZeroOffset = 0;
                sGain = 1;
            }
            return PKDE.Success;
        }

        public PKDE IsAVMeterConnected(out bool connected)
        {
            connected = mAVConnected;
            return mConnected ? PKDE.Success : PKDE.ConnectionError;
        }

        public PKDE ConnectAVMeter()
        {
            if (!mConnected) return PKDE.ConnectionError;
            mAVConnected = true;
            return PKDE.Success;
        }

        /// <summary>Первые pageCount страниц архива; пустые страницы - с номером датчика 0.</summary>
        public PKDE ReadArchive(ref TPKD501Archive archive, int pageCount)
        {
            if (!mConnected) return PKDE.ConnectionError;
            if (pageCount <= 0) return PKDE.InvalidArgument;
            archive.Pages = new TPKD501ArchivePage[pageCount];
            lock (sSync)
            {
                for (int i = 0; i < pageCount; i++)
                {
                    archive.Pages[i] = i < sArchive.Length ? sArchive[i] : new TPKD501ArchivePage { Measure = new TPKD501ArchiveMeasure[MeasuresPerPage] };
                    archive.Pages[i].Measure = (TPKD501ArchiveMeasure[])archive.Pages[i].Measure.Clone();
                }
            }
            return PKDE.Success;
        }

        /// <summary>Страницы проверок: точки 0, 25, 50, 75, 100 % вверх и вниз; ток датчика с
        /// погрешностью 0,01 мА в середине и гистерезисом 0,008 мА на обратном ходе.</summary>
        private static void FillArchive()
        {
            lock (sSync)
            {
                if (sArchive != null) return;
                var pages = new List<TPKD501ArchivePage>();
                DateTime time = DateTime.Now.Date.AddDays(-3).AddHours(10);
                foreach (object[] sensor in new object[][] { new object[] { 1001u, TPKD501PressureUnits.kPa, 250f }, new object[] { 1002u, TPKD501PressureUnits.MPa, 1000f } })
                {
                    var page = new TPKD501ArchivePage
                    {
                        SensorNo = (uint)sensor[0],
                        Units = (TPKD501PressureUnits)sensor[1],
                        PressureMin = 0,
                        PressureMax = (float)sensor[2],
                        SignalMin = 4,
                        SignalMax = 20,
                        Measure = new TPKD501ArchiveMeasure[MeasuresPerPage]
                    };
                    int[] percents = { 0, 25, 50, 75, 100, 100, 75, 50, 25, 0 };
                    for (int k = 0; k < percents.Length; k++)
                    {
                        double fraction = percents[k] / 100.0;
                        double current = 4 + 16 * fraction + 0.01 * Math.Sin(Math.PI * fraction) + (k >= 5 ? 0.008 : 0);
                        page.Measure[k] = new TPKD501ArchiveMeasure
                        {
                            Used = 1,
                            Pressure = (float)(page.PressureMax * fraction),
                            Signal = (float)current,
                            Time = time
                        };
                        time = time.AddMinutes(2);
                    }
                    pages.Add(page);
                    time = time.AddDays(1);
                }
                sArchive = pages.ToArray();
            }
        }
    }
}
