using System;
using System.Threading;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.SignalsBoard
{
    /// <summary>
    /// Транспорт UART платы: порт 57600 8-O-1 через SerialPorts, обмен запрос/ответ с повторами.
    /// Wait/Release - захват драйвера вызывающим кодом на серию обменов; каждый Open, Close и
    /// Exchange сам по себе занимает внутренний семафор порта.
    /// </summary>
    public class DriverUartUart : ILockableObject
    {
        /// <summary>
        /// Read timeout in ms, applied to the port on every successful Open.
        /// </summary>
        private const int mWaitTimeout = 500;
        private int mPortId;
        private int mAddress;
        private DateTime mLastExchange;
        /// <summary>
        /// A binary semaphore that serialises Open, Close and Exchange. It is separate from
        /// mLocker, which callers hold across a series of exchanges.
        /// </summary>
        private readonly Semaphore mLockSem = new Semaphore(1, 1);
        private readonly LockableObject mLocker = new LockableObject();

        public event EventHandler OnConnectionLost;

        /// <summary>
        /// Возникает, когда после всех повторов ответ не получен или его статус не Success.
        /// </summary>
        public event EventHandler<ExchangeFailedEventArgs> ExchangeFailed;

        public DriverUartUart()
        {
            // -1 means no port has been opened yet.
            mPortId = -1;
            mAddress = 0;
            mLastExchange = DateTime.MinValue;
        }

        public bool IsOpen
        {
            get { return SerialPorts.Instance.IsOpen(mPortId); }
        }

        public int Channel { get; set; }

        /// <summary>
        /// Адрес платы 0..15; другие значения не принимаются.
        /// </summary>
        public int Address
        {
            get { return mAddress; }
            // Values outside 0..15 are silently ignored, and the previous address stays.
            set { if ((value >= 0) && (value <= 15)) { mAddress = value; } }
        }

        public ExchangeResult Open(string portName)
        {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            try
            {
                // Unlike Exchange, Open waits for the semaphore with no timeout.
                mLockSem.WaitOne();
                int portId;
                if (SerialPorts.Instance.Open(out portId, portName, 57600, 8,
                    System.IO.Ports.Parity.Odd, System.IO.Ports.StopBits.One))
                {
                    SerialPorts.Instance.SetReadTimeOut(portId, mWaitTimeout);
                    // The port id changes only on success; a failed Open keeps the previous id.
                    mPortId = portId;
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
            }
            catch (Exception e)
            {
                EventLogger.Instance.Log(e);
            }
            finally
            {
                mLockSem.Release();
            }
            return result;
        }

        public ExchangeResult Close()
        {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Failed);
            try
            {
                mLockSem.WaitOne();
                if (SerialPorts.Instance.IsOpen(mPortId))
                {
                    if (SerialPorts.Instance.Close(mPortId))
                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
                else
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
            }
            catch (Exception e)
            {
                EventLogger.Instance.Log(e);
            }
            finally
            {
                mLockSem.Release();
            }
            return result;
        }

        /// <summary>
        /// До RepeatTimes попыток; первая разобранная посылка завершает обмен. Без ответа
        /// возвращается ответ запроса для нулевой длины (статус Timeout).
        /// </summary>
        public DriverUartAnswer Exchange(DriverUartRequest request)
        {
            DriverUartAnswer answer = new DriverUartAnswer();
            // If the semaphore is busy for more than 2 s, this returns a default answer without
            // sending anything and without raising ExchangeFailed.
            if (!mLockSem.WaitOne(2000))
                return answer;
            try
            {
                // The packet is built once with the current address and resent unchanged on every
                // retry.
                byte[] packet = request.GetPacket(mAddress);
                int repeat = request.RepeatTimes;
                while (repeat-- > 0)
                {
                    // This keeps a pause between exchanges. Example: if the last exchange ended 5
                    // ms ago, the sleep is a full 20 ms, giving a 25 ms gap.
                    if (mLastExchange.AddMilliseconds(20) > DateTime.Now)
                        Thread.Sleep(20);
                    // A fresh buffer on each attempt, so bytes from an earlier reply are never
                    // parsed again.
                    byte[] recvBuffer = new byte[512];
                    int length;
                    // A failed port exchange is parsed as a zero-length reply.
                    if (!SerialPorts.Instance.Exchange(mPortId, packet, request.StartTimeOut, request.EndTimeOut, ref recvBuffer, out length))
                        length = 0;
                    mLastExchange = DateTime.Now;
                    answer = request.GetAnswer(this, request, recvBuffer, length);
                    // Stops at the first parsed reply, even if its status is not Success; the
                    // check below still applies.
                    if (answer.Parsed)
                        break;
                }
                // Raised while the semaphore is still held. A handler that calls Exchange on this
                // driver waits 2 s and gets a default answer.
                if (!answer && ExchangeFailed != null)
                    ExchangeFailed(this, new ExchangeFailedEventArgs(request, answer));
            }
            catch (Exception e)
            {
                EventLogger.Instance.Log(e);
            }
            finally
            {
                mLockSem.Release();
            }
            return answer;
        }

        /// <summary>
        /// Wait and Release lock the whole driver for a caller's series of exchanges; they never
        /// touch mLockSem.
        /// </summary>
        public bool Wait(int millisecondsTimeout, string instanceName)
        {
            return mLocker.Wait(millisecondsTimeout, instanceName);
        }

        public int Release()
        {
            return mLocker.Release();
        }
    }
}
