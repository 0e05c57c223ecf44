/*
 * Guards a resource with a single-slot semaphore and keeps the stack trace of whoever last
 * acquired it. A failed acquisition can report that stored trace in a message box while
 * mShowBlocks is true. Each successful Wait must be paired with one Release, which frees the slot
 * and clears the stored trace.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ServiceApplication.Types
{
    public sealed class LockableObject : ILockableObject
    {
        private bool mShowBlocks;
        private Semaphore mLockSem;
        private StringBuilder mLockDescription;
        public LockableObject()
        {
            mShowBlocks = false;
            // An initial and maximum count of 1 makes this a binary lock: after one Wait succeeds,
            // others wait until Release returns the slot.
            mLockSem = new Semaphore(1, 1);
            mLockDescription = new StringBuilder();
        }

        public bool Wait()
        {
            string FuncName = string.Empty;
            // The trace is built before waiting and without file and line info. On success it
            // becomes the holder's record; on failure it is the caller shown in the message.
            StackTrace trace = new StackTrace(false);
            if (mLockSem.WaitOne())
            {
                // Setting Length to 0 drops the previous holder's text, so only the latest
                // acquirer is recorded.
                mLockDescription.Length = 0;
                mLockDescription.AppendFormat("{0}:\n{1}", FuncName, trace);
                return true;
            }

            if (mShowBlocks)
            {
                string message = String.Format("Внимание, блокировка не удалась в {0}:\n{1}\nРесурс был ранее заблокирован в {2}", FuncName, trace, mLockDescription);
                MessageBox.Show(message, "Блокировка ресурса", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return false;
        }

        public bool Wait(int millisecondsTimeout, string instanceName)
        {
            string funcName = instanceName;

            StackTrace trace = new StackTrace(false);
            // Returns false once millisecondsTimeout elapses; 0 only tests the lock, and
            // Timeout.Infinite (-1) waits without limit.
            if (mLockSem.WaitOne(millisecondsTimeout, false))
            {
                mLockDescription.Length = 0;
                mLockDescription.AppendFormat("{0}:\n{1}", instanceName, trace);
                return true;
            }

            if (mShowBlocks)
            {
                string message = String.Format("Внимание, блокировка не удалась в {0}:\n{1}\nРесурс был ранее заблокирован в {2}", funcName, trace, mLockDescription);
                MessageBox.Show(message, "Блокировка ресурса", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            return false;
        }

        public int Release()
        {
            // Semaphore.Release returns the count before releasing and throws
            // SemaphoreFullException if the slot is already free. Call it only after a successful
            // Wait.
            int res = mLockSem.Release();
            mLockDescription.Length = 0;
            return res;
        }
    }
}
