/*
 * Wraps one serial port, kept in the shared SerialPorts registry under an integer id, and runs
 * HART request/answer exchanges over it. Open registers the port at 1200 baud, 8 data bits, odd
 * parity and one stop bit, then stores the returned id. IsOpen, Close and Exchange all act on that
 * stored id. A one-slot semaphore makes Open, Close and Exchange on the same driver run one at a
 * time. Exchange sends the command's frame, lets the command parse the reply, retries up to three
 * times and records when the last attempt finished.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using ServiceApplication.Core;
using ServiceApplication.Core.Logger;
using ServiceApplication.Hart;
using ServiceApplication.Types;

namespace ServiceApplication.Devices.HartModem
{
    public class DriverRS
    {
        public event EventHandler OnConnectionLost;

        /// <summary>
        /// Used both as the port's read timeout set in Open and as a timeout argument on every
        /// exchange call.
        /// </summary>
        const int mWaitTimeout = 500;
        private bool mShowBlocks;
        /// <summary>
        /// Initial and maximum count of 1, so the semaphore acts as a mutual-exclusion lock around
        /// port operations.
        /// </summary>
        private Semaphore mLockSem = new Semaphore(1, 1);
        private int mPortId;
        /// <summary>
        /// Starts at MinValue so the first Exchange never waits for the inter-frame gap.
        /// </summary>
        private DateTime mLastExchange;

        Guid mObjId;

        public DriverRS()
        {
            mObjId = Guid.NewGuid();
            try
            {
                mLastExchange = DateTime.MinValue;
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
        }

        public bool IsOpen
        {
            get { return SerialPorts.Instance.IsOpen(this.mPortId); }
        }

        public virtual ExchangeResult Open(string portName)
        {
            // Stays Timeout when the registry refuses to open the port or an exception is thrown.
            var result = ExchangeResult.With(ExchangeResult.Codes.Timeout);
            try
            {
                mLockSem.WaitOne();
                int portId;
                if (SerialPorts.Instance.Open(out portId, portName, 1200, 8, Parity.Odd, StopBits.One))
                {
                    SerialPorts.Instance.SetReadTimeOut(portId, mWaitTimeout);
                    // The id is stored only on success, so a failed Open leaves the previously
                    // stored id in place.
                    this.mPortId = portId;
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
            }

            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
                result = ExchangeResult.With(ExchangeResult.Codes.Timeout);
            }
            finally
            {
                mLockSem.Release();
            }
            return result;
        }

        public virtual ExchangeResult Close()
        {
            ExchangeResult result = ExchangeResult.With(ExchangeResult.Codes.Timeout);

            try
            {
                mLockSem.WaitOne();
                // A port that is not open counts as already closed and yields Success. A port that
                // is open but whose Close returns false yields Timeout.
                if (SerialPorts.Instance.IsOpen(this.mPortId))
                {
                    if (SerialPorts.Instance.Close(mPortId) == true)
                    {
                        result = ExchangeResult.With(ExchangeResult.Codes.Success);
                    }
                }
                else
                {
                    result = ExchangeResult.With(ExchangeResult.Codes.Success);
                }
            }
            catch(IOException)
            {
                // On an I/O error the stored id is reset to 0 and the result stays Timeout.
                mPortId = 0;
            }
            catch (Exception ex)
            {
                EventLogger.Instance.Log(ex);
            }
            finally
            {
                mLockSem.Release();
            }
            return result;
        }

        /// <summary>
        ///   Выполняет обмен по HART-протоколу.
        /// </summary>
        /// <param name="command">Отправляемая команда.</param>
        public HartAnswerBase Exchange(HartRequestBase command)
        {
            HartAnswerBase result = new HartAnswerBase();
            try
            {
                // Waits at most 2000 ms for the lock. If it is not acquired, nothing is sent and
                // an empty HartAnswerBase is returned.
                if (mLockSem.WaitOne(2000))
                {

                    byte[] frame = command.Frame;

                    int retry = 3;

                    // Post-decrement makes the loop run at most three times (retry is 3, 2 and
                    // then 1 when tested).
                    while (retry-- > 0)
                    {
                        // Keeps a gap between frames. For example, if the last exchange ended 10
                        // ms ago, the code sleeps a fixed 20 ms, so the gap becomes about 30 ms.
                        if (mLastExchange.AddMilliseconds(20) > DateTime.Now)
                            Thread.Sleep(20);

                        // A fresh 256-byte buffer per attempt keeps bytes from an earlier reply
                        // out of the next parse.
                        byte[] answer = new byte[256];

                        int answerLen;
                        SerialPorts.Instance.Exchange(mPortId, frame, mWaitTimeout, command.TimeOut, ref answer, out answerLen);
                        
                        // After the loop, the result is the last attempt's answer, even when none
                        // of the three parsed.
                        result = command.GetAnswer(answer, answerLen);

                        if (result.Parsed)
                        {
                            mLastExchange = DateTime.Now;
                            break;
                        }
                        // The timestamp is also updated after a failed attempt, so the next retry
                        // observes the same gap.
                        mLastExchange = DateTime.Now;

                    }
                    mLockSem.Release();
                }
            }
            catch
            {
                mLockSem.Release();
            }
            return result;
        }

        public DateTime LastExchange
        {
            get { return mLastExchange; }
        }

        public bool ShowBlocks
        {
            get { return mShowBlocks; }
            set { mShowBlocks = value; }
        }

        public int PortId
        {
            get { return this.mPortId; }
            // Lets a caller point the driver at another id in the SerialPorts registry without
            // calling Open.
            set { this.mPortId = value; }
        }
    }
}
