using System;
using System.Threading;
using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Driver
{
    /// <summary>
    /// Данный класс реализует описание драйвера для работы с прибором M520. 
    /// Для работы с прибором необходимо выполнить следующие действия:
    /// * открыть подключение к USB - Open(path), где path - строковое описание в USB, которое получается из поиска подключенных устройств
    /// * выполнить функцию Exchange, для обмена командами; в качестве параметров выступают объекты классов, наследующие Driver520Request
    /// * для ответа на команду объекты наследуют Driver520Answer
    /// * чтобы проверить, корректно ли был получен ответ, необходимо проверить флаг Parsed у ответа, который вернула функция Exchange
    /// * если ответ получен и флаг установлен, можно получить из класса-ответа доп. информацию
    /// * при выполнении команд может возникать исключительная ситуация, генерируемая API: ExceptionOccured
    /// * исключительная ситуация может возникнуть и в случае верхнеуровнего отлавлевания ошибок
    /// * во внутреннем потоке может произойти ошибка записи/чтения порта, поэтому необходимо перехватывать  ExceptionOccured 
    /// * сам драйвер отключается и не определяется при обработке данных состояния ошибки с USB/COM порта
    /// * необходимо в этом случае переподключаться
    /// </summary>
    public class Driver520 : IDriver520, IDisposable
    {
        /// <summary>
        /// Every exchange, open, close and ping goes through this transport; Dispose sets it to
        /// null, after which IsOpen reports false and the ping tick skips the call.
        /// </summary>
        protected ITransportProtocol mTransport;   //!< интерфейс обмена данными с устройством

        /// <summary>
        /// A semaphore with a count of one, so only one packet exchange, open, close or ping uses
        /// the transport at a time. Unlike a monitor it is not tied to a thread, so any thread may
        /// release it.
        /// </summary>
        protected Semaphore mLockSem;              //!< для мультипоточной работы с USB, позволяет блокироваться посылке данных от нескольких потоков

        #region Keep Alive Pinging
        private Timer mPingTimer;   //!< таймер для обеспечения связи с устройством     
        private Object mTransportLocker = new Object(); //!< блокировка ресурса на время пинга
        #endregion

        /// <summary>
        /// Стандартный конструктор драйвера, который использует библиотеку для работы с HID устройствами
        /// </summary>
        public Driver520()
        {
            mLockSem = new Semaphore(1, 1);
            mTransport = new LocalHidTransport();

            //!< инициализируем keep alive механизм
            mPingTimer = new Timer(PingTimerTick);
            // Keep-alive pings start 5000 ms after construction and repeat every 5000 ms for the
            // life of the driver. The constructor that takes an explicit transport starts no ping
            // timer.
            mPingTimer.Change(5000, 5000);
        }

        /// <summary>
        /// Конструктор драйвера, для которого можно указать протокол обмена
        /// </summary>
        /// <param name="transport">Явно указываемый протокол обмена данными</param>
        public Driver520(ITransportProtocol transport)
        {
            // No keep-alive timer is created here, so a transport passed in gets pinged only if
            // its owner does it.
            mLockSem = new Semaphore(1, 1);
            mTransport = transport;
        }

        /// <summary>
        /// Возбуждает событие перехвата ошибки при перехвате ошибок
        /// </summary>
        /// <param name="exc">Ошибка, которая произошла в момент обработки запроса</param>
        protected void CallExceptionOccured(Exception exc)
        {
            // The handler is read without a local copy, so a subscriber removed from another
            // thread between the check and the call can make this throw.
            if (ExceptionOccured != null)
                ExceptionOccured(this, new ExceptionCatchedEventArgs(exc));
        }

        /// <summary>
        /// Событие, возникающее при установлении факта, что соединение между программой и устройством потеряно. Причиной такой ошибки может быть большое количество причин
        /// и  требуется только знать, что соединение с прибором было потеряно.
        /// </summary>
        public event EventHandler OnConnectionLost;

        /// <summary>
        /// Событие, возникающее при перехвате исключительной ситуации. Требуется для различных задач по перехватыванию исключительных ситуаций в 
        /// методах драйвера. 
        /// </summary>
        public event EventHandler<ExceptionCatchedEventArgs> ExceptionOccured;

        /// <summary>
        /// Событие, возникающее при неудачном обмене данными с интерфейсом
        /// </summary>
        public event EventHandler<ExchangeFailedEventArgs> ExchangeFailed;

        #region IDriver implementation
        /// <summary>
        /// Открытие соединения с устройством по пути, полученному в функции Discovery или поиском (описание см. ISerialIO.Open)
        /// </summary>
        /// <param name="path">Путь к устройству</param>
        /// <returns>true - при удачном открытии, false - иначе</returns>
        public virtual bool Open(string path)
        {
            bool result = false;

            try
            {
                // WaitOne runs inside the try, so an exception thrown while waiting still reaches
                // finally and calls Release even though no slot was taken.
                mLockSem.WaitOne();

                result = mTransport.Open(path);
            }
            catch (Exception exc)
            {
                CallExceptionOccured(exc);
                result = false;
            }
            finally
            {
                mLockSem.Release();
            }

            return result;
        }

        /// <summary>
        /// Закрытие соединения с устройством. Функция в блокирующем режиме выполняет закрытие соединения и освобождает ресурс для закрытия.
        /// Если нет соединения с устройством, то данная функция просто ничего не делает
        /// </summary>
        public virtual void Close()
        {
            try
            {
                // This waits with no timeout, so Close blocks until a running exchange or ping
                // releases the semaphore.
                mLockSem.WaitOne();

                mTransport.Close();
            }
            finally
            {
                mLockSem.Release();
            }
        }

        /// <summary>
        /// Посылка команды на комутации и получения ответа. Функция в блокирующем режиме выполняет обмен с аппаратурой Умка-10
        /// В случае возникновения ошибок, записывает информацию об ошибках в класс, который создается при обмене с аппаратурой.
        /// Если во время обмена возникает ошибка, то генерируется событие ошибки для Драйвера.
        /// </summary>
        /// <param name="command">Описание запрашиваемой команды</param>
        public virtual Driver520Answer Exchange(Driver520Request command)
        {
            Driver520Answer answer = new Driver520Answer();

            try
            {
                // If the lock is not taken within 1000 ms, the exchange is skipped and the default
                // answer is returned: Status Timeout, Parsed false, no ExchangeFailed event.
                if (mLockSem.WaitOne(1000))
                {
                    // Построение буфера на посылку данных
                    byte[] sendBuffer = command.GetPacket();

                    // Количество посылок данных в устройство
                    int repeat = command.RepeatTimes;

                    using (new ExchangePerfomanceLogger(command))
                    {
                        // RepeatTimes sets the total number of attempts, not extra retries. With
                        // the default of 3 the packet is sent at most three times, and the loop
                        // stops at the first answer that parses.
                        while (repeat-- > 0)
                        {
                            byte[] recvBuffer = null;
                            bool isReceived = false;

                            // Посылка данных
                            if (Send(sendBuffer) && WaitAnswer(command.TimeOut))
                                isReceived = Receive(out recvBuffer);

                            if (isReceived)
                            {
                                // A new answer replaces the previous one, so the caller gets the
                                // last received attempt even if it failed to parse.
                                answer = command.CreateAnswer(this, command, recvBuffer, recvBuffer.Length);
                                if (answer.Parsed == true)
                                    break;
                            }
                        }

                        // The implicit bool conversion is true only when Status is Success. A
                        // reply that parses but carries a device error status also raises
                        // ExchangeFailed.
                        if ((bool)answer == false && ExchangeFailed != null)
                            ExchangeFailed(this, new ExchangeFailedEventArgs(command, answer));
                    }

                    // Release is reached only on the normal path. On an exception the catch block
                    // below releases instead, so exactly one Release follows a successful WaitOne.
                    mLockSem.Release();
                }
            }
            catch (Exception exc)
            {
                // If the exception came from WaitOne itself, or after Release on line 176 already
                // ran, this Release exceeds the maximum count of one and throws
                // SemaphoreFullException out of Exchange.
                mLockSem.Release();
                CallExceptionOccured(exc);
            }

            return answer;
        }
        #endregion
        
        #region IDisposable implementation
        /// <summary>
        /// Высвобождение ресурсов драйвера
        /// </summary>
        public void Dispose()
        {
            if (mTransport != null)
            {
                // The ping timer is not disposed here, so it keeps firing and relies on the null
                // check in PingTimerTick.
                mTransport.Dispose();
                mTransport = null;
            }
        }
        #endregion

        public bool IsOpen
        {
            get
            {
                return mTransport != null && mTransport.IsOpen;
            }
        }

        #region Keep Alive
        /// <summary>
        /// Метод добавлен для самопроизвольной отправки пакетов, чтобы избежать обрыва связи со стороны драйвера USB HID
        /// </summary>
        private bool Send(byte[] data)
        {
            return mTransport.Send(data);
        }

        /// <summary>
        /// Метод добавлен для самопроизвольной отправки пакетов, чтобы избежать обрыва связи со стороны драйвера USB HID
        /// </summary>
        private bool WaitAnswer(int timeout)
        {
            return mTransport.WaitAnswer(timeout);
        }

        /// <summary>
        /// Метод добавлен для самопроизвольной отправки пакетов, чтобы избежать обрыва связи со стороны драйвера USB HID
        /// </summary>
        private bool Receive(out byte[] data)
        {
            return mTransport.Receive(out data);
        }

        /// <summary>
        /// Метод добавлен для самопроизвольной отправки пакетов, чтобы избежать обрыва связи со стороны драйвера USB HID
        /// </summary>
        private void PingTimerTick(object stateInfo)
        {
            try
            {
                // A ping that cannot get the lock within 1000 ms is skipped. A busy exchange
                // already keeps the link active.
                if (mLockSem.WaitOne(1000))
                {
                    if (mTransport != null)
                        mTransport.Ping();

                    mLockSem.Release();
                }
            }
            catch (Exception)
            {//!< ошибки здесь не важны!                
                // If WaitOne itself threw, no slot was taken and this Release can throw inside the
                // timer callback.
                mLockSem.Release();
            }
        }
        #endregion
    }
}
