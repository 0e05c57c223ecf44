/*
 * Runs background work for a UI control on one dedicated thread and hands work back to the UI
 * thread. A loop on the background thread calls the idle method, then takes at most one queued
 * async task, then sleeps. A Windows Forms timer, ticking on the thread that built the worker,
 * drains the sync queue there. Each queue is guarded by its own lock. Dispose stops the loop and
 * waits for it to end.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace ServiceApplication.Devices.m520.Classes
{
    public class ThreadWorker : IDisposable
    {
        private Thread mThread;
        private AutoResetEvent mStopperEvent;
        private Queue<ThreadedMethod> mAsyncTasksQueue;
        private Queue<ThreadedMethod> mSyncTasksQueue;
        private System.Windows.Forms.Timer mTimer;

        public ThreadWorker()
        {
            mThread = new Thread(Function);
            mStopperEvent = new AutoResetEvent(false);
            mAsyncTasksQueue = new Queue<ThreadedMethod>();
            mSyncTasksQueue = new Queue<ThreadedMethod>();
            
            NeedStop = false;

            IdleMethod = null;

            // The timer ticks only through the message loop of the creating thread, so the worker
            // must be built on the UI thread for sync methods to run at all.
            mTimer = new System.Windows.Forms.Timer();
            mTimer.Tick += new EventHandler(mTimer_Tick);
            mTimer.Interval = 250;
            mTimer.Start();
            
            SleepTime = 100;

            mThread.Start();
        }

        public void Dispose()
        {
            // Stopping the timer first keeps new sync work from starting during shutdown; tasks
            // still queued are dropped.
            mTimer.Stop();
            
            mStopperEvent.Reset();
            NeedStop = true;
            // Blocks until the loop sees NeedStop, finishes its current pass and sleep, and sets
            // the event.
            mStopperEvent.WaitOne();
        }

        private void mTimer_Tick(object sender, System.EventArgs e)
        {
            ThreadedMethod[] workingArray = new ThreadedMethod[0];

            lock (mSyncTasksQueue)
            {
                // The queue is copied and cleared under the lock, and the tasks run outside it, so
                // a task can enqueue more sync work without deadlock.
                workingArray = mSyncTasksQueue.ToArray();
                mSyncTasksQueue.Clear();
            }

            foreach (ThreadedMethod workingMethod in workingArray)
                workingMethod();
        }

        private void Function()
        {
            while (!NeedStop)
            {
                // The delegate is read once into a local, so a concurrent change of IdleMethod
                // cannot swap it between the null check and the call.
                ThreadedMethod asyncWork = IdleMethod;
                
                if (asyncWork != null)
                {
                    asyncWork();
                    asyncWork = null;
                }

                lock (mAsyncTasksQueue)
                {
                    if (mAsyncTasksQueue.Count > 0)
                    {
                        asyncWork = mAsyncTasksQueue.Dequeue();
                    }
                }

                if (asyncWork != null)
                    asyncWork();

                // Only one queued task runs per pass, so with the default 100 ms sleep, ten queued
                // tasks take at least one second.
                Thread.Sleep(SleepTime);
            }

            mStopperEvent.Set();
        }

        public void EnqueueAsyncMethod(ThreadedMethod method)
        {
            lock (mAsyncTasksQueue)
            {
                mAsyncTasksQueue.Enqueue(method);
            }
        }

        public void EnqueueSyncMethod(ThreadedMethod method)
        {
            lock (mSyncTasksQueue)
            {
                mSyncTasksQueue.Enqueue(method);
            }
        }

        public bool NeedStop
        {
            get;
            private set;
        }

        public ThreadedMethod IdleMethod
        {
            private get;
            set;
        }

        public int SleepTime
        {
            get;
            set;
        }
    }
}
