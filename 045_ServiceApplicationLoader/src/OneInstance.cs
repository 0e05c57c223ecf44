/*
 * Keeps one running copy per named semaphore: the first copy creates it and polls it on a UI
 * timer, and a later copy signals it so the first copy brings its form to the front.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace ServiceApplication.Loader
{
    public class OneInstance : IDisposable
    {

        private const string AppId = "{BBFBDE8F-532F-438a-A706-D5F2D3B040F1}";
        Semaphore mSem;

        public bool AlreadyRunned { get; private set; }
        public Form ControlledForm { get; set; }

        public OneInstance()
        {
            bool ok = true;
            // The initial count is 0 and the maximum is 1; ok is true only when this call created
            // the semaphore, so a later process gets false and takes the else branch.
            mSem = new Semaphore(0, 1, AppId, out ok);
            if (ok)
            {
                this.AlreadyRunned = false;
                GC.KeepAlive(mSem);
                mTimer = new System.Windows.Forms.Timer();
                mTimer.Interval = 250;
                mTimer.Tick += mTimer_Tick;
                mTimer.Start();
            }
            else
            {
                // A count of 0 means no one has signalled yet, so raise it to 1 for the first
                // copy's timer to take.
                if (!mSem.WaitOne(1, false))
                {
                    mSem.Release();
                    this.AlreadyRunned = true;
                }
            }

        }

        void mTimer_Tick(object sender, EventArgs e)
        {
            // Taking the count back to 0 consumes the signal, so each later launch activates the
            // form once.
            if ((null != mSem) && mSem.WaitOne(1, false))
            {
                Form f = ControlledForm;
                if (null != f)
                {
                    f.Activate();
                }
            }
        }
        System.Windows.Forms.Timer mTimer;

        public void Dispose()
        {
            mTimer.Stop();
            mTimer.Tick -= mTimer_Tick;
            mTimer.Dispose();
        }
    }
}
