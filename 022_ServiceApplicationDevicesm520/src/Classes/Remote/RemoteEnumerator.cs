/*
 * Acts as a remotely reachable registry that lists attached devices and hands out at most one
 * RemoteTransport per device path. AcquireTransport and ReleaseTransport add and remove entries in
 * a dictionary guarded by a single lock. Each of them raises Changed after leaving the lock. A
 * timer checks the remoting lease of every handed-out transport every five seconds and releases
 * those whose lease has expired, so transports abandoned by clients are freed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Classes.Remote
{
    public class RemoteEnumerator : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// Maps a device path to the transport handed out for it; a path present here counts as in
        /// use. Read and written only under mLocker.
        /// </summary>
        private Dictionary<string, RemoteTransport> mTransports;
        private object mLocker;
        private Timer mTimer;

        public RemoteEnumerator()
        {
            mTransports = new Dictionary<string, RemoteTransport>();
            mLocker = new object();
            mTimer = new Timer(new TimerCallback(TimerTick));
            // The first tick fires 5000 ms after construction, then every 5000 ms.
            mTimer.Change(5000, 5000);
        }

        ~RemoteEnumerator()
        {
        }

        public Selroren520Info[] GetDevices()
        {
            // A new list is built and filled on every call, so each result reflects the devices
            // present at that moment.
            Selroren520List list = new Selroren520List();
            list.CollectData();

            return list.Devices;
        }

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        public ITransportProtocol AcquireTransport(string path)
        {
            ITransportProtocol result = null;
            lock (mLocker)
            {
                // An already held path yields null, so a second caller cannot get the same path.
                if (!mTransports.ContainsKey(path))
                {
                    RemoteTransport t = new RemoteTransport();
                    if (t.Open(path))
                    {
                        // Opening only probes that the path works; the transport is closed again
                        // before it is stored and returned.
                        t.Close();
                        mTransports.Add(path, t);
                        result = t;
                    }
                    else
                    {
                        t.Dispose();
                    }
                }
            }
            // Raised outside the lock and even when nothing was added, for example for an already
            // held path or a failed open.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
            return result;
        }

        public void ReleaseTransport(string path)
        {
            RemoteTransport t;
            lock (mLocker)
            {
                // Unknown paths are ignored, yet Changed still fires below.
                if (mTransports.ContainsKey(path))
                {
                    t = mTransports[path];
                    mTransports.Remove(path);
                    t.Close();
                    t.Dispose();
                }
            }
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        public int UsedCount
        {
            get
            {
                int count;
                lock (mLocker)
                {
                    count = mTransports.Count;
                }
                return count;
            }
        }

        public event EventHandler Changed;

        #region MarshalByRefObject Members

        /// <summary>
        /// Returning null gives the enumerator an unlimited lease, so remote clients keep reaching
        /// it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #endregion


        public void TimerTick(object stateInfo)
        {
            // Expired paths are collected first and released after the loop, because
            // ReleaseTransport removes dictionary entries and removing during the foreach would
            // break the enumeration.
            List<string> paths = new List<string>();
            lock(mLocker)
            {
                foreach (KeyValuePair<string, RemoteTransport> pair in mTransports)
                {
                    ILease l = (ILease)pair.Value.GetLifetimeService();
                    // A transport without a lease is never reclaimed by this check.
                    if (l != null)
                    {
                        if (l.CurrentState == LeaseState.Expired)
                        {
                            paths.Add(pair.Key);
                        }
                    }
                }
            }
            foreach (string path in paths)
            {
                ReleaseTransport(path);
            }
        }
    }
}
