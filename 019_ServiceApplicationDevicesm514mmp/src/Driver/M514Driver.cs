using System;
using System.Text;
using System.IO.Ports;
using System.Threading;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.m514mmp.Driver
{
    ///<summary>Драйвер для работы с прибором М514-ММП.</summary>
    public class M514Driver : ILockableObject
    {
        //// Объект для синхронизации потоков при приеме данных
        private AutoResetEvent mAutoEvent;
        //// Локер для синхронизованного доступа
        private LockableObject mLocker;
        //// Порт
        private SerialPort mPort;
        //// Последний полученный ответ
        private string mReceivedString;
        //// Последний выбранный канал
        private int mLastChannel;
        /// <summary>
        /// Sleep interval, in milliseconds, between polls of the DSR line in Send.
        /// </summary>
        private int mDelay = 100;
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public M514Driver()
        {
            //Создание объекта управления последовательным портом
            mPort = new SerialPort();
            // настройка порта
            this.mPort.BaudRate = 9600;
            this.mPort.DataBits = 8;
            this.mPort.Parity = Parity.None;
            this.mPort.StopBits = StopBits.One;
            // Timeouts are 500 ms for single port reads and writes; the wait for a full reply in
            // Exchange is a separate 5000 ms limit.
            this.mPort.ReadTimeout = 500;
            this.mPort.WriteTimeout = 500;
            // Commands and replies are plain ASCII text, so Encoding.ASCII keeps Write and
            // ReadExisting consistent with the device.
            this.mPort.Encoding = Encoding.ASCII;

            //устанавливаем начальное состояние события несигнальным (false),
            //чтобы поток блокировался до получения ответа
            mAutoEvent = new AutoResetEvent(false);

            // Starts empty so the first DataReceived call can append to it without a null check.
            mReceivedString = string.Empty;
            mLocker = new LockableObject();
        }

        /// <summary>
        /// Подключение к прибору
        /// </summary>
        /// <param name="portName">Имя порта</param>
        public bool Connect(string portName)
        {
            // Any failure while opening (bad name, port busy, access denied) is swallowed by the
            // catch below, and the method returns false.
            bool ret = false;
            try
            {
                // Reconnecting closes the current port first, which also detaches the handler, so
                // a second Connect never subscribes DataReceived twice.
                if (IsConnected) Disconnect();

                // Locks on the port object, the same lock Disconnect uses, so opening and closing
                // cannot interleave.
                lock (mPort)
                {
                    // Задаем имя порта
                    mPort.PortName = portName;
                    // Задаем скорость передачи, бит/сек
                    mPort.BaudRate = 9600;
                    // Задаем число бит в байтах
                    mPort.DataBits = 8;
                    // Задаем 1 стоповый бит
                    mPort.StopBits = StopBits.One;
                    // Отсутствие контроля четности
                    mPort.Parity = Parity.None;
                    // Открытие порта
                    mPort.Open();
                    // Добавление обработчика события
                    mPort.DataReceived += new SerialDataReceivedEventHandler(mPort_DataReceived);
                    MonoSerialEvents.DataReceivedPump.Start(mPort);
                    // Set only after Open and the handler subscription both succeed.
                    ret = true;
                }
            }
            catch { }
            return ret;
        }

        /// <summary>
        /// Отключение от прибора
        /// </summary>
        public void Disconnect()
        {
            lock (mPort)
            {
                if (mPort.IsOpen)
                {
                    // Unsubscribing with a new delegate of the same method removes the earlier
                    // one, because delegates are compared by target and method.
                    mPort.DataReceived -= new SerialDataReceivedEventHandler(mPort_DataReceived);
                    mPort.Close();
                }
            }
        }

        /// <summary>
        /// Свойство возвращает состояние соединения
        /// </summary>
        public bool IsConnected
        {
            // Reflects only whether the port is open, not whether the device answers.
            get { return mPort.IsOpen; }
        }

        /// <summary>
        /// Посылает команду m514mmp
        /// </summary>
        /// <param name="cmd">Строка запроса</param>
        /// <returns>Состояние команды</returns>
        private CommandStatus Send(string cmd)
        {
            // Send is the fire-and-forget path: it never reads the reply and reports
            // ResponseReceived once DSR is back, without waiting for data.
            CommandStatus result = CommandStatus.CommonError;
            if (IsConnected)
            {
                try
                {
                    cmd += "\n";

                    // Both DSR loops have no timeout; if the device never raises DSR the calling
                    // thread blocks for good.
                    while (!mPort.DsrHolding)
                    {
                        Thread.Sleep(mDelay);
                    }
                    // Clears the buffer so bytes that arrive after this command are not joined to
                    // text left over from an earlier one.
                    mReceivedString = string.Empty;
                    mPort.Write(cmd);
                    while (!mPort.DsrHolding)
                    {
                        Thread.Sleep(mDelay);
                    }

                    result = CommandStatus.ResponseReceived;
                }
                catch
                {
                    result = CommandStatus.CommandFailed;
                }
            }
            else
            {
                result = CommandStatus.NotConnected;
            }
            return result;
        }

        /// <summary>
        /// Посылает команду устройству и дожидается ответа
        /// </summary>
        /// <param name="cmd">Строка запроса</param>
        /// <param name="result">Полученый ответ</param>
        /// <returns>Состояние команды</returns>
        private CommandStatus Exchange(string cmd, out string result)
        {
            // Only one request may be outstanding at a time: the reply buffer and the event are
            // shared, so callers must serialise calls, for example via Wait/Release.
            CommandStatus ret = CommandStatus.CommonError;
            result = string.Empty;
            if (IsConnected)
            {
                try
                {
                    cmd += "\n";
                    // Reset before writing drops a signal left from an earlier late reply, so
                    // WaitOne waits only for the answer to this command.
                    mAutoEvent.Reset();
                    // Cleared before the write so that the reply is collected from scratch by the
                    // DataReceived handler.
                    mReceivedString = string.Empty;
                    mPort.Write(cmd);

                    //ожидаем сигнала о получении ответа
                    if (mAutoEvent.WaitOne(5000, false))
                    {
                        // The handler has already cut the reply at the first CRLF, so result holds
                        // only the text of that line.
                        result = mReceivedString;
                        ret = CommandStatus.ResponseReceived;
                    }
                    else
                    {
                        // After 5000 ms with no CRLF, result stays empty and any late reply is
                        // dropped by the Reset on the next call.
                        ret = CommandStatus.TimeOut;
                    }
                }
                catch
                {
                    ret = CommandStatus.CommandFailed;
                }
            }
            else
            {
                ret = CommandStatus.NotConnected;
            }
            return ret;
        }

        /// <summary>
        /// Обработчик события получения данных из последовательного порта
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Параметры с данными события</param>
        private void mPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (mPort != null)
            {
                // Replies arrive in pieces; they are appended until a CRLF appears. For example,
                // "1" and then "2\r\n" give "12".
                mReceivedString += mPort.ReadExisting();
                if (mReceivedString.Contains("\r\n"))
                {
                    // Text from the first CRLF onward is dropped, including any start of a
                    // following line in the same read.
                    mReceivedString = mReceivedString.Remove(mReceivedString.IndexOf("\r\n"));
                    //---отправляем сигнал завершения передачи
                    mAutoEvent.Set();
                }
            }
        }

        /// <summary>
        /// Замена в строке символов сепаратора десятичных чисел
        /// </summary>
        /// <param name="value">Исходная строка</param>
        /// <returns>Строка с разделителем текущей культуры</returns>
        private string ReplaceSeparator(string value)
        {
            // Follows the current thread culture, which is the culture double.TryParse in GetData
            // uses.
            string numSep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Turns both ',' and '.' into the culture separator, so "1.5" and "1,5" both parse.
            // Thousands separators are not expected, since "1,234.5" would break.
            return value.Replace(",", numSep).Replace(".", numSep);
        }

        /// <summary>
        /// SelectChannel Устанавливает канал.
        /// </summary>
        /// <param name="channel"> Канал</param>
        /// <returns> Результат</returns>
        public CommandStatus SelectChannel(int channel)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            // Only channels 1 to 8 are sent; anything else returns InvalidArgument without any
            // exchange.
            if ((channel >= 1) && (channel <= 8))
            {
                string cmd = string.Format("CHAN {0}", channel);
                string result;
                ret = this.Exchange(cmd, out result);
                if (ret == CommandStatus.ResponseReceived)
                {
                    int tmpres;
                    if (int.TryParse(result, out tmpres))
                    {
                        // The device echoes the selected channel number. A different number means
                        // the switch did not happen, and LastChannel is left as it was.
                        if (tmpres == channel)
                        {
                            mLastChannel = channel;
                            ret = CommandStatus.Ok;
                        }
                        else
                            ret = CommandStatus.CommandFailed;
                    }
                    else
                        ret = CommandStatus.ResponseParsingError;
                }
            }
            else
                ret = CommandStatus.InvalidArgument;

            return ret;
        }

        /// <summary>
        /// Channel last confirmed by the device; it is 0 until the first SelectChannel call
        /// succeeds.
        /// </summary>
        public int LastChannel
        {
            get { return mLastChannel; }
        }

        /// <summary>
        /// Shared query path: sends the query and parses one number. "nan" in the reply is reported
        /// as Ok with NaN, and value is 0 on every other failure.
        /// </summary>
        private CommandStatus GetData(string query, out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            value = 0;

            string result;
            ret = Exchange(query, out result);
            if (ret == CommandStatus.ResponseReceived)
            {
                result = ReplaceSeparator(result);
                double tmpval;
                if (double.TryParse(result, out tmpval))
                {
                    value = tmpval;
                    ret = CommandStatus.Ok;
                }
                else
                {
                    // The check is case-sensitive, so "NAN" or "NaN" that TryParse rejects gives
                    // ResponseParsingError.
                    if (result.Contains("nan"))
                    {
                        value = double.NaN;
                        ret = CommandStatus.Ok;
                    }
                    else
                        ret = CommandStatus.ResponseParsingError;
                }
            }
            return ret;
        }

        /// <summary>
        /// GetVoltage Получает величину напряжения измеренного прибором
        /// <para>Для получения максимального значения необходимо задать <paramref name="max"/> = <c>true</c></para>
        /// <para>Для получения минимального значения необходимо задать <paramref name="max"/> = <c>false</c></para>
        /// </summary>
        /// <param name="max"> Признак максимального/минимального измерения</param>
        /// <param name="value"> Величина</param>
        /// <returns> Результат</returns>
        public CommandStatus GetVoltage(bool max, out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = max ? "VOLT? MAX" : "VOLT? MIN";
            ret = GetData(cmd, out value);

            return ret;
        }

        /// <summary>
        /// GetRes Получает сопротивление
        /// <para>Для получения максимального значения необходимо задать <paramref name="max"/> = <c>true</c></para>
        /// <para>Для получения минимального значения необходимо задать <paramref name="max"/> = <c>false</c></para>
        /// </summary>
        /// <param name="max"> Признак максимального/минимального измерения</param>
        /// <param name="value"> Величина</param>
        /// <returns> Результат</returns>
        public CommandStatus GetRes(bool max, out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = max ? "RES? MAX" : "RES? MIN";
            ret = GetData(cmd, out value);
            return ret;
        }

        /// <summary>
        /// GetRes3 Получает сопротивление 3-х проводной схемы
        /// <para>Для получения максимального значения необходимо задать <paramref name="max"/> = <c>true</c></para>
        /// <para>Для получения минимального значения необходимо задать <paramref name="max"/> = <c>false</c></para>
        /// </summary>
        /// <param name="max"> Признак максимального/минимального измерения</param>
        /// <param name="value"> Величина</param>
        /// <returns> Результат</returns>
        public CommandStatus GetRes3(bool max, out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = max ? "RES3? MAX" : "RES3? MIN";
            ret = GetData(cmd, out value);
            return ret;
        }

        /// <summary>
        /// GetCurr Получает величину выходного тока
        /// </summary>
        /// <param name="value"> Величина</param>
        /// <returns> Результат</returns>
        public CommandStatus GetCurr(out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = "CURR?";
            ret = GetData(cmd, out value);
            return ret;
        }

        /// <summary>
        /// GetTCurr Получает температурный коэффициент токовoго выхода прибора
        /// </summary>
        /// <param name="value"> Величина</param>
        /// <returns> Результат</returns>
        public CommandStatus GetTCurr(out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = "TCURR?";
            ret = GetData(cmd, out value);
            return ret;
        }

        /// <summary>
        /// GetTCouple Получает величину температуры термопары
        /// </summary>
        /// <param name="type"> Тип термопары</param>
        /// <param name="thc"> Температура холодного спая</param>
        /// <param name="value"> Величина</param>
        /// <returns> Результат</returns>
        public CommandStatus GetTCouple(CoupleType type, double thc, out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = "TCOUPLE? ";
            switch (type)
            {
                case CoupleType.R:
                    cmd += "R";
                    break;
                case CoupleType.S:
                    cmd += "S";
                    break;
                case CoupleType.B:
                    cmd += "B";
                    break;
                case CoupleType.J:
                    cmd += "J";
                    break;
                case CoupleType.T:
                    cmd += "T";
                    break;
                case CoupleType.E:
                    cmd += "E";
                    break;
                case CoupleType.K:
                    cmd += "K";
                    break;
                case CoupleType.N:
                    cmd += "N";
                    break;
                case CoupleType.A1:
                    cmd += "A1";
                    break;
                case CoupleType.A2:
                    cmd += "A2";
                    break;
                case CoupleType.A3:
                    cmd += "A3";
                    break;
                case CoupleType.L:
                    cmd += "L";
                    break;
            }
            // Cold-junction temperature with one decimal, formatted with the current culture. For
            // example, 23.45 gives "TCOUPLE? K , 23.5" under an invariant culture, but "23,5"
            // under a comma culture.
            cmd += string.Format(" , {0:F1}", thc);
            ret = GetData(cmd, out value);
            return ret;
        }

        /// <summary>
        /// GetTRes Получает температуру термометра сопротивления в 2-х проводной схеме
        /// </summary>
        /// <param name="type"> Тип термомера</param>
        /// <param name="pairRes"> Величина сопротивления в проводах датчика</param>
        /// <param name="value"> Величина</param>
        /// <returns> Результат</returns>
        public CommandStatus GetTRes(PairType type, double pairRes, out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = "TRES? ";
            switch (type)
            {
                case PairType.Pt1_3910:
                    cmd += "Pt1,3910";
                    break;
                case PairType.Pt1_3850:
                    cmd += "Pt1,3850";
                    break;
                case PairType.Cu1_4280:
                    cmd += "Cu1,4280";
                    break;
                case PairType.Cu1_4260:
                    cmd += "Cu1,4260";
                    break;
                case PairType.Ni1_6170:
                    cmd += "Ni1,6170";
                    break;
            }
            // pairRes is formatted with the current culture and full precision, with no fixed
            // number of decimals as in GetTCouple.
            cmd += string.Format(" {0}", pairRes);
            ret = GetData(cmd, out value);
            return ret;
        }

        /// <summary>
        /// GetTRes3 Получает температуру термометра сопротивления в 3-х проводной схеме
        /// </summary>
        /// <param name="type"> Тип термомера</param>
        /// <param name="pairRes"> Величина сопротивления в проводах датчика</param>
        /// <param name="value"> Величина</param>
        /// <returns> Результат</returns>
        public CommandStatus GetTRes3(PairType type, double pairRes, out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = "TRES3? ";
            switch (type)
            {
                case PairType.Pt1_3910:
                    cmd += "Pt1,3910";
                    break;
                case PairType.Pt1_3850:
                    cmd += "Pt1,3850";
                    break;
                case PairType.Cu1_4280:
                    cmd += "Cu1,4280";
                    break;
                case PairType.Cu1_4260:
                    cmd += "Cu1,4260";
                    break;
                case PairType.Ni1_6170:
                    cmd += "Ni1,6170";
                    break;
            }
            // Same culture-dependent formatting of the wire resistance as in GetTRes.
            cmd += string.Format(" {0}", pairRes);
            ret = GetData(cmd, out value);
            return ret;
        }

        /// <summary>
        /// GetTCJ Получает температуру компенсационных выводов
        /// </summary>
        /// <param name="value"> Величина</param>
        /// <returns> Результат</returns>
        public CommandStatus GetTCJ(out double value)
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = "TCJ?";
            ret = GetData(cmd, out value);
            return ret;
        }

        /// <summary>
        /// SetLocal Устанавливает режим работы прибора. В локальный режим.
        /// </summary>
        /// <returns> Результат</returns>
        public CommandStatus SetLocal()
        {
            CommandStatus ret = CommandStatus.CommandFailed;

            string cmd = "LOCAL";
            string result;
            ret = this.Exchange(cmd, out result);
            // TimeOut is accepted too: the device may not answer LOCAL, and an empty result then
            // counts as Ok.
            if (ret == CommandStatus.ResponseReceived || ret == CommandStatus.TimeOut)
            {
                if (result.Contains("ERROR"))
                {
                    ret = CommandStatus.CommandFailed;
                }
                else
                    ret = CommandStatus.Ok;
            }
            return ret;
        }

        #region ILockable Members

        /// <summary>Ожидает освобождения объекта</summary>
        /// <param name="millisecondsTimeout">Таймаут на ожидание</param>
        /// <param name="instanceName">Название процесса, захватившего объект</param>
        /// <returns>Признак того, что объект успешно захвачен</returns>
        public bool Wait(int millisecondsTimeout, string instanceName)
        {
            return mLocker.Wait(millisecondsTimeout, instanceName);
        }

        /// <summary>
        /// Releases the capture taken by Wait; every successful Wait should be paired with one
        /// Release.
        /// </summary>
        public int Release()
        {
            return mLocker.Release();
        }

        #endregion
    }
}
