// Stand-in for the m502 calibrator's vendor driver assembly DriverSelroren502 (class Driver502Uart):
// its UART protocol is not in the repository, so the calls 016 makes are answered by the simulated
// calibrator of Calibrator502.cs on the port's name instead of frames on the wire. As with the device,
// the calibrator answers only at 4800 8O1 and at its own address or 31 (any calibrator); a port named
// other than DRIVER502_SIM_PORT (when that is set) has no calibrator. Device info is readable at once;
// everything else needs the access key first (Unlock), else ELOCKED.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using ServiceApplication.Types;

namespace DriverSelroren502
{
    public class Driver502Uart : ILockableObject
    {
        private readonly LockableObject mLock = new LockableObject();
        private Calibrator502 mDevice;
        private List<float> mArchive;
        private int mArchivePosition;

        public Driver502Uart()
        {
            DeviceAddress = 1;
            Subranges = new List<M502RANGE>();
            USubranges = new List<int>();
            LSubranges = new List<int>();
        }

        #region ILockableObject

        public bool Wait(int millisecondsTimeout, string instanceName)
        {
            return mLock.Wait(millisecondsTimeout, instanceName);
        }

        public int Release()
        {
            return mLock.Release();
        }

        #endregion

        public SerialPort Port { get; set; }
        public int DeviceAddress { get; set; }
        public M502Status LastError { get; private set; }
        public DateTime LastExchange { get; private set; }

        public M502SETT DeviceInfo { get; private set; }
        public M502MODINFO ModuleInfo { get; private set; }
        public M502MODSETT ModuleSettings { get; private set; }
        public short[] CalPoints { get; private set; }
        public List<M502RANGE> Subranges { get; private set; }
        public List<int> USubranges { get; private set; }
        public List<int> LSubranges { get; private set; }
        public bool IsModuleConnected { get; private set; }

        public bool Opened
        {
            get { return mDevice != null; }
        }

        public bool Open()
        {
            LastError = M502Status.ENOTOPEN;
            if (Port == null)
            {
                return false;
            }
            mDevice = Calibrator502.At(Port.PortName);
            mDevice.Unlocked = false;
            LastError = M502Status.ESUCCESS;
            return true;
        }

        public bool Close()
        {
            if (mDevice == null)
            {
                LastError = M502Status.ENOTOPEN;
                return false;
            }
            lock (mDevice)
            {
                mDevice.Unlocked = false;
                mDevice.CalMode = false;
            }
            mDevice = null;
            IsModuleConnected = false;
            LastError = M502Status.ESUCCESS;
            return true;
        }

        /// <summary>
        /// One exchange with the calibrator: no answer without it, at other line settings or
        /// another address; ELOCKED before the key when the request needs it.
        /// </summary>
        private M502Status Request(bool needsKey, Func<Calibrator502, M502Status> body)
        {
            Calibrator502 device = mDevice;
            if (device == null)
            {
                return LastError = M502Status.ENOTOPEN;
            }
            LastExchange = DateTime.Now;
            string simPort = Environment.GetEnvironmentVariable("DRIVER502_SIM_PORT");
            lock (device)
            {
                if ((!string.IsNullOrEmpty(simPort) && simPort != Port.PortName) ||
                    Port.BaudRate != 4800 || Port.Parity != Parity.Odd || Port.DataBits != 8 || Port.StopBits != StopBits.One ||
                    (DeviceAddress != device.Settings.DevAddr && DeviceAddress != 31))
                {
                    return LastError = M502Status.ETIMEOUT;
                }
                if (needsKey && !device.Unlocked)
                {
                    return LastError = M502Status.ELOCKED;
                }
                return LastError = body(device);
            }
        }

        private static bool IsModule(byte mcode)
        {
            return mcode == Calibrator502.ModuleNumber || mcode == 15;
        }

        public bool Unlock(string key)
        {
            return Request(false, d =>
            {
                d.Unlocked = key == Calibrator502.Key;
                return d.Unlocked ? M502Status.ESUCCESS : M502Status.ELOCKED;
            }) == M502Status.ESUCCESS;
        }

        public M502Status GetDeviceInfo()
        {
            return Request(false, d =>
            {
                M502SETT sett = d.Settings;
                sett.DT = DateTime.Now + d.ClockOffset;
                DeviceInfo = sett;
                return M502Status.ESUCCESS;
            });
        }

        /// <summary>Модуль по номеру (15 - подключённый): сведения, настройки, поддиапазоны.</summary>
        public M502Status GetModuleInfo(byte number)
        {
            return Request(false, d =>
            {
                if (!IsModule(number))
                {
                    return M502Status.EINVPAR;
                }
                ModuleInfo = d.Module;
                M502MODSETT msett = d.ModSett;
                msett.TCState = (byte[])d.ModSett.TCState.Clone();
                ModuleSettings = msett;
                Subranges = new List<M502RANGE>(d.Ranges);
                USubranges = new List<int>();
                LSubranges = new List<int>();
                foreach (M502RANGE r in d.Ranges)
                {
                    if (!USubranges.Contains(r.Urv)) USubranges.Add(r.Urv);
                    if (!LSubranges.Contains(r.Lrv)) LSubranges.Add(r.Lrv);
                }
                USubranges.Sort();
                LSubranges.Sort();
                CalPoints = new short[d.ModSett.pCount];
                for (int p = 0; p < CalPoints.Length; p++)
                {
                    CalPoints[p] = d.Cal[p, 0].PCal;
                }
                IsModuleConnected = true;
                return M502Status.ESUCCESS;
            });
        }

        /// <summary>Номера поддиапазонов с верхним пределом urv и нижним lrv.</summary>
        public bool SubrangeIndex(int lrv, int urv, out byte urvIndex, out byte lrvIndex)
        {
            int u = Subranges.FindIndex(r => r.Urv == urv);
            int l = Subranges.FindIndex(r => r.Lrv == lrv);
            urvIndex = (byte)Math.Max(u, 0);
            lrvIndex = (byte)Math.Max(l, 0);
            return u >= 0 && l >= 0;
        }

        public bool SetCal(bool value)
        {
            return Request(true, d => { d.CalMode = value; return M502Status.ESUCCESS; }) == M502Status.ESUCCESS;
        }

        public bool WriteGain(byte mcode, byte gain)
        {
            return Request(true, d =>
            {
                if (!IsModule(mcode) || gain >= 8) return M502Status.EINVPAR;
                d.ModSett.Gain = gain;
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        /// <summary>Текущее давление становится нулём.</summary>
        public bool SetZero()
        {
            return Request(true, d =>
            {
                d.ModSett.Zero = 0;
                d.ModSett.Zero = (float)(d.ModulePressure(d.ReadCodes()) / d.ModSett.UGain);
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        /// <summary>Текущее давление принимается равным value (единицы модуля): поправка шкалы.</summary>
        public bool SetNewPressure(short value)
        {
            return Request(true, d =>
            {
                double p = d.ModulePressure(d.ReadCodes()) / d.ModSett.UGain;
                if (Math.Abs(p) < 1e-6) return M502Status.EINVPAR;
                d.ModSett.UGain = (float)(value / p);
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        public bool WriteMeasUnits(M502Units units)
        {
            return Request(true, d =>
            {
                if (!Enum.IsDefined(typeof(M502Units), units)) return M502Status.EINVPAR;
                d.Settings.mu = units;
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        /// <summary>Рабочий диапазон из нижнего и верхнего пределов поддиапазонов.</summary>
        public M502Status SelectRange(int lrv, int urv)
        {
            return Request(true, d =>
            {
                int u = d.Ranges.FindIndex(r => r.Urv == urv);
                int l = d.Ranges.FindIndex(r => r.Lrv == lrv);
                if (u < 0 || l < 0) return M502Status.EINVPAR;
                d.ModSett.URV = (byte)u;
                d.ModSett.LRV = (byte)l;
                return M502Status.ESUCCESS;
            });
        }

        public bool ReadCodes(out M502CODES codes)
        {
            M502CODES result = new M502CODES();
            bool ok = Request(true, d => { result = d.ReadCodes(); return M502Status.ESUCCESS; }) == M502Status.ESUCCESS;
            codes = result;
            if (!ok)
            {
                codes.PCode = float.NaN;
                codes.TCode = float.NaN;
            }
            return ok;
        }

        public bool ReadPressure(out M502PRESSURE pressure)
        {
            M502PRESSURE result = new M502PRESSURE();
            bool ok = Request(true, d => { result = d.Measure(); return M502Status.ESUCCESS; }) == M502Status.ESUCCESS;
            pressure = result;
            return ok;
        }

        public bool ReadCalCoeff(byte mcode, byte index, out float value)
        {
            float result = 0;
            bool ok = Request(true, d =>
            {
                if (!IsModule(mcode) || index >= d.Coeffts.Length) return M502Status.EINVPAR;
                result = d.Coeffts[index];
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
            value = result;
            return ok;
        }

        /// <summary>Коэффициент в буфер; в работу буфер переходит по WriteKQ.</summary>
        public bool WriteCalCoeff(byte mcode, byte index, float value)
        {
            return Request(true, d =>
            {
                if (!IsModule(mcode) || index >= d.Pending.Length) return M502Status.EINVPAR;
                d.Pending[index] = value;
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        /// <summary>Записанные коэффициенты вступают в силу, их контрольная сумма - в настройки модуля.</summary>
        public bool WriteKQ(byte mcode)
        {
            return Request(true, d =>
            {
                if (!IsModule(mcode)) return M502Status.EINVPAR;
                Array.Copy(d.Pending, d.Coeffts, d.Coeffts.Length);
                d.ModSett.KQcrc = Calibrator502.Crc16(d.Coeffts);
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        public bool ReadCalValues(byte mcode, byte p, byte t, out M502CODES codes)
        {
            M502CODES result = new M502CODES();
            bool ok = Request(true, d =>
            {
                if (!IsModule(mcode) || p >= 16 || t >= 4) return M502Status.EINVPAR;
                result = d.Cal[p, t];
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
            codes = result;
            return ok;
        }

        public bool WriteCalValues(byte mcode, byte p, byte t, M502CODES codes)
        {
            return Request(true, d =>
            {
                if (!IsModule(mcode) || p >= 16 || t >= 4) return M502Status.EINVPAR;
                d.Cal[p, t] = codes;
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        /// <summary>Температурные коэффициенты по калибровочным данным: нужны хотя бы две
        /// температуры с кодами; отмечаются в TCState.</summary>
        public bool EvalTempCoeff()
        {
            return Request(true, d =>
            {
                if (d.ModSett.tCount < 2 || d.ModSett.pCount < 2) return M502Status.EINVPAR;
                for (int t = 0; t < 4; t++)
                {
                    d.ModSett.TCState[t] = (byte)(t < d.ModSett.tCount && d.Cal[0, t].TCode != 0 ? 1 : 0);
                }
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        public bool WriteSett(M502SETT sett)
        {
            return Request(true, d =>
            {
                if (sett.DevAddr < 1 || sett.DevAddr > 31 || !Enum.IsDefined(typeof(M502Units), sett.mu)) return M502Status.EINVPAR;
                d.ClockOffset = sett.DT - DateTime.Now;
                sett.DT = default(DateTime);
                d.Settings = sett;
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        public bool WriteModSett(byte mcode, M502MODSETT msett)
        {
            return Request(true, d =>
            {
                if (!IsModule(mcode) || msett.pCount < 2 || msett.pCount > 16 || msett.tCount > 4 ||
                    msett.pScale < 1 || msett.pScale > 4 || msett.tScale > 3 || msett.LRV >= d.Ranges.Count || msett.URV >= d.Ranges.Count ||
                    (msett.pScale + 1) * (msett.tScale + 1) > d.Coeffts.Length)
                {
                    return M502Status.EINVPAR;
                }
                msett.TCState = msett.TCState == null ? new byte[4] : (byte[])msett.TCState.Clone();
                d.ModSett = msett;
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
        }

        #region Archives

        /// <summary>Дескрипторы архивов: калибратор ведёт один архив показаний модуля.</summary>
        public bool ReadArchEntry(byte number, out ACAT entry)
        {
            ACAT result = new ACAT();
            bool ok = Request(true, d =>
            {
                if (number >= 32) return M502Status.EINVPAR;
                result.IsValid = number == 0 && d.Archive.Count > 0;
                result.Length = result.IsValid ? d.Archive.Count : 0;
                result.ModuleNumber = d.Module.MCode;
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
            entry = result;
            return ok;
        }

        /// <summary>Архив читается блоками по 8 чисел: первое - число записей, за ним записи;
        /// последний блок дополняется нулями. ENOMOREREC - блок последний.</summary>
        public bool ReadArchFirst(byte number, out float[] values)
        {
            mArchive = null;
            bool ok = Request(true, d =>
            {
                if (number != 0 || d.Archive.Count == 0) return M502Status.EINVPAR;
                mArchive = new List<float>();
                mArchive.Add(d.Archive.Count);
                mArchive.AddRange(d.Archive);
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
            mArchivePosition = 0;
            values = ok ? NextBlock() : new float[0];
            return ok;
        }

        public bool ReadArchNext(out float[] values)
        {
            values = new float[0];
            if (mArchive == null)
            {
                LastError = M502Status.EINVPAR;
                return false;
            }
            if (mArchivePosition >= mArchive.Count)
            {
                LastError = M502Status.ENOMOREREC;
                return false;
            }
            if (Request(true, d => M502Status.ESUCCESS) != M502Status.ESUCCESS)
            {
                return false;
            }
            values = NextBlock();
            return true;
        }

        private float[] NextBlock()
        {
            float[] block = new float[8];
            int count = Math.Min(8, mArchive.Count - mArchivePosition);
            mArchive.CopyTo(mArchivePosition, block, 0, count);
            mArchivePosition += count;
            LastError = mArchivePosition >= mArchive.Count ? M502Status.ENOMOREREC : M502Status.ESUCCESS;
            return block;
        }

        public bool ReadMinMax(byte number, out MMREC record)
        {
            MMREC result = new MMREC();
            bool ok = Request(true, d =>
            {
                if (number >= 16) return M502Status.EINVPAR;
                result.IsValid = number == 0 && d.Archive.Count > 0;
                result.ModuleNumber = d.Module.MCode;
                if (result.IsValid)
                {
                    result.Min = d.Archive.Min();
                    result.Max = d.Archive.Max();
                }
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
            record = result;
            return ok;
        }

        public bool ReadModInfo(byte number, out M502MODINFO info)
        {
            M502MODINFO result = new M502MODINFO();
            bool ok = Request(false, d =>
            {
                if (!IsModule(number)) return M502Status.EINVPAR;
                result = d.Module;
                return M502Status.ESUCCESS;
            }) == M502Status.ESUCCESS;
            info = result;
            return ok;
        }

        public bool ClearArchive()
        {
            return Request(true, d => { d.Archive.Clear(); return M502Status.ESUCCESS; }) == M502Status.ESUCCESS;
        }

        #endregion

        /// <summary>Контакты проверяемого прибора: состояние и давление срабатывания (единицы модуля).</summary>
        public M502CONTACTS ReadContacts()
        {
            M502CONTACTS result = new M502CONTACTS();
            Request(true, d =>
            {
                d.Measure();
                result.IsValid = true;
                result.State1 = d.Contacts[0];
                result.State2 = d.Contacts[1];
                result.Pressure1 = d.ContactPressure[0];
                result.Pressure2 = d.ContactPressure[1];
                return M502Status.ESUCCESS;
            });
            return result;
        }
    }
}
