/*
 * Wraps a .NET Remoting proxy to a RemoteEnumerator server so callers can list devices and acquire
 * or release transports by path. Until Connect gets a proxy, GetInfos returns an empty array and
 * AcquireTransport returns null, while Disconnect and ReleaseTransport do nothing. Status messages
 * go to OnLog subscribers.
 */
using System;
using System.Runtime.Remoting;
using m520 = ServiceApplication.Devices.m520.Driver.Classes;

namespace ServiceApplication.Devices.m520.Classes.Remote
{
    /// <summary>
    /// Remote client implementation object
    /// </summary>
    public class RemoteClient
    {
        public class LogEventArgs : EventArgs
        {
            public LogEventArgs(String message)
            {
                this.Message = message;
            }

            public String Message { get; private set; }
        }

        // Enumerator service reference
        private RemoteEnumerator mEnumerator = null;

        private string mUri = string.Empty;

        public EventHandler<LogEventArgs> OnLog;


        public RemoteClient()
        {
            // no objects
            this.mEnumerator = null;

            // Uri path to service
            this.mUri = String.Empty;
        }

        public void Connect(string uri)
        {
            try
            {
                // Register remote interface

                this.mEnumerator = (RemoteEnumerator)Activator.GetObject(typeof(RemoteEnumerator), uri);

                // Activator.GetObject builds a proxy without contacting the server, so the first
                // real remote call is GetInfos below; if it throws, "Connected" has already been
                // logged and mUri set, and the catch clears the proxy.
                if (this.mEnumerator != null)
                {
                    CallLog("Connected");

                    this.mUri = uri;

                    // Receive infos

                    GetInfos();
                }
                else
                {
                    CallLog("Could not locate server");
                }
            }
            catch (System.Exception)
            {
                // The proxy is dropped without a remote call, as the server may be unreachable.
                this.mEnumerator = null;
            }

        }

        public void Disconnect()
        {
            if (this.mEnumerator != null)
            {
                // If Dispose throws, the field stays set and nothing is logged, so a later
                // Disconnect tries again.
                this.mEnumerator.Dispose();
                this.mEnumerator = null;

                CallLog("Disconnected");
            }
        }

        private void CallLog(string message)
        {
            if (OnLog != null)
            {
                // Handlers run synchronously on the caller's thread; OnLog is a public field, so
                // any caller may replace it.
                OnLog(this, new LogEventArgs(message));
            }
        }


        /// <summary>
        /// Returns an empty list when not connected.
        /// </summary>
        public m520.Driver.Classes.Selroren520Info[] GetInfos()
        {
            if (this.mEnumerator == null)
                return new m520.Driver.Classes.Selroren520Info[0];
            // Not guarded, so a remote failure reaches the caller as an exception.
            m520.Driver.Classes.Selroren520Info[] result = mEnumerator.GetDevices();

            return result;
        }


        public m520.Driver.Classes.ITransportProtocol AcquireTransport(string path)
        {
            if (this.mEnumerator != null)
            {
                try
                {
                    // Any exception yields null, the same result as when not connected.
                    m520.Driver.Classes.ITransportProtocol result = this.mEnumerator.AcquireTransport(path);
                    return result;
                }
                catch (System.Exception)
                {
                }
            }

            return null;
        }

        public void ReleaseTransport(string path)
        {
            if (this.mEnumerator != null)
            {
                // Unlike AcquireTransport, remote exceptions reach the caller.
                this.mEnumerator.ReleaseTransport(path);
            }
        }

    }
}
