using System;
using System.Collections.Generic;
using ServiceApplication.Types;

namespace ServiceApplication.Hart {
    /// <summary>
    /// Все функции работают с выбранным устройством. Для выбора устройства используется функция SelectDevice.
    /// Что бы указать устройство, с которым нужно работать, в нее нужно передать его адрес. После этого все функции будут работать с ним.
    /// Настоятельно не рекомендуется устанавливать множественные физические контакты для одного адреса.
    /// Т.е. если два устройства подключены к одной физической цепи - они должны иметь разные адреса.
    /// </summary>
    public class HartExchanger {
        #region Поля

        /// <summary>
        /// Every exchange goes through this communicator. When it is null, or reports not
        /// connected, SearchDevices does nothing and the list of found devices is left as it was.
        /// </summary>
        IHartCommunicator devCommunicator;
        /// <summary>
        /// This is the selected short address, 0..15. It starts at 0 and is changed only by
        /// SelectDevice, even when SelectDevice then returns false.
        /// </summary>
        int mAddress;
        /// <summary>
        /// Found devices keyed by short address. Only SearchDevices adds entries, and it clears
        /// them first, so a rescan forgets earlier results.
        /// </summary>
        Dictionary<int, HartInfo> mDeviceInfo;
        MeasureResult mMeasureResult;
        #endregion Поля

        #region Конструкторы

        public HartExchanger(IHartCommunicator libObject) {
            devCommunicator = libObject;
            mAddress = 0;
            mDeviceInfo = new Dictionary<int, HartInfo>();
            mMeasureResult = new MeasureResult();
        }

        #endregion Конструкторы

        /// <summary>Информация о выбранном устройстве</summary>
        public HartInfo DeviceInfo {
            // An unknown address gives a fresh empty HartInfo rather than null. Callers can read
            // fields without checking, but changes to that object are not stored.
            get {
                if (mDeviceInfo.ContainsKey(mAddress))
                    return this.mDeviceInfo[mAddress];
                else
                    return new HartInfo();
            }
        }

        /// <summary>Результат последнего измерения</summary>
        public MeasureResult MeasureResult {
            get { return mMeasureResult; }
        }

        /// <summary>Уникальный ID выбранного устройства</summary>
        public ulong LongId {
            // 0 means no device at the selected address. Requests built while nothing is selected
            // would carry this 0 as the long address, so each command method checks the dictionary
            // first.
            get {
                if (mDeviceInfo.ContainsKey(mAddress))
                    return mDeviceInfo[mAddress].ID;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Метод обозначает устройство, с которым будем работать. Если устройство не найдено по заданному адресу - возвращает false.
        /// </summary>
        /// <param name="address">Адрес устройства, с которым нужен обмен</param>  
        /// <returns>Результат операции</returns>
        public bool SelectDevice(int address) {
            // Values outside 0..15 leave the selection unchanged. A valid address is stored even
            // when no device was found there, and the method then returns false.
            if (address < 0 || address > 15)
                return false;

            this.mAddress = address;

            if (mDeviceInfo.ContainsKey(address))
                return true;
            else
                return false;
        }
        /// <summary>Метод поиска устройств Hart в цепи. Найденные устройства складываются во внутренний список.</summary>
        public void SearchDevices() {
            if (IsConnected()) {
                // The list is cleared before polling, so a device that stops answering disappears
                // from the list.
                this.mDeviceInfo.Clear();
                for (int i = 0; i < 16; i++) {
                    // Each short address 0..15 is polled in turn. A missing device, or an answer
                    // of another type, gives null from the cast.
                    HartAnswerGetUniqueId ans = devCommunicator.HartExchange(new HartRequestGetUniqueId((ulong)i)) as HartAnswerGetUniqueId;
                    // This relies on the answer type converting to bool. A null or unsuccessful
                    // answer is skipped.
                    if (ans) {
                        this.mDeviceInfo.Add(i, new HartInfo());
                        mDeviceInfo[i].SetIdInfo(ans.LongId, i, ans.Number, ans.ManufacturerCode, ans.DeviceType, ans.UniversalCommandsVersion, ans.SpecificCommandsVersion, ans.SoftwareVersion, ans.HardwareVersion);
                    }
                }
            }
        }
        /// <summary>
        /// The result always has 16 lines, one per address. For example, "03: Подключен. ID: 1A2B"
        /// when a device was found and "04: Нет" when not. The ID is uppercase hex with no padding.
        /// </summary>
        public List<string> GetList() {
            List<string> result = new List<string>();
            string s = string.Empty;
            for (int i = 0; i < 16; i++) {
                if (mDeviceInfo.ContainsKey(i))
                    s = string.Format("{0:D2}: Подключен. ID: {1:X}", i, mDeviceInfo[i].ID);
                else
                    s = string.Format("{0:D2}: Нет", i);

                result.Add(s);
            }
            return result;
        }


        /// <summary>
        /// Возвращает описание выбранного устройства.
        /// </summary>
        /// <returns>Строка описания устройства.</returns>
        public string GetDescription() {
            if (mDeviceInfo.ContainsKey(mAddress))
                return mDeviceInfo[mAddress].ToString();
            else
                return string.Empty;
        }


        /// <summary>Опрашивает устройство на заполнение всех полей информации об устройстве - HartInfo</summary>
        public void RequestInfo() {
            // These are four separate exchanges. Each Refresh call returns its own status, and
            // those statuses are discarded here, so one failure does not stop the rest.
            RefreshSensorRange();
            RefreshRange();
            RefreshMessage();
            RefreshTags();
        }


        /// <summary>Заполняет поля информации об устройстве, относящиеся к информации о датчике</summary>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus RefreshSensorRange() {
            // The address is copied once so that the request and the stored result refer to the
            // same device.
            int addr = mAddress;

            if (!mDeviceInfo.ContainsKey(addr))
                return null;

            // Every command after discovery addresses the device by its long ID, not by its short
            // address.
            HartAnswerGetRange ans = devCommunicator.HartExchange(new HartRequestGetRange(LongId)) as HartAnswerGetRange;
            if (ans) {
                mDeviceInfo[addr].SetSensorInfo((HartUnits)ans.Units, ans.Urv, ans.Lrv, ans.SerialNumber, ans.Span);
                return ans.Status;
            }
            else
                return null;
        }


        /// <summary>Заполняет поля информации об устройстве, относящиеся к диапазону выходного сигнала</summary>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus RefreshRange() {
            int addr = mAddress;

            if (!mDeviceInfo.ContainsKey(addr))
                return null;

            HartAnswerGetOutputRange ans = devCommunicator.HartExchange(new HartRequestGetOutputRange(LongId)) as HartAnswerGetOutputRange;
            if (ans) {
                mDeviceInfo[addr].SetRangeInfo((HartUnits)ans.Units, ans.Urv, ans.Lrv);
                return ans.Status;
            }
            else
                return null;
        }


        /// <summary>Заполняет поле информации об устройстве, относящиеся к информационному сообщению (обычно длинное описание прибора)</summary>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus RefreshMessage() {
            int addr = mAddress;

            if (!mDeviceInfo.ContainsKey(addr))
                return null;

            HartAnswerGetMessage ans = devCommunicator.HartExchange(new HartRequestGetMessage(LongId)) as HartAnswerGetMessage;
            if (ans) {
                mDeviceInfo[addr].SetMessageInfo(ans.Message);
                return ans.Status;
            }
            else
                return null;
        }


        /// <summary>Заполняет поля информации об устройстве, относящиеся к информации о теге</summary>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus RefreshTags() {
            int addr = mAddress;

            if (!mDeviceInfo.ContainsKey(addr))
                return null;

            HartAnswerGetTagDescriptorDate ans = devCommunicator.HartExchange(new HartRequestGetTagDescriptorDate(LongId)) as HartAnswerGetTagDescriptorDate;
            if (ans) {
                mDeviceInfo[addr].SetTagInfo(ans.Tag, ans.Descriptor, ans.Date);
                return ans.Status;
            }
            else
                return null;
        }


        /// <summary>Задает короткий адрес выбранного устройства. Длинный адрес остается без изменений.</summary>
        /// <param name="shortId">Новый адрес устройства</param>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus SetShortId(int shortId) {
            int addr = mAddress;

            if (!mDeviceInfo.ContainsKey(addr))
                return null;

            // The new address is cast to byte with no range check. Values above 255 wrap around.
            HartAnswerSetAddress ans = devCommunicator.HartExchange(new HartRequestSetAddress(LongId, (byte)shortId)) as HartAnswerSetAddress;
            if (ans) {
                // Only the stored field changes; the dictionary key stays at the old address.
                // After this call the device remains reachable through SelectDevice(old address)
                // until the next SearchDevices.
                this.mDeviceInfo[addr].shortId = shortId;
                return ans.Status;
            }
            else
                return null;

        }


        /// <summary>Задает диапазон показаний выбранного устройства</summary>       
        /// <param name="Units">Единицы измерения физической величины</param>
        /// <param name="Urv">Верхний диапазон измерений</param>
        /// <param name="Lrv">Нижний диапазон измерений</param>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus SetRange(HartUnits Units, float Urv, float Lrv) {
            int addr = mAddress;

            if (!mDeviceInfo.ContainsKey(addr))
                return null;

            HartAnswerSetRange ans = devCommunicator.HartExchange(new HartRequestSetRange(LongId, Urv, Lrv, (int)Units)) as HartAnswerSetRange;
            if (ans) {
                // A units code of 0 from the device is mapped to None explicitly rather than
                // cast directly.
                HartUnits u = (ans.Units == 0) ? HartUnits.None : (HartUnits)ans.Units;
                mDeviceInfo[addr].SetRangeInfo(u, ans.Urv, ans.Lrv);
                return ans.Status;
            }
            else
                return null;
        }


        /// <summary>Задает единицы изменения физической величины для комманд HART-протокола устройства (65й коэффициент для 2ух и 4х проводных).</summary>       
        /// <param name="Units">Единицы измерения</param>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus SetUnits(HartUnits Units) {
            if (!mDeviceInfo.ContainsKey(mAddress))
                return null;

            HartAnswerSetUnitsPV ans = devCommunicator.HartExchange(new HartRequestSetUnitsPV(LongId, (int)Units)) as HartAnswerSetUnitsPV;
            if (ans) {
                // The output range is read back so that the cached units come from the device
                // rather than from the requested value.
                RefreshRange();
                return ans.Status;
            }
            else
                return null;
        }


        /// <summary>Задает поля определения устройства: Тег, Дескриптор, Календарную дату</summary>
        /// <param name="Tag">Тег-имя</param>
        /// <param name="Descriptor">Дескриптор - Описание</param>
        /// <param name="Date">Календарная дата</param>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus SetTags(string Tag, string Descriptor, DateTime Date) {
            if (!mDeviceInfo.ContainsKey(mAddress))
                return null;

            HartAnswerSetTagDescriptorDate ans = devCommunicator.HartExchange(new HartRequestSetTagDescriptorDate(LongId, Tag, Descriptor, Date)) as HartAnswerSetTagDescriptorDate;
            if (ans) {
                // The tags are reread, but the status of the set command is returned, not the
                // status of the reread.
                RefreshTags();
                return ans.Status;
            }
            else
                return null;
        }


        /// <summary>Задает поле информационного сообщения</summary>
        /// <param name="Message">Информационное сообщение</param>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus SetMessage(string Message) {
            if (!mDeviceInfo.ContainsKey(mAddress))
                return null;

            HartAnswerSetMessage ans = devCommunicator.HartExchange(new HartRequestSetMessage(LongId, Message)) as HartAnswerSetMessage;
            if (ans) {
                RefreshMessage();
                return ans.Status;
            }
            else
                return null;
        }


        HartAnswerStatus SetFixedCurrentWide(float Current) {
            if (!mDeviceInfo.ContainsKey(mAddress))
                return null;

            // Exactly 0 turns fixed-current mode off; any other value, including a negative one,
            // turns it on with that value.
            bool state = (Current == 0) ? false : true;
            HartAnswerSetFixedCurrent ans = devCommunicator.HartExchange(new HartRequestSetFixedCurrent(LongId, state, Current)) as HartAnswerSetFixedCurrent;
            if (ans)
                return ans.Status;
            else
                return null;
        }

        /// <summary>Устанавливает фиксированный ток выбранного устройства. Не рабочее состояние.</summary>
        /// <param name="Current">Значение тока в диапазоне [0...100], или 0 для выхода из фиксированного режима</param>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus SetFixedCurrent(float Current) {
            return SetFixedCurrentWide(Current);
        }


        /// <summary>Сбрасывает у выбранного устройства фиксированный режим работы токовой петли.</summary>       
        /// <returns>Результат операции</returns>
        public HartAnswerStatus ResetFixedCurrent() {
            return SetFixedCurrentWide(0);
        }


        /// <summary>Получает с выбранного устройства результаты последнего измерения и сохраняет их.</summary>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus GetMeasures() {
            if (!mDeviceInfo.ContainsKey(mAddress))
                return null;

            // Both requests are always sent. Only the PV answer decides success. If the
            // current/percent answer is missing, current and percent are recorded as 0.
            HartAnswerGetIandPercents cmd2 = devCommunicator.HartExchange(new HartRequestGetIandPercents(LongId)) as HartAnswerGetIandPercents;
            HartAnswerGetPV cmd1 = devCommunicator.HartExchange(new HartRequestGetPV(LongId)) as HartAnswerGetPV;
            if (cmd1) {
                float c = 0, p = 0;
                if (cmd2) {
                    c = cmd2.Current;
                    p = cmd2.RangePercents;
                }
                // The previous measurement is overwritten only on success. On failure the old
                // values remain visible through MeasureResult.
                mMeasureResult.SetMeasures(cmd1.Value, (HartUnits)cmd1.UnitsCode, c, p);
                return cmd1.Status;
            }
            else
                return null;
        }


        /// <summary>Сбрасывает основное устройство - мягкий рестарт.</summary>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus ResetDevice() {
            if (!mDeviceInfo.ContainsKey(mAddress))
                return null;

            HartAnswerResetMainDevice ans = devCommunicator.HartExchange(new HartRequestResetMainDevice(LongId)) as HartAnswerResetMainDevice;
            if (ans)
                return ans.Status;
            else
                return null;
        }


        /// <summary>Сбрасывает у выбранного устройства флаг сконфигурированности</summary>
        /// <returns>Результат операции</returns>
        public HartAnswerStatus ResetConfigChangedFlag() {
            if (!mDeviceInfo.ContainsKey(mAddress))
                return null;

            HartAnswerResetConfigChangedFlag ans = devCommunicator.HartExchange(new HartRequestResetConfigChangedFlag(LongId)) as HartAnswerResetConfigChangedFlag;
            if (ans)
                return ans.Status;
            else
                return null;
        }

        /// <summary>Вспомогательный метод, возвращает наличие соединения в библиотеке HartCommunicator.</summary>
        /// <returns>Флаг наличия соединения</returns>
        bool IsConnected() {
            // A null communicator is treated as not connected rather than throwing.
            if (devCommunicator != null && devCommunicator.IsConnected)
                return true;
            else
                return false;
        }

    }
}
